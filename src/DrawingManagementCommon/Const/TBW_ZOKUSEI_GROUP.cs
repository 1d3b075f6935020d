// TBW_ZOKUSEI_GROUP: 属性グループテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 属性グループ(TBW_ZOKUSEI_GROUP)の列
    /// </summary>
    public enum TBW_ZOKUSEI_GROUP
    {
        ZOKUSEI_GROUP_ID,
        ZOKUSEI_GROUP_NAME
    }
}
