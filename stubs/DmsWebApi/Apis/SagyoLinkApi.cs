// 図面管理サーバー（WebAPI）の代替: the work links (作業リンク) of GP0008_SagyoLink (APIC105: search the works of records by drawing
// number, work, part name and maker, update the maker data of a record's work) and GP0008_SagyoExpand (TEKIYO_EXPAND: expand a
// record's work along the work links, forward or reverse).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 作業リンク。記録の作業（SAGYO: TBM_KUBUN の KBN_CD = SAGYO の KOMOKU_CD）から子の記録の作業へのリンクは TBW_SAGYO_LINK
  /// （RECORD_ID, SAGYO 親 → CRECORD_ID, CSAGYO 子, SORT_KEY, SHORYAKU_FLG。コピー依頼の展開と同じ表。親の行がある記録は DmsFile INFO の HAS_LINK "1"）。
  /// 記録の作業ごとの物配データは TBW_MAKER_INFO（RECORD_ID, SAGYO, KONYUHIN_NAME_A, MAKER_NAME_A, MODEL_NUMBER_A, KONYUHIN_NAME_R,
  /// MAKER_NAME_R, MODEL_NUMBER_R, UPDATE_USER, UPDATE_DATE。すべて空にして更新すると行は消える）。
  /// 利用者ごとの最後の検索のデータ区分は TBW_SAGYO_LINK_PREV（USER_ID, DATA_KBN）。
  /// - APIC105 ProcId_SL010（RECORD_ID）→ Zuban（記録名）, SagyoList（SAGYO、先頭は空＝すべて）, ColumnsList, PreviousValue
  /// - APIC105 ProcId_SL030（ZUBAN 前方一致, SAGYO, HINMEI 部分一致, MAKER_NAME / MODEL_NUMBER 部分一致（DATA_KBN K は A 列、R は R 列、A は両方））
  ///   → S0005, SearchResult（作業リンクにある記録の作業ごとの行）
  /// - APIC105 ProcId_SL020 / MAKER_UPDATE（MAKER_INFO: 編集した行）→ I0001。無い記録、記録の作業リンクに無い作業は E0112。
  /// - TEKIYO_EXPAND READ_FROM_DB（RECORD_ID, SAGYO, SEIGYAKU "1" 正展開 / "0" 逆展開）→ DocType, DocCat, ColumnsList, RootData
  /// - TEKIYO_EXPAND READ_SYSTEM_SERVICE EXPAND（LEVEL: 返す行の階層）→ ExpandData（作業リンクの子 / 親 1 階層、行の SAGYO はその記録の作業）、
  ///   EXPANDALL → ExpandData（一番下 / 上まで。PRECORD_ID は木の上の行の記録）
  /// </summary>
  public sealed class SagyoLinkApi : IApiFamily {
    public const string SagyoLinkTable = FilesApi.LinkTable;
    public const string MakerTable = "TBW_MAKER_INFO";
    private const string PrevTable = "TBW_SAGYO_LINK_PREV";
    private const string SagyoKbn = "SAGYO";

    /// <summary>検索が完了しました。</summary>
    private const string SearchDone = "S0005";
    /// <summary>{0}が完了しました。</summary>
    private const string Done = "I0001";

    /// <summary>物配データの項目</summary>
    private static readonly string[] MakerColumns = {
      "KONYUHIN_NAME_A", "MAKER_NAME_A", "MODEL_NUMBER_A", "KONYUHIN_NAME_R", "MAKER_NAME_R", "MODEL_NUMBER_R",
    };

    /// <summary>文書種別（DmsFile INFO の DOC_TYPE）"1" 部品表、"2" 指示書</summary>
    private const string DocTypeBuhinhyo = "1";
    private const string DocTypeShijisho = "2";

    private readonly DataStore store;

    public SagyoLinkApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("APIC105", req => ApiRouter.ByProcId(req, new Dictionary<string, ApiHandler> {
        ["ProcId_SL010"] = Load, ["ProcId_SL030"] = Search, ["ProcId_SL020"] = Update,
      }));
      router.Add("TEKIYO_EXPAND", req => ApiRouter.ByProcId(req, new Dictionary<string, ApiHandler> {
        ["READ_FROM_DB"] = ExpandLoad, ["READ_SYSTEM_SERVICE"] = Expand,
      }));
    }

    // ---------- 記録 ----------

    private bool Exists(string id) => id != "" &&
      (store.FindRow(FilesApi.RecordTable, "RECORD_ID", id) != null || store.FindRow(FilesApi.FileTable, "RECORD_ID", id) != null);

    private IEnumerable<string> RecordIds =>
      store.Rows(FilesApi.RecordTable).Concat(store.Rows(FilesApi.FileTable)).Select(r => DataStore.Get(r, "RECORD_ID")).Where(s => s != "").Distinct();

    /// <summary>記録の最新の改訂の TBW_RECORD の行（無ければ空）</summary>
    private JObject Record(string id) =>
      store.FindRows(FilesApi.RecordTable, "RECORD_ID", id)
        .OrderByDescending(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).FirstOrDefault() ?? new JObject();

    /// <summary>図番（記録名、無ければ記録ID）</summary>
    private string Zuban(string id) {
      string name = DataStore.Get(Record(id), "RECORD_NAME");
      return name != "" ? name : id;
    }

    /// <summary>記録の属性の値（TBW_ZOKUSEI）</summary>
    private string Zokusei(string id, string komokuId) =>
      DataStore.Get(store.Rows(SaibanApi.ZokuseiTable).FirstOrDefault(z => DataStore.Get(z, "RECORD_ID") == id && DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komokuId), "ZOKUSEI_VALUE");

    private List<string> Works => store.Rows(SaibanApi.KubunTable).Where(k => DataStore.Get(k, "KBN_CD") == SagyoKbn)
      .Select(k => DataStore.Get(k, "KOMOKU_CD")).ToList();

    /// <summary>記録の作業の物配データ（無ければ null）</summary>
    private JObject Maker(string id, string sagyo) =>
      store.Rows(MakerTable).FirstOrDefault(l => DataStore.Get(l, "RECORD_ID") == id && DataStore.Get(l, "SAGYO") == sagyo);

    /// <summary>記録の作業の子（作業リンクの並び順）: (記録, 作業)</summary>
    private List<(string id, string sagyo)> Children(string id, string sagyo) =>
      store.Rows(SagyoLinkTable).Where(l => DataStore.Get(l, "RECORD_ID") == id && DataStore.Get(l, "SAGYO") == sagyo)
        .OrderBy(l => int.TryParse(DataStore.Get(l, "SORT_KEY"), out int n) ? n : 0)
        .Select(l => (DataStore.Get(l, "CRECORD_ID"), DataStore.Get(l, "CSAGYO"))).ToList();

    /// <summary>記録の作業の親（図番の順）: (記録, 作業)</summary>
    private List<(string id, string sagyo)> Parents(string id, string sagyo) =>
      store.Rows(SagyoLinkTable).Where(l => DataStore.Get(l, "CRECORD_ID") == id && DataStore.Get(l, "CSAGYO") == sagyo)
        .Select(l => (DataStore.Get(l, "RECORD_ID"), DataStore.Get(l, "SAGYO"))).OrderBy(p => Zuban(p.Item1), StringComparer.Ordinal).ToList();

    /// <summary>記録が作業リンクに出る作業（親・子どちらの側でも）</summary>
    private List<string> WorksOf(string id) =>
      store.Rows(SagyoLinkTable).Where(l => DataStore.Get(l, "RECORD_ID") == id).Select(l => DataStore.Get(l, "SAGYO"))
        .Concat(store.Rows(SagyoLinkTable).Where(l => DataStore.Get(l, "CRECORD_ID") == id).Select(l => DataStore.Get(l, "CSAGYO")))
        .Where(w => w != "").Distinct().OrderBy(w => w, StringComparer.Ordinal).ToList();

    private static JObject Col(string id, string name, int width, string inputType = "1", int sortNo = 0) =>
      new JObject { ["ZOKUSEI_KOMOKU_ID"] = id, ["ZOKUSEI_KOMOKU_NAME"] = name, ["WIDTH"] = width, ["INPUT_TYPE"] = inputType,
        ["RECORD_SORT_NO"] = sortNo, ["ASC_DESC"] = sortNo > 0 ? "ASC" : "" };

    private static IEnumerable<JObject> MakerCols() => new[] {
      Col("KONYUHIN_NAME_A", "購入品名A", 120), Col("MAKER_NAME_A", "メーカーA", 100), Col("MODEL_NUMBER_A", "型番A", 100),
      Col("KONYUHIN_NAME_R", "購入品名R", 120), Col("MAKER_NAME_R", "メーカーR", 100), Col("MODEL_NUMBER_R", "型番R", 100),
    };

    private void SetMaker(JObject row, string id, string sagyo) {
      var maker = Maker(id, sagyo);
      foreach (var c in MakerColumns) row[c] = DataStore.Get(maker, c);
    }

    // ---------- APIC105 ----------

    /// <summary>読み込み: RECORD_ID → Zuban, SagyoList, ColumnsList, PreviousValue。無い記録は E0010。</summary>
    private ApiResponse Load(ApiRequest req) {
      string id = req.Param("RECORD_ID");
      if (id != "" && !Exists(id)) return ApiResponse.Message(TenkaiApi.NoData);
      var works = new JArray { new JObject { ["SAGYO"] = "" } };
      foreach (var w in Works) works.Add(new JObject { ["SAGYO"] = w });
      var columns = new JArray {
        Col("SEI_TENKAI", "▼展開", 60, "8"), Col("GYAKU_TENKAI", "▲展開", 60, "8"),
        Col("ZUBAN", "図番", 120, "1", 1), Col("SAGYO", "作業", 50, "1", 2), Col("HINMEI", "品名", 140),
      };
      foreach (var c in MakerCols()) columns.Add(c);
      columns.Add(Col("RECORD_ID", "記録ID", 0));
      var prev = store.FindRow(PrevTable, "USER_ID", req.Session?.UserId ?? "");
      return new ApiResponse().Set("Zuban", id == "" ? "" : Zuban(id)).Set("SagyoList", works).Set("ColumnsList", columns)
        .Set("PreviousValue", DataStore.Get(prev, "DATA_KBN"));
    }

    private static bool Contains(string value, string part) => part == "" || value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

    /// <summary>検索: 条件に合う記録の、作業リンクにある作業ごとの行（作業を選べばその作業だけ）。メーカー・型番はデータ区分の列で探す。</summary>
    private ApiResponse Search(ApiRequest req) {
      string zuban = req.Param("ZUBAN"), sagyo = req.Param("SAGYO"), hinmei = req.Param("HINMEI");
      string maker = req.Param("MAKER_NAME"), model = req.Param("MODEL_NUMBER"), kbn = req.Param("DATA_KBN");
      if (kbn == "") kbn = "A";
      string user = req.Session?.UserId ?? "";
      store.RemoveRows(PrevTable, r => DataStore.Get(r, "USER_ID") == user);
      store.AddRow(PrevTable, new JObject { ["USER_ID"] = user, ["DATA_KBN"] = kbn });
      store.Save();

      var sides = kbn == "K" ? new[] { "_A" } : kbn == "R" ? new[] { "_R" } : new[] { "_A", "_R" };
      var rows = new JArray();
      foreach (var id in RecordIds.OrderBy(Zuban, StringComparer.Ordinal)) {
        string name = Zuban(id);
        if (!name.StartsWith(zuban, StringComparison.OrdinalIgnoreCase)) continue;
        string hin = Zokusei(id, "HINMEI");
        if (!Contains(hin, hinmei)) continue;
        foreach (var w in WorksOf(id).Where(w => sagyo == "" || w == sagyo)) {
          var data = Maker(id, w);
          if ((maker != "" || model != "") &&
              !sides.Any(s => Contains(DataStore.Get(data, "MAKER_NAME" + s), maker) && Contains(DataStore.Get(data, "MODEL_NUMBER" + s), model))) continue;
          var row = new JObject { ["SEI_TENKAI"] = "", ["GYAKU_TENKAI"] = "", ["ZUBAN"] = name, ["SAGYO"] = w, ["HINMEI"] = hin };
          SetMaker(row, id, w);
          row["RECORD_ID"] = id;
          row["EDIT_FLG"] = "";
          rows.Add(row);
        }
      }
      return new ApiResponse().SetMessage(SearchDone).Set("SearchResult", rows);
    }

    /// <summary>更新: MAKER_INFO の行ごとに記録の作業の物配データを書く（すべて空なら物配データの行を消す）</summary>
    private ApiResponse Update(ApiRequest req) {
      if (req.Param("ProcType") != "MAKER_UPDATE") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));
      var rows = (req.Params["MAKER_INFO"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      if (rows.Count == 0) return ApiResponse.Message(TenkaiApi.NoData);
      foreach (var row in rows) {
        string id = DataStore.Get(row, "RECORD_ID"), sagyo = DataStore.Get(row, "SAGYO");
        if (!Exists(id)) return ApiResponse.Message(TenkaiApi.NotExists, "記録ID", id);
        if (!WorksOf(id).Contains(sagyo)) return ApiResponse.Message(TenkaiApi.NotExists, "作業", sagyo);
      }
      foreach (var row in rows) {
        string id = DataStore.Get(row, "RECORD_ID"), sagyo = DataStore.Get(row, "SAGYO");
        store.RemoveRows(MakerTable, l => DataStore.Get(l, "RECORD_ID") == id && DataStore.Get(l, "SAGYO") == sagyo);
        if (MakerColumns.All(c => DataStore.Get(row, c).Trim() == "")) continue;
        var link = new JObject { ["RECORD_ID"] = id, ["SAGYO"] = sagyo };
        foreach (var c in MakerColumns) link[c] = DataStore.Get(row, c);
        link["UPDATE_USER"] = req.Session?.UserId ?? "";
        link["UPDATE_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        store.AddRow(MakerTable, link);
      }
      store.Save();
      return ApiResponse.Message(Done, req.ProcName);
    }

    // ---------- TEKIYO_EXPAND ----------

    private const string DocTypeColumn = "BUNSHO_SHURUI";
    private const string DocCatColumn = "BUNSHO_KUBUN";

    /// <summary>展開の 1 行（記録の作業）</summary>
    private JObject ExpandRow(string id, string sagyo, string precordId, int level, bool forward) {
      var rec = Record(id);
      string docType = DataStore.Get(rec, "DOC_TYPE");
      int next = forward ? Children(id, sagyo).Count : Parents(id, sagyo).Count;
      var row = new JObject {
        ["BTN_SEI_TENKAI"] = "", ["BTN_GYAKU_TENKAI"] = "",
        ["ZUBAN_TENKAI"] = Zuban(id),
        ["SAGYO"] = sagyo,
        ["FILE_IMAGE"] = "",
        ["BTN_OPEN"] = "",
        ["RECORD_NAME"] = Zokusei(id, "HINMEI"),
        [DocTypeColumn] = docType == DocTypeBuhinhyo ? "部品表" : "",
        [DocCatColumn] = docType == DocTypeShijisho ? "指示書" : "",
        ["RECORD_ID"] = id,
        ["KAITEI_NO"] = int.TryParse(DataStore.Get(rec, "KAITEI_NO"), out int k) ? k : 0,
        ["PRECORD_ID"] = precordId,
        ["CRECORD_COUNT"] = next,
        ["LEVEL"] = level,
        ["CGET_ZUMI"] = "0",
        // 参照PDFがあれば 1（行にプレビューのアイコンを出す）
        ["SECURITY"] = store.Rows(FilesApi.FileTable).Any(f => DataStore.Get(f, "RECORD_ID") == id && DataStore.Get(f, "DEL_FLG") != "1"
          && DataStore.Get(f, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase)) ? "1" : "0",
      };
      SetMaker(row, id, sagyo);
      return row;
    }

    /// <summary>読み込み: 起点の記録の作業の行と列</summary>
    private ApiResponse ExpandLoad(ApiRequest req) {
      string id = req.Param("RECORD_ID"), sagyo = req.Param("SAGYO");
      if (!Exists(id)) return ApiResponse.Message(TenkaiApi.NoData);
      bool forward = req.Param("SEIGYAKU") == "1";
      var columns = new JArray {
        Col(forward ? "BTN_GYAKU_TENKAI" : "BTN_SEI_TENKAI", "", 60, "8"),
        Col("ZUBAN_TENKAI", "図番", 160, "4", 0),
        Col("SAGYO", "作業", 50),
        Col("FILE_IMAGE", "PDF", 40, "5"),
        Col("BTN_OPEN", "表示", 40, "5"),
        Col("RECORD_NAME", "品名", 140, "1", 1),
        Col(DocTypeColumn, "文書種類", 80),
        Col(DocCatColumn, "文書区分", 80),
      };
      foreach (var c in MakerCols()) columns.Add(c);
      foreach (var hidden in new[] { "RECORD_ID", "KAITEI_NO", "PRECORD_ID", "CRECORD_COUNT", "LEVEL", "CGET_ZUMI", "SECURITY" }) {
        columns.Add(Col(hidden, hidden, 0));
      }
      return new ApiResponse().Set("DocType", DocTypeColumn).Set("DocCat", DocCatColumn).Set("ColumnsList", columns)
        .Set("RootData", new JArray { ExpandRow(id, sagyo, "", 0, forward) });
    }

    /// <summary>展開: EXPAND は 1 階層、EXPANDALL は一番下（逆展開は上）まで。LEVEL は返す最初の行の階層。</summary>
    private ApiResponse Expand(ApiRequest req) {
      string id = req.Param("RECORD_ID"), sagyo = req.Param("SAGYO");
      if (!Exists(id)) return ApiResponse.Message(TenkaiApi.NoData);
      bool forward = req.Param("SEIGYAKU") == "1";
      bool all = req.Param("ProcType") == "EXPANDALL";
      if (!all && req.Param("ProcType") != "EXPAND") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));
      int level = int.TryParse(req.Param("LEVEL"), out int l) ? l : 1;
      var rows = new JArray();
      AddExpandRows(id, sagyo, level, forward, all, new List<string> { id + "/" + sagyo }, rows);
      return new ApiResponse().Set("ExpandData", rows);
    }

    private void AddExpandRows(string id, string sagyo, int level, bool forward, bool all, List<string> path, JArray rows) {
      foreach (var next in forward ? Children(id, sagyo) : Parents(id, sagyo)) {
        string key = next.id + "/" + next.sagyo;
        if (path.Contains(key)) continue; // リンクの輪はそこで止める
        rows.Add(ExpandRow(next.id, next.sagyo, id, level, forward));
        if (all) AddExpandRows(next.id, next.sagyo, level + 1, forward, true, new List<string>(path) { key }, rows);
      }
    }
  }
}
