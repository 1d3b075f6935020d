/*
 * Declares the catalog form's private and public enums, which map named keys to integer positions
 * for request data, response data, catalog info fields, list settings and grid columns. Only the
 * first member of each enum gets an explicit value, except for one alias. Each later member takes
 * the previous value plus one, so inserting or reordering a member renumbers every member after
 * it.
 */
using System.Windows.Forms;

using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 目録画面
    /// </summary>
    public partial class G8008P_Mokuroku : DmsBaseForm
    {
        #region 定数

        /// <summary>検索種別</summary>
        private enum JSON_REQ
        {
            // ---------------
            // データ
            // ---------------
            RecordId = 0,
            // ---------------
            // 帳票呼出用キー
            // InquiryWindow.SearchType
            // ---------------
            SearchType = 1,
            /// <summary>
            /// Numbering continues from SearchType = 1, so Sakuban is 2, ShijishoNo 3, KanriNo 4,
            /// DataKbn 5 and KaiteiNo 6.
            /// </summary>
            Sakuban,
            ShijishoNo,
            KanriNo,
            DataKbn,
            KaiteiNo,
            // ---------------
            // データ
            // ---------------
            MokurokuHeader,
            /// <summary>
            /// MokurokuHeader is 7, so this group runs from 8 to 10, IsCheckIn is 11 and KaiteiInfo
            /// is 12.
            /// </summary>
            MokurokuMeisai,
            MokurokuInfo,
            MokurokuKaitei,
            // ---------------
            // リクエストパラメータ
            // ---------------
            IsCheckIn,
            // ---------------
            KaiteiInfo,
            /// <summary>
            /// JuketsuFileName is 13, FileName is 14 and the last member, RecordInfo, is 15.
            /// </summary>
            JuketsuFileName,
            FileName,
            // ---------------
            RecordInfo,
        }

        /// <summary>検索結果種別</summary>
        private enum JSON_RES
        {
            /// <summary>
            /// These positions are separate from JSON_REQ's. The same name can have a different
            /// number: MokurokuHeader is 7 there but 2 here.
            /// </summary>
            MokurokuInfo = 0,
            KaiteiInfo,
            // ---------------
            // リクエストデータの再利用
            // ---------------
            MokurokuHeader,
            MokurokuMeisai,
            // ---------------
            WritableFlg,
            /// <summary>
            /// Counting on from WritableFlg = 4, UploadFileList is 5 and KaiteiNo ends this group
            /// at 11.
            /// </summary>
            UploadFileList,
            ZokuseiGroupIdCommon,
            ZokuseiKomokuIdKanriNo,
            ZumenMokurokuZokuseiKomoku,
            ZokuseiKoumokuList,
            SaibanZokuseiList,
            KaiteiNo,
            // ---------------
            RecordInfo,
            /// <summary>
            /// RecordInfo is 12, so MainFileId is 13 and the last member, FileName, is 17.
            /// </summary>
            MainFileId,
            RecordList,
            Hinmei,
            RecordId,
            FileName,
        }

        /// <summary>目録理由一覧の区分</summary>
        public enum LIST_TYPE
        {
            /// <summary>改定</summary>
            KAITEI = 0,
            /// <summary>指示書情報</summary>
            SHIJISYO = 1,
        }

        /// <summary>目録情報</summary>
        private enum MOKUROKU_INFO
        {
            KANRINO = 0,
            KAITEINO,

            // 作業指示書出力情報
            MODEL,
            /// <summary>
            /// After KANRINO = 0 and KAITEINO = 1, the work-order fields run from MODEL = 2 to
            /// BUKKEN_NAME = 9.
            /// </summary>
            JOB_NO,
            KANRIBANGOU,
            KOJINAME,
            KOJIYMD,
            KAISHUNAME,
            KAISHUYMD,
            BUKKEN_NAME,
        }

        /// <summary>目録・改定・指示書一覧情報</summary>
        public enum listConfIdx
        {
            LIST_KOMOKU_NAME = 0,
            LIST_KOMOKU_ID,
            LIST_WIDTH,
            /// <summary>
            /// This member is nested in listConfIdx, so it does not clash with the enum LIST_TYPE.
            /// Its value is 3.
            /// </summary>
            LIST_TYPE,
            LIST_COL_TYPE,
            COL_BUTTON_NAME,
            LOCK_FLG,
        }
        #region カラム定数
        /// <summary> 作成情報 </summary>
        private enum COLUMNS_HEADER
        {
            SAKUSEI_USER_NAME = 0, ///< 作図者
            SAKUSEI_DATE_DISP, ///< 作図日
        }

        /// <summary> 改訂一覧カラム定数 </summary>
        private enum COLUMNS_KAITEI
        {
            DELTA_NO = 0,      //改訂記号
            TEISEI_DATE,       //改訂日
            TEISEI_RIYU,       //理由
            TEISEI_NAME,       //改訂者

        }
        /// <summary> 指示書一覧カラム定数 </summary>
        private enum COLUMNS_SIJISYO
        {
                SHIJISHO_KANRI_NO = 0,  //管理番号
                REFERENCE,              //REF番号
                /// <summary>
                /// This alias shares value 1 with REFERENCE, so the REF number and the reference
                /// button column use the same index.
                /// </summary>
                SHIJISHO_SANSHO = REFERENCE, //指示書参照（ボタン列）
                /// <summary>
                /// Numbering continues from the alias's value 1, so HAKKO_DATE is 2, not 3.
                /// </summary>
                HAKKO_DATE,             //発行日
                HAKKO_RIYU,             //発行理由
                ASSY_NAME,              //号機
                BAD_CODE,               //不良コード
                HAKKO_NAME,             //発行者
                SHIJISHO_RECORD_ID,     //レコードID
                SHIJISHO_KAITEI_NO,     //指示書改定記号
                /// <summary>
                /// The count continues through HAKKO_NAME = 6 and SHIJISHO_RECORD_ID = 7, so
                /// MEISAI_NO is 9.
                /// </summary>
                MEISAI_NO,              //目録明細版番
        }

        #endregion カラム定数

        #endregion
    }
}
