using System.IO;
using System.Linq;

public sealed class UserCache {
    public string Folder;
    public int FileCount;
    public string[] TargetNames;
    public string[] SourceNames;

    public string Flags => Line("info", 1);

    // The line at index in the game folder's file name; "" where there is none.
    internal string Line(string name, int index) {
        string sPath = Path.Combine(Folder, name);
        return File.Exists(sPath) ? File.ReadLines(sPath).Skip(index).FirstOrDefault() ?? "" : "";
    }
}
