/*
 * Holds one copy request's header as a flat set of settable properties: strings for codes, names
 * and flags, ints for counts and fees, and a DataTable of settings. The constructor gives nearly
 * every property a starting value, mostly empty strings, "0" or "1" codes and zero counts. Code
 * reading a new instance therefore sees no null for those properties. CROSS is the exception: it
 * is left null. getDeepCopy builds a fresh instance and writes each property back over those
 * defaults, giving the copy its own DataTable so changes to either side do not reach the other.
 */
using System.Data;
using DrawingManagementCommon.Const;

namespace DrawingManagementParking.Data
{
    /// <summary>
    /// コピー依頼情報
    /// </summary>
    public partial class CopyRequestHeaderInfo
    {
        /// <summary>
        /// Sets the starting values. Any property added to the class and not assigned here starts
        /// as null for strings or 0 for ints.
        /// </summary>
        public CopyRequestHeaderInfo()
        {
            this.COPY_REQUEST_NO = "";                  // COPY_REQUEST_NO
            // The request kind starts as fixed literal text, unlike the empty strings around it.
            this.REQUEST_KBN = "コピー依頼";     // REQUEST_KBN
            this.HAKKO_DATE = "";                       // HAKKO_DATE
            this.HAKKO_NAME = "";                       // HAKKO_NAME
            this.PRODUCT_KBN_ID = "";                   // PRODUCT_KBN_ID
            this.PRODUCT_KBN_VALUE = "";                // PRODUCT_KBN_VALUE
            this.HAIFUSAKI = "";                        // HAIFUSAKI
            this.HAITATSUSAKI = "";        // HAITATSUSAKI
            this.SAKUBAN = "";                          // SAKUBAN
            this.FUTAN_CODE = "";                       // FUTAN_CODE
            this.KAISYU = "";                           // KAISYU
            // The paper and fold codes start at "1" and the finishing flag at "0". These values
            // are strings and are never parsed here.
            this.YOUSHI_KBN = "1";          // YOUSHI_KBN
            this.ORI_KBN = "1";             // ORI_KBN
            this.SHIAGE_FUYO = "0";         // SHIAGE_FUYO
            this.SHIAGE_HODOME = "";                    // SHIAGE_HODOME
            this.SHIAGE_ANAAKE = "";                    // SHIAGE_ANAAKE

            this.DAISHI = "0";              // DAISHI
            this.DAISHI_COLOR = "";                     // DAISHI_COLOR
            // "All" starts selected ("1"), while the three specific output targets start as empty
            // strings, not "0".
            this.OUTPUT_TARGET_ALL = "1";
            this.OUTPUT_TARGET_HONTAI = "";
            this.OUTPUT_TARGET_KOJI = "";
            this.OUTPUT_TARGET_HOSYU = "";
            this.HYOJYUNZU = "1";                       // 標準図(規定値1)
            this.SAME_ZUMEN_OUTPUT = "0";   // SAME_ZUMEN_OUTPUT
            this.NYUSHUKKO = "0";           // NYUSHUKKO
            this.HENKYAKU = "0";            // HENKYAKU
            this.KIBO_NOKI = "";                        // KIBO_NOKI
            this.SUETSUKE = "";                         // SUETSUKE
            this.SEIHON = "";                           // SEIHON
            this.SEIHON_SHURUI = "";                    // SEIHON_SHURUI
            this.SEIHON_SIZE = "";                      // SEIHON_SIZE
            this.HYOSHI_FLG = "0";           // HYOSHI_FLG
            this.HYOSHI_TITLE = "";                     // HYOSHI_TITLE
            this.HYOSHI_SAKUBAN = "";                   // HYOSHI_SAKUBAN
            this.HYOSHI_BUKKEN_NAME = "";               // HYOSHI_BUKKEN_NAME
            this.HYOSHI_KATASHIKI = "";                 // HYOSHI_KATASHIKI
            this.HYOSHI_GOKI = "";                      // HYOSHI_GOKI
            this.HYOSHI_YOTO = "";                      // HYOSHI_YOTO
            this.BIKOU = "";                            // BIKOU
            // An int fee, unlike the string fields around it, so zero means no extra charge has
            // been entered.
            this.FEE_ETC = 0;               // その他料金
            this.IN_HIDUKE = "1";           // 日付       規定値1
            this.IN_SONAE = "0";            // 備え       規定値0
            this.IN_TEIKOU = "0";           // 低耐雪     規定値0
            this.IN_SANKOU = "0";           // 参考       規定値0
            this.IN_EIBUN = "0";            // 英文       規定値0
            // Each size starts with a string code. A2 and A3 share the same starting code, "3".
            this.SIZE_A1 = "2";              // A1()
            this.SIZE_A2 = "3";              // A2()
            this.SIZE_A3 = "3";              // A3()
            this.SIZE_A4 = "4";              // A4()
            // Every copy count for the whole job, for instructions and for the specification
            // group, starts at 0 for each A-size.
            this.BUSU_ALL = 0;              // 部数
            this.BUSU_ALL_A1 = 0;      // 部数(全般A1)
            this.BUSU_ALL_A2 = 0;      // 部数(全般A2)
            this.BUSU_ALL_A3 = 0;      // 部数(全般A3)
            this.BUSU_ALL_A4 = 0;      // 部数(全般A4)
            this.BUSU_SHIJISHO = 0;         // 部数(指示書)
            this.BUSU_SHIJISHO_A1 = 0; // 部数(指示書A1)
            this.BUSU_SHIJISHO_A2 = 0; // 部数(指示書A2)
            this.BUSU_SHIJISHO_A3 = 0; // 部数(指示書A3)
            this.BUSU_SHIJISHO_A4 = 0; // 部数(指示書A4)
            this.BUSU_BUHINHYO_SHIJISHO = 0;         // 部数(仕様,B参照)
            this.BUSU_BUHINHYO_SHIJISHO_A1 = 0; // 部数(仕様,B参照A1)
            this.BUSU_BUHINHYO_SHIJISHO_A2 = 0; // 部数(仕様,B参照A2)
            this.BUSU_BUHINHYO_SHIJISHO_A3 = 0; // 部数(仕様,B参照A3)
            this.BUSU_BUHINHYO_SHIJISHO_A4 = 0; // 部数(仕様,B参照A4)
            // Per-size sheet counts also start at 0; nothing in this class derives them from the
            // counts above.
            this.COPY_NUM_A1 = 0;           // コピー枚数(A1)
            this.COPY_NUM_A2 = 0;           // コピー枚数(A2)
            this.COPY_NUM_A3 = 0;           // コピー枚数(A3)
            this.COPY_NUM_A4 = 0;           // コピー枚数(A4)
            // Request, billing and flag statuses all start as "0".
            this.IRAI_STATUS = "0";         // IRAI_STATUS    規定値0
            this.SEIKYU_STATUS = "0";       // SEIKYU_STATUS  規定値0
            this.BRAIN_NG_FLG = "0";        // BRAIN_NG_FLG   規定値0
            this.SUETSUKE_REMAIND_PAGE = 0; // 末付け消し残りページ数
            // A new empty table with no columns or rows. Callers must fill it, or replace it with
            // a loaded table, before reading rows.
            this.SETTING_LIST = new DataTable(); // DataTableの初期化
        }

