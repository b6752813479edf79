using System.Collections.Generic;
using UpgradeLibrary.Class;
namespace UpgradeLibrary.Interfaces
{
    /// <summary>
    /// Queries throw NoFirmwareDataException when no definition data is present.
    /// </summary>
    public interface IFirmwareService
    {
        IEnumerable<string> GetProfiles();
        IEnumerable<string> GetReferences();
        IEnumerable<Firmware> FilterByReference(string reference);
        IEnumerable<Firmware> FilterByManufacturingCode(ManufacturingCode manufacturingCode);
        IEnumerable<Firmware> FilterByProfile(string profile);
    }
}
