/*
 * Holds one synchronized settings instance, shared through Default, whose read-only APIKey returns
 * the application-scoped value named APIKey from configuration, cast to string.
 */
namespace ValtaRix.Properties
{
    /// <summary>
    /// The application settings of App.config.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.ApplicationScopedSetting]
        public string APIKey
        {
            get { return (string)this["APIKey"]; }
        }
    }
}
