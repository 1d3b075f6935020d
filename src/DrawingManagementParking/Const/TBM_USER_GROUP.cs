// TBM_USER_GROUP: ユーザーグループマスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// ユーザーグループマスタ(TBM_USER_GROUP)の列
    /// </summary>
    public enum TBM_USER_GROUP
    {
        PARENT_ID,
        SORT_KEY,
        USER_GROUP_ID,
        USER_GROUP_NAME
    }
}
