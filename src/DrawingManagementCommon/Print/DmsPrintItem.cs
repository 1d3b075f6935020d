namespace DrawingManagementCommon.Print
{
    /// <summary>
    /// 印刷する 1 ファイル（どのレコード・改訂のものか）
    /// </summary>
    public class DmsPrintItem
    {
        /// <summary>レコードID</summary>
        public string RECORD_ID { get; set; }

        /// <summary>改訂番号</summary>
        public int KAITEI_NO { get; set; }

        /// <summary>印刷する PDF のパス</summary>
        public string FilePath { get; set; }
    }
}
