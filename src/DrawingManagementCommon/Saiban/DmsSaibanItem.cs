// DmsSaibanItem: 採番 (番号の払い出し) を頼む/受け取る 1 レコード分の情報と その属性値
using System.Collections.Generic;

namespace DrawingManagementCommon.Saiban
{
    /// <summary>
    /// 採番対象レコード
    /// </summary>
    public class DmsSaibanItem
    {
        /// <summary>レコードID (新規は空文字列)</summary>
        public string RECORD_ID { get; set; }

        /// <summary>改訂No</summary>
        public string KAITEI_NO { get; set; }

        /// <summary>ファイルID</summary>
        public string FILE_ID { get; set; }

        /// <summary>追番</summary>
        public string OI_NO { get; set; }

        /// <summary>属性値の一覧 (採番された番号もここに返る)</summary>
        public List<ZokuseiValue> ZOKUSEI_VALUE_LIST { get; set; }

        /// <summary>
        /// 属性値 (属性グループID・属性項目ID・値)
        /// </summary>
        public class ZokuseiValue
        {
            /// <summary>属性グループID</summary>
            public string ZOKUSEI_GROUP_ID { get; set; }

            /// <summary>属性項目ID</summary>
            public string ZOKUSEI_KOMOKU_ID { get; set; }

            /// <summary>値</summary>
            public string ZOKUSEI_VALUE { get; set; }
        }
    }
}
