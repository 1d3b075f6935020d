// TBW_RECORD_WORK: 作業中レコード(チェックアウト)テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 作業中レコード(チェックアウト)(TBW_RECORD_WORK)の列
    /// </summary>
    public enum TBW_RECORD_WORK
    {
        CHECK_OUT_USER
    }
}
