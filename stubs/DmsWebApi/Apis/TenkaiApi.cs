// 図面管理サーバー（WebAPI）の代替: the expansion screens' APIs (G0009 正展開, G0010 逆展開) and the link setting (G0011_Link).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 展開（記録のリンクの親子をたどる）の API。
  /// リンクは TBW_LINK（PRECORD_ID 親, CRECORD_ID 子, SORT_KEY）。記録は TBW_RECORD の行（在れば: RECORD_ID, KAITEI_NO, RECORD_NAME,
  /// STATUS "0" 未承認 / "1" 承認中 / "2" 承認済, SECURITY 機密区分の表示名）か TBW_FILE の行がある記録。
  /// 行のデータ: RECORD_ID, KAITEI_NO, RECORD_NAME, STATUS, STATUS_NAME, CO_USER_NAME（チェックアウト中のユーザー名）,
  /// SECURITY（機密区分の値 DmsCommonConstValue.SECURITY: 既定 10 通常）, SECURITY_NAME（その表示名）, CRECORD_COUNT（子の数）, PRECORD_COUNT（親の数）。
  /// （逆展開の画面は SECURITY が表示名「通常」の行を改訂作成の対象にしないので、SECURITY は値で送る）
  /// - 正展開の読み込み API_COMMON_108（ProcId P00_INIT, RecordId）→ ColumnsInfo, RootData
  /// - 正展開の子 API_CUSTOM_61（RecordId）→ ChildData
  /// - 逆展開の読み込み API_CUSTOM_60 / GP0010_P01_GyakuTenkaiLoad（P00_INIT, RecordId → ColumnsInfo, RootData;
  ///   P34_FILEINFO, RecordIds → RecordsInfo）
  /// - 逆展開の親 API_CUSTOM_62 / GP0010_P01_GyakutenkaiOpenAllRow（P06_GETPARENTRECORD, pRecordId, pLevel）→ AllParentData
  /// - リンク設定 G0011_Link（ProcType LIST / ADD / DELETE, RecordId, ChildIds）→ RecordName, LinkList
  /// </summary>
  public sealed class TenkaiApi : IApiFamily {
    public const string LinkTable = "TBW_LINK";

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    /// <summary>{0}は{1}できません。</summary>
    public const string CannotDo = "E0041";
    /// <summary>{0}は既に登録されています。</summary>
    public const string AlreadyRegistered = "EP0056";

    /// <summary>承認状態の名前</summary>
    private static readonly Dictionary<string, string> StatusNames = new Dictionary<string, string> {
      ["0"] = "未承認", ["1"] = "承認中", ["2"] = "承認済",
    };

    /// <summary>機密区分（DmsCommonConstValue.SECURITY の値）の表示名。既定は SEC_NORMAL</summary>
    private static readonly Dictionary<string, string> SecurityNames = new Dictionary<string, string> {
      ["10"] = "通常", ["11"] = "公開", ["12"] = "構造秘", ["13"] = "会社秘",
    };
    private const string DefaultSecurity = "10";

    private readonly DataStore store;

    public TenkaiApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("API_COMMON_108", req => ApiRouter.ByProcId(req, new Dictionary<string, ApiHandler> { ["P00_INIT"] = Load }));
      router.Add("API_CUSTOM_61", Children);
      var gyakuLoad = new Dictionary<string, ApiHandler> { ["P00_INIT"] = Load, ["P34_FILEINFO"] = FileInfo };
      router.Add("API_CUSTOM_60", req => ApiRouter.ByProcId(req, gyakuLoad));
      router.Add("GP0010_P01_GyakuTenkaiLoad", req => ApiRouter.ByProcId(req, gyakuLoad));
      var parents = new Dictionary<string, ApiHandler> { ["P06_GETPARENTRECORD"] = AllParents };
      router.Add("API_CUSTOM_62", req => ApiRouter.ByProcId(req, parents));
      router.Add("GP0010_P01_GyakutenkaiOpenAllRow", req => ApiRouter.ByProcId(req, parents));
      router.Add("G0011_Link", Link);
    }

    // ---------- 記録とリンク ----------

    private bool Exists(string id) => id != "" &&
      (store.FindRow(FilesApi.RecordTable, "RECORD_ID", id) != null || store.FindRow(FilesApi.FileTable, "RECORD_ID", id) != null);

    /// <summary>記録の最新の改訂の TBW_RECORD の行（無ければ空）</summary>
    private JObject Record(string id) =>
      store.FindRows(FilesApi.RecordTable, "RECORD_ID", id)
        .OrderByDescending(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).FirstOrDefault() ?? new JObject();

    private string RecordName(string id) {
      string name = DataStore.Get(Record(id), "RECORD_NAME");
      return name != "" ? name : id;
    }

    private IEnumerable<JObject> Links => store.Rows(LinkTable);

    private static int SortKey(JObject link) => int.TryParse(DataStore.Get(link, "SORT_KEY"), out int n) ? n : 0;

    /// <summary>記録の子（リンクの並び順）</summary>
    private List<string> ChildIds(string id) =>
      Links.Where(l => DataStore.Get(l, "PRECORD_ID") == id).OrderBy(SortKey).Select(l => DataStore.Get(l, "CRECORD_ID")).ToList();

    /// <summary>記録の親（記録名の順）</summary>
    private List<string> ParentIds(string id) =>
      Links.Where(l => DataStore.Get(l, "CRECORD_ID") == id).Select(l => DataStore.Get(l, "PRECORD_ID"))
        .OrderBy(RecordName, StringComparer.Ordinal).ToList();

    /// <summary>一覧の 1 行（記録の表示データ）</summary>
    private JObject Row(string id) {
      var rec = Record(id);
      string status = DataStore.Get(rec, "STATUS");
      if (status == "") status = "0";
      string security = DataStore.Get(rec, "SECURITY");
      var checkout = store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", id);
      var user = checkout == null ? null : Users.Find(store, DataStore.Get(checkout, "USER_ID"));
      return new JObject {
        ["RECORD_ID"] = id,
        ["KAITEI_NO"] = int.TryParse(DataStore.Get(rec, "KAITEI_NO"), out int k) ? k : 0,
        ["RECORD_NAME"] = RecordName(id),
        ["STATUS"] = status,
        ["STATUS_NAME"] = StatusNames.TryGetValue(status, out var statusName) ? statusName : status,
        ["CO_USER_NAME"] = user == null ? (checkout == null ? "" : DataStore.Get(checkout, "USER_ID")) : DataStore.Get(user, "USERNAME"),
        ["SECURITY"] = security != "" ? security : DefaultSecurity,
        ["SECURITY_NAME"] = SecurityNames.TryGetValue(security != "" ? security : DefaultSecurity, out var securityName) ? securityName : security,
        ["CRECORD_COUNT"] = ChildIds(id).Count,
        ["PRECORD_COUNT"] = ParentIds(id).Count,
      };
    }

    /// <summary>スプレッドの列（0 列目 参照PDF、1 列目 展開、その後ろが表示の項目）</summary>
    private static JArray Columns() {
      JObject Col(string id, string name, int width) => new JObject { ["ZOKUSEI_KOMOKU_ID"] = id, ["ZOKUSEI_KOMOKU_NAME"] = name, ["WIDTH"] = width };
      return new JArray {
        Col("PDF", "PDF", 40),
        Col("TENKAI", "展開", 60),
        Col("RECORD_NAME", "記録名", 240),
        Col("KAITEI_NO", "改訂", 50),
        Col("STATUS_NAME", "状態", 80),
        Col("CO_USER_NAME", "チェックアウト", 110),
        Col("SECURITY_NAME", "機密区分", 80),
      };
    }

    // ---------- 展開 ----------

    /// <summary>読み込み: RecordId → ColumnsInfo, RootData（起点の記録の行）。無い記録は E0010。</summary>
    private ApiResponse Load(ApiRequest req) {
      string id = req.Param("RecordId");
      if (!Exists(id)) return ApiResponse.Message(NoData);
      return new ApiResponse().Set("ColumnsInfo", Columns()).Set("RootData", new JArray { Row(id) });
    }

    /// <summary>正展開の子: RecordId → ChildData（子の行、リンクの並び順）</summary>
    private ApiResponse Children(ApiRequest req) {
      var rows = new JArray();
      foreach (var child in ChildIds(req.Param("RecordId"))) rows.Add(Row(child));
      return new ApiResponse().Set("ChildData", rows);
    }

    /// <summary>
    /// 逆展開の親: pRecordId, pLevel → AllParentData。
    /// 記録（階層 pLevel の行）から一番上の親までたどり、記録ごとに「その記録の表示データ、親 PRECORD_ID（親が無ければ空）、LV」の行を出す。
    /// 起点の記録の LV は pLevel + 1、その親は + 2 …（同じ道筋に同じ記録が二度出るリンクの輪はそこで止める）。
    /// 並べ替えの項目: RECORDNAME_FULLPATH（上からの記録名のつながり）, SORT_KEY, PRECORD_NAME。
    /// </summary>
    private ApiResponse AllParents(ApiRequest req) {
      string id = req.Param("pRecordId");
      if (!Exists(id)) return ApiResponse.Message(NoData);
      int level = int.TryParse(req.Param("pLevel"), out int l) ? l : 0;
      var rows = new JArray();
      AddParentRows(id, level + 1, new List<string>(), rows);
      return new ApiResponse().Set("AllParentData", rows);
    }

    private void AddParentRows(string id, int lv, List<string> path, JArray rows) {
      var parents = ParentIds(id).Where(p => !path.Contains(p) && p != id).ToList();
      var pathHere = new List<string>(path) { id };
      string fullPath = string.Join("/", pathHere.AsEnumerable().Reverse().Select(RecordName));
      var targets = parents.Count == 0 ? new List<string> { "" } : parents;
      for (int i = 0; i < targets.Count; i++) {
        var row = Row(id);
        row["PRECORD_ID"] = targets[i];
        row["PRECORD_NAME"] = targets[i] == "" ? "" : RecordName(targets[i]);
        row["LV"] = lv;
        row["SORT_KEY"] = i;
        row["RECORDNAME_FULLPATH"] = fullPath;
        // 同じ記録が同じ階層に既に出ていれば（別の道筋から）、親の行を重ねない
        if (rows.OfType<JObject>().Any(r => (string)r["RECORD_ID"] == id && (int)r["LV"] == lv && (string)r["PRECORD_ID"] == targets[i])) continue;
        rows.Add(row);
      }
      foreach (var parent in parents) AddParentRows(parent, lv + 1, pathHere, rows);
    }

    /// <summary>登録ファイル情報: RecordIds → RecordsInfo（在る記録の RECORD_ID, KAITEI_NO, RECORD_NAME）</summary>
    private ApiResponse FileInfo(ApiRequest req) {
      var list = new JArray();
      var ids = req.Params["RecordIds"] as JArray ?? new JArray();
      foreach (var id in ids.Select(t => ApiRequest.Text(t)).Where(Exists).Distinct()) {
        var row = Row(id);
        list.Add(new JObject { ["RECORD_ID"] = id, ["KAITEI_NO"] = row["KAITEI_NO"], ["RECORD_NAME"] = row["RECORD_NAME"] });
      }
      return new ApiResponse().Set("RecordsInfo", list);
    }

    // ---------- リンク設定 ----------

    /// <summary>
    /// G0011_Link: ProcType LIST（一覧）/ ADD（ChildIds を子にリンク。無い記録は E0112、自分自身・親をたどって出る記録（輪になる）は E0041、
    /// 既にリンク済みは EP0056）/ DELETE（ChildIds のリンクを外す）。いずれも RecordName と LinkList（子の RECORD_ID, RECORD_NAME）を返す。
    /// </summary>
    private ApiResponse Link(ApiRequest req) {
      string id = req.Param("RecordId");
      if (!Exists(id)) return ApiResponse.Message(NoData);
      var childIds = (req.Params["ChildIds"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").ToList();
      switch (req.Param("ProcType")) {
        case "LIST":
          break;
        case "ADD":
          foreach (var child in childIds) {
            if (!Exists(child)) return ApiResponse.Message(NotExists, "記録ID", child);
            if (child == id || Ancestors(id).Contains(child)) return ApiResponse.Message(CannotDo, child, "リンク");
            if (ChildIds(id).Contains(child)) return ApiResponse.Message(AlreadyRegistered, child);
          }
          int sort = Links.Where(l => DataStore.Get(l, "PRECORD_ID") == id).Select(SortKey).DefaultIfEmpty(0).Max();
          foreach (var child in childIds) {
            store.AddRow(LinkTable, new JObject { ["PRECORD_ID"] = id, ["CRECORD_ID"] = child, ["SORT_KEY"] = ++sort });
          }
          store.Save();
          break;
        case "DELETE":
          store.RemoveRows(LinkTable, l => DataStore.Get(l, "PRECORD_ID") == id && childIds.Contains(DataStore.Get(l, "CRECORD_ID")));
          store.Save();
          break;
        default:
          return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));
      }
      var list = new JArray(ChildIds(id).Select(c => new JObject { ["RECORD_ID"] = c, ["RECORD_NAME"] = RecordName(c) }));
      return new ApiResponse().Set("RecordName", RecordName(id)).Set("LinkList", list);
    }

    /// <summary>記録の親をたどって出るすべての記録</summary>
    private HashSet<string> Ancestors(string id) {
      var seen = new HashSet<string>();
      var stack = new Stack<string>(ParentIds(id));
      while (stack.Count > 0) {
        var p = stack.Pop();
        if (!seen.Add(p)) continue;
        foreach (var pp in ParentIds(p)) stack.Push(pp);
      }
      return seen;
    }
  }
}
