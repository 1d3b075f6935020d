// TBW_SHIJISHO_MEISAI: 指示書明細テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// 指示書明細(TBW_SHIJISHO_MEISAI)の列
    /// </summary>
    public enum TBW_SHIJISHO_MEISAI
    {
        /// <summary>
        /// As with the other column enums, ToString() gives the column name exactly as written, for
        /// example "A" or "COPY_FLG". Numeric values follow declaration order.
        /// </summary>
        A,
        B,
        BIKO,
        C,
        CODE,
        COPY_FLG,
        D,
        HINMEI,
        HYOJUN,
        KATASHIKI,
        MEISAI_NO,
        RECORD_ID,
        ROW_ADD_FLG,
        ROW_DEL_FLG,
        SAGYO,
        SHIJISHO_KAITEI_NO,
        SHIJI_KBN,
        SIAGE,
        SOZAI,
        TEHAI_TORIKESHI_FLG,
        UCHISU_A_FLG,
        UCHISU_B_FLG,
        UCHISU_C_FLG,
        UCHISU_D_FLG,
        ZAISHITSU,
        ZUBAN
    }
}
