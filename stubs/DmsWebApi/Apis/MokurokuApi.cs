// 図面管理サーバー（WebAPI）の代替: the drawing catalogue screen's load (G8008P_Mokuroku.setCustomControls):
// API API_G8008, ProcId INITIALIZE_CUSTOM_CONTROLS.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 図面目録の読み込み（API_G8008、ProcId INITIALIZE_CUSTOM_CONTROLS、RecordId）。
  /// 目録は TBW_MOKUROKU_INFO（RECORD_ID と MokurokuInfo の列）、TBW_MOKUROKU_HEADER、TBW_MOKUROKU_MEISAI、TBW_MOKUROKU_KAITEI
  /// （いずれも RECORD_ID で記録に紐づく）。RecordId が空なら新規の目録: 目録情報は空の 1 行、ヘッダーは作成者 = ログインユーザー・作成日 = 今日、
  /// 明細・改訂は空、書込可。RecordId の目録が無ければ E0010。
  /// 目録番号（管理番号）は共通の属性グループ（TBM_ZOKUSEI_GROUP の SORT_NO 最小）の先頭の属性項目（図番）。
  /// API_G8008 の他の ProcId（SET_SHIJISHO_INFO、登録・PDF・チェックイン、Search）はここの処理表に足す。
  /// </summary>
  public sealed class MokurokuApi : IApiFamily {
    public const string InfoTable = "TBW_MOKUROKU_INFO";
    public const string HeaderTable = "TBW_MOKUROKU_HEADER";
    public const string MeisaiTable = "TBW_MOKUROKU_MEISAI";
    public const string KaiteiTable = "TBW_MOKUROKU_KAITEI";

    /// <summary>目録情報の列（クライアントの MOKUROKU_INFO）</summary>
    public static readonly string[] InfoColumns = {
      "KANRINO", "KAITEINO", "MODEL", "JOB_NO", "KANRIBANGOU", "KOJINAME", "KOJIYMD", "KAISHUNAME", "KAISHUYMD", "BUKKEN_NAME",
    };
    /// <summary>目録ヘッダーの列</summary>
    public static readonly string[] HeaderColumns = {
      "SAKUSEI_USER_ID", "SAKUSEI_USER_NAME", "SAKUSEI_DATE", "SAKUSEI_DATE_DISP", "TOKKI_JIKO",
      "DENKI_KANRI_NO", "DENKI_RECORD_ID", "DENKI_BIKO", "KIKAI_KANRI_NO", "KIKAI_RECORD_ID", "KIKAI_BIKO",
      "KENCHIKU_KANRI_NO", "KENCHIKU_RECORD_ID", "KENCHIKU_BIKO", "SEKO_KANRI_NO", "SEKO_RECORD_ID", "SEKO_BIKO",
      "MANUAL_KANRI_NO", "MANUAL_RECORD_ID", "JUKETSU_BIKO",
    };
    /// <summary>改訂の列</summary>
    public static readonly string[] KaiteiColumns = { "DELTA_NO", "TEISEI_DATE", "TEISEI_RIYU", "TEISEI_NAME" };

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public MokurokuApi(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["INITIALIZE_CUSTOM_CONTROLS"] = Load,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("API_G8008", req => ApiRouter.ByProcId(req, procs));
    }

    private static int SortNo(JObject row) => int.TryParse(DataStore.Get(row, "SORT_NO"), out int n) ? n : int.MaxValue;

    private ApiResponse Load(ApiRequest req) {
      string recordId = req.Param("RecordId");
      JArray info, header, meisai, kaitei;
      if (recordId.Length == 0) {
        var row = new JObject();
        foreach (var c in InfoColumns) row[c] = "";
        info = new JArray { row };
        header = new JArray { NewHeader(req.Session.UserId, DateTime.Now) };
        meisai = new JArray();
        kaitei = new JArray();
      } else {
        var infoRows = store.FindRows(InfoTable, "RECORD_ID", recordId);
        if (infoRows.Count == 0) return ApiResponse.Message(NoData);
        info = DataStore.ToTable(infoRows, InfoColumns);
        header = DataStore.ToTable(store.FindRows(HeaderTable, "RECORD_ID", recordId), HeaderColumns);
        meisai = DataStore.ToTable(store.FindRows(MeisaiTable, "RECORD_ID", recordId));
        kaitei = DataStore.ToTable(store.FindRows(KaiteiTable, "RECORD_ID", recordId), KaiteiColumns);
      }

      var commonGroup = store.Rows(BaseInfoApi.GroupTable).OrderBy(SortNo).FirstOrDefault();
      string groupId = DataStore.Get(commonGroup, "ZOKUSEI_GROUP_ID");
      var kanriNo = store.FindRows(SearchItemApi.KomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(SortNo).FirstOrDefault();
      string kaiteiNo = info.Count > 0 ? DataStore.Get((JObject)info[0], "KAITEINO") : "";

      return new ApiResponse()
        .Set("MokurokuInfo", info)
        .Set("KaiteiInfo", kaitei)
        .Set("MokurokuHeader", header)
        .Set("MokurokuMeisai", meisai)
        .Set("ZumenMokurokuZokuseiKomoku", new JArray())
        .Set("ZokuseiKoumokuList", new JArray())
        .Set("SaibanZokuseiList", new JArray())
        .Set("RecordInfo", new JArray())
        .Set("ZokuseiGroupIdCommon", groupId)
        .Set("ZokuseiKomokuIdKanriNo", DataStore.Get(kanriNo, "ZOKUSEI_KOMOKU_ID"))
        .Set("KaiteiNo", kaiteiNo)
        .Set("MainFileId", "")
        .Set("WritableFlg", "0");
    }

    /// <summary>新規目録のヘッダー: 作成者 = ユーザー、作成日 = today、他は空</summary>
    private JObject NewHeader(string userId, DateTime today) {
      var row = new JObject();
      foreach (var c in HeaderColumns) row[c] = "";
      row["SAKUSEI_USER_ID"] = userId;
      row["SAKUSEI_USER_NAME"] = DataStore.Get(Users.Find(store, userId), "USERNAME");
      row["SAKUSEI_DATE"] = today.ToString(Users.DateTimeFormat);
      row["SAKUSEI_DATE_DISP"] = today.ToString(Users.DateFormat);
      return row;
    }
  }
}
