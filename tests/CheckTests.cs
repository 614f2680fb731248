using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class CheckTests {
    string game = Folder(), server = Folder(), saved = Folder();
    int messages;

    static string Folder() {
        string sPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(sPath);
        return sPath;
    }

    static void Write(string folder, string name, string text) => File.WriteAllText(Path.Combine(folder, name), text);

    // Clicks Check on a new main window; a timer answers each message and dialog with its default, and counts them.
    WriteFilesCommand Check(bool fix = false) {
        SharedState.userCache.Folder = game;
        SharedState.ServerUrl = server == null ? "" : new Uri(server).AbsoluteUri + "/";
        SharedState.TextC = saved;
        var form = new WriteFilesCommand();
        form.optfix.Checked = fix;
        form.Show();
        var timer = new Timer { Interval = 100, Enabled = true };
        timer.Tick += (sender, e) => {
            foreach (Form open in Application.OpenForms)
                if (open != form && open.AcceptButton != null) {
                    messages++;
                    open.AcceptButton.PerformClick();
                    return;
                }
        };
        form.cmdCheck.PerformClick();
        timer.Dispose();
        form.Close();
        return form;
    }

    void Serve(string info) {
        Write(server, "info", info);
        Write(server, "list", "a.dat\ta.src\nb.dat\tb.src\n");
        Write(server, "a.src", "a");
        Write(server, "b.src", "b");
        Write(server, "format", "1.6");
    }

    [Fact]
    public void CheckDownloadsWhatIsNewAndSaysWhenNothingIs() {
        Write(game, "format", "1.5");
        Serve("1\n0");
        Check();
        Assert.Equal(0, messages);
        Assert.Equal("a", File.ReadAllText(Path.Combine(game, "a.dat")));
        Assert.Equal("b", File.ReadAllText(Path.Combine(game, "b.dat")));
        Assert.Equal("1.6", File.ReadAllText(Path.Combine(game, "format")));
        Check();
        Assert.Equal(1, messages);
    }

    [Fact]
    public void ServerFlagsDisableTheButtons() {
        Write(game, "format", "1.5");
        Serve("1\n1024");
        var form = Check();
        Assert.False(form.cmdGo.Enabled);
        Assert.True(form.cmdUpdateProgram.Enabled);
        Assert.Equal(0, messages);
        Serve("1\n1");
        form = Check();
        Assert.False(form.cmdGo.Enabled);
        Assert.False(form.cmdUpdateProgram.Enabled);
        Assert.Equal(1, messages);
    }

    [Fact]
    public void MissingGameFolderIsReportedAndNothingIsDownloaded() {
        Directory.Delete(game);
        Serve("1\n0");
        Check();
        Assert.Equal(1, messages);
        Assert.False(Directory.Exists(game));
    }

    [Fact]
    public void FormatBelowTheServersLowestGetsNoList() {
        Write(game, "format", "0.5");
        Serve("1\n0");
        Check();
        Assert.False(File.Exists(Path.Combine(game, "list")));
        Assert.False(File.Exists(Path.Combine(game, "a.dat")));
    }

    [Fact]
    public void FixSavesTheGamesOriginalFiles() {
        server = null;
        string first = StringTable.Get(-1057512511), second = StringTable.Get(-1057512653);
        Write(game, "format", "1.5");
        Write(game, first, "one");
        Write(game, second, "two");
        Check(true);
        Assert.Equal(2, messages);
        Assert.Equal("one", File.ReadAllText(Path.Combine(saved, first)));
        Assert.Equal("two", File.ReadAllText(saved + StringTable.Get(-1057513075) + second));

        // From format 2 on, only the names with the prefix are the game's.
        saved = Folder();
        Write(game, "format", "2");
        Write(game, StringTable.Get(-1057513330) + second, "two");
        Check(true);
        Assert.Equal(new[] { Path.Combine(saved, second) }, Directory.GetFiles(saved));
    }
}
