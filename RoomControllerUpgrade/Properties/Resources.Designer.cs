namespace RoomControllerUpgrade.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("RoomControllerUpgrade.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string MessageCautionForFirmware
        {
            get { return ResourceManager.GetString("MessageCautionForFirmware", Culture); }
        }

        internal static string MessageProductUnsupported
        {
            get { return ResourceManager.GetString("MessageProductUnsupported", Culture); }
        }

        internal static string MessageEnterInBootLoadMode
        {
            get { return ResourceManager.GetString("MessageEnterInBootLoadMode", Culture); }
        }

        internal static string MessageSendFirmware
        {
            get { return ResourceManager.GetString("MessageSendFirmware", Culture); }
        }

        internal static string MessageRebootOnProductiveMode
        {
            get { return ResourceManager.GetString("MessageRebootOnProductiveMode", Culture); }
        }

        internal static string MessageUpdateSucceeded
        {
            get { return ResourceManager.GetString("MessageUpdateSucceeded", Culture); }
        }

        internal static string MessageUpdateFailed
        {
            get { return ResourceManager.GetString("MessageUpdateFailed", Culture); }
        }
    }
}
