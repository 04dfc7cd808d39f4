/*
 * Reads and writes one string setting through the Plugin.Settings store under a single fixed key.
 */
namespace Galbelio.MobileScanner.Utilities
{
    public static class Settings
    {
        private const string SettingsKey = "settings_key";
        static readonly string SettingsDefault = string.Empty;
        static Plugin.Settings.Abstractions.ISettings AppSettings => Plugin.Settings.CrossSettings.Current;

        public static string GeneralSettings
        {
            // Returns an empty string when nothing has been stored yet.
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }
    }
}
