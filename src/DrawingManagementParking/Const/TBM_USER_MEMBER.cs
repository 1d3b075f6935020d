// TBM_USER_MEMBER: ユーザーグループ所属マスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// ユーザーグループ所属マスタ(TBM_USER_MEMBER)の列
    /// </summary>
    public enum TBM_USER_MEMBER
    {
        USER_GROUP_ID,
        USER_ID
    }
}
