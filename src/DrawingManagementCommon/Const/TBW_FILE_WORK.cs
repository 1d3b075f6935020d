// TBW_FILE_WORK: 作業中ファイルテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 作業中ファイル(TBW_FILE_WORK)の列
    /// </summary>
    public enum TBW_FILE_WORK
    {
        FILE_ID
    }
}
