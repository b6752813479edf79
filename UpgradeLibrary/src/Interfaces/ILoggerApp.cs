namespace UpgradeLibrary.Interfaces
{
    public interface ILoggerApp
    {
        void LogError(string message);
        void LogDebug(string message);
        void LogInfo(string message);
        void LogTrace(string message);
        /// <summary>
        /// Shuts logging down; call it once at application exit.
        /// </summary>
        void Close();
    }
}
