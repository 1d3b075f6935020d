// 図面管理サーバー（WebAPI）の代替: the search-only screen's condition items (G8005P_SearchOnly and its dialog
// G8006P_EditSearchItem): API G8005_SEARCH_ONLY, ProcType GET_JOKEN / GET_JOKEN_KOMOKU / SAVE_JOKEN_ENTRY.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 検索専用画面の絞込条件。属性項目は TBM_ZOKUSEI_KOMOKU（ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, ZOKUSEI_KOMOKU_NAME, INPUT_TYPE, WIDTH）、
  /// その選択肢は TBM_ZOKUSEI_SELECT（ZOKUSEI_KOMOKU_ID, ...）、ユーザーごとの絞込条件は TBW_SEARCH_ENTRY（USER_ID, SORT_KEY, ZOKUSEI_KOMOKU_ID）。
  /// G8005_SEARCH_ONLY の他の ProcType（GET_SEARCH_RANGE, SAVE_JOKEN, SAVE_PRODUCT_KBN）はここの処理表に足す。
  /// </summary>
  public sealed class SearchItemApi : IApiFamily {
    public const string KomokuTable = "TBM_ZOKUSEI_KOMOKU";
    public const string SelectTable = "TBM_ZOKUSEI_SELECT";
    public const string EntryTable = "TBW_SEARCH_ENTRY";

    /// <summary>検索専用画面の条件欄の数</summary>
    public const int MaxEntry = 20;
    /// <summary>{0}は{1}できません。</summary>
    public const string CannotDo = "E0041";
    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public SearchItemApi(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["GET_JOKEN"] = GetJoken,
        ["GET_JOKEN_KOMOKU"] = GetJokenKomoku,
        ["SAVE_JOKEN_ENTRY"] = SaveJokenEntry,
        ["GET_SEARCH_RANGE"] = req => new ApiResponse().Set("SearchRange", SearchApi.SearchRange(req.Param("Datakbn"))),
        ["SAVE_JOKEN"] = req => SearchApi.SaveJoken(store, req),
        ["SAVE_PRODUCT_KBN"] = SaveProductKbn,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("G8005_SEARCH_ONLY", req => procs.TryGetValue(req.Param("ProcType"), out var h) ? h(req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType")));
    }

    private static int SortKey(JObject row) => int.TryParse(DataStore.Get(row, "SORT_KEY"), out int n) ? n : int.MaxValue;

    /// <summary>GET_JOKEN: ログインユーザーの絞込条件 → SearchEntryList（SORT_KEY, ZOKUSEI_KOMOKU_ID, ZOKUSEI_KOMOKU_NAME, INPUT_TYPE, ZOKUSEI_SELECT_CNT）</summary>
    private ApiResponse GetJoken(ApiRequest req) =>
      new ApiResponse().Set("SearchEntryList", SearchEntryList(store, req.Session.UserId));

    /// <summary>
    /// ユーザーの絞込条件（SORT_KEY 順、属性項目にもレコードの列 TBM_SEARCH_COLUMN にもないものは除く）: GET_JOKEN と BaseInfo の SearchEntryList。
    /// まだ絞込条件を登録していないユーザーには既定の条件（USER_ID 空の行）。ZOKUSEI_GROUP_ID はレコードの列なら TBM_SEARCH_COLUMN、属性なら空。
    /// 入力タイプの無い（0・空の）属性は文字（1）。
    /// </summary>
    public static JArray SearchEntryList(DataStore store, string userId) {
      var list = new JArray();
      var entries = store.FindRows(EntryTable, "USER_ID", userId);
      if (entries.Count == 0) entries = store.FindRows(EntryTable, "USER_ID", "");
      foreach (var entry in entries.OrderBy(SortKey)) {
        string id = DataStore.Get(entry, "ZOKUSEI_KOMOKU_ID");
        var komoku = store.FindRow(KomokuTable, "ZOKUSEI_KOMOKU_ID", id);
        var column = komoku == null ? store.FindRow(SearchApi.SearchColumnTable, "ZOKUSEI_KOMOKU_ID", id) : null;
        if (komoku == null && column == null) continue;
        string type = DataStore.Get(komoku ?? column, "INPUT_TYPE");
        list.Add(new JObject {
          ["SORT_KEY"] = DataStore.Get(entry, "SORT_KEY"),
          ["ZOKUSEI_GROUP_ID"] = komoku == null ? SearchApi.SearchColumnGroup : "",
          ["ZOKUSEI_KOMOKU_ID"] = id,
          ["ZOKUSEI_KOMOKU_NAME"] = DataStore.Get(komoku ?? column, "ZOKUSEI_KOMOKU_NAME"),
          ["INPUT_TYPE"] = type == "" || type == "0" ? "1" : type,
          ["ZOKUSEI_SELECT_CNT"] = store.FindRows(SelectTable, "ZOKUSEI_KOMOKU_ID", id).Count.ToString(),
        });
      }
      return list;
    }

    /// <summary>SAVE_PRODUCT_KBN: 画面を閉じたときの製品区分（ControlName, Datakbn）をユーザーごとに保存する（BaseInfo の ProductKbn）</summary>
    private ApiResponse SaveProductKbn(ApiRequest req) {
      string userId = req.Session.UserId, control = req.Param("ControlName");
      if (control == "") return ApiResponse.Message(NoData);
      store.RemoveRows(BaseInfoApi.UserControlTable, r => DataStore.Get(r, "USER_ID") == userId && DataStore.Get(r, "CONTROL_NAME") == control);
      store.AddRow(BaseInfoApi.UserControlTable, new JObject { ["USER_ID"] = userId, ["CONTROL_NAME"] = control, ["VALUE"] = req.Param("Datakbn") });
      store.Save();
      return new ApiResponse();
    }

    /// <summary>GET_JOKEN_KOMOKU: 絞込条件にできる属性項目 → ZokuseiKomokuList（ZOKUSEI_KOMOKU_ID, ZOKUSEI_KOMOKU_NAME, INPUT_TYPE）</summary>
    private ApiResponse GetJokenKomoku(ApiRequest req) =>
      new ApiResponse().Set("ZokuseiKomokuList", DataStore.ToTable(store.Rows(KomokuTable).Concat(store.Rows(SearchApi.SearchColumnTable)),
        "ZOKUSEI_KOMOKU_ID", "ZOKUSEI_KOMOKU_NAME", "INPUT_TYPE"));

    /// <summary>
    /// SAVE_JOKEN_ENTRY: SearchEntryList（SORT_KEY, ZOKUSEI_KOMOKU_ID の並び）でログインユーザーの絞込条件を置き換える。
    /// 属性項目にもレコードの列にもないもの・重なりは除く。MaxEntry を超えれば E0041。
    /// </summary>
    private ApiResponse SaveJokenEntry(ApiRequest req) {
      var ids = (req.Params["SearchEntryList"] as JArray ?? new JArray()).OfType<JObject>()
        .OrderBy(SortKey)
        .Select(e => DataStore.Get(e, "ZOKUSEI_KOMOKU_ID"))
        .Where(id => store.FindRow(KomokuTable, "ZOKUSEI_KOMOKU_ID", id) != null || store.FindRow(SearchApi.SearchColumnTable, "ZOKUSEI_KOMOKU_ID", id) != null)
        .Distinct().ToList();
      if (ids.Count > MaxEntry) return ApiResponse.Message(CannotDo, "絞込条件の" + (MaxEntry + 1) + "項目目", "登録");
      string userId = req.Session.UserId;
      store.RemoveRows(EntryTable, r => DataStore.Get(r, "USER_ID") == userId);
      for (int i = 0; i < ids.Count; i++) {
        store.AddRow(EntryTable, new JObject { ["USER_ID"] = userId, ["SORT_KEY"] = (i + 1).ToString(), ["ZOKUSEI_KOMOKU_ID"] = ids[i] });
      }
      store.Save();
      return new ApiResponse();
    }
  }
}
