/*
 * Holds one detail line of a copy request as settable properties: identifying numbers, document
 * codes, sort keys, per-size page counts and flags. The constructor gives each property a starting
 * value. It has no copy method and no table, unlike the header class.
 */
using DrawingManagementCommon.Const;

namespace DrawingManagementParking.Data
{
    /// <summary>
    /// コピー依頼情報
    /// </summary>
    public class CopyRequestMeisaiInfo
    {
        public CopyRequestMeisaiInfo()
        {
            this.COPY_REQUEST_NO = "";          // COPY_REQUEST_NO
            this.RECORD_ID = "";                // RECORD_ID
            this.KAITEI_NO = "";                // KAITEI_NO
            this.MEISAI_NO = "";                // MEISAI_NO
            // The level starts at 1, not 0.
            this.LV = 1;
            this.ZUBAN = "";                    // ZUBAN
            this.SAGYO = "";                    // SAGYO
            this.STATUS = "";                   // STATUS
            this.SHORI_KBN = "";                // SHORI_KBN
            this.PAPER_SIZE = "";               // PAPER_SIZE
            this.PAPER_SIZE_DEF = "";   // PAPER_SIZE_DEF
            this.HINMEI = "";                   // HINMEI
            // Starts empty, so it matches none of the DocumentType codes "0" to "4" until it is
            // set.
            this.DOCUMENT_TYPE = "";                   // DOCUMENT_TYPE
            this.DOCUMENT_KBN = "";             // DOCUMENT_KBN
            this.TECH_KBN = "";                 // TECH_KBN
            this.SONAE = "";                    // SONAE
            this.HYOJUN = "";                       // 標準図
            // In an ascending sort on SORT_KEY, a row still at 999999 comes after every row with a
            // smaller key.
            this.SORT_KEY = 999999;         // SORT_KEY
            this.P_ZUBAN = "";                //P_ZUBAN
            // Nullable, so "not set" (null) can be told apart from a real key of 0.
            this.P_SORT_KEY = null;                 // P_SORT_KEY

            // A string, so it sorts as text: "99" comes after "10", and also after "100".
            this.SORT_KEY_DOCTYPE = "99";      // SORT_KEY_DOCTYPE
            this.PAGECOUNT_A1 = 0;              // A1
            this.PAGECOUNT_A2 = 0;              // A2
            this.PAGECOUNT_A3 = 0;              // A3
            this.PAGECOUNT_A4 = 0;              // A4
            // Set on its own. Nothing in this class adds up PAGECOUNT_A1 to PAGECOUNT_A4 or keeps
            // the total in step with them.
            this.PAGECOUNT_TOTAL = 0;           // 合計ページ数
            this.OLD_DATA_FLG = "0";            // OLD_DATA_FLG        規定値0
            this.HONTAI_FLG = "";               // HONTAI
            this.KOJI_FLG = "";                 // KOJI
            this.HOSYU_FLG = "";                    // HOSYU
            this.SIZE_PER_PAGE = "";            // SIZE_PER_PAGE
            // An int flag, unlike the string flags above, starting at 0.
            this.GENZUKO_TENKAI_FLG = 0;    // GENZUKO_TENKAI_FLG
        }

        public string COPY_REQUEST_NO { get; set; }
        public string RECORD_ID { get; set; }
        public string KAITEI_NO { get; set; }
        public string MEISAI_NO { get; set; }
        public int LV { get; set; }
        public string ZUBAN { get; set; }
        public string SAGYO { get; set; }
        public string STATUS { get; set; }
        public string SHORI_KBN { get; set; }
        public string PAPER_SIZE { get; set; }
        public string PAPER_SIZE_DEF { get; set; }
        public string HINMEI { get; set; }
        public string DOCUMENT_TYPE { get; set; }
        public string DOCUMENT_KBN { get; set; }
        public string TECH_KBN { get; set; }
        public string SONAE { get; set; }
        public string HYOJUN { get; set; }
        public int SORT_KEY { get; set; }
        public string P_ZUBAN { get; set; }
        public int? P_SORT_KEY { get; set; }
        public string SORT_KEY_DOCTYPE { get; set; }
        public int PAGECOUNT_A1 { get; set; }
        public int PAGECOUNT_A2 { get; set; }
        public int PAGECOUNT_A3 { get; set; }
        public int PAGECOUNT_A4 { get; set; }
        public int PAGECOUNT_TOTAL { get; set; }
        public string OLD_DATA_FLG { get; set; }
        public string HONTAI_FLG { get; set; }
        public string KOJI_FLG { get; set; }
        public string HOSYU_FLG { get; set; }
        public string SIZE_PER_PAGE { get; set; }
        public int GENZUKO_TENKAI_FLG { get; set; }
    }
}
