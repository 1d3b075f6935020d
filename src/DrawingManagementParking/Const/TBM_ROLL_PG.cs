// TBM_ROLL_PG: ロール別画面権限マスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// ロール別画面権限マスタ(TBM_ROLL_PG)の列
    /// </summary>
    public enum TBM_ROLL_PG
    {
        ACCESS_KBN,
        DISP_ID,
        ROLL_ID
    }
}
