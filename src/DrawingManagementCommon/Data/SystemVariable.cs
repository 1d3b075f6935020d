/*
 * Holds process-wide settings as static mutable properties that forms and network code read.
 * Nothing here loads or validates them, so apart from the three initialised values every property
 * is null or 0 until startup code assigns it.
 */
using System.Drawing;
using System.Net.Http;

namespace DrawingManagementCommon.Data
{
    /// <summary>
    /// システム変数。起動時（Program）に設定し、各画面・通信処理が参照する。
    /// </summary>
    public static class SystemVariable
    {
        /// <summary>表示言語（JPN など）</summary>
        public static string ApplicationLanguage { get; set; } = "JPN";
        /// <summary>WebAPI稼働用のContext</summary>
        public static string Context { get; set; } = "dms";
        /// <summary>WebAPIのベースURL（http(s)://サーバー/Context）</summary>
        public static string APIUrl { get; set; }

        public static Icon ClientIcon { get; set; }
        public static Image ClientImage { get; set; }
        public static string ClientVersion { get; set; }
        public static string SystemVersion { get; set; }

        /// <summary>個人データ用フォルダ</summary>
        public static string PrivateDataFileFolder { get; set; }

        // API_COMMON_03 で受け取るシステム設定
        public static string SecurityLv { get; set; }
        public static string WorkflowFlg { get; set; }
        /// <summary>
        /// The flags are strings; only MaintenanceFlg starts as "0", and the others are null until
        /// set.
        /// </summary>
        public static string MaintenanceFlg { get; set; } = "0";
        public static string SystemMode { get; set; }
        public static int ThumbnailDisplayLimitCount { get; set; }
        public static string ManualRecordId { get; set; }
        public static string TestEnvironmentFlg { get; set; }
        public static string TestEnvironmentColorCode { get; set; }
        public static int ApprovalRequestUpdateInterval { get; set; }

        // サムネイル画像のダウンロード
        public static string ThumbnailUri { get; set; }
        public static string ThumbnailUserId { get; set; }
        public static string ThumbnailPassword { get; set; }
        /// <summary>
        /// Null until assigned; nothing in this class creates or disposes the client.
        /// </summary>
        public static HttpClient ThumbnailClient { get; set; }
    }
}
