/*
 * Holds the parking module's constants: list names, string codes for print, document type and UI
 * options, and enums that name request parameters, record-type queries, import targets and
 * search-tree inputs. Nothing here keeps state or runs logic. The string codes are compared as
 * text, so callers must pass the exact digits shown. Members given explicit numbers keep those
 * values even if their lines are reordered. Members without numbers take values from their
 * position.
 */
namespace DrawingManagementParking.Const
{
    public partial class ConstValueParking
    {
        /// <summary>
        /// Four list names, each a distinct string, so one list can be looked up by name without
        /// clashing with another.
        /// </summary>
        public class ParamRef
        {
            public const string OPEN = "OpenList";
            public const string CHG_DISP = "ChangeDispList";
            public const string NG = "UnableDispList";
            public const string ERROR = "ErrorList";
        }

        /// <summary>
        /// GetTargetInfoParamを取得する際に渡すパラメータ
        /// </summary>
        public enum GET_RECORDTYPE_PARKING
        {
            /// <summary>
            /// The values run 0 to 5 with no gaps, one per kind of record information that can be
            /// asked for.
            /// </summary>
            dataKbn = 0,
            docType = 1,
            hasLink = 2,
            changeableKaitei = 3,
            enableHaizu = 4,
            enableHaizuKaijo = 5
        }

        /// <summary>
        /// リクエストパラメータ
        /// </summary>
        public enum ReqParams
        {
            /// <summary>
            /// Also numbered 0 to 5 without gaps. RecordIds and RecordId are separate members with
            /// different values, so the plural and singular forms are not interchangeable.
            /// </summary>
            RecordIds = 0,
            ErrorRecords = 1,
            FolderId = 2,
            ProcType = 3,
            RecordId = 4,
            KaiteiNo = 5
        }

        /// <summary>
        /// 指示書取込対象項目
        /// </summary>
        public enum SHIJISHO_IMPORT_TARGET
        {
            /// <summary>
            /// 関連指示書番号
            /// </summary>
            KANREN_SHIJISHONO,
            /// <summary>
            /// 配付先
            /// </summary>
            HAIFU,
            /// <summary>
            /// 作業コメント
            /// </summary>
            SAGYO,
            /// <summary>
            /// 台数
            /// </summary>
            DAISU,
            /// <summary>
            /// 明細
            /// </summary>
            MEISAI,
            /// <summary>
            /// 制作指示フラグ
            /// </summary>
            SEISAKU_SHIJI
        }

        /// <summary>
        /// Print codes are the strings "0", "1" and "2", not integers, so they must be compared as
        /// strings.
        /// </summary>
        public class PrintKbn
        {
            public const string NG = "0";
            public const string OK = "1";
            public const string STAMP = "2";
        }

        /// <summary>
        /// Document types are the string codes "0" to "4". A value outside this set, such as an
        /// empty string, matches none of them.
        /// </summary>
        public class DocumentType
        {
            /// <summary>
            /// 通常図面
            /// </summary>
            public const string NORMAL = "0";
            /// <summary>
            /// 仕様書（BOM図）
            /// </summary>
            public const string BOM = "1";
            /// <summary>
            /// 指示書
            /// </summary>
            public const string SHIJI = "2";
            /// <summary>
            /// コピー依頼書
            /// </summary>
            public const string COPY_REQ = "3";
            /// <summary>
            /// 目録
            /// </summary>
            public const string MOKUROKU = "4";
        }

        /// <summary>
        /// Members with the same name hold different codes in the option classes that follow:
        /// ETSURAN is "2" here but "1" in SearchCustomEnter, and PROPERTY is "3" here but "2"
        /// there. Always take a code from the class that matches the setting being read.
        /// </summary>
        public class SearchCustomForcus
        {
            public const string KANRI_NO = "1";
            public const string ETSURAN = "2";
            public const string PROPERTY = "3";
            public const string KIZON_FOCUS = "4";
        }

        public class SearchCustomEnter
        {
            public const string ETSURAN = "1";
            public const string PROPERTY = "2";
            public const string SHORI_NASHI = "3";
        }

        /// <summary>
        /// PROPERTY here is "4", which again differs from the same-named member in the two search
        /// classes above.
        /// </summary>
        public class ExcelCustom
        {
            public const string MULTI_VIEWER = "1";
            public const string SINGLE_VIEWER = "2";
            public const string MULTI_FILE = "3";
            public const string PROPERTY = "4";
        }

        /// <summary>
        /// Three mutually exclusive viewer codes, "1" to "3".
        /// </summary>
        public class ZumenViewerCustom
        {
            public const string CHECK_EVERY_TIME = "1";
            public const string NEW_ALWAYS = "2";
            public const string EXISTING_ALWAYS = "3";
        }

        /// <summary>
        /// 検索用の木構造を生成するために使用するパラメータ
        /// </summary>
        public enum SearchTreeParam
        {
            /// <summary>ルートフォルダ名</summary>
            RootFolderName,
            /// <summary>選択時に作成するフォルダ</summary>
            Folder_Id,
            /// <summary>Folder_Id の値の種類（曖昧検索）「MKANRINO」「MUNIT」「MAREA」「MTOSHU」</summary>
            Folder_Type,
            /// <summary>検索キーワード（曖昧検索）<値の配列></summary>
            Keyword,
            /// <summary>短いキーワードでの検索を許可するか？</summary>
            ConfirmYes,
            /// <summary>対象項目リストのソート順を指定する（0オリジン）</summary>
            CustomSort
        }

        /// <summary>
        /// The value is the same text as the constant's name.
        /// </summary>
        public const string PUBLISH_INIT = "PUBLISH_INIT";

        /// <summary>
        /// The value differs from the constant's name, so anything that looks up this setting sees
        /// the text "PUBLISH_MST".
        /// </summary>
        public const string HAITA_PUBLISH_SETTING = "PUBLISH_MST";
    }
}
