/*
 * Declares the nested types used by the search-only form. DmsSearchItem holds one search condition
 * as seven string properties that all start empty. InputType exposes static column-type names,
 * each read once from DmsCommonConstValue.ColumnType through ToString. The four enums name request
 * parameters, response parameters and the entries of the two right-click menus. The enums hold no
 * logic here, so their names and their order are what other code relies on. Where a member is
 * turned into a string for a parameter key, as the Excel add-in form in this document does with
 * its own enums, renaming the member changes the key that is sent or read. These enums are private
 * and nested, so a same-named enum in another form is a separate type.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Security;
using System.Web;

using DrawingManagement.Common;

using DrawingManagementCommon.Trans;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;

using DrawingManagementParking.Common;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win;
using FarPoint.Win.Spread.Model;
using Microsoft.Win32;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 検索専用画面
    /// </summary>
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        /// <summary>
        /// 検索条件設定用情報クラス
        /// </summary>
        public class DmsSearchItem
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public DmsSearchItem()
            {
                // Every property starts as an empty string rather than null. Code that builds a
                // condition can leave unused fields unset, and readers can still compare or
                // concatenate any field without a null check.
                ZOKUSEI_GROUP_ID = "";
                ZOKUSEI_KOMOKU_ID = "";
                OPERATION = "";
                SEARCH_VALUE = "";
                // An empty sort key is the default for a new condition, so an item only takes part
                // in ordering when a caller fills this field.
                SORT_KEY = "";
                SEARCH_OPE_KBN = "";
                // The sheet number is a string like the other fields, so it stays empty until a
                // caller sets it.
                SHEET_NUMBER = "";
            }

            /// <summary>
            /// ZOKUSEI_GROUP_ID
            /// </summary>
            public string ZOKUSEI_GROUP_ID { get; set; }

            /// <summary>
            /// ZOKUSEI_KOMOKU_ID
            /// </summary>
            public string ZOKUSEI_KOMOKU_ID { get; set; }

            /// <summary>
            /// OPERATION
            /// </summary>
            public string OPERATION { get; set; }

            /// <summary>
            /// SEARCH_VALUE
            /// </summary>
            public string SEARCH_VALUE { get; set; }

            /// <summary>
            /// SORT_KEY
            /// </summary>
            public string SORT_KEY { get; set; }

            /// <summary>
            /// SEARCH_OPE_KBN
            /// </summary>
            public string SEARCH_OPE_KBN { get; set; }

            /// <summary>
            /// SHEET_NUMBER
            /// </summary>
            public string SHEET_NUMBER { get; set; }
        }

        /// <summary>
        /// 各種項目種別
        /// </summary>
        private class InputType
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public InputType()
            {
            }

            /// <summary>TEXT設定</summary>
            public static string TEXT = DmsCommonConstValue.ColumnType.TEXT.ToString();
            /// <summary>DATE設定</summary>
            public static string DATE = DmsCommonConstValue.ColumnType.DATE.ToString();
            /// <summary>NUM設定</summary>
            public static string NUM = DmsCommonConstValue.ColumnType.NUM.ToString();
            /// <summary>FLAG設定</summary>
            public static string FLAG = DmsCommonConstValue.ColumnType.FLG.ToString();
            /// <summary>LINK設定</summary>
            public static string LINK = DmsCommonConstValue.ColumnType.LINK.ToString();
            /// <summary>SELECT設定</summary>
            public static string SEL = DmsCommonConstValue.ColumnType.SELECT.ToString();
            /// <summary>SAIBAN設定</summary>
            public static string SAIBAN = DmsCommonConstValue.ColumnType.SAIBAN.ToString();
            /// <summary>CUSTOM設定</summary>
            public static string CUSTOM = DmsCommonConstValue.ColumnType.CUSTOM.ToString();
            /// <summary>KAITEI設定</summary>
            public static string KAITEI = DmsCommonConstValue.ColumnType.KAITEI.ToString();
        }

        /// <summary>
        /// 処理サーバ呼出し時リクエスト設定内容
        /// </summary>
        private enum REQ_PARAMS
        {
            /// <summary>呼出し元画面名</summary>
            ControlName,
            /// <summary>処理種別</summary>
            ProcType,
            /// <summary>データ区分</summary>
            Datakbn,
            /// <summary>検索条件情報</summary>
            SearchItemList,
            /// <summary>フォルダID</summary>
            FolderId,
            /// <summary>フィルターID(共通)</summary>
            FilterCommon,
            /// <summary>フィルターID(ユーザ)</summary>
            FilterUser
        }

        /// <summary>
        /// 処理サーバ呼出し時受取り設定内容
        /// </summary>
        private enum RES_PARAMS
        {
            /// <summary>製品区分</summary>
            ProductKbn,
            /// <summary>フォルダID</summary>
            FolderId,
            /// <summary>一覧項目リスト</summary>
            ColumnList,
            /// <summary>配置情報リスト</summary>
            SearchEntryList,
            /// <summary>使用済み条件情報リスト</summary>
            JokenList,
            /// <summary>使用済みカスタム条件リスト</summary>
            JokenCustomList,
            /// <summary>検索範囲</summary>
            SearchRange,
            /// <summary>属性選択リスト</summary>
            ZokuseiSelectList,
            /// <summary>メッセージID</summary>
            MessageId,
            /// <summary>インスタンスタイプ</summary>
            DocType,
            /// <summary>リンク存在フラグ</summary>
            HasLink,
            /// <summary>パーキングフラグ</summary>
            IsParking,
            /// <summary>禁止フラグ</summary>
            ProhibitFlg,
            /// <summary>レコードステータス</summary>
            RECORD_STATUS
        }

        /// <summary>
        /// 子階層右クリックメニュー項目
        /// </summary>
        private enum SPR_CONTEXT_MENU
        {
            /// <summary>追加</summary>
            ADD,
            /// <summary>開く</summary>
            OPEN,
            /// <summary>印刷</summary>
            PRINT,
            /// <summary>プロパティ</summary>
            PROPERTIES,
            /// <summary>名前を付けて保存する</summary>
            SAVEAS,
            /// <summary>アップロード</summary>
            UPLOAD,
            /// <summary>アップロードと次工程イメージ生成</summary>
            UPLOADREL,
            /// <summary>オンラインチェックアウト</summary>
            SENDWORK,
            /// <summary>サーバチェックイン</summary>
            SENDCOMMON,
            /// <summary>区切り線0</summary>
            BAR0,
            /// <summary>正展開</summary>
            SEITENKAI,
            /// <summary>逆展開</summary>
            GYAKUTENKAI,
            /// <summary>ファイル展開</summary>
            LINK,
            /// <summary>区切り線1</summary>
            BAR1,
            /// <summary>チェックアウト</summary>
            CHECKOUT,
            /// <summary>チェックイン</summary>
            CHECKIN,
            /// <summary>チェックアウト取消</summary>
            CHECKOUT_CANCEL,
            /// <summary>区切り線2</summary>
            BAR2,
            /// <summary>申請書作成</summary>
            SHINSEI,
            /// <summary>登録確定</summary>
            SELF_APPROVAL,
            /// <summary>区切り線3</summary>
            BAR3,
            /// <summary>削除</summary>
            DELETE,
            /// <summary>区切り線4</summary>
            BAR4,
            /// <summary>CSV出力</summary>
            CSV,
            /// <summary>カスタム</summary>
            DISPCUSTOM,
            /// <summary>更新</summary>
            REFRESH,
            /// <summary>区切り線5</summary>
            BAR5,
            /// <summary>部品表に禁止設定</summary>
            PROHIBIT,
            /// <summary>部品表の禁止を解除</summary>
            PROHIBIT_CANCEL,
            /// <summary>改訂NOを付ける</summary>
            EDIT_KAITEI_NO,
            /// <summary>
            /// This member has no summary, unlike its neighbours. Its underlying value is one more
            /// than EDIT_KAITEI_NO's, so inserting or removing a member above it shifts its value
            /// and the values of the publish entries below it.
            /// </summary>
            BAR_PARKING_2,
            /// <summary>図面公開依頼</summary>
            SEND_TO_PUBLISH,
            /// <summary>図面・部品表公開依頼</summary>
            SEND_TO_PUBLISH_BOM,
            /// <summary>公開から削除</summary>
            DEL_FROM_PUBLISH
        }

        /// <summary>
        /// 右クリックメニュー
        /// </summary>
        private enum SPR_CONTEXT_MENU_PARKING
        {
            /// <summary>図面</summary>
            ZUMEN,
            /// <summary>区切り線</summary>
            SEPARATOR,
            /// <summary>部品</summary>
            BUHIN,
            /// <summary>指示</summary>
            SHIJI,
            /// <summary>図面目録</summary>
            ZUMENMOKUROKU,
            /// <summary>コピー</summary>
            COPY,
            /// <summary>作業リンク</summary>
            SAGYOLINK
        }
    }
}
