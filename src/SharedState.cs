using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.VisualBasic;

public static class SharedState {
    public static CommandBase defaultHandle;
    public static UserCache userCache = new UserCache();
    public static string ServerUrl = "";
    public static string TextC = "";
    public static byte[] DataBuffer;

    public static bool IsReady => Directory.Exists(userCache.Folder);
    public static bool IsEnabledB => Strings.Len(ServerUrl) == 0;
    public static double RatioA => Conversion.Val(userCache.Line("format", 0));
    public static double RatioB => Conversion.Val(userCache.Line("info", 0));

    public static void SetStatusText(string text) {
        defaultHandle.lblStatus.Text = text;
    }

    public static void DoEvents(CommandBase form) {
        form.Refresh();
        Application.DoEvents();
    }

    public static void RefreshDisplay(CommandBase form) {
        form.DisplayVersions();
        DoEvents(form);
    }

    public static void UpdateDisplay(CommandBase form) {
        form.cmdCheck.Enabled = form.cmdGo.Enabled = form.cmdUpdateProgram.Enabled = false;
        RefreshDisplay(form);
    }

    public static bool CheckForPatch(int seconds) => DownloadFile("patch", "patch", userCache.Folder, seconds * 1000);

    public static void DownloadPatcher(string folder, CommandBase form) {
        if (DownloadFile("patcher", "patcher", folder))
            RefreshDisplay(form);
    }

    public static bool DownloadFile(string folder, int seconds) => DownloadFile("info", "info", folder, seconds * 1000);

    public static bool DownloadFormat(string folder) => DownloadFile("format", "format", folder);

    // Fetches the server's source as folder/target and writes it only when its bytes are new; a source the server lacks is not new.
    public static bool DownloadFile(string source, string target, string folder, int timeout = 100000) {
        var request = WebRequest.Create(ServerUrl + source);
        request.Timeout = timeout;
        var data = new MemoryStream();
        try {
            using (var response = request.GetResponse())
                response.GetResponseStream().CopyTo(data);
        } catch (WebException) {
            return false;
        }
        string sPath = Path.Combine(folder, target);
        if (File.Exists(sPath) && File.ReadAllBytes(sPath).SequenceEqual(data.ToArray()))
            return false;
        File.WriteAllBytes(sPath, data.ToArray());
        return true;
    }

    public static bool HasPatchList(string folder) {
        if (!DownloadFile("list", "list", folder))
            return false;
        var lines = File.ReadAllLines(Path.Combine(folder, "list"));
        userCache.FileCount = lines.Length;
        userCache.TargetNames = lines.Select(line => Strings.Split(line, "\t")[0]).ToArray();
        userCache.SourceNames = lines.Select((line, i) => Strings.Mid(line, Strings.Len(userCache.TargetNames[i]) + 2)).ToArray();
        return true;
    }

    public static long GetFlagBits(string flags) => (long)Conversion.Val(flags);

    public static bool IsUnfixable(string flags) => (GetFlagBits(flags) & 1L) != 0L;

    public static void GetFiles(ref string[] files) {
        files = IsReady ? Directory.GetFiles(userCache.Folder).Select(Path.GetFileName).ToArray() : new string[0];
    }

    public static void GetFileBytes(string name, bool value) {
        DataBuffer = new byte[FileSystem.FileLen(Path.Combine(userCache.Folder, name))];
    }

    public static void GetFile(string name, bool value) {
        using (var stream = File.OpenRead(Path.Combine(userCache.Folder, name)))
            stream.Read(DataBuffer, 0, DataBuffer.Length);
    }
}
