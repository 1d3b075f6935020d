// TBW_FILE_P: ファイル(パーキング)テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// ファイル(パーキング)(TBW_FILE_P)の列
    /// </summary>
    public enum TBW_FILE_P
    {
        DOC_KIND_KBN,
        FILE_ID,
        FILE_MAKE_TIME,
        FILE_NAME,
        KAITEI_NO,
        OI_NO,
        RECORD_ID,
        SORT_KEY
    }
}
