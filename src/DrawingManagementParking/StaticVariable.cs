using System.Collections.Generic;
using DrawingManagementParking.Window;
using static DrawingManagementParking.Const.Enums;

namespace DrawingManagementParking
{
    /// <summary>
    /// 静的変数(全体で使用するもの)
    /// </summary>
    public class StaticVariable
    {
        /// <summary>
        /// webserver setting path
        /// </summary>
        public const string WEB_SETTING = "webserverSetting";
        /// <summary>
        /// 静的変数(プライベートデータ保存用フォルダパス)
        /// </summary>
        public static string PrivateDataFileFolder { get; internal set; }

        /// <summary>
        /// 静的変数（アプリケーションの言語）
        /// </summary>
        /// <value>The application language.</value>
        public static string ApplicationLanguage { get; set; }
        /// <summary>
        /// Being a const, this value is copied into every assembly that references it when that
        /// assembly is compiled, so changing it requires rebuilding those callers too.
        /// ApplicationLanguage has no initializer here and is null until something assigns it; this
        /// class never copies this value into it.
        /// </summary>
        public const string DEFAUTLT_LANGUAGE = "JPN";

        /// <summary>
        /// 静的変数（セキュリティレベル）
        /// </summary>
        public static string SecurityLv { get; set; }

        /// <summary>
        /// 静的変数（ワークフローフラグ）
        /// </summary>
        public static string WorkflowFlg { get; set; }

        /// <summary>
        /// 静的変数（メンテナンスフラグ）
        /// </summary>
        public static string MaintenanceFlg { get; set; }

        /// <summary>
        /// AutoCADの種別
        /// </summary>
        public static AutoCadType AutoCadType { get; set; }

        /// <summary>
        /// AutoCAD 出力先フォルダのパス
        /// </summary>
        public static string AutoCadPlotFolderPath { get; set; }

        /// <summary>
        /// AUTO_CAD_TO_PDFのスクリプトデータ
        /// </summary>
        public static List<string> CADToPDFScript { get; set; } = new List<string>();

        /// <summary>
        /// AccoreConsole戻り値「成功」
        /// </summary>
        public static string AccoreconsoleReturnCodeSuccess = "0";

        /// <summary>
        /// AutoCAD 出力先ファイルのパスのList
        /// </summary>
        public static List<string> AutoCadPlotFilePath { get; set; } = new List<string>();

        /// <summary>
        /// Preview画面グローバル
        /// </summary>
        public static List<G8001P_MultiZumenPreview> MultiPreviewList { get; } = new List<G8001P_MultiZumenPreview>();
    }
}
