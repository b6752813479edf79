using System;
using System.Collections.Generic;
namespace UpgradeLibrary.Class
{
    public class Firmware
    {
        public List<string> Profiles { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
        public string Path { get; set; }
        public List<string> ProductReferences { get; set; }
        /// <summary>
        /// Kept as strings from JSON; compared as an inclusive range against
        /// ManufacturingCode.Value().
        /// </summary>
        public string MinCodeForUpdate { get; set; }
        public string MaxCodeForUpdate { get; set; }

        public int MinCodeForUpdateValue()
        {
            // Throws FormatException unless the string is an integer, e.g. "3" gives 3.
            return int.Parse(MinCodeForUpdate);
        }

        public int MaxCodeForUpdateValue()
        {
            return int.Parse(MaxCodeForUpdate);
        }
    }
}
