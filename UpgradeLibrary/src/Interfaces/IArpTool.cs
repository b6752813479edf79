using System.Collections.Generic;
namespace UpgradeLibrary.Interfaces
{
    public interface IArpTool
    {
        /// <summary>
        /// Returns the tool's output split into lines.
        /// </summary>
        List<string> Execute(params string[] arpArguments);
    }
}
