using NLog;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class LoggerAppNLog : ILoggerApp
    {
        public void LogTrace(string message)
        {
            // GetCurrentClassLogger names the logger after this class, so all messages share one
            // logger name.
            LogManager.GetCurrentClassLogger().Trace(message);
        }

        public void LogDebug(string message)
        {
            LogManager.GetCurrentClassLogger().Debug(message);
        }

        public void LogInfo(string message)
        {
            LogManager.GetCurrentClassLogger().Info(message);
        }

        public void LogError(string message)
        {
            LogManager.GetCurrentClassLogger().Error(message);
        }

        public void Close()
        {
            // Flushes and closes every NLog target process-wide; call once at exit.
            LogManager.Shutdown();
        }
    }
}
