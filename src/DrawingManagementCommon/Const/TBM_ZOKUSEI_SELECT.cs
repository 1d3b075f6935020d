// TBM_ZOKUSEI_SELECT: 属性選択肢マスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 属性選択肢マスタ(TBM_ZOKUSEI_SELECT)の列
    /// </summary>
    public enum TBM_ZOKUSEI_SELECT
    {
        CD,
        CODE,
        KAITEI_NO,
        KEY,
        LIST_VALUE,
        NAME,
        VALUE
    }
}
