using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

public sealed class WriteFilesCommand : CommandBase {
    public WriteFilesCommand() {
        SharedState.defaultHandle = this;
    }

    public override void Execute() {
        SharedState.SetStatusText(StringTable.Get(-1057512776));
        SharedState.DoEvents(this);

        if (!this.cmdCheck.Enabled)
            return;

        const double dblMaxFormatVersion = 45.056;

        if (SharedState.IsReady) {
            if (!SharedState.IsEnabledB) {
                DisplayVersions();
                
                bool bUpdated = false;
                
                if (SharedState.RatioA > 0 && SharedState.RatioA < dblMaxFormatVersion) {
                    SharedState.SetStatusText(StringTable.Get(-1057512807));
                    
                    if (SharedState.CheckForPatch(5)) {
                        bUpdated = true;
                        SharedState.DoEvents(this);
                    }

                    SharedState.DownloadPatcher(SharedState.userCache.Folder, this);
                    SharedState.SetStatusText(StringTable.Get(-1057512830));
                    SharedState.SetStatusText("");
                }
                    
                bUpdated |= SharedState.DownloadFile(SharedState.userCache.Folder, 5);
                
                if (SharedState.RatioA > 0 && SharedState.RatioA < dblMaxFormatVersion && SharedState.RatioA >= SharedState.RatioB) {
                    SharedState.UpdateDisplay(this);
                    SharedState.SetStatusText(StringTable.Get(-1057512731));

                    if (SharedState.HasPatchList(SharedState.userCache.Folder)) {
                        bUpdated = true;
                        SharedState.SetStatusText(StringTable.Get(-1057512753));
                        bool bDownloaded = false;

                        for (int i = 1, loopTo = SharedState.userCache.FileCount; i <= loopTo; i++) {
                            string sTarget = SharedState.userCache.TargetNames[i - 1];
                            string sSource = SharedState.userCache.SourceNames[i - 1];
                            string sSeparator = StringTable.Get(-1057512914);

                            if (Strings.InStr(sSource, sSeparator, CompareMethod.Binary) > 0)
                                sSource = Strings.Mid(sSource, 1, Strings.InStr(sSource, sSeparator, CompareMethod.Binary) - 1);

                            if (Operators.CompareString(sSource, "", false) != 0 && SharedState.DownloadFile(sSource, sTarget, SharedState.userCache.Folder)) {
                                SharedState.RefreshDisplay(this);
                                bDownloaded = true;
                            }
                        }

                        if (!bDownloaded)
                            Interaction.MsgBox(StringTable.Get(-1057512922), MsgBoxStyle.OkOnly, StringTable.Get(-1057512838));
                    }

                    SharedState.SetStatusText(StringTable.Get(-1057512860));

                    if (SharedState.DownloadFormat(SharedState.userCache.Folder)) {
                        bUpdated = true;
                        SharedState.RefreshDisplay(this);
                    }
                }

                RestoreControls();

                if (SharedState.RatioA > 0 && SharedState.RatioA < dblMaxFormatVersion && !bUpdated)
                    Interaction.MsgBox(StringTable.Get(-1057512894), MsgBoxStyle.OkOnly, StringTable.Get(-1057512838));
            }
        } else {
            Interaction.MsgBox(StringTable.Get(-1057512533), MsgBoxStyle.OkOnly, StringTable.Get(-1057512838));
        }

        if (SharedState.IsUnfixable(SharedState.userCache.Flags)) {
            Interaction.MsgBox(StringTable.Get(-1057512457), MsgBoxStyle.OkOnly, StringTable.Get(-1057512838));
            this.cmdGo.Enabled = false;
            this.cmdUpdateProgram.Enabled = false;
        }

        if ((SharedState.GetFlagBits(SharedState.userCache.Flags) & 1024L) != 0L)
            this.cmdGo.Enabled = false;

        if (this.optfix.Checked) {
            bool Cancel = false;
            var ERRORMessage = 2;
            string sFilename;
            var sGameFilenames = new [] {
                StringTable.Get(-1057512511),
                StringTable.Get(-1057512653),
                StringTable.Get(-1057512675),
                StringTable.Get(-1057512689),
                StringTable.Get(-1057512583),
                StringTable.Get(-1057512597),
                StringTable.Get(-1057512619),
                StringTable.Get(-1057512633),
                StringTable.Get(-1057513295),
                StringTable.Get(-1057513309)
            };
            bool bSelected = false;
            string[] gameModFiles = null;

            SharedState.GetFiles(ref gameModFiles);

            for (int j = 1, loopTo = Enumerable.Count(sGameFilenames); j <= loopTo; j++) {
                if (SharedState.RatioA >= 2)
                    sFilename = StringTable.Get(-1057513330) + sGameFilenames[j - 1];
                else
                    sFilename = sGameFilenames[j - 1];
                
                for (int i = 1, loopTo1 = Enumerable.Count(gameModFiles); i <= loopTo1; i++) {
                    if (Operators.CompareString(sFilename, gameModFiles[i - 1], false) == 0) {
                        if (!Cancel) {
                            ERRORMessage = (int)Interaction.MsgBox(StringTable.Get(-1057513341), MsgBoxStyle.YesNo, StringTable.Get(-1057512838));
                            Cancel = true;
                        }

                        if (ERRORMessage != (int)MsgBoxResult.Yes)
                            break;

                        if (!bSelected) {
                            cmdGoConvertFile.Title = StringTable.Get(-1057513403);
                            cmdGoConvertFile.InitialDirectory = SharedState.TextC;
                            cmdGoConvertFile.Filter = StringTable.Get(-1057513029);
                            cmdGoConvertFile.FileName = sGameFilenames[j - 1];
                            cmdGoConvertFile.CheckFileExists = false;
                            
                            if (cmdGoConvertFile.ShowDialog() == DialogResult.Cancel)
                                return;
                            
                            SharedState.TextC = Path.GetDirectoryName(cmdGoConvertFile.FileName);
                        } else {
                            cmdGoConvertFile.FileName = Path.GetDirectoryName(cmdGoConvertFile.FileName) + StringTable.Get(-1057513075) + sGameFilenames[j - 1];
                            SharedState.DataBuffer = new byte[2];
                        }

                        SharedState.GetFileBytes(sFilename, false);
                        SharedState.GetFile(sFilename, false);

                        if (Operators.CompareString(sGameFilenames[j - 1], Path.GetFileName(cmdGoConvertFile.FileName), false) == 0)
                            bSelected = true;
                        
                        File.WriteAllBytes(cmdGoConvertFile.FileName, SharedState.DataBuffer);
                        SharedState.DataBuffer = new byte[2];
                        break;
                    }
                }

                if (ERRORMessage == (int)MsgBoxResult.No)
                    break;
            }
        }

        SharedState.SetStatusText("");
    }
}

static class Program {
    [STAThread]
    static void Main(string[] args) {
        SharedState.userCache.Folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
        if (args.Length > 1)
            SharedState.ServerUrl = args[1];
        Application.Run(new WriteFilesCommand());
    }
}
