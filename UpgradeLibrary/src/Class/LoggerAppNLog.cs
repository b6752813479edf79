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
            var logger = LogManager.GetCurrentClassLogger();
            logger.Trace(message);
        }

        public void LogDebug(string message)
        {
            var logger = LogManager.GetCurrentClassLogger();
            logger.Debug(message);
        }

        public void LogInfo(string message)
        {
            var logger = LogManager.GetCurrentClassLogger();
            logger.Info(message);
        }

        public void LogError(string message)
        {
            var logger = LogManager.GetCurrentClassLogger();
            logger.Error(message);
        }

        public void Close()
        {
            // Flushes and closes every NLog target process-wide; call once at exit.
            LogManager.Shutdown();
        }
    }
}
