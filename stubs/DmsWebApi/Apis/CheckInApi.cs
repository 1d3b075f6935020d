// 図面管理サーバー（WebAPI）の代替: the check-in with PDF conversion (DmsCheckInUpload_Parking, used by G0005P, GP0001A,
// GP0002A, G0004P, G8005P): APIs get_DataFiles_Record_Checkin_Common (API No.188: the CAD files to convert and the records'
// management numbers and paper sizes; the conversion's result) and get_DataFiles_Record_Upload (the converted PDFs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// チェックイン時の CAD→PDF 変換の API。
  /// 変換するファイル = レコードの最新の改訂のメインファイルで、拡張子が TBM_CAD_CONVERT_EXT にあるもの（TBW_FILE、FilesApi）。
  /// 変換した PDF は同じレコード・改訂の TBW_FILE の行（SOURCE_FILE_ID = 元の CAD ファイル）になり、同じ元から作った PDF を置き換える。
  /// 変換の結果は元の CAD ファイルの行の PDF_CHANGE_KBN（"1": 変換済、"9": 変換失敗）。
  /// </summary>
  public sealed class CheckInApi : IApiFamily {
    /// <summary>変換済</summary>
    public const string Converted = "1";
    /// <summary>変換失敗</summary>
    public const string ConvertFailed = "9";

    private readonly DataStore store;

    public CheckInApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      var common = new Dictionary<string, ApiHandler> { ["Common"] = TargetFiles, ["DataFileInsert"] = ConvertResult };
      router.Add("get_DataFiles_Record_Checkin_Common", req => ApiRouter.ByProcId(req, common));
      var upload = new Dictionary<string, ApiHandler> { ["DataFileInsert"] = UploadPdf };
      router.Add("get_DataFiles_Record_Upload", req => ApiRouter.ByProcId(req, upload));
    }

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

    private static int Int(JObject row, string column) => int.TryParse(DataStore.Get(row, column), out int n) ? n : 0;

    private static List<string> Ids(ApiRequest req) =>
      (req.Params["RECORD_ID_LIST"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").Distinct().ToList();

    private HashSet<string> CadExtensions() => new HashSet<string>(
      store.Rows(FilesApi.CadExtensionTable).Select(r => DataStore.Get(r, "EXTENSION").ToLowerInvariant()).Where(e => e != ""));

    /// <summary>レコードの最新の改訂番号（TBW_RECORD とファイルの大きい方）</summary>
    private int LatestKaitei(string recordId) =>
      store.FindRows(FilesApi.RecordTable, "RECORD_ID", recordId).Concat(store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId))
        .Select(r => Int(r, "KAITEI_NO")).DefaultIfEmpty(0).Max();

    /// <summary>他のユーザーが排他・チェックアウトしているか</summary>
    private bool HeldByOther(string recordId, string user) =>
      store.Rows(FilesApi.HaitaTable).Any(h => DataStore.Get(h, "HAITA_KBN") == "TBW_RECORD" && DataStore.Get(h, "HAITA_KEY") == recordId
                                                && DataStore.Get(h, "USER_ID") != user)
      || store.FindRows(FilesApi.CheckoutTable, "RECORD_ID", recordId).Any(c => DataStore.Get(c, "USER_ID") != user);

    /// <summary>
    /// Common: RECORD_ID_LIST, CHECK_TIMING（"1": チェックイン前 / "0": チェックイン後） →
    /// TARGET_FILE_LIST（RECORD_ID, KAITEI_NO, OI_NO, FILE_ID, FILE_NAME, DOC_KIND_KBN, DELETE_FLAG）: 最新の改訂の CAD のメインファイル。
    /// チェックイン前は削除した CAD ファイルも DELETE_FLAG "1" で入る（差し替えるファイルがあるかを画面が見る）。
    /// 他のユーザーが編集中のレコードは入らない。
    /// TARGET_FILE_INFO（RECORD_ID, KANRI_NO = 図番, DOC_TYPE = レコードの用紙サイズ "A1図面".."A4図面"）: 変換するファイルのあるレコード
    /// </summary>
    private ApiResponse TargetFiles(ApiRequest req) {
      bool beforeCheckIn = req.Param("CHECK_TIMING") == "1";
      var extensions = CadExtensions();
      var list = new JArray();
      var info = new JArray();
      foreach (var id in Ids(req)) {
        if (HeldByOther(id, req.Session.UserId)) continue;
        string kaitei = LatestKaitei(id).ToString();
        var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", id)
          .Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei && DataStore.Get(f, "MAIN_FILE_FLG") == "1"
                      && extensions.Contains(DataStore.Get(f, "DOC_KIND_KBN").ToLowerInvariant())
                      && (beforeCheckIn || DataStore.Get(f, "DEL_FLG") != "1"))
          .ToList();
        if (files.Count == 0) continue;
        foreach (var f in files) {
          list.Add(new JObject {
            ["RECORD_ID"] = id, ["KAITEI_NO"] = Int(f, "KAITEI_NO"), ["OI_NO"] = Int(f, "OI_NO"), ["FILE_ID"] = DataStore.Get(f, "FILE_ID"),
            ["FILE_NAME"] = DataStore.Get(f, "FILE_NAME"), ["DOC_KIND_KBN"] = DataStore.Get(f, "DOC_KIND_KBN"),
            ["DELETE_FLAG"] = DataStore.Get(f, "DEL_FLG") == "1" ? "1" : "0",
          });
        }
        var rec = store.FindRow(FilesApi.RecordTable, "RECORD_ID", id);
        string name = DataStore.Get(rec, "RECORD_NAME");
        info.Add(new JObject { ["RECORD_ID"] = id, ["KANRI_NO"] = name != "" ? name : id, ["DOC_TYPE"] = DataStore.Get(rec, "DOC_TYPE") });
      }
      return new ApiResponse().Set("TARGET_FILE_LIST", list).Set("TARGET_FILE_INFO", info);
    }

    /// <summary>DataFileInsert: RECORD_ID_LIST, SUCCESS_FLG → 各レコードの最新の改訂の CAD ファイルに変換の結果（PDF_CHANGE_KBN）を記録する</summary>
    private ApiResponse ConvertResult(ApiRequest req) {
      string kbn = req.Param("SUCCESS_FLG") == "1" ? Converted : ConvertFailed;
      var extensions = CadExtensions();
      foreach (var id in Ids(req)) {
        string kaitei = LatestKaitei(id).ToString();
        foreach (var f in store.FindRows(FilesApi.FileTable, "RECORD_ID", id)
                   .Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei && extensions.Contains(DataStore.Get(f, "DOC_KIND_KBN").ToLowerInvariant()))) {
          f["PDF_CHANGE_KBN"] = kbn;
          f["PDF_CHANGE_DATE"] = Now();
        }
      }
      store.Save();
      return new ApiResponse();
    }

    /// <summary>
    /// DataFileInsert（multipart）: UploadFiles（RECORD_ID, FILE_ID = 元の CAD ファイル, FileName, DOC_KIND_KBN ".pdf"）と file0, file1 ... →
    /// PDF をレコードの元のファイルの改訂に登録する（同じ元の PDF は置き換える）。元のファイルの PDF_CHANGE_KBN を変換済にする。
    /// 受け取れなかったファイル（ファイルが無い・元のファイルが無い・他のユーザーが編集中）は ERROR_FILE_LIST（常に送る）
    /// </summary>
    private ApiResponse UploadPdf(ApiRequest req) {
      var items = req.Params["UploadFiles"] as JArray ?? new JArray();
      var errors = new JArray();
      string user = req.Session.UserId;
      string folder = Path.Combine(store.DataFolder, "files");
      Directory.CreateDirectory(folder);
      for (int i = 0; i < items.Count; i++) {
        var item = items[i] as JObject ?? new JObject();
        var data = req.Files.FirstOrDefault(f => f.Name == "file" + i);
        string recordId = DataStore.Get(item, "RECORD_ID");
        var source = store.FindRows(FilesApi.FileTable, "FILE_ID", DataStore.Get(item, "FILE_ID"))
          .FirstOrDefault(f => DataStore.Get(f, "RECORD_ID") == recordId);
        if (data == null || source == null || HeldByOther(recordId, user)) {
          errors.Add(item.DeepClone());
          continue;
        }
        string sourceId = DataStore.Get(source, "FILE_ID");
        var pdf = store.FindRows(FilesApi.FileTable, "SOURCE_FILE_ID", sourceId).FirstOrDefault(f => DataStore.Get(f, "DEL_FLG") != "1");
        if (pdf == null) {
          pdf = new JObject {
            ["RECORD_ID"] = recordId, ["KAITEI_NO"] = DataStore.Get(source, "KAITEI_NO"), ["FILE_ID"] = NewFileId(),
            ["MAIN_FILE_FLG"] = "0", ["DEL_FLG"] = "0", ["SOURCE_FILE_ID"] = sourceId,
          };
          store.AddRow(FilesApi.FileTable, pdf);
        }
        string name = DataStore.Get(item, "FileName");
        pdf["FILE_NAME"] = name != "" ? name : DataStore.Get(source, "FILE_NAME");
        pdf["DOC_KIND_KBN"] = ".pdf";
        pdf["UPDATE_USER"] = user;
        pdf["UPDATE_DATE"] = Now();
        File.WriteAllBytes(Path.Combine(folder, DataStore.Get(pdf, "FILE_ID")), data.Data);
        source["PDF_CHANGE_KBN"] = Converted;
        source["PDF_CHANGE_DATE"] = Now();
      }
      store.Save();
      return new ApiResponse().Set("ERROR_FILE_LIST", errors);
    }

    private string NewFileId() {
      int max = store.Rows(FilesApi.FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
        .Select(id => id.StartsWith("F") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "F" + (max + 1).ToString("D8");
    }
  }
}
