/*
 * Holds one WebAPIDefine per server operation in mutable static fields. Fields without an
 * initializer are null until assigned. The last three start with defaults; both property fields
 * begin as the same G0004P_Property API and keep it unless reassigned.
 */
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 製品版ごとに差し替える WebAPI（起動時に Program が設定する）
    /// </summary>
    public static class CustomWebAPI
    {
        /// <summary>ログインチェック API</summary>
        public static WebAPIDefine Login;
        /// <summary>
        /// Like the other fields without an initializer, this is null until something assigns it.
        /// </summary>
        public static WebAPIDefine DownloadPdf;
        public static WebAPIDefine GetCurrentRecordInfoAPI;
        /// <summary>属性定義取得 API</summary>
        public static WebAPIDefine M0003_ZokuseiMaster;
        /// <summary>採番取得 API</summary>
        public static WebAPIDefine G0005_Saiban;
        /// <summary>新規申請 API</summary>
        public static WebAPIDefine Shinsei;
        /// <summary>申請取消 API</summary>
        public static WebAPIDefine ShinseiCancel;
        /// <summary>承認 API</summary>
        public static WebAPIDefine Shonin;
        /// <summary>差戻し API</summary>
        public static WebAPIDefine Sashimodoshi;
        /// <summary>自動承認 API</summary>
        public static WebAPIDefine SelfApproval;
        public static WebAPIDefine G0009_SeiTenkai;
        public static WebAPIDefine SeiTenkai;
        public static WebAPIDefine G0010_GyakuTenkai;
        public static WebAPIDefine GyakuTenkai;
        public static WebAPIDefine CsvOutput;
        public static WebAPIDefine G0013_Customize;
        public static WebAPIDefine G0017_CheckCountUp;
        /// <summary>帳票印刷・登録状況</summary>
        public static WebAPIDefine G0008_Indicator;
        /// <summary>
        /// Also has no default, so it stays null until assigned.
        /// </summary>
        public static WebAPIDefine AddFolder;

        // 以下は Program が設定しない（製品版で差し替えない）API。既定の API を持つ。
        /// <summary>プロパティ（図面情報）の保存・チェックイン</summary>
        public static WebAPIDefine G0004_Property = WebAPIDefine.G0004P_Property;
        /// <summary>プロパティの保存・チェックイン（アップロードするファイルがあるとき）</summary>
        public static WebAPIDefine G0004_PropertyFileUpload = WebAPIDefine.G0004P_Property;
        /// <summary>関連ファイルのアップロード</summary>
        public static WebAPIDefine Related = WebAPIDefine.R0033_FileUpload;
    }
}
