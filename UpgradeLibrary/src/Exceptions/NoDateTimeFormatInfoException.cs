using System;
using System.Runtime.Serialization;

namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class NoDateTimeFormatInfoException : Exception
    {
        /// <summary>
        /// Needed to deserialize this type; keep it while [Serializable] stays.
        /// </summary>
        protected NoDateTimeFormatInfoException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        public NoDateTimeFormatInfoException() : base("Unable to determinate the DateTimeFormatInfo") {}
    }
}
