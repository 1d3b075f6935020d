// TMP_ZOKUSEI_GROUP_P: 属性グループ一時表(パーキング)テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// 属性グループ一時表(パーキング)(TMP_ZOKUSEI_GROUP_P)の列
    /// </summary>
    public enum TMP_ZOKUSEI_GROUP_P
    {
        DATA_KBN
    }
}
