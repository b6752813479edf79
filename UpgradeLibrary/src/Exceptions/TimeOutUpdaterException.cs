using System;
using System.Runtime.Serialization;
namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class TimeOutUpdaterException : Exception
    {
        protected TimeOutUpdaterException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

        /// <summary>
        /// actionName only goes into the message, e.g. "TimeOut on updater, method
        /// EnterInBootLoadMode".
        /// </summary>
        public TimeOutUpdaterException(string actionName) : base("TimeOut on updater, method " + actionName) {}
    }
}
