namespace FolderSizeCalc
{
    /// <summary>
    /// Where the results go. Grid, File and Print are the window's names for togui, tofile and
    /// toprinter.
    /// </summary>
    public enum OutputEnum
    {
        togui,
        tofile,
        toprinter,
        Grid = togui,
        File = tofile,
        Print = toprinter
    }
}
