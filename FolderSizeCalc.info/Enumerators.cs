namespace FolderSizeCalc.info
{
    /// <summary>
    /// Where log entries go. File and FileLog, Database and DatabaseLog are the same places.
    /// </summary>
    public enum LogType
    {
        File,
        Database,
        FileLog = File,
        DatabaseLog = Database
    }

    /// <summary>
    /// Importance of a log entry; each priority has its own log file.
    /// </summary>
    public enum LogPriority
    {
        NONE,
        DEBUG,
        Info,
        Normal,
        Warning,
        Cautionary,
        High,
        Critical,
        Error,
        Exception,
        Fatal,
        debug = DEBUG,
        error = Error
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
