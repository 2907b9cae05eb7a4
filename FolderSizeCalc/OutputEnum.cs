namespace FolderSizeCalc
{
    /// <summary>
    /// Where the results go: the grid (togui), a file (tofile) or the printer (toprinter).
    /// </summary>
    public enum OutputEnum
    {
        Grid,
        File,
        Print
    }
}
