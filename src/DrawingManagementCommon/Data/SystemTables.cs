using System.Data;

namespace DrawingManagementCommon.Data
{
    /// <summary>
    /// 起動時にサーバーから受け取るマスタ（API_COMMON_03）。
    /// </summary>
    public static class SystemTables
    {
        /// <summary>ラベル（LABEL_ID, LABEL）</summary>
        public static DataTable Labels { get; set; }
        /// <summary>メッセージ（MESSAGE_ID, MESSAGE）</summary>
        public static DataTable Messages { get; set; }
        /// <summary>オプション</summary>
        public static DataTable Options { get; set; }
    }
}
