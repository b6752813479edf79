using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class NoFirmwareDataException : Exception
    {
        protected NoFirmwareDataException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        /// <summary>
        /// Thrown by FirmwareService queries when no firmware definitions were loaded.
        /// </summary>
        public NoFirmwareDataException() : base("No data for firmwares are specified") {}
    }
}
