using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UpgradeLibrary.Exceptions;
using UpgradeLibrary.Interfaces;
namespace UpgradeLibrary.Class
{
    /// <summary>
    /// Definitions are deserialized once in the constructor; every query reads that in-memory list.
    /// </summary>
    public class FirmwareService : IFirmwareService
    {
        private readonly List<string> _jsonDataOfFirmwareDefinition;
        private readonly List<Firmware> _firmwares;

        public FirmwareService(List<string> jsonDataOfFirmwareDefinition)
        {
            _jsonDataOfFirmwareDefinition = jsonDataOfFirmwareDefinition;
            _firmwares = new List<Firmware>();
            InitFirmwares();
        }

        public IEnumerable<string> GetProfiles()
        {
            // Throws when nothing was deserialized, even if JSON strings were supplied.
            if (_firmwares.Any())
            {
                var findAllProfiles = _firmwares.Select(f => f.Profiles);
                var profiles = new List<string>();
                foreach (var profilesFirmware in findAllProfiles)
                {
                    foreach (var p in profilesFirmware)
                    {
                        // Keeps first-seen order and drops profiles repeated across firmwares.
                        if (!profiles.Contains(p))
                        {
                            profiles.Add(p);
                        }
                    }
                }
                
                return profiles;
            }

            throw new NoFirmwareDataException();
        }

        public IEnumerable<Firmware> FilterByReference(string reference)
        {
            // Checks the raw JSON list, not the parsed firmwares, so if every entry deserialized
            // to null this returns an empty sequence instead of throwing.
            if (_jsonDataOfFirmwareDefinition.Any())
            {
                // The query is lazy: a firmware with null ProductReferences throws only when the
                // result is enumerated.
                return _firmwares.Where(f => f.ProductReferences.Contains(reference));
            }

            throw new NoFirmwareDataException();
        }

        public IEnumerable<Firmware> FilterByProfile(string profile)
        {
            if (_jsonDataOfFirmwareDefinition.Any())
            {
                return _firmwares.Where(f => f.Profiles.Contains(profile));
            }

            throw new NoFirmwareDataException();
        }

        public IEnumerable<Firmware> FilterByManufacturingCode(ManufacturingCode manufacturingCode)
        {
            if (_jsonDataOfFirmwareDefinition.Any())
            {
                // Inclusive range: with Min "3" and Max "4", codes 3 and 4 match and 5 does not.
                // The strings are parsed for each firmware during enumeration.
                return _firmwares.Where(f => manufacturingCode.Value() >= f.MinCodeForUpdateValue() && manufacturingCode.Value() <= f.MaxCodeForUpdateValue());
            }

            throw new NoFirmwareDataException();
        }

        public IEnumerable<string> GetReferences()
        {
            if (_firmwares.Any())
            {
                var findReferencesForFirmware = _firmwares.Select(f => f.ProductReferences);
                var references = new List<string>();
                foreach (var referencesFirmware in findReferencesForFirmware)
                {
                    foreach (var reference in referencesFirmware)
                    {
                        if (!references.Contains(reference))
                        {
                            references.Add(reference);
                        }
                    }
                }

                return references;
            }

            throw new NoFirmwareDataException();
        }

        private void InitFirmwares()
        {
            foreach (var jsonData in _jsonDataOfFirmwareDefinition)
            {
                // VersionConverter reads Version from a string such as "1.2.3"; malformed JSON
                // throws out of the constructor.
                var firmware = JsonConvert.DeserializeObject<Firmware>(jsonData, new VersionConverter());
                // DeserializeObject returns null for the JSON literal null; such entries are
                // skipped.
                if (firmware != null)
                {
                    _firmwares.Add(firmware);
                }
            }
        }
    }
}
