// 図面管理サーバー（WebAPI）の代替: the Excel add-in window (G8010P_ExcelAddin): API Excel_GetKanriNo.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// Excel アドイン API（Excel_GetKanriNo）: シートの管理No（KanriNo）の図面を探す。
  /// 管理No は図番：共通の属性グループ（TBM_ZOKUSEI_GROUP の SORT_NO 最小）の先頭の属性項目（プロパティで登録した図番）か、
  /// 採番した図番の項目（COMMON_FLG=1, SYSTEM_FIX_FLG=1, INPUT_TYPE=7）の値（TBW_ZOKUSEI）。
  /// → ZumenList（RECORD_ID, KAITEI_NO: レコードの最新の改訂, ZOKUSEI_VALUE）。無ければ E0112、管理No が空なら E0001。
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
      var komokuIds = store.Rows(PropertyApi.ZokuseiKomokuTable)
        .Where(k => DataStore.Get(k, "COMMON_FLG") == "1" && DataStore.Get(k, "SYSTEM_FIX_FLG") == "1" && DataStore.Get(k, "INPUT_TYPE") == "7")
        .Select(k => DataStore.Get(k, "ZOKUSEI_KOMOKU_ID")).Concat(new[] { KanriNoKomokuId() }).ToList();
      var hit = store.Rows(PropertyApi.ZokuseiTable)
        .FirstOrDefault(z => komokuIds.Contains(DataStore.Get(z, "ZOKUSEI_KOMOKU_ID")) && DataStore.Get(z, "ZOKUSEI_VALUE") == kanriNo);
      if (hit == null) return ApiResponse.Message(NotExists, KanriNoLabel, " " + kanriNo + " ");
      string recordId = DataStore.Get(hit, "RECORD_ID");
      int kaitei = store.FindRows(FilesApi.RecordTable, "RECORD_ID", recordId).Concat(store.FindRows(PropertyApi.ZokuseiTable, "RECORD_ID", recordId))
        .Select(r => ToInt(DataStore.Get(r, "KAITEI_NO"))).DefaultIfEmpty(0).Max();
      var row = new JObject {
        ["RECORD_ID"] = recordId,
        ["KAITEI_NO"] = kaitei.ToString(),
        ["ZOKUSEI_VALUE"] = kanriNo,
      };
      return new ApiResponse().Set("ZumenList", new JArray(row));
    }
  }
}
