using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class NoFirmwareToSendException : Exception
    {
        protected NoFirmwareToSendException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        /// <summary>
        /// Thrown by SendFirmware when the file path is null or empty.
        /// </summary>
        public NoFirmwareToSendException() : base("No specified firmware to send on device") {}
    }
}
