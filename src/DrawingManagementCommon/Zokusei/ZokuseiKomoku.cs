// ZokuseiKomoku: 属性項目 (サーバーが JSON で送る一覧の 1 項目。スプレッドの列定義になる)
namespace DrawingManagementCommon.Zokusei
{
    /// <summary>
    /// 属性項目
    /// </summary>
    public partial class ZokuseiKomoku
    {
        /// <summary>属性グループID</summary>
        public string ZOKUSEI_GROUP_ID { get; set; }

        /// <summary>属性項目ID</summary>
        public string ZOKUSEI_KOMOKU_ID { get; set; }

        /// <summary>属性項目名</summary>
        public string ZOKUSEI_KOMOKU_NAME { get; set; }

        /// <summary>入力タイプ (DmsZokuseiType のコード)</summary>
        public string INPUT_TYPE { get; set; }

        /// <summary>入力書式 (日付の表示書式など)</summary>
        public string INPUT_FORM { get; set; }

        /// <summary>表示幅 (0 は非表示)</summary>
        public int WIDTH { get; set; }

        /// <summary>最大桁数 (バイト数)</summary>
        public int LENGTH { get; set; }

        /// <summary>必須入力フラグ ("1":必須)</summary>
        public string MUST_INPUT_FLG { get; set; }

        /// <summary>共通フラグ ("1":共通属性)</summary>
        public string COMMON_FLG { get; set; }

        /// <summary>システム固定フラグ ("1":システム固定)</summary>
        public string SYSTEM_FIX_FLG { get; set; }

        /// <summary>採番画面表示フラグ ("1":表示)</summary>
        public string SAIBAN_DISP_FLG { get; set; }

        /// <summary>入力不可フラグ ("1":入力不可)</summary>
        public string INPUT_DISABLED_FLG { get; set; }

        /// <summary>IMEモード (null は指定なし)</summary>
        public string IME_MODE { get; set; }

        /// <summary>初期値</summary>
        public string INIT { get; set; }

        /// <summary>レコード並び順 (1 以上が並び替えの優先順位、0 は並び替えなし)</summary>
        public int RECORD_SORT_NO { get; set; }

        /// <summary>並び順の昇降 ("ASC" / "DESC")</summary>
        public string ASC_DESC { get; set; }

        /// <summary>
        /// データテーブルで この項目の値を持つ列の名前: 属性グループIDがあれば "グループID_項目ID"、なければ項目ID。
        /// </summary>
        public string BindColumnName()
        {
            if (string.IsNullOrEmpty(ZOKUSEI_GROUP_ID))
            {
                return ZOKUSEI_KOMOKU_ID;
            }
            return ZOKUSEI_GROUP_ID + "_" + ZOKUSEI_KOMOKU_ID;
        }

        /// <summary>
        /// 列見出しに出す名前 (属性項目名、なければ項目ID)
        /// </summary>
        public string ColumnHeaderName()
        {
            return string.IsNullOrEmpty(ZOKUSEI_KOMOKU_NAME) ? ZOKUSEI_KOMOKU_ID : ZOKUSEI_KOMOKU_NAME;
        }

        /// <summary>
        /// 初期値 (未設定は空文字列)
        /// </summary>
        public string GetInitValue()
        {
            return INIT ?? string.Empty;
        }

        /// <summary>
        /// 入力タイプ。INPUT_TYPE が空か数値でなければ文字列。
        /// </summary>
        public DmsZokuseiType getType()
        {
            int code;
            if (int.TryParse(INPUT_TYPE, out code))
            {
                return (DmsZokuseiType)code;
            }
            return DmsZokuseiType.STRING;
        }
    }
}
