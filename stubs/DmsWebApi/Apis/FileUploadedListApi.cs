// 図面管理サーバー（WebAPI）の代替: the attached-file list of a record (UcUploadAddedFiles.SetRecordId, on GP0001A, GP0002A/R, G8008P):
// APIs R0032_FileUploadedList (the list) and R0033_FileUpload (save the added, changed and deleted files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// レコードの添付ファイル一覧（R0032_FileUploadedList、RecordId, KaiteiNo（空 = 最新の改訂））→ fileList。
  /// ファイルは TBW_FILE（FilesApi）の削除されていない関連ファイルの行（RELATED_FLG = "1"、R0033 が登録する。図面のメインファイル・PDF は入らない）。
  /// ファイルが無ければ fileList は null（クライアントが空の表を作る）。U_LOCK_NUM は内容を差し替えた回数。
  /// </summary>
  public sealed class FileUploadedListApi : IApiFamily {
    private readonly DataStore store;

    public FileUploadedListApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("R0032_FileUploadedList", List);
      router.Add("R0033_FileUpload", req => req.ProcId == "TOROKU" ? Toroku(req) : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId));
    }

    private static int KaiteiNo(JObject row) => int.TryParse(DataStore.Get(row, "KAITEI_NO"), out int n) ? n : 0;

    private ApiResponse List(ApiRequest req) {
      string recordId = req.Param("RecordId"), kaitei = req.Param("KaiteiNo");
      var rows = recordId.Length == 0 ? new List<JObject>()
        : store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Where(r => DataStore.Get(r, "DEL_FLG") != "1" && DataStore.Get(r, "RELATED_FLG") == "1").ToList();
      if (rows.Count > 0) {
        string k = kaitei.Length > 0 ? kaitei : rows.Max(KaiteiNo).ToString();
        rows = rows.Where(r => DataStore.Get(r, "KAITEI_NO") == k).ToList();
      }
      if (rows.Count == 0) return new ApiResponse().Set("fileList", null);

      var list = new JArray();
      int sort = 0;
      foreach (var file in rows.OrderBy(r => int.TryParse(DataStore.Get(r, "SORT_KEY"), out int n) ? n : int.MaxValue)) {
        list.Add(Row(file, ++sort));
      }
      return new ApiResponse().Set("fileList", list);
    }

    /// <summary>一覧の 1 行（UcUploadAddedFiles の列）</summary>
    private JObject Row(JObject file, int sort) {
        string maker = DataStore.Get(file, "CREATE_USER") != "" ? DataStore.Get(file, "CREATE_USER") : DataStore.Get(file, "UPDATE_USER");
        string recordId = DataStore.Get(file, "RECORD_ID");
        string name = DataStore.Get(file, "FILE_NAME"), ext = DataStore.Get(file, "DOC_KIND_KBN");
        string oiNo = DataStore.Get(file, "OI_NO");
        return new JObject {
          ["RECORD_ID"] = recordId,
          ["RECORD_NAME"] = DataStore.Get(store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId), "RECORD_NAME"),   // 指示書の添付 Excel を変換前に落とすとき（ShijishoCommonFunc.DownloadFile）
          ["KAITEI_NO"] = DataStore.Get(file, "KAITEI_NO"),
          ["VERSION_NUM"] = DataStore.Get(file, "KAITEI_NO"),
          ["FILE_ID"] = DataStore.Get(file, "FILE_ID"),
          ["FILE_NAME"] = name,
          ["FILE_NAME_DISP"] = name.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? name : name + ext,
          ["DOC_KIND_KBN"] = ext,
          ["OI_NO"] = oiNo.Length > 0 ? oiNo : "0",
          ["FILE_MAKE_TIME"] = DataStore.Get(file, "UPDATE_DATE"),
          ["FILE_MAKE_USER_NAME"] = DataStore.Get(Users.Find(store, maker), "USERNAME"),
          ["LOCAL_PATH"] = "",
          ["SORT_KEY"] = sort.ToString("D4"),
          ["DEL_FLG"] = "0",
          ["MOD_FLG"] = "0",
          ["U_LOCK_NUM"] = DataStore.Get(file, "U_LOCK_NUM") != "" ? DataStore.Get(file, "U_LOCK_NUM") : "0",
          ["DRAG_DROP_FLAG"] = "0",
          ["FILE_UPD_USER_NAME"] = DataStore.Get(Users.Find(store, DataStore.Get(file, "UPDATE_USER")), "USERNAME"),
          ["MAIN_FILE_FLG"] = DataStore.Get(file, "MAIN_FILE_FLG"),
        };
    }

    /// <summary>
    /// TOROKU（multipart）: fileListUpdate（一覧の行: RECORD_ID, KAITEI_NO, FILE_ID, SORT_KEY, DEL_FLG, MOD_FLG, LOCAL_PATH）と
    /// UploadFiles（LOCAL_PATH のある行の SORT_KEY 順: RECORD_ID, FILE_ID, FILE_NAME, DOC_KIND_KBN）と file0, file1 ...。
    /// DEL_FLG "1" の行のファイルを削除し、残る行の並び（SORT_KEY）を記録し、送られたファイルを登録する
    /// （FILE_ID のあるファイルは内容を差し替えて U_LOCK_NUM を上げる、無ければ関連ファイルとして追加する）。
    /// 識別子の無い行があれば E0090（作成されたデータがありません）、他のユーザーが編集中のレコードは E0011 / E0014（何も変えない）。
    /// → UploadedFiles（登録したファイル、一覧の行の形）
    /// </summary>
    private ApiResponse Toroku(ApiRequest req) {
      string user = req.Session.UserId;
      var rows = (req.Params["fileListUpdate"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      var items = (req.Params["UploadFiles"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      var recordIds = rows.Select(r => DataStore.Get(r, "RECORD_ID")).Concat(items.Select(i => DataStore.Get(i, "RECORD_ID"))).Distinct().ToList();
      if (recordIds.Any(id => id == "")) return ApiResponse.Message(NoRecord);
      foreach (var id in recordIds) {
        if (store.Rows(FilesApi.HaitaTable).Any(h => DataStore.Get(h, "HAITA_KBN") == "TBW_RECORD" && DataStore.Get(h, "HAITA_KEY") == id && DataStore.Get(h, "USER_ID") != user)) {
          return ApiResponse.Message(FilesApi.LockedByOther, RecordName(id));
        }
        if (store.FindRows(FilesApi.CheckoutTable, "RECORD_ID", id).Any(c => DataStore.Get(c, "USER_ID") != user)) {
          return ApiResponse.Message(FilesApi.CheckedOutByOther, RecordName(id));
        }
      }

      string now = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
      JObject Stored(JObject row) {
        string fileId = DataStore.Get(row, "FILE_ID");
        return fileId == "" ? null : store.FindRows(FilesApi.FileTable, "FILE_ID", fileId)
          .FirstOrDefault(f => DataStore.Get(f, "RECORD_ID") == DataStore.Get(row, "RECORD_ID"));
      }
      foreach (var row in rows) {
        var file = Stored(row);
        if (file == null) continue;
        if (DataStore.Get(row, "DEL_FLG") == "1") {
          file["DEL_FLG"] = "1";
          file["UPDATE_USER"] = user;
          file["UPDATE_DATE"] = now;
        } else {
          file["SORT_KEY"] = DataStore.Get(row, "SORT_KEY");
        }
      }

      // 送られたファイルは、LOCAL_PATH のある行を SORT_KEY 順に並べたものと同じ順
      var localRows = rows.Where(r => DataStore.Get(r, "LOCAL_PATH") != "" && DataStore.Get(r, "DEL_FLG") != "1")
        .OrderBy(r => int.TryParse(DataStore.Get(r, "SORT_KEY"), out int n) ? n : 0).ToList();
      string folder = Path.Combine(store.DataFolder, "files");
      Directory.CreateDirectory(folder);
      var uploaded = new JArray();
      for (int i = 0; i < items.Count; i++) {
        var data = req.Files.FirstOrDefault(f => f.Name == "file" + i);
        if (data == null) continue;
        var item = items[i];
        var row = i < localRows.Count ? localRows[i] : item;
        string recordId = DataStore.Get(item, "RECORD_ID");
        var file = Stored(item);
        if (file == null) {
          string kaitei = DataStore.Get(row, "KAITEI_NO");
          if (kaitei == "") {
            kaitei = store.FindRows(FilesApi.RecordTable, "RECORD_ID", recordId).Concat(store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId))
              .Select(KaiteiNo).DefaultIfEmpty(0).Max().ToString();
          }
          file = new JObject {
            ["RECORD_ID"] = recordId, ["KAITEI_NO"] = kaitei, ["FILE_ID"] = NewFileId(), ["MAIN_FILE_FLG"] = "0", ["DEL_FLG"] = "0",
            ["RELATED_FLG"] = "1", ["U_LOCK_NUM"] = "0", ["CREATE_USER"] = user,
          };
          store.AddRow(FilesApi.FileTable, file);
        } else {
          file["U_LOCK_NUM"] = (int.TryParse(DataStore.Get(file, "U_LOCK_NUM"), out int n) ? n + 1 : 1).ToString();
        }
        string name = DataStore.Get(item, "FILE_NAME");
        string ext = DataStore.Get(item, "DOC_KIND_KBN");
        file["FILE_NAME"] = name != "" ? name : Path.GetFileNameWithoutExtension(data.FileName);
        file["DOC_KIND_KBN"] = ext != "" ? ext : Path.GetExtension(data.FileName);
        file["SORT_KEY"] = DataStore.Get(row, "SORT_KEY");
        file["UPDATE_USER"] = user;
        file["UPDATE_DATE"] = now;
        File.WriteAllBytes(Path.Combine(folder, DataStore.Get(file, "FILE_ID")), data.Data);
        uploaded.Add(Row(file, int.TryParse(DataStore.Get(file, "SORT_KEY"), out int s) ? s : i + 1));
      }
      store.Save();
      return new ApiResponse().Set("UploadedFiles", uploaded);
    }

    /// <summary>作成されたデータがありません。（識別子の無いファイル）</summary>
    public const string NoRecord = "E0090";

    private string RecordName(string recordId) {
      string name = DataStore.Get(store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId), "RECORD_NAME");
      return name != "" ? name : recordId;
    }

    private string NewFileId() {
      int max = store.Rows(FilesApi.FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
        .Select(id => id.StartsWith("F") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "F" + (max + 1).ToString("D8");
    }
  }
}
