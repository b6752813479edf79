using System.Collections.Generic;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    public class ManufacturingCodesService: IManufacturingCodes
    {
        public List<ManufacturingCode> ManufacturingCodes { get; set; }

        public ManufacturingCodesService()
        {
            ManufacturingCodes = new List<ManufacturingCode>();
            Generate();
        }

        /// <summary>
        /// Fixed list; the int codes are what FilterByManufacturingCode compares against firmware
        /// ranges.
        /// </summary>
        private void Generate()
        {
            ManufacturingCodes.Add(new ManufacturingCode("< 4", 3));
            ManufacturingCodes.Add(new ManufacturingCode(">=4, manufacturing date code start from 19w47", 4));
        }
    }
}
