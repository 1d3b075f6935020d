namespace DrawingManagementParking.Window
{
    public partial class GP0003_CopyRequest
    {
        /// <summary>
        /// 旧コピー依頼書の明細（1 行 = 1 図面）。G8002PA で流用するときは新しい明細
        /// （DrawingManagementParking.Data.CopyRequestMeisaiInfo）に 明細番号・レベル・図番・作業 を写す。
        /// </summary>
        public class CopyRequestMeisaiInfo
        {
            /// <summary>明細番号</summary>
            public string MEISAI_NO { get; set; } = "";
            /// <summary>レベル（1 から）</summary>
            public int LEVEL { get; set; } = 1;
            /// <summary>図番</summary>
            public string ZUBAN { get; set; } = "";
            /// <summary>作業</summary>
            public string SAGYO { get; set; } = "";
            /// <summary>処理区分（出力する など）</summary>
            public string SHORI_KBN { get; set; } = "";
            /// <summary>レコードID</summary>
            public string RECORD_ID { get; set; } = "";
            /// <summary>改訂番号</summary>
            public string KAITEI_NO { get; set; } = "";
            /// <summary>合計ページ数</summary>
            public int PAGECOUNT_TOTAL { get; set; }
            /// <summary>変更サイズ</summary>
            public string PAPER_SIZE { get; set; } = "";
            /// <summary>作図サイズ</summary>
            public string PAPER_SIZE_DEF { get; set; } = "";
            /// <summary>帳票種類</summary>
            public string DOCUMENT_TYPE { get; set; } = "";
            /// <summary>文書区分（組図 など）</summary>
            public string DOCUMENT_KBN { get; set; } = "";
            /// <summary>技術区分（電気・機械）</summary>
            public string TECH_KBN { get; set; } = "";
        }
    }
}