        /// <summary>
        /// Plain auto-properties with no validation, so any value, including null or an unlisted
        /// code, can be stored.
        /// </summary>
        public string COPY_REQUEST_NO { get; set; }
        public string REQUEST_KBN { get; set; }
        public string HAKKO_DATE { get; set; }
        public string HAKKO_NAME { get; set; }
        public string PRODUCT_KBN_ID { get; set; }
        public string PRODUCT_KBN_VALUE { get; set; }
        public string HAIFUSAKI { get; set; }
        public string HAITATSUSAKI { get; set; }
        public string SAKUBAN { get; set; }
        public string FUTAN_CODE { get; set; }
        public string KAISYU { get; set; }
        public string YOUSHI_KBN { get; set; }
        public string ORI_KBN { get; set; }
        public string SHIAGE_FUYO { get; set; }
        public string SHIAGE_HODOME { get; set; }
        public string SHIAGE_ANAAKE { get; set; }
        /// <summary>
        /// Not assigned in the constructor, so it is null on a new instance. getDeepCopy still
        /// copies it, null included.
        /// </summary>
        public string CROSS { get; set; }
        public string DAISHI { get; set; }
        public string DAISHI_COLOR { get; set; }
        public string OUTPUT_TARGET_ALL { get; set; }
        public string OUTPUT_TARGET_HONTAI { get; set; }
        public string OUTPUT_TARGET_KOJI { get; set; }
        public string OUTPUT_TARGET_HOSYU { get; set; }
        public string HYOJYUNZU { get; set; }
        public string SAME_ZUMEN_OUTPUT { get; set; }
        public string NYUSHUKKO { get; set; }
        public string HENKYAKU { get; set; }
        public string KIBO_NOKI { get; set; }
        public string SUETSUKE { get; set; }
        public string SEIHON { get; set; }
        public string SEIHON_SHURUI { get; set; }
        public string SEIHON_SIZE { get; set; }
        public string HYOSHI_FLG { get; set; }
        public string HYOSHI_TITLE { get; set; }
        public string HYOSHI_SAKUBAN { get; set; }
        public string HYOSHI_BUKKEN_NAME { get; set; }
        public string HYOSHI_KATASHIKI { get; set; }
        public string HYOSHI_GOKI { get; set; }
        public string HYOSHI_YOTO { get; set; }
        public string BIKOU { get; set; }
        public int FEE_ETC { get; set; }
        public string IN_HIDUKE { get; set; }
        public string IN_SONAE { get; set; }
        public string IN_TEIKOU { get; set; }
        public string IN_SANKOU { get; set; }
        public string IN_EIBUN { get; set; }
        public string SIZE_A1 { get; set; }
        public string SIZE_A2 { get; set; }
        public string SIZE_A3 { get; set; }
        public string SIZE_A4 { get; set; }
        public int BUSU_ALL { get; set; }
        public int BUSU_ALL_A1 { get; set; }
        public int BUSU_ALL_A2 { get; set; }
        public int BUSU_ALL_A3 { get; set; }
        public int BUSU_ALL_A4 { get; set; }
        public int BUSU_SHIJISHO { get; set; }
        public int BUSU_SHIJISHO_A1 { get; set; }
        public int BUSU_SHIJISHO_A2 { get; set; }
        public int BUSU_SHIJISHO_A3 { get; set; }
        public int BUSU_SHIJISHO_A4 { get; set; }
        public int BUSU_BUHINHYO_SHIJISHO { get; set; }
        public int BUSU_BUHINHYO_SHIJISHO_A1 { get; set; }
        public int BUSU_BUHINHYO_SHIJISHO_A2 { get; set; }
        public int BUSU_BUHINHYO_SHIJISHO_A3 { get; set; }
        public int BUSU_BUHINHYO_SHIJISHO_A4 { get; set; }
        public int COPY_NUM_A1 { get; set; }
        public int COPY_NUM_A2 { get; set; }
        public int COPY_NUM_A3 { get; set; }
        public int COPY_NUM_A4 { get; set; }
        /// <summary>
        /// Also not assigned in the constructor, so it starts at the int default 0. getDeepCopy
        /// copies it.
        /// </summary>
        public int BUSU_ZUMI { get; set; }
        public string IRAI_STATUS { get; set; }
        public string SEIKYU_STATUS { get; set; }
        public string BRAIN_NG_FLG { get; set; }
        public int SUETSUKE_REMAIND_PAGE { get; set; }
        /// <summary>
        /// May be set to null. getDeepCopy checks for null before copying.
        /// </summary>
        public DataTable SETTING_LIST { get; set; }

