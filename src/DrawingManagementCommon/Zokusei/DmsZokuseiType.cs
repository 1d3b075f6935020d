// DmsZokuseiType: 属性項目の入力タイプ (値は ZokuseiKomoku.INPUT_TYPE のコード)
namespace DrawingManagementCommon.Zokusei
{
    /// <summary>
    /// 属性項目の入力タイプ。値はサーバーの INPUT_TYPE コード
    /// (1:文字列 2:日付 3:数値 4:チェックボックス 5:ハイパーリンク 6:ファイル参照 7:図番 8:ボタン 9:画像 11:工番出力元)。
    /// </summary>
    public enum DmsZokuseiType
    {
        /// <summary>文字列</summary>
        STRING = 1,
        /// <summary>日付</summary>
        DATEPICKER = 2,
        /// <summary>チェックボックス</summary>
        CHECKBOX = 4,
        /// <summary>ハイパーリンク</summary>
        HyperLink = 5,
        /// <summary>ファイル参照</summary>
        FILEREF = 6,
        /// <summary>チェックボックス (検索画面での呼び名)</summary>
        Checkbox = CHECKBOX,
        /// <summary>日付 (検索画面での呼び名: 日付範囲をラジオで選ぶ項目)</summary>
        DateRadio = DATEPICKER
    }
}
