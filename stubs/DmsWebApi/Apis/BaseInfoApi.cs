// 図面管理サーバー（WebAPI）の代替: the search-only screen's start-up data (G8005P_SearchOnly.initDisplay): API BaseInfo, ProcId BaseInfo.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 検索専用画面の初期データ（BaseInfo、ProcId BaseInfo、ControlName = 製品区分のコントロール名）:
  /// - ProductKbn: ユーザーが前回選んだ製品区分（TBW_USER_CONTROL の USER_ID, CONTROL_NAME, VALUE。無ければ A = すべて）
  /// - FolderId: 検索専用画面の条件はユーザーごとなので、フォルダ ID はユーザー ID
  /// - SearchEntryList: ユーザーの絞込条件（G8005_SEARCH_ONLY GET_JOKEN と同じ）
  /// - JokenList: 条件の選択肢 TBM_KUBUN の KBN_CD SEARCH_JOKEN（KOMOKU_CD → KOMOKU_ID, KOMOKU_NAME, VALUE_SUPPORT2 = 入力区分のカンマ区切り, VALUE_SUPPORT3）
  /// - JokenCustomList: 考え方固有の条件 TBM_KUBUN の KBN_CD SEARCH_JOKEN_CUSTOM（KOMOKU_CD → KOMOKU_ID, VALUE_SUPPORT1..5 = 属性項目 ID）
  /// - ColumnList: 検索結果の列 = 属性項目 TBM_ZOKUSEI_KOMOKU（属性グループの SORT_NO、項目の SORT_NO 順）
  /// </summary>
  public sealed class BaseInfoApi : IApiFamily {
    public const string UserControlTable = "TBW_USER_CONTROL";
    public const string GroupTable = "TBM_ZOKUSEI_GROUP";
    public const string JokenKbn = "SEARCH_JOKEN";
    public const string JokenCustomKbn = "SEARCH_JOKEN_CUSTOM";
    /// <summary>製品区分の既定: すべて</summary>
    public const string ProductKbnAll = "A";

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public BaseInfoApi(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["BaseInfo"] = Load,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("BaseInfo", req => ApiRouter.ByProcId(req, procs));
    }

    private static int SortNo(JObject row) => int.TryParse(DataStore.Get(row, "SORT_NO"), out int n) ? n : int.MaxValue;

    private ApiResponse Load(ApiRequest req) {
      string userId = req.Session.UserId;
      string controlName = req.Param("ControlName");
      var saved = store.Rows(UserControlTable).FirstOrDefault(r =>
        DataStore.Get(r, "USER_ID") == userId && DataStore.Get(r, "CONTROL_NAME") == controlName);
      string productKbn = DataStore.Get(saved, "VALUE");
      if (productKbn.Length == 0) productKbn = ProductKbnAll;

      return new ApiResponse()
        .Set("ProductKbn", productKbn)
        .Set("FolderId", userId)
        .Set("SearchEntryList", SearchItemApi.SearchEntryList(store, userId))
        .Set("JokenList", Kubun(JokenKbn, "KOMOKU_NAME", "VALUE_SUPPORT2", "VALUE_SUPPORT3"))
        .Set("JokenCustomList", Kubun(JokenCustomKbn, "VALUE_SUPPORT1", "VALUE_SUPPORT2", "VALUE_SUPPORT3", "VALUE_SUPPORT4", "VALUE_SUPPORT5"))
        .Set("ColumnList", DataStore.ToTable(ColumnRows(store)));
    }

    /// <summary>区分 kbnCd の行（KOMOKU_CD を KOMOKU_ID として）</summary>
    private JArray Kubun(string kbnCd, params string[] columns) {
      var table = new JArray();
      foreach (var row in store.FindRows(Users.KubunTable, "KBN_CD", kbnCd)) {
        var copy = new JObject { ["KOMOKU_ID"] = DataStore.Get(row, "KOMOKU_CD") };
        foreach (var c in columns) copy[c] = DataStore.Get(row, c);
        table.Add(copy);
      }
      return table;
    }

    /// <summary>属性項目を属性グループの並び、項目の並びの順に（検索結果の列: BaseInfo の ColumnList と検索・CSV 出力）</summary>
    public static List<JObject> ColumnRows(DataStore store) {
      var groupOrder = store.Rows(GroupTable).ToDictionary(g => DataStore.Get(g, "ZOKUSEI_GROUP_ID"), SortNo);
      return store.Rows(SearchItemApi.KomokuTable)
        .OrderBy(k => groupOrder.TryGetValue(DataStore.Get(k, "ZOKUSEI_GROUP_ID"), out int g) ? g : int.MaxValue)
        .ThenBy(SortNo).ToList();
    }

    /// <summary>列のデータの名前（クライアントの ZokuseiKomoku.BindColumnName と同じ: グループ ID_項目 ID、グループが無ければ項目 ID）</summary>
    public static string BindColumnName(JObject komoku) {
      string group = DataStore.Get(komoku, "ZOKUSEI_GROUP_ID"), id = DataStore.Get(komoku, "ZOKUSEI_KOMOKU_ID");
      return group == "" ? id : group + "_" + id;
    }
  }
}
