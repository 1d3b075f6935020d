// TBW_MOKUROKU_HEADER: 成果物目録ヘッダテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 成果物目録ヘッダ(TBW_MOKUROKU_HEADER)の列
    /// </summary>
    public enum TBW_MOKUROKU_HEADER
    {
        /// <summary>
        /// Members are column names read through ToString(). DENKI, KENCHIKU, KIKAI and SEKO each
        /// have BIKO, KANRI_NO and RECORD_ID; MANUAL has only KANRI_NO and RECORD_ID.
        /// </summary>
        DENKI_BIKO,
        DENKI_KANRI_NO,
        DENKI_RECORD_ID,
        JUKETSU_BIKO,
        KAITEI_NO,
        KENCHIKU_BIKO,
        KENCHIKU_KANRI_NO,
        KENCHIKU_RECORD_ID,
        KIKAI_BIKO,
        KIKAI_KANRI_NO,
        KIKAI_RECORD_ID,
        MANUAL_KANRI_NO,
        MANUAL_RECORD_ID,
        MOKUROKU_NO,
        RECORD_ID,
        SAKUSEI_DATE,
        SAKUSEI_USER_ID,
        SEKO_BIKO,
        SEKO_KANRI_NO,
        SEKO_RECORD_ID,
        TOKKI_JIKO
    }
}
