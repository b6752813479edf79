using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class NoIpAddressUpdaterException : Exception
    {
        protected NoIpAddressUpdaterException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        /// <summary>
        /// Thrown when a GET is attempted while the controller IP is null or empty.
        /// </summary>
        public NoIpAddressUpdaterException() : base("No ip address configured for updater"){}
    }
}
