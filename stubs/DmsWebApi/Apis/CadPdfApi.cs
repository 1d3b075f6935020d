// 図面管理サーバー（WebAPI）の代替: what CadToPdf downloads before it drives AutoCAD's console (ProcId PID_PK2003):
// DmsAcPdfInitDataWebAPI (the plot-setting files, the AutoCAD folders, the paper sizes) and DmsDownloadScriptWebAPI
// (the plot scripts A1.scr..A4.scr and the plot-setting files themselves).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// CAD→PDF 変換の設定 API。マスタは TBM_KUBUN:
  /// CAD_INIT_FILE（KOMOKU_NAME = 印刷設定ファイル名）、CAD_SETTING_FILE_PATH（KOMOKU_CD = STANDARD / LT、KOMOKU_NAME・KOMOKU_VALUE =
  /// 標準版・LT 版の印刷設定フォルダ、{userid} 入り）、CAD_CONVERT_SIZE_JPN / CAD_CONVERT_SIZE_ENG（KOMOKU_CD = A1..A4、KOMOKU_NAME = 用紙名）。
  /// 印刷設定ファイルの中身は TBM_CAD_SETTING_FILE（FILE_NAME, AUTOCAD_TYPE: 空 = 共通, CONTENT）。
  /// スクリプトは用紙ごとに作る（Shift_JIS、5 行目が用紙名: クライアントが言語に合う用紙名で置き換える）。
  /// </summary>
  public sealed class CadPdfApi : IApiFamily {
    public const string SettingFileTable = "TBM_CAD_SETTING_FILE";

    /// <summary>ファイルが見つかりません: {0}</summary>
    public const string FileNotFound = "E0099";

    private readonly DataStore store;

    public CadPdfApi(DataStore store) {
      this.store = store;
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public void Register(ApiRouter router) {
      var init = new Dictionary<string, ApiHandler> { ["PID_PK2003"] = InitData };
      router.Add("DmsAcPdfInitDataWebAPI", req => ApiRouter.ByProcId(req, init));
      var download = new Dictionary<string, ApiHandler> { ["PID_PK2003"] = Download };
      router.Add("DmsDownloadScriptWebAPI", req => ApiRouter.ByProcId(req, download));
    }

    private List<JObject> Kubun(string kbn) => store.FindRows(Users.KubunTable, "KBN_CD", kbn);

    /// <summary>
    /// PROC_TYPE LOAD_INIT → CAD_INIT_FILE_LIST（KOMOKU_NAME）, CAD_SETTING_FILE_PATH（KOMOKU_ID, KOMOKU_NAME, KOMOKU_VALUE）。
    /// LOAD_SIZE, OS_LANGUAGE（JPN / ENG） → CAD_CONVERT_SIZE_LIST（KOMOKU_ID, KOMOKU_NAME）
    /// </summary>
    private ApiResponse InitData(ApiRequest req) {
      switch (req.Param("PROC_TYPE")) {
        case "LOAD_INIT":
          return new ApiResponse()
            .Set("CAD_INIT_FILE_LIST", new JArray(Kubun("CAD_INIT_FILE").Select(r => new JObject { ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME") })))
            .Set("CAD_SETTING_FILE_PATH", new JArray(Kubun("CAD_SETTING_FILE_PATH").Select(r => new JObject {
              ["KOMOKU_ID"] = DataStore.Get(r, "KOMOKU_CD"), ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME"),
              ["KOMOKU_VALUE"] = DataStore.Get(r, "KOMOKU_VALUE"),
            })));
        case "LOAD_SIZE":
          string lang = req.Param("OS_LANGUAGE") == "JPN" ? "JPN" : "ENG";
          return new ApiResponse().Set("CAD_CONVERT_SIZE_LIST", new JArray(Kubun("CAD_CONVERT_SIZE_" + lang)
            .Select(r => new JObject { ["KOMOKU_ID"] = DataStore.Get(r, "KOMOKU_CD"), ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME") })));
      }
      return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("PROC_TYPE"));
    }

    /// <summary>
    /// FILE_TYPE script, FILE_NAME（A1.scr..A4.scr） → その用紙の印刷スクリプト。
    /// FILE_TYPE settings, FILE_NAME, AUTOCAD_TYPE → 印刷設定ファイル（その版のもの、無ければ共通のもの）。無いファイルは E0099。
    /// </summary>
    private ApiResponse Download(ApiRequest req) {
      string name = req.Param("FILE_NAME");
      if (req.Param("FILE_TYPE") == "script") {
        string paper = name.EndsWith(".scr", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : "";
        var size = Kubun("CAD_CONVERT_SIZE_ENG").FirstOrDefault(r => DataStore.Get(r, "KOMOKU_CD") == paper);
        if (size == null) return ApiResponse.Message(FileNotFound, name);
        return ApiResponse.File(name, Encoding.GetEncoding("Shift_JIS").GetBytes(Script(DataStore.Get(size, "KOMOKU_NAME"))));
      }
      if (req.Param("FILE_TYPE") == "settings") {
        var files = store.FindRows(SettingFileTable, "FILE_NAME", name);
        var file = files.FirstOrDefault(f => DataStore.Get(f, "AUTOCAD_TYPE") == req.Param("AUTOCAD_TYPE"))
          ?? files.FirstOrDefault(f => DataStore.Get(f, "AUTOCAD_TYPE") == "");
        if (file == null) return ApiResponse.Message(FileNotFound, name);
        return ApiResponse.File(name, Encoding.UTF8.GetBytes(DataStore.Get(file, "CONTENT")));
      }
      return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("FILE_TYPE"));
    }

    /// <summary>
    /// -PLOT の答え（詳細設定あり・モデル・プリンタ・用紙（5 行目）・単位・向き・上下反転・範囲・尺度・中心・印刷スタイル・線の太さ・
    /// 出力ファイル名（空 = 図面のフォルダに既定の名前）・変更の保存・印刷の実行）
    /// </summary>
    public static string Script(string paperName) => string.Join("\r\n", new[] {
      "-PLOT", "Y", "Model", "DWG To PDF.pc3", paperName, "Millimeters", "Landscape", "N", "Extents", "Fit", "Center", "Y",
      "Synchro.ctb", "Y", "A", "", "N", "Y", "QUIT", "",
    });
  }
}
