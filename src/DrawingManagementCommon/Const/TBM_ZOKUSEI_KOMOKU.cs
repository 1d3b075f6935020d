// TBM_ZOKUSEI_KOMOKU: 属性項目マスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 属性項目マスタ(TBM_ZOKUSEI_KOMOKU)の列
    /// </summary>
    public enum TBM_ZOKUSEI_KOMOKU
    {
        ZOKUSEI_KOMOKU_ID
    }
}
