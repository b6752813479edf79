using System.Collections.Generic;
namespace UpgradeLibrary.Interfaces
{
    public interface IFirmwaresStorageOnFiles
    {
        /// <summary>
        /// Returns each definition file's full text, one string per file.
        /// </summary>
        List<string> LoadJsonData();
    }
}
