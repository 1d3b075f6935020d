// 図面管理サーバー（WebAPI）の代替: the Parking numbering window's own step of G0005_Saiban (API_COMMON_107, G0005P_SaibanToroku):
// PROC_TYPE INIT_PARKING (the product attribute and the product the user chose last time).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// G0005P_SaibanToroku の初期表示（API_COMMON_107、PROC_TYPE = INIT_PARKING）。SaibanApi の PROC_TYPE の処理表に足す。
  /// 製品の属性 = 属性グループ（SORT_NO 順）の最初の、名前が「製品」の属性項目（TBM_ZOKUSEI_KOMOKU）。
  /// 前回選択製品 = ログインユーザーが最後に採番した図番（TBW_RECORD の CREATE_USER、RECORD_ID の大きいもの）のその属性の値（TBW_ZOKUSEI）。
  /// </summary>
  public sealed class SaibanParkingApi {
    /// <summary>製品の属性項目の名前</summary>
    public const string SeihinKomokuName = "製品";

    private readonly DataStore store;

    public SaibanParkingApi(DataStore store) {
      this.store = store;
    }

    /// <summary>API_COMMON_107 の PROC_TYPE ごとの処理（SaibanApi が足す）</summary>
    public IEnumerable<KeyValuePair<string, ApiHandler>> Procs() {
      yield return new KeyValuePair<string, ApiHandler>("INIT_PARKING", InitParking);
    }

    private static int SortNo(JObject row) => int.TryParse(DataStore.Get(row, "SORT_NO"), out int n) ? n : int.MaxValue;

    /// <summary>INIT_PARKING → CommonZokuseiGroupId, SeihinZokuseiKomokuId（製品の属性。無ければ ""）, PreSeihinValue（前回選択製品。無ければ ""）</summary>
    private ApiResponse InitParking(ApiRequest req) {
      JObject seihin = null;
      foreach (var group in store.Rows(SaibanApi.GroupTable).OrderBy(SortNo)) {
        seihin = store.FindRows(SaibanApi.KomokuTable, "ZOKUSEI_GROUP_ID", DataStore.Get(group, "ZOKUSEI_GROUP_ID")).OrderBy(SortNo)
          .FirstOrDefault(k => DataStore.Get(k, "ZOKUSEI_KOMOKU_NAME") == SeihinKomokuName);
        if (seihin != null) break;
      }
      string groupId = DataStore.Get(seihin, "ZOKUSEI_GROUP_ID"), komokuId = DataStore.Get(seihin, "ZOKUSEI_KOMOKU_ID");

      string pre = "";
      if (seihin != null) {
        var last = store.Rows(FilesApi.RecordTable)
          .Where(r => DataStore.Get(r, "CREATE_USER") == req.Session.UserId && DataStore.Get(r, "ZOKUSEI_GROUP_ID") == groupId)
          .OrderByDescending(r => DataStore.Get(r, "RECORD_ID"), System.StringComparer.Ordinal).FirstOrDefault();
        string lastId = DataStore.Get(last, "RECORD_ID");
        pre = DataStore.Get(store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", lastId)
          .FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_GROUP_ID") == groupId && DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komokuId), "ZOKUSEI_VALUE");
      }
      return new ApiResponse().Set("CommonZokuseiGroupId", groupId).Set("SeihinZokuseiKomokuId", komokuId).Set("PreSeihinValue", pre);
    }
  }
}
