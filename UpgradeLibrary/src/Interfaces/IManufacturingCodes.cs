using System.Collections.Generic;
using UpgradeLibrary.Class;
namespace UpgradeLibrary.Interfaces
{
    public interface IManufacturingCodes
    {
        /// <summary>
        /// Settable list; replacing it changes which codes callers can pick.
        /// </summary>
        List<ManufacturingCode> ManufacturingCodes { get; set; }
    }
}