        /// <summary>
        /// Returns an independent copy. Strings are immutable and ints are values, so copying their
        /// references or values is enough; only the DataTable needs a real copy.
        /// </summary>
        public CopyRequestHeaderInfo getDeepCopy()
        {
            // The constructor runs first. Any property this method does not copy would silently
            // keep its constructor default in the copy, so each new property must also be added
            // here.
            CopyRequestHeaderInfo copy = new CopyRequestHeaderInfo();
            copy.COPY_REQUEST_NO = this.COPY_REQUEST_NO;
            copy.REQUEST_KBN = this.REQUEST_KBN;
            copy.HAKKO_DATE = this.HAKKO_DATE;
            copy.HAKKO_NAME = this.HAKKO_NAME;
            copy.PRODUCT_KBN_ID = this.PRODUCT_KBN_ID;
            copy.PRODUCT_KBN_VALUE = this.PRODUCT_KBN_VALUE;
            copy.HAIFUSAKI = this.HAIFUSAKI;
            copy.HAITATSUSAKI = this.HAITATSUSAKI;
            copy.SAKUBAN = this.SAKUBAN;
            copy.FUTAN_CODE = this.FUTAN_CODE;
            copy.KAISYU = this.KAISYU;
            copy.YOUSHI_KBN = this.YOUSHI_KBN;
            copy.ORI_KBN = this.ORI_KBN;
            copy.SHIAGE_FUYO = this.SHIAGE_FUYO;
            copy.SHIAGE_HODOME = this.SHIAGE_HODOME;
            copy.SHIAGE_ANAAKE = this.SHIAGE_ANAAKE;
            copy.CROSS = this.CROSS;
            copy.DAISHI = this.DAISHI;
            copy.DAISHI_COLOR = this.DAISHI_COLOR;
            copy.OUTPUT_TARGET_ALL = this.OUTPUT_TARGET_ALL;
            copy.OUTPUT_TARGET_HONTAI = this.OUTPUT_TARGET_HONTAI;
            copy.OUTPUT_TARGET_KOJI = this.OUTPUT_TARGET_KOJI;
            copy.OUTPUT_TARGET_HOSYU = this.OUTPUT_TARGET_HOSYU;
            copy.HYOJYUNZU = this.HYOJYUNZU;
            copy.SAME_ZUMEN_OUTPUT = this.SAME_ZUMEN_OUTPUT;
            copy.NYUSHUKKO = this.NYUSHUKKO;
            copy.HENKYAKU = this.HENKYAKU;
            copy.KIBO_NOKI = this.KIBO_NOKI;
            copy.SUETSUKE = this.SUETSUKE;
            copy.SEIHON = this.SEIHON;
            copy.SEIHON_SHURUI = this.SEIHON_SHURUI;
            copy.SEIHON_SIZE = this.SEIHON_SIZE;
            copy.HYOSHI_FLG = this.HYOSHI_FLG;
            copy.HYOSHI_TITLE = this.HYOSHI_TITLE;
            copy.HYOSHI_SAKUBAN = this.HYOSHI_SAKUBAN;
            copy.HYOSHI_BUKKEN_NAME = this.HYOSHI_BUKKEN_NAME;
            copy.HYOSHI_KATASHIKI = this.HYOSHI_KATASHIKI;
            copy.HYOSHI_GOKI = this.HYOSHI_GOKI;
            copy.HYOSHI_YOTO = this.HYOSHI_YOTO;
            copy.BIKOU = this.BIKOU;
            // FEE_ETC and the counts below are ints, so they are copied by value.
            copy.FEE_ETC = this.FEE_ETC;
            copy.IN_HIDUKE = this.IN_HIDUKE;
            copy.IN_SONAE = this.IN_SONAE;
            copy.IN_TEIKOU = this.IN_TEIKOU;
            copy.IN_SANKOU = this.IN_SANKOU;
            copy.IN_EIBUN = this.IN_EIBUN;
            copy.SIZE_A1 = this.SIZE_A1;
            copy.SIZE_A2 = this.SIZE_A2;
            copy.SIZE_A3 = this.SIZE_A3;
            copy.SIZE_A4 = this.SIZE_A4;
            copy.BUSU_ALL = this.BUSU_ALL;
            copy.BUSU_ALL_A1 = this.BUSU_ALL_A1;
            copy.BUSU_ALL_A2 = this.BUSU_ALL_A2;
            copy.BUSU_ALL_A3 = this.BUSU_ALL_A3;
            copy.BUSU_ALL_A4 = this.BUSU_ALL_A4;
            copy.BUSU_SHIJISHO = this.BUSU_SHIJISHO;
            copy.BUSU_SHIJISHO_A1 = this.BUSU_SHIJISHO_A1;
            copy.BUSU_SHIJISHO_A2 = this.BUSU_SHIJISHO_A2;
            copy.BUSU_SHIJISHO_A3 = this.BUSU_SHIJISHO_A3;
            copy.BUSU_SHIJISHO_A4 = this.BUSU_SHIJISHO_A4;
            copy.BUSU_BUHINHYO_SHIJISHO = this.BUSU_BUHINHYO_SHIJISHO;
            copy.BUSU_BUHINHYO_SHIJISHO_A1 = this.BUSU_BUHINHYO_SHIJISHO_A1;
            copy.BUSU_BUHINHYO_SHIJISHO_A2 = this.BUSU_BUHINHYO_SHIJISHO_A2;
            copy.BUSU_BUHINHYO_SHIJISHO_A3 = this.BUSU_BUHINHYO_SHIJISHO_A3;
            copy.BUSU_BUHINHYO_SHIJISHO_A4 = this.BUSU_BUHINHYO_SHIJISHO_A4;
            copy.COPY_NUM_A1 = this.COPY_NUM_A1;
            copy.COPY_NUM_A2 = this.COPY_NUM_A2;
            copy.COPY_NUM_A3 = this.COPY_NUM_A3;
            copy.COPY_NUM_A4 = this.COPY_NUM_A4;
            copy.BUSU_ZUMI = this.BUSU_ZUMI;
            copy.IRAI_STATUS = this.IRAI_STATUS;
            copy.SEIKYU_STATUS = this.SEIKYU_STATUS;
            copy.BRAIN_NG_FLG = this.BRAIN_NG_FLG;
            copy.SUETSUKE_REMAIND_PAGE = this.SUETSUKE_REMAIND_PAGE;
            // DataTable.Copy copies both the columns and the rows, so editing the copy's settings
            // leaves the original untouched. A null table stays null instead of becoming the empty
            // table the constructor created.
            copy.SETTING_LIST = this.SETTING_LIST == null ? null : this.SETTING_LIST.Copy();
            return copy;
        }
    }
}
