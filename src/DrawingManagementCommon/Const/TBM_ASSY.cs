// TBM_ASSY: ASSYマスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// ASSYマスタ(TBM_ASSY)の列
    /// </summary>
    public enum TBM_ASSY
    {
        ASSY_CODE,
        ASSY_NAME
    }
}
