// TBW_ZOKUSEI: 属性値テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 属性値(TBW_ZOKUSEI)の列
    /// </summary>
    public enum TBW_ZOKUSEI
    {
        ZOKUSEI_GROUP_ID,
        ZOKUSEI_KOMOKU_ID
    }
}
