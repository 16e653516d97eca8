using System.Configuration;

namespace EVVETIA.Win.Properties
{
    /// <summary>
    /// The program's per-user settings: the e-mail address of the last user who signed in, which
    /// the sign-in window offers again. Kept by .NET in the user's user.config; Save writes it.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// E-mail address of the last successful sign-in; empty until the first one.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }
    }
}
