using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class NetworkDiscoveryException : Exception 
    {
        protected NetworkDiscoveryException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        /// <summary>
        /// Keeps the original error as InnerException, so its stack trace survives the wrap.
        /// </summary>
        public NetworkDiscoveryException(Exception ex) : base("Unable to discover network interfaces", ex) { }
    }
}
