namespace DrawingManagementParking.Data
{
    /// <summary>
    /// コピー依頼情報：旧コピー依頼書（GP0003_CopyRequest）の配布先ごと・出力の種類ごとの部数
    /// （HAIFU_配布先_種類。ブレインテックのジョブの印刷部数はこれらの合計）
    /// </summary>
    public partial class CopyRequestHeaderInfo
    {
        /// <summary>配布部数：品証・全図面</summary>
        public int HAIFU_HIN_ALL { get; set; }
        /// <summary>配布部数：品証・原寸</summary>
        public int HAIFU_HIN_GENSUN { get; set; }
        /// <summary>配布部数：品証・指示書</summary>
        public int HAIFU_HIN_SHIJISHO { get; set; }
        /// <summary>配布部数：品証・組図</summary>
        public int HAIFU_HIN_KUMIZU { get; set; }
        /// <summary>配布部数：品証・部品表</summary>
        public int HAIFU_HIN_BUHYO { get; set; }
        /// <summary>配布部数：品証・電気</summary>
        public int HAIFU_HIN_DENKI { get; set; }
        /// <summary>配布部数：品証・機械</summary>
        public int HAIFU_HIN_KIKAI { get; set; }

        /// <summary>配布部数：工務・全図面</summary>
        public int HAIFU_KOMU_ALL { get; set; }
        /// <summary>配布部数：工務・原寸</summary>
        public int HAIFU_KOMU_GENSUN { get; set; }
        /// <summary>配布部数：工務・指示書</summary>
        public int HAIFU_KOMU_SHIJISHO { get; set; }
        /// <summary>配布部数：工務・組図</summary>
        public int HAIFU_KOMU_KUMIZU { get; set; }
        /// <summary>配布部数：工務・部品表</summary>
        public int HAIFU_KOMU_BUHYO { get; set; }
        /// <summary>配布部数：工務・電気</summary>
        public int HAIFU_KOMU_DENKI { get; set; }
        /// <summary>配布部数：工務・機械</summary>
        public int HAIFU_KOMU_KIKAI { get; set; }

        /// <summary>配布部数：製作・全図面</summary>
        public int HAIFU_SEISAKU_ALL { get; set; }
        /// <summary>配布部数：製作・原寸</summary>
        public int HAIFU_SEISAKU_GENSUN { get; set; }
        /// <summary>配布部数：製作・指示書</summary>
        public int HAIFU_SEISAKU_SHIJISHO { get; set; }
        /// <summary>配布部数：製作・組図</summary>
        public int HAIFU_SEISAKU_KUMIZU { get; set; }
        /// <summary>配布部数：製作・部品表</summary>
        public int HAIFU_SEISAKU_BUHYO { get; set; }
        /// <summary>配布部数：製作・電気</summary>
        public int HAIFU_SEISAKU_DENKI { get; set; }
        /// <summary>配布部数：製作・機械</summary>
        public int HAIFU_SEISAKU_KIKAI { get; set; }

        /// <summary>配布部数：設計・全図面</summary>
        public int HAIFU_SEKKEI_ALL { get; set; }
        /// <summary>配布部数：設計・原寸</summary>
        public int HAIFU_SEKKEI_GENSUN { get; set; }
        /// <summary>配布部数：設計・指示書</summary>
        public int HAIFU_SEKKEI_SHIJISHO { get; set; }
        /// <summary>配布部数：設計・組図</summary>
        public int HAIFU_SEKKEI_KUMIZU { get; set; }
        /// <summary>配布部数：設計・部品表</summary>
        public int HAIFU_SEKKEI_BUHYO { get; set; }
        /// <summary>配布部数：設計・電気</summary>
        public int HAIFU_SEKKEI_DENKI { get; set; }
        /// <summary>配布部数：設計・機械</summary>
        public int HAIFU_SEKKEI_KIKAI { get; set; }

        /// <summary>配布部数：サービス・全図面</summary>
        public int HAIFU_SERVICE_ALL { get; set; }
        /// <summary>配布部数：サービス・原寸</summary>
        public int HAIFU_SERVICE_GENSUN { get; set; }
        /// <summary>配布部数：サービス・指示書</summary>
        public int HAIFU_SERVICE_SHIJISHO { get; set; }
        /// <summary>配布部数：サービス・組図</summary>
        public int HAIFU_SERVICE_KUMIZU { get; set; }
        /// <summary>配布部数：サービス・部品表</summary>
        public int HAIFU_SERVICE_BUHYO { get; set; }
        /// <summary>配布部数：サービス・電気</summary>
        public int HAIFU_SERVICE_DENKI { get; set; }
        /// <summary>配布部数：サービス・機械</summary>
        public int HAIFU_SERVICE_KIKAI { get; set; }

        /// <summary>配布部数：資材・全図面</summary>
        public int HAIFU_SHIZAI_ALL { get; set; }
        /// <summary>配布部数：資材・原寸</summary>
        public int HAIFU_SHIZAI_GENSUN { get; set; }
        /// <summary>配布部数：資材・指示書</summary>
        public int HAIFU_SHIZAI_SHIJISHO { get; set; }
        /// <summary>配布部数：資材・組図</summary>
        public int HAIFU_SHIZAI_KUMIZU { get; set; }
        /// <summary>配布部数：資材・部品表</summary>
        public int HAIFU_SHIZAI_BUHYO { get; set; }
        /// <summary>配布部数：資材・電気</summary>
        public int HAIFU_SHIZAI_DENKI { get; set; }
        /// <summary>配布部数：資材・機械</summary>
        public int HAIFU_SHIZAI_KIKAI { get; set; }

        /// <summary>配布部数：SAP・全図面</summary>
        public int HAIFU_SAP_ALL { get; set; }
        /// <summary>配布部数：SAP・原寸</summary>
        public int HAIFU_SAP_GENSUN { get; set; }
        /// <summary>配布部数：SAP・指示書</summary>
        public int HAIFU_SAP_SHIJISHO { get; set; }
        /// <summary>配布部数：SAP・組図</summary>
        public int HAIFU_SAP_KUMIZU { get; set; }
        /// <summary>配布部数：SAP・部品表</summary>
        public int HAIFU_SAP_BUHYO { get; set; }
        /// <summary>配布部数：SAP・電気</summary>
        public int HAIFU_SAP_DENKI { get; set; }
        /// <summary>配布部数：SAP・機械</summary>
        public int HAIFU_SAP_KIKAI { get; set; }
    }
}
