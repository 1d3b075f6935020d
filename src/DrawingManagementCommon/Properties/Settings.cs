/*
 * Provides one shared instance of the user-scoped application settings, which holds only the
 * solution title shown in the sidebar.
 */
using System.Configuration;

namespace DrawingManagementCommon.Properties
{
    /// <summary>
    /// 共通部品のユーザー設定
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The single instance is wrapped by SettingsBase.Synchronized, so reads and writes through
        /// Default go through a synchronized wrapper.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>サイドバーに表示するソリューション名（サーバーの systemname）</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SystemTitle
        {
            get { return (string)this["SystemTitle"]; }
            set { this["SystemTitle"] = value; }
        }
    }
}
