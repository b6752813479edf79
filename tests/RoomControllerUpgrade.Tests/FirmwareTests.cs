using System.Collections.Generic;
using System.IO;
using System.Linq;
using UpgradeLibrary.Class;
using UpgradeLibrary.Exceptions;
using Xunit;

namespace RoomControllerUpgrade.Tests
{
    public class FirmwareTests
    {
        /// <summary>
        /// A allows codes 4 to 5, B only 3; Generic and R2 appear in both, to test de-duplication.
        /// </summary>
        private static readonly List<string> Definitions = new List<string>
        {
            "{ Name: 'A', Version: '1.0.0', Profiles: ['Generic'], ProductReferences: ['R1', 'R2'], MinCodeForUpdate: '4', MaxCodeForUpdate: '5' }",
            "{ Name: 'B', Version: '2.0.0', Profiles: ['Generic', 'Hotel'], ProductReferences: ['R2'], MinCodeForUpdate: '3', MaxCodeForUpdate: '3' }",
        };

        [Fact]
        public void StorageReadsTheTopLevelJsonFilesOnly()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.json"), "{}");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "text");
            // Both the non-json file and the json file in a subfolder must be ignored.
            File.WriteAllText(Path.Combine(folder, "sub", "c.json"), "[]");

            // Gives the contents of the files, not their names.
            Assert.Equal(new[] { "{}" }, new FirmwaresStorageOnFiles(folder).LoadJsonData());
        }

        [Fact]
        public void ServiceGivesEachProfileAndReferenceOnceInFirstSeenOrder()
        {
            var service = new FirmwareService(Definitions);

            // Generic comes once though both firmwares list it; order is as first seen.
            Assert.Equal(new[] { "Generic", "Hotel" }, service.GetProfiles());
            Assert.Equal(new[] { "R1", "R2" }, service.GetReferences());
        }

        [Fact]
        public void ServiceFiltersByProfileReferenceAndInclusiveCodeRange()
        {
            var service = new FirmwareService(Definitions);

            Assert.Equal(new[] { "B" }, service.FilterByProfile("Hotel").Select(f => f.Name));
            Assert.Equal(new[] { "A" }, service.FilterByReference("R1").Select(f => f.Name));
            // Codes 3 to 6 check that both bounds are inclusive and that a code past every range
            // gives an empty result.
            Assert.Equal(new[] { "B" }, service.FilterByManufacturingCode(new ManufacturingCode("", 3)).Select(f => f.Name));
            Assert.Equal(new[] { "A" }, service.FilterByManufacturingCode(new ManufacturingCode("", 4)).Select(f => f.Name));
            Assert.Equal(new[] { "A" }, service.FilterByManufacturingCode(new ManufacturingCode("", 5)).Select(f => f.Name));
            Assert.Empty(service.FilterByManufacturingCode(new ManufacturingCode("", 6)));
        }

        [Fact]
        public void ServiceWithoutDataThrows()
        {
            // The constructor takes an empty list without throwing; each query then throws.
            var service = new FirmwareService(new List<string>());

            Assert.Throws<NoFirmwareDataException>(() => service.GetProfiles());
            Assert.Throws<NoFirmwareDataException>(() => service.GetReferences());
            Assert.Throws<NoFirmwareDataException>(() => service.FilterByProfile("Generic"));
        }
    }
}
