namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// WebAPI の応答（ResJson）のキー。展開画面（正展開・逆展開）が読む。
    /// </summary>
    public static class WebAPIParamKey
    {
        /// <summary>スプレッドの列情報（List&lt;ZokuseiKomoku&gt;）</summary>
        public const string PARAM_KEY_COLUMNS_INFO = "ColumnsInfo";

        /// <summary>展開元（起点）のレコードの行（DataTable、1 行）</summary>
        public const string PARAM_KEY_ROOT_DATA = "RootData";

        /// <summary>登録ファイル情報（List&lt;DmsRecordFile&gt;）</summary>
        public const string PARAM_KEY_RECORDS_INFO = "RecordsInfo";
    }
}
