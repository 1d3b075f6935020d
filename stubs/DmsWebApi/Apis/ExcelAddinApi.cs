// 図面管理サーバー（WebAPI）の代替: the Excel add-in window (G8010P_ExcelAddin): API Excel_GetKanriNo.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// Excel アドイン API（Excel_GetKanriNo）: シートの管理No（KanriNo）の図面を探す。
  /// 管理No は共通の属性グループ（TBM_ZOKUSEI_GROUP の SORT_NO 最小）の先頭の属性項目（図番）の値（TBW_ZOKUSEI）。
  /// → ZumenList（RECORD_ID, KAITEI_NO: その値を持つ最新の改訂, ZOKUSEI_VALUE）。無ければ E0112、管理No が空なら E0001。
  /// </summary>
  public sealed class ExcelAddinApi : IApiFamily {
    /// <summary>{0}を入力してください。</summary>
    public const string Required = "E0001";
    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    private const string KanriNoLabel = "管理No";

    private readonly DataStore store;

    public ExcelAddinApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("Excel_GetKanriNo", GetKanriNo);
    }

    private static int ToInt(string s) => int.TryParse(s, out int n) ? n : 0;

    /// <summary>管理No の属性項目: 共通グループの SORT_NO 最小の項目</summary>
    private string KanriNoKomokuId() {
      var group = store.Rows(PropertyApi.ZokuseiGroupTable).OrderBy(g => ToInt(DataStore.Get(g, "SORT_NO"))).FirstOrDefault();
      string groupId = group == null ? PropertyApi.CommonGroupId : DataStore.Get(group, "ZOKUSEI_GROUP_ID");
      var komoku = store.FindRows(PropertyApi.ZokuseiKomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(k => ToInt(DataStore.Get(k, "SORT_NO"))).FirstOrDefault();
      return komoku == null ? "" : DataStore.Get(komoku, "ZOKUSEI_KOMOKU_ID");
    }

    private ApiResponse GetKanriNo(ApiRequest req) {
      string kanriNo = req.Param("KanriNo").Trim();
      if (kanriNo == "") return ApiResponse.Message(Required, KanriNoLabel);
      string komokuId = KanriNoKomokuId();
      var hit = store.Rows(PropertyApi.ZokuseiTable)
        .Where(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komokuId && DataStore.Get(z, "ZOKUSEI_VALUE") == kanriNo)
        .OrderByDescending(z => ToInt(DataStore.Get(z, "KAITEI_NO")))
        .FirstOrDefault();
      if (hit == null) return ApiResponse.Message(NotExists, KanriNoLabel, " " + kanriNo + " ");
      var row = new JObject {
        ["RECORD_ID"] = DataStore.Get(hit, "RECORD_ID"),
        ["KAITEI_NO"] = ToInt(DataStore.Get(hit, "KAITEI_NO")).ToString(),
        ["ZOKUSEI_VALUE"] = kanriNo,
      };
      return new ApiResponse().Set("ZumenList", new JArray(row));
    }
  }
}
