using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
namespace UpgradeLibrary.Class
{
    public class CommandLine
    {
        /// <summary>
        /// Only commands in this list are started; any other returns null without running anything.
        /// </summary>
        private readonly List<string> _allowCommands = new List<string> { "arp" };

        public StreamReader Execute(string command, string arguments = "")
        {
            if (_allowCommands.Contains(command))
            {
                var procStartInfo = new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    FileName = command,
                    Arguments = arguments
                };

                using (var process = Process.Start(procStartInfo))
                {
                    // The caller reads the redirected output, which outlives the disposed process
                    // object; the process is not waited on here.
                    return process.StandardOutput;
                }
            }

            return null;
        }
    }
}
