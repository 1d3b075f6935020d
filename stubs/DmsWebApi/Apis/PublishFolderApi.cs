// 図面管理サーバー（WebAPI）の代替: the public folders records are sent to (G0002P_DialogSendPublish), API D0164.
// The send itself is DmsFile ProcType PUBLISH (FilesApi), which takes only a folder listed here.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 送付先（公開）フォルダ API（D0164, ProcId P0001）: PublishList = フォルダの木（DmsNode: FOLDER_ID, PARENT_FOLDER_ID, FOLDER_NAME）。
  /// 先頭はルート（FOLDER_ID "0"、送付先にはできない）、その下に TBW_FOLDER の FOLDER_TYPE = PUBLISH のフォルダ
  /// （親の無いフォルダはルートの下）。
  /// </summary>
  public sealed class PublishFolderApi : IApiFamily {
    public const string FolderType = "PUBLISH";
    public const string RootFolderId = "0";

    private readonly DataStore store;

    public PublishFolderApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      var procs = new Dictionary<string, ApiHandler> { ["P0001"] = List };
      router.Add("D0164", req => ApiRouter.ByProcId(req, procs));
    }

    /// <summary>公開フォルダ（TBW_FOLDER の FOLDER_TYPE = PUBLISH）</summary>
    public static List<JObject> Folders(DataStore store) => store.FindRows(SaibanApi.FolderTable, "FOLDER_TYPE", FolderType);

    /// <summary>送付先にできるフォルダか（ルートでない公開フォルダ）</summary>
    public static bool IsPublishFolder(DataStore store, string folderId) =>
      folderId != RootFolderId && Folders(store).Any(f => DataStore.Get(f, "FOLDER_ID") == folderId);

    private ApiResponse List(ApiRequest req) {
      var folders = Folders(store);
      var ids = new HashSet<string>(folders.Select(f => DataStore.Get(f, "FOLDER_ID")));
      var list = new JArray { new JObject { ["FOLDER_ID"] = RootFolderId, ["PARENT_FOLDER_ID"] = "", ["FOLDER_NAME"] = "公開フォルダ" } };
      foreach (var f in folders) {
        string parent = DataStore.Get(f, "PARENT_FOLDER_ID");
        list.Add(new JObject {
          ["FOLDER_ID"] = DataStore.Get(f, "FOLDER_ID"),
          ["PARENT_FOLDER_ID"] = ids.Contains(parent) ? parent : RootFolderId,
          ["FOLDER_NAME"] = DataStore.Get(f, "FOLDER_NAME"),
        });
      }
      return new ApiResponse().Set("PublishList", list);
    }
  }
}
