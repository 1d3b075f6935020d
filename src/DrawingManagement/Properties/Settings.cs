/*
 * Per-user application settings persisted through ApplicationSettingsBase: display language, the
 * last user who logged in, and an upgrade flag. Values go through the string-keyed indexer and are
 * written only when Save is called, as the login screen does.
 */
using System.Configuration;

namespace DrawingManagement.Properties
{
    /// <summary>
    /// クライアントのユーザー設定（言語、前回ログインしたユーザー）
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so reads and writes through Default are
        /// thread-safe.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>表示言語（空なら JPN）</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AppLanguage
        {
            get { return (string)this["AppLanguage"]; }
            set { this["AppLanguage"] = value; }
        }

        /// <summary>前回ログインしたユーザーID</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUserId
        {
            get { return (string)this["LastUserId"]; }
            set { this["LastUserId"] = value; }
        }

        /// <summary>旧バージョンの設定を引き継いだか</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsUpgrade
        {
            // The stored default "False" converts to false.
            get { return (bool)this["IsUpgrade"]; }
            set { this["IsUpgrade"] = value; }
        }
    }
}
