namespace FolderSizeCalc.info
{
    /// <summary>
    /// Where log entries go.
    /// </summary>
    public enum LogType
    {
        File,
        Database
    }

    /// <summary>
    /// Importance of a log entry; each priority has its own log file.
    /// </summary>
    public enum LogPriority
    {
        NONE,
        debug,
        Info,
        Normal,
        Warning,
        Cautionary,
        High,
        Critical,
        Error,
        Exception,
        Fatal
    }

    /// <summary>
    /// Values kept in the registry by RegFunctions.
    /// </summary>
    public enum RegKeyEnum
    {
        licence,
        machine,
        folder,
        RegistrationCode = licence,
        InstallLocation = folder,
        FilesFolders = folder
    }

    /// <summary>
    /// Operations whose hash ProjectInfo.Hash gives.
    /// </summary>
    public enum WebServiceHashEnum
    {
        getKey,
        getSymbol,
        submitUser,
        Trial,
        CreateUserWithTrial,
        CountTrialUserInstalls,
        AdminLogin
    }
}
