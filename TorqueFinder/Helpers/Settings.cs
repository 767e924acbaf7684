using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace TorqueFinder.Helpers
{
    /// <summary>
    /// The app's settings, kept through CrossSettings.Current so that they outlast a restart.
    /// </summary>
    public static class Settings
    {
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        private const string ShowHelpPopupKey = "show_help_popup";

        /// <summary>
        /// Whether the "Need Help?" alert shows after the data loads; true until the person
        /// answers "Don't Show Again".
        /// </summary>
        public static bool ShowHelpPopup
        {
            get
            {
                return AppSettings.GetValueOrDefault(ShowHelpPopupKey, true);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ShowHelpPopupKey, value);
            }
        }
    }
}
