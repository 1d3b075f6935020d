// 図面管理サーバー（WebAPI）の代替: the direct search by management number (G8004P_DirectSearch), API BDMP952.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 管理No直接検索 API（BDMP952）: Params KanriNo → ZumenList（RECORD_ID, KAITEI_NO, ZOKUSEI_VALUE）。
  /// 管理No はレコードの図番: 属性 TBW_ZOKUSEI の図番（共通グループの ZK0000000001、属性グループの ZUBAN）の値、
  /// または TBW_RECORD の RECORD_NAME（採番した図番）。前後の空白と英字の大小は区別しない。
  /// KAITEI_NO はレコードの最新の改訂。見つからなければ E0112（{0}{1}が存在しません。）、空なら E0001。
  /// </summary>
  public sealed class DirectSearchApi : IApiFamily {
    /// <summary>管理No（図番）にする属性項目</summary>
    private static readonly string[] KanriNoKomokuIds = { "ZK0000000001", "ZUBAN" };
    private const string KanriNoLabel = "管理No";

    private readonly DataStore store;

    public DirectSearchApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("BDMP952", Search);
    }

    private static int ToInt(string s) => int.TryParse(s, out int n) ? n : 0;

    private static bool Same(string a, string b) => string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

    private ApiResponse Search(ApiRequest req) {
      string kanriNo = req.Param("KanriNo").Trim();
      if (kanriNo == "") return ApiResponse.Message(PropertyApi.Required, KanriNoLabel);

      // 図番の属性がその値のレコード、または図番（RECORD_NAME）がその値のレコード
      // （RECORD_ID → 登録されている管理No）
      var found = new Dictionary<string, string>();
      foreach (var z in store.Rows(PropertyApi.ZokuseiTable)) {
        if (KanriNoKomokuIds.Contains(DataStore.Get(z, "ZOKUSEI_KOMOKU_ID")) && Same(DataStore.Get(z, "ZOKUSEI_VALUE"), kanriNo)) {
          found[DataStore.Get(z, "RECORD_ID")] = DataStore.Get(z, "ZOKUSEI_VALUE");
        }
      }
      foreach (var r in store.Rows(FilesApi.RecordTable).Where(r => Same(DataStore.Get(r, "RECORD_NAME"), kanriNo))) {
        found[DataStore.Get(r, "RECORD_ID")] = DataStore.Get(r, "RECORD_NAME");
      }

      var list = new JArray();
      foreach (string id in found.Keys.OrderBy(i => i, StringComparer.Ordinal)) {
        var rec = store.FindRow(FilesApi.RecordTable, "RECORD_ID", id);
        if (rec == null || DataStore.Get(rec, "DEL_FLG") == "1") continue;
        int kaitei = store.FindRows(FilesApi.RecordTable, "RECORD_ID", id).Concat(store.FindRows(FilesApi.FileTable, "RECORD_ID", id))
          .Select(r => ToInt(DataStore.Get(r, "KAITEI_NO"))).DefaultIfEmpty(0).Max();
        list.Add(new JObject { ["RECORD_ID"] = id, ["KAITEI_NO"] = kaitei.ToString(), ["ZOKUSEI_VALUE"] = found[id] });
      }
      if (list.Count == 0) return ApiResponse.Message(PropertyApi.NotExists, KanriNoLabel + " ", kanriNo);
      return new ApiResponse().Set("ZumenList", list);
    }
  }
}
