using System.Configuration;

namespace RoomControllerUpgrade.Properties
{
    /// <summary>
    /// Application settings, read from the application's config file (App.config).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Firmware profile used for every update; empty lets the technician choose the firmware.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string Profile
        {
            get { return (string)this["Profile"]; }
        }
    }
}
