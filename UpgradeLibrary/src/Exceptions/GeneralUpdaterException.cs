using System;
using System.Runtime.Serialization;
namespace UpgradeLibrary.Exceptions
{
    [Serializable]
    public class GeneralUpdaterException : Exception
    {
        protected GeneralUpdaterException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) {}

        /// <summary>
        /// The message embeds e.Message, so e must not be null or construction throws.
        /// </summary>
        public GeneralUpdaterException(string actionName, Exception e) : base("General exception on updater, method " + actionName + ". Error : " + e.Message) { }
    }
}
