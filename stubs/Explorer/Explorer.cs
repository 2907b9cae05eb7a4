// Plain stand-in for Windows Explorer (a host program, not rebuilt): started as explorer.exe
// with a folder, it lists that folder's files on its output.
using System;
using System.IO;

public class Explorer
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? string.Join(" ", args) : Environment.CurrentDirectory;
        Console.WriteLine(folder);
        foreach (string entry in Directory.GetFileSystemEntries(folder))
        {
            Console.WriteLine("  " + Path.GetFileName(entry));
        }
    }
}
