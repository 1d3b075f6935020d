/*
 * Shared constants: screen ids, security levels and confidentiality classes, folder kinds,
 * attribute input-type codes and menu modes. System.ComponentModel supplies the Description
 * attribute that holds the display names of the confidentiality classes.
 */
using System.ComponentModel;

namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 共通の定数
    /// </summary>
    public static class DmsCommonConstValue
    {
        /// <summary>
        /// 画面 ID。権限（ログイン応答の AccessLevels）は画面 ID の名前ごとに持つ。
        /// </summary>
        public enum FormId
        {
            /// <summary>
            /// Values are numbered from 0 in declaration order, so inserting a member shifts the
            /// numbers of every member after it; lookups by name are not affected.
            /// </summary>
            DRPARKINGLAYOUT,
            F48,
            G0006,
            G8009,
            GP0001A_BUHINHYO_EDIT,
            GP0001R_BUHINHYO_EDIT_R,
            GP0002A_SHIJISHO_EDIT,
            GP0002R_SHIJISHO_EDIT_R,
            GP0003_COPYREQUEST_EDIT,
            G8002PA_COPYREQUEST_N_E,
            G8002PR_COPYREQUEST_N_R,
            G8008P_MOKUROKU_E,
            G0005P,
            G0002P,
            GP0005,
            GP0006,
            GP0002,
            GP0003,
            GP0008,
            G8005P,
            G8005,
            G1008,
            G8001,
            G8041,
            G8042,
            G8068,
            G8069,
            G8043,
            G8055,
            G8056,
            G8059,
            G8045,
            G8004,
            G8053,
            MENU,
            COPY_REQUEST_MENU,
            GP0001,
            GP0001A,
            SEIZUZUMI_SHINSEICHU,
            GAKUTENKAI_SHINSEICHU,
            ZUMEN_MEISAI_KAKUTEI_VIEW,
            ZUMEN_MEISAI_RIREKI_VIEW,
            IRAI_KAKUTEI,
            IRAI_RIREKI,
            DISP_LINKTEKIYO_REKISAKU_RIREKI,
            WORK_REKI_KAKUTEI,
            WORK_REKI_RIREKI,
            WORK_OYA,
            DISP_LINKTEKIYO_ALLEDIT,
            F_046,
            F_044,
            F_004,
            GP0004,
            G0001_Login,
            Dialog_Link,
            GP0008P_SagyoLink,
            /// <summary>
            /// RecordRequestBaseForm sets this as its GamenId.
            /// </summary>
            Main,
            DISP_CUSTOM,
            GP4001R,
            EXCEL_ADD_IN,
            GP0002_Ricchu_Dialog,
            PARKING_GP0008,
            G0009,
            G0010,
            G0041,
            G0042,
            G0068,
            G0069,
            G0043,
            G0055,
            G0056,
            G0059,
            G0045,
            M0004P_Policy,
        }

        /// <summary>
        /// 権限レベル（画面ごとに NONE &lt; 参照 &lt; 更新 &lt; 追加 &lt; 削除）と、
        /// レコードの機密区分（表示名を Description に持つ）
        /// </summary>
        public enum SECURITY
        {
            /// <summary>
            /// Levels are plain ints in rising order, so comparisons work; for example, UPDATE (2)
            /// &gt;= READ (1) is true and ADD (3) &gt;= DELETE (4) is false.
            /// </summary>
            NONE = 0,
            /// <summary>
            /// READ, VIEW, REFERENCE and SELECT share the value 1. Parsing any of these names gives
            /// 1, but turning 1 back into text may give any one of them.
            /// </summary>
            READ = 1,
            VIEW = 1,
            REFERENCE = 1,
            SELECT = 1,
            /// <summary>
            /// Six aliases share 2, so the same name-round-trip caution applies.
            /// </summary>
            WRITE = 2,
            EDIT = 2,
            UPDATE = 2,
            READWRITE = 2,
            Item02 = 2,
            SECURITY_2 = 2,
            /// <summary>
            /// ADD and DELETE have no aliases and are the two highest levels.
            /// </summary>
            ADD = 3,
            DELETE = 4,

            // 機密区分（帳票・一覧には Description の表示名で出る）
            [Description("通常")]
            SEC_NORMAL = 10,
            /// <summary>
            /// Confidentiality classes start at 10, so they never equal a permission level.
            /// </summary>
            [Description("公開")]
            KOUKAI = 11,
            [Description("構造秘")]
            KOUZOU = 12,
            [Description("会社秘")]
            KAISHAITEKI = 13,
        }

        /// <summary>
        /// フォルダの種類
        /// </summary>
        public enum FOLDER_TYPE
        {
            /// <summary>
            /// Values run from 0 in declaration order.
            /// </summary>
            COMMON,
            USER_WORK,
            SEARCH_ONLY,
            Parking_G0002p,
            F8_COMUCHECK_KIHYO_COPY,
        }

        /// <summary>
        /// 属性項目（検索結果・プロパティの列）の型：値は属性項目の入力タイプのコード（INPUT_TYPE）。
        /// 検索画面は ToString() の文字列を INPUT_TYPE と比べる（日付 "2"、数値 "3"、フラグ "4"、カスタム "10"）。
        /// </summary>
        public static class ColumnType
        {
            /// <summary>文字</summary>
            public const int TEXT = 1;
            /// <summary>日付</summary>
            public const int DATE = 2;
            /// <summary>数値</summary>
            public const int NUM = 3;
            /// <summary>フラグ（チェックボックス）</summary>
            public const int FLG = 4;
            /// <summary>リンク</summary>
            public const int LINK = 5;
            /// <summary>選択肢</summary>
            public const int SELECT = 6;
            /// <summary>採番（図番）</summary>
            public const int SAIBAN = 7;
            /// <summary>改訂</summary>
            public const int KAITEI = 8;
            /// <summary>カスタム</summary>
            public const int CUSTOM = 10;
        }

        /// <summary>
        /// メニューから行う処理（排他ロックの対象の種類として渡す）
        /// </summary>
        public enum MenuMode
        {
            /// <summary>備考・出図禁止</summary>
            BikouProhibit,
        }
    }
}
