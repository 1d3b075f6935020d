// TBW_FILE: ファイルテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// ファイル(TBW_FILE)の列
    /// </summary>
    public enum TBW_FILE
    {
        /// <summary>
        /// ToString() gives the column name. FILEID and FILE_ID, and FILENAME and FILE_NAME, are
        /// different strings, so use the one that matches the data actually read.
        /// </summary>
        DELETE_FLAG,
        DOC_KIND_KBN,
        FILEID,
        FILEID_REF,
        FILENAME,
        FILE_ID,
        FILE_NAME,
        FILE_SEQ,
        FILE_SYU_KB,
        FILE_VERSION,
        KOMOKU_ID_2,
        MAIN_FILE_FLG,
        PDF_FILE_PATH,
        RECORD_ID,
        REVISION_NO,
        SOURCE_FILE_PATH,
        UPLOAD_FLAG,
        U_LOCK_NUM
    }
}
