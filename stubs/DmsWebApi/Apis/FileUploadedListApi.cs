// 図面管理サーバー（WebAPI）の代替: the attached-file list of a record (UcUploadAddedFiles.SetRecordId, on GP0001A, GP0002A/R, G8008P):
// API R0032_FileUploadedList.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// レコードの添付ファイル一覧（R0032_FileUploadedList、RecordId, KaiteiNo（空 = 最新の改訂））→ fileList。
  /// ファイルは TBW_FILE（FilesApi）の削除されていない行。ファイルが無ければ fileList は null（クライアントが空の表を作る）。
  /// </summary>
  public sealed class FileUploadedListApi : IApiFamily {
    private readonly DataStore store;

    public FileUploadedListApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("R0032_FileUploadedList", List);
    }

    private static int KaiteiNo(JObject row) => int.TryParse(DataStore.Get(row, "KAITEI_NO"), out int n) ? n : 0;

    private ApiResponse List(ApiRequest req) {
      string recordId = req.Param("RecordId"), kaitei = req.Param("KaiteiNo");
      var rows = recordId.Length == 0 ? new System.Collections.Generic.List<JObject>()
        : store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Where(r => DataStore.Get(r, "DEL_FLG") != "1").ToList();
      if (rows.Count > 0) {
        string k = kaitei.Length > 0 ? kaitei : rows.Max(KaiteiNo).ToString();
        rows = rows.Where(r => DataStore.Get(r, "KAITEI_NO") == k).ToList();
      }
      if (rows.Count == 0) return new ApiResponse().Set("fileList", null);

      var list = new JArray();
      int sort = 0;
      foreach (var file in rows) {
        string name = DataStore.Get(file, "FILE_NAME"), ext = DataStore.Get(file, "DOC_KIND_KBN");
        string oiNo = DataStore.Get(file, "OI_NO");
        list.Add(new JObject {
          ["RECORD_ID"] = recordId,
          ["KAITEI_NO"] = DataStore.Get(file, "KAITEI_NO"),
          ["VERSION_NUM"] = DataStore.Get(file, "KAITEI_NO"),
          ["FILE_ID"] = DataStore.Get(file, "FILE_ID"),
          ["FILE_NAME"] = name,
          ["FILE_NAME_DISP"] = name.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? name : name + ext,
          ["DOC_KIND_KBN"] = ext,
          ["OI_NO"] = oiNo.Length > 0 ? oiNo : "0",
          ["FILE_MAKE_TIME"] = DataStore.Get(file, "UPDATE_DATE"),
          ["FILE_MAKE_USER_NAME"] = DataStore.Get(Users.Find(store, DataStore.Get(file, "UPDATE_USER")), "USERNAME"),
          ["LOCAL_PATH"] = "",
          ["SORT_KEY"] = (++sort).ToString("D4"),
          ["DEL_FLG"] = "0",
          ["MOD_FLG"] = "0",
          ["MAIN_FILE_FLG"] = DataStore.Get(file, "MAIN_FILE_FLG"),
        });
      }
      return new ApiResponse().Set("fileList", list);
    }
  }
}
