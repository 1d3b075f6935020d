// 図面管理サーバー（WebAPI）の代替: the lists the instruction-sheet dialogs choose from, ShijishoDialogAPI
// (GP0002_Dialog: sakuban ledger, GP0002_RicchuDialog: order requests, GP0002R_SelectImportItem: import items).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 指示書の選択ダイアログ用 API（ShijishoDialogAPI）。ProcId は使わず、Params の ProcType で処理を選ぶ。
  /// SAKUBAN_DAICHO: 作番台帳（TBM_SAKUBAN）を Sakuban・Magoban の前方一致で → SakubanList。
  /// RICCHU_LIST: 手配依頼（TBT_TEHAI_IRAI）を Sakuban の前方一致で → RicchuList（依頼日の新しい順）。
  /// IMPORT_TARGET: 指示書の取込項目（TBM_KUBUN の KBN_CD = SHIJISHO_IMPORT_TARGET）→ ImportTargetList。
  /// </summary>
  public sealed class ShijishoDialogApi : IApiFamily {
    public const string SakubanTable = "TBM_SAKUBAN";
    public const string TehaiIraiTable = "TBT_TEHAI_IRAI";
    /// <summary>取込項目の区分（TBM_KUBUN.KBN_CD）。KOMOKU_CD は取込対象の名前（SHIJISHO_IMPORT_TARGET / TBW_SHIJISHO_HEADER）</summary>
    public const string ImportTargetKbn = "SHIJISHO_IMPORT_TARGET";

    public static readonly string[] SakubanColumns = { "SAKUBAN", "MAGOBAN", "KATASHIKI", "NONYU_SAKI", "BKNAME" };
    public static readonly string[] RicchuColumns = {
      "SAKUBAN", "SEQNO", "BKNAME", "IRAI_TANTO", "IRAI_TANTO_CODE", "IRAI_DATE", "EIGYOSHO_CODE", "URIAGE_TUKI", "STATUS"
    };

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procTypes;

    public ShijishoDialogApi(DataStore store) {
      this.store = store;
      procTypes = new Dictionary<string, ApiHandler> {
        ["SAKUBAN_DAICHO"] = SakubanDaicho,
        ["RICCHU_LIST"] = RicchuList,
        ["IMPORT_TARGET"] = ImportTarget,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("ShijishoDialogAPI", req =>
        procTypes.TryGetValue(req.Param("ProcType"), out var handler)
          ? handler(req)
          : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType")));
    }

    private static bool StartsWith(JObject row, string column, string prefix) =>
      DataStore.Get(row, column).StartsWith(prefix ?? "", StringComparison.OrdinalIgnoreCase);

    /// <summary>SAKUBAN_DAICHO: 作番台帳（作番・孫番の順）</summary>
    private ApiResponse SakubanDaicho(ApiRequest req) {
      var rows = store.Rows(SakubanTable)
        .Where(r => StartsWith(r, "SAKUBAN", req.Param("Sakuban").Trim()) && StartsWith(r, "MAGOBAN", req.Param("Magoban").Trim()))
        .OrderBy(r => DataStore.Get(r, "SAKUBAN"), StringComparer.Ordinal)
        .ThenBy(r => DataStore.Get(r, "MAGOBAN"), StringComparer.Ordinal);
      return new ApiResponse().Set("SakubanList", DataStore.ToTable(rows, SakubanColumns));
    }

    /// <summary>RICCHU_LIST: 手配依頼（依頼日の新しい順、同じ日は SEQNO の順）</summary>
    private ApiResponse RicchuList(ApiRequest req) {
      var rows = store.Rows(TehaiIraiTable)
        .Where(r => StartsWith(r, "SAKUBAN", req.Param("Sakuban").Trim()))
        .OrderByDescending(r => DataStore.Get(r, "IRAI_DATE"), StringComparer.Ordinal)
        .ThenBy(r => DataStore.Get(r, "SEQNO"), StringComparer.Ordinal);
      return new ApiResponse().Set("RicchuList", DataStore.ToTable(rows, RicchuColumns));
    }

    /// <summary>IMPORT_TARGET: 取込項目（登録の順）</summary>
    private ApiResponse ImportTarget(ApiRequest req) {
      var rows = store.FindRows(Users.KubunTable, "KBN_CD", ImportTargetKbn);
      return new ApiResponse().Set("ImportTargetList", DataStore.ToTable(rows, "KOMOKU_CD", "KOMOKU_NAME"));
    }
  }
}
