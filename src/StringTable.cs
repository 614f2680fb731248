// Stand-in for the program's table of hidden texts, which is not here: Get decodes nothing and holds no text.
// It returns the number followed by "|", so that a text can also serve as a file dialog's filter.
public static class StringTable {
    public static string Get(int number) => number + "|";
}
