// 図面管理サーバー（WebAPI）の代替: the result list's column settings that G0013P_DispCustom edits: API G0013_DispCustom.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 表示カスタマイズ（G0013_DispCustom、ProcType = GET / SAVE）。
  /// 設定は TBW_DISP_CUSTOM（CONFIG_ID, ADMIN_FLG, KEY_ID, SEARCH_ONLY_FLG, USER_ID, SORT_NO, ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, WIDTH）の行。
  /// ADMIN_FLG "1" は全員の設定（USER_ID 空）、それ以外はログインユーザーの設定。列の候補は属性項目（TBM_ZOKUSEI_KOMOKU）。
  /// </summary>
  public sealed class DispCustomApi : IApiFamily {
    public const string DispCustomTable = "TBW_DISP_CUSTOM";

    private readonly DataStore store;

    public DispCustomApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("G0013_DispCustom", req => req.Param("ProcType") switch {
        "GET" => Get(req),
        "SAVE" => Save(req),
        _ => ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType")),
      });
    }

    private static string UserOf(ApiRequest req) => req.Param("ADMIN_FLG") == "1" ? "" : req.Session.UserId;

    private bool IsOwn(JObject row, ApiRequest req) =>
      DataStore.Get(row, "CONFIG_ID") == req.Param("CONFIG_ID") && DataStore.Get(row, "ADMIN_FLG") == req.Param("ADMIN_FLG")
      && DataStore.Get(row, "KEY_ID") == req.Param("KEY_ID") && DataStore.Get(row, "SEARCH_ONLY_FLG") == req.Param("IsSearchOnly")
      && DataStore.Get(row, "USER_ID") == UserOf(req);

    private static string Key(JObject row) => DataStore.Get(row, "ZOKUSEI_GROUP_ID") + "\t" + DataStore.Get(row, "ZOKUSEI_KOMOKU_ID");

    private static int SortNo(JObject row) => int.TryParse(DataStore.Get(row, "SORT_NO"), out int n) ? n : int.MaxValue;

    /// <summary>
    /// GET: 列の一覧 ColumnList（ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, ZOKUSEI_KOMOKU_NAME, INPUT_TYPE, WIDTH）。
    /// 保存した設定があればその順と幅、続いて設定にない属性項目を幅 0（表示しない）で。設定が無ければ属性項目の順と幅。
    /// </summary>
    private ApiResponse Get(ApiRequest req) {
      var saved = store.Rows(DispCustomTable).Where(r => IsOwn(r, req)).OrderBy(SortNo).ToList();
      var master = store.Rows(SearchItemApi.KomokuTable).ToList();
      var list = new JArray();
      foreach (var row in saved) {
        var komoku = master.FirstOrDefault(m => Key(m) == Key(row));
        list.Add(Column(row, komoku, DataStore.Get(row, "WIDTH")));
      }
      var savedKeys = saved.Select(Key).ToHashSet();
      foreach (var komoku in master.Where(m => !savedKeys.Contains(Key(m)))) {
        list.Add(Column(komoku, komoku, saved.Count > 0 ? "0" : DataStore.Get(komoku, "WIDTH")));
      }
      return new ApiResponse().Set("ColumnList", list);
    }

    private static JObject Column(JObject ids, JObject komoku, string width) => new JObject {
      ["ZOKUSEI_GROUP_ID"] = DataStore.Get(ids, "ZOKUSEI_GROUP_ID"),
      ["ZOKUSEI_KOMOKU_ID"] = DataStore.Get(ids, "ZOKUSEI_KOMOKU_ID"),
      ["ZOKUSEI_KOMOKU_NAME"] = DataStore.Get(komoku, "ZOKUSEI_KOMOKU_NAME"),
      ["INPUT_TYPE"] = DataStore.Get(komoku, "INPUT_TYPE"),
      ["WIDTH"] = int.TryParse(width, out int w) ? w : 0,
    };

    /// <summary>SAVE: ColumnList（ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, WIDTH, SORT_NO）でこの設定を置き換える</summary>
    private ApiResponse Save(ApiRequest req) {
      store.RemoveRows(DispCustomTable, r => IsOwn(r, req));
      foreach (var col in (req.Params["ColumnList"] as JArray ?? new JArray()).OfType<JObject>()) {
        store.AddRow(DispCustomTable, new JObject {
          ["CONFIG_ID"] = req.Param("CONFIG_ID"),
          ["ADMIN_FLG"] = req.Param("ADMIN_FLG"),
          ["KEY_ID"] = req.Param("KEY_ID"),
          ["SEARCH_ONLY_FLG"] = req.Param("IsSearchOnly"),
          ["USER_ID"] = UserOf(req),
          ["SORT_NO"] = DataStore.Get(col, "SORT_NO"),
          ["ZOKUSEI_GROUP_ID"] = DataStore.Get(col, "ZOKUSEI_GROUP_ID"),
          ["ZOKUSEI_KOMOKU_ID"] = DataStore.Get(col, "ZOKUSEI_KOMOKU_ID"),
          ["WIDTH"] = DataStore.Get(col, "WIDTH"),
        });
      }
      store.Save();
      return new ApiResponse();
    }
  }
}
