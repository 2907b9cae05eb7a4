// Stand-in, for Mono on Linux, for the way Windows hands a started program its command line. There
// a backslash is an ordinary character, and a folder given to Explorer ends in one; Mono's process
// start reads a backslash as an escape and refuses a trailing one. The program's ProcessStartInfo
// binds to this global type, which gives the framework's ProcessStartInfo with each backslash
// escaped, so the started program receives the arguments as written.
public class ProcessStartInfo
{
    private readonly string fileName;
    private readonly string arguments;

    public ProcessStartInfo(string fileName, string arguments)
    {
        this.fileName = fileName;
        this.arguments = arguments;
    }

    public static implicit operator System.Diagnostics.ProcessStartInfo(ProcessStartInfo startInfo)
    {
        return new System.Diagnostics.ProcessStartInfo(startInfo.fileName, startInfo.arguments.Replace("\\", "\\\\"));
    }
}
