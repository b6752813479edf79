using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    /// <summary>
    /// Thrown by the updater when an HTTP request to the device fails.
    /// </summary>
    [Serializable]
    public class NetworkUpdateException : Exception
    {
        protected NetworkUpdateException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        public NetworkUpdateException(Exception e)
        {
        }
    }
}
