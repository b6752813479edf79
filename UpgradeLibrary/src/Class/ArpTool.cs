using System.Collections.Generic;
using System.IO;
using System.Linq;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class ArpTool : IArpTool
    {
        public List<string> Execute(params string[] arpArguments)
        {
            var commandLine = new CommandLine();
            // Arguments are joined with single spaces; Aggregate throws on an empty array, so at
            // least one is required.
            using (var outputArp = commandLine.Execute("arp", arpArguments.Aggregate((i, j) => i + " " + j).Trim()))
            {
                return ExtractDataResult(outputArp);
            }
        }

        private static List<string> ExtractDataResult(StreamReader outputArp)
        {
            var result = new List<string>();
            while (!outputArp.EndOfStream)
            {
                // Each line is trimmed; blank lines are kept as empty strings.
                var line = outputArp.ReadLine()?.Trim();
                result.Add(line);
            }

            return result;
        }
    }
}
