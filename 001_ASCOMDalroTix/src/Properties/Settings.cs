namespace ASCOM.DalroTix.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings, kept per user by the settings provider.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>Temperature compensation mode names, for modes A to E.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string NameA { get { return (string)this["NameA"]; } set { this["NameA"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NameB { get { return (string)this["NameB"]; } set { this["NameB"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NameC { get { return (string)this["NameC"]; } set { this["NameC"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NameD { get { return (string)this["NameD"]; } set { this["NameD"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NameE { get { return (string)this["NameE"]; } set { this["NameE"] = value; } }

        /// <summary>Degrees Celsius added to the probe's temperature.</summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int TemperatureOffset { get { return (int)this["TemperatureOffset"]; } set { this["TemperatureOffset"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string HubComPortName { get { return (string)this["HubComPortName"]; } set { this["HubComPortName"] = value; } }

        /// <summary>"host:port" or a serial port name; empty until the setup dialog saves one.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string HubConnectionString { get { return (string)this["HubConnectionString"]; } set { this["HubConnectionString"] = value; } }
    }
}
