/*
 * Persists app and session values through the Plugin.Settings key/value store. Each property reads
 * and writes its own key, and a missing key yields an empty string or false. Values live in the
 * platform store rather than in memory, so they outlast the current app run. ClearData resets the
 * session-related values together with the in-memory App.AlreadySynced flag.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace PelteRix.Utils.Settings
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Each access fetches CrossSettings.Current again instead of caching it.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        /// <summary>
        /// The key string equals the property name, and changing it orphans the value already
        /// stored under the old key; the same holds for every property below.
        /// </summary>
        public static string NextTag
        {
            get
            {
                return AppSettings.GetValueOrDefault("NextTag", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("NextTag", value);
            }
        }

        public static string SessionID
        {
            get
            {
                return AppSettings.GetValueOrDefault("SessionID", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("SessionID", value);
            }
        }

        public static bool SessionDownloadInProcess
        {
            get
            {
                return AppSettings.GetValueOrDefault("SessionDownloadInProcess", false);
            }

            set
            {
                AppSettings.AddOrUpdateValue("SessionDownloadInProcess", value);
            }
        }

        public static string Location
        {
            get
            {
                return AppSettings.GetValueOrDefault("Location", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("Location", value);
            }
        }

        public static bool IsSoundOn
        {
            get
            {
                return AppSettings.GetValueOrDefault("IsSoundOn", false);
            }
            set
            {
                AppSettings.AddOrUpdateValue("IsSoundOn", value);
            }
        }

        public static string StartTime
        {
            get
            {
                return AppSettings.GetValueOrDefault("StartTime", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("StartTime", value);
            }
        }

        public static string GeigerLastSelectedSearchField
        {
            get
            {
                return AppSettings.GetValueOrDefault("GeigerLastSelectedSearchField", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("GeigerLastSelectedSearchField", value);
            }
        }

        public static string GeigerLastSelectedSearchValue
        {
            get
            {
                return AppSettings.GetValueOrDefault("GeigerLastSelectedSearchValue", string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue("GeigerLastSelectedSearchValue", value);
            }
        }

        /// <summary>
        /// Resets the session ID, next tag, download flag, location and start time, plus
        /// App.AlreadySynced. IsSoundOn and the two Geiger search fields are left untouched, so
        /// they persist after ClearData.
        /// </summary>
        public static void ClearData()
        {
            SessionID = string.Empty;
            NextTag = string.Empty;
            SessionDownloadInProcess = false;
            Location = string.Empty;
            StartTime = string.Empty;
            App.AlreadySynced = false;
        }
    }
}
