// TBW_RECORD: レコードテーブルの列名 (TBW_RECORD.X.ToString() が列名) と状態値 STATUSVALUE
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// レコード(TBW_RECORD)の列と状態値。
    /// 列は列挙値 (Enum として辞書のキーにも使われる) で、STATUSVALUE を入れ子に持つため静的クラスとしている。
    /// </summary>
    public static class TBW_RECORD
    {
        /// <summary>
        /// 列名の列挙
        /// </summary>
        public enum Column
        {
            BUNSHO_KANRI_NO,
            EVENT_DATETIME,
            FILE_FLG,
            ITKEY,
            KAITEI_NO,
            PDF_STATUS,
            RECORDID,
            RECORD_ID,
            RECORD_NAME,
            RECORD_VERSION,
            RYAKUBAN,
            SCR_KAITEI_NO,
            SHONIN_DATE,
            SHONIN_KBN,
            STATUS,
            STATUS_CD,
            UPDATE_DATETIME_TBW,
            VERSION,
            VERSION_NUM
        }

        public static readonly Column BUNSHO_KANRI_NO = Column.BUNSHO_KANRI_NO;
        /// <summary>承認の日時: SHONIN_DATE（指示書 R が GetRecordInfo の承認日をこの名前で読む）</summary>
        public static readonly Column EVENT_DATETIME = Column.SHONIN_DATE;
        public static readonly Column FILE_FLG = Column.FILE_FLG;
        public static readonly Column ITKEY = Column.ITKEY;
        public static readonly Column KAITEI_NO = Column.KAITEI_NO;
        public static readonly Column PDF_STATUS = Column.PDF_STATUS;
        public static readonly Column RECORDID = Column.RECORDID;
        public static readonly Column RECORD_ID = Column.RECORD_ID;
        public static readonly Column RECORD_NAME = Column.RECORD_NAME;
        public static readonly Column RECORD_VERSION = Column.RECORD_VERSION;
        public static readonly Column RYAKUBAN = Column.RYAKUBAN;
        public static readonly Column SCR_KAITEI_NO = Column.SCR_KAITEI_NO;
        public static readonly Column SHONIN_DATE = Column.SHONIN_DATE;
        /// <summary>承認区分: レコードの状態 STATUS そのもの（指示書 A が GetRecordInfo の STATUS をこの名前で読む）</summary>
        public static readonly Column SHONIN_KBN = Column.STATUS;
        public static readonly Column STATUS = Column.STATUS;
        /// <summary>状態コード: レコードの状態 STATUS そのもの（指示書 R が GetRecordInfo の STATUS をこの名前で読む）</summary>
        public static readonly Column STATUS_CD = Column.STATUS;
        public static readonly Column UPDATE_DATETIME_TBW = Column.UPDATE_DATETIME_TBW;
        public static readonly Column VERSION = Column.VERSION;
        public static readonly Column VERSION_NUM = Column.VERSION_NUM;

        /// <summary>
        /// レコード状態 (STATUS 列の値)
        /// </summary>
        public enum STATUSVALUE
        {
            /// <summary>採番済 (未登録)</summary>
            SAIBAN = 0,
            /// <summary>チェックアウト中</summary>
            CHECHOUT = 1,
            /// <summary>チェックイン済</summary>
            CHECHIN = 2,
            /// <summary>改訂中</summary>
            KAITEI = 3
        }
    }
}
