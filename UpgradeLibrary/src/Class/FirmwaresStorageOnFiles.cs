using System.Collections.Generic;
using System.IO;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class FirmwaresStorageOnFiles : IFirmwaresStorageOnFiles
    {
        private readonly string _pathStorage;
        private const string ExtensionFileFirmwareData = ".json";

        public FirmwaresStorageOnFiles(string pathStorage)
        {
            _pathStorage = pathStorage;
        }

        public List<string> LoadJsonData()
        {
            var listFileJsonData = new List<string>();
            // A null or empty path yields an empty list, not an exception.
            if (!string.IsNullOrEmpty(_pathStorage))
            {
                // Top-level files only; subdirectories are not searched.
                var files = Directory.GetFiles(_pathStorage);
                foreach (var file in files)
                {
                    if (IsFirmwareDataFile(file))
                    {
                        listFileJsonData.Add(File.ReadAllText(file));
                    }
                }
            }
            
            return listFileJsonData;
        }

        private bool IsFirmwareDataFile(string file)
        {
            var fileInfo = new FileInfo(file);
            // Extension includes the dot and the comparison is case-sensitive, so "FW.JSON" is
            // skipped.
            return fileInfo.Extension == ExtensionFileFirmwareData;
        }
    }
}
