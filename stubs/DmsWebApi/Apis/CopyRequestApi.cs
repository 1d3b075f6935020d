// 図面管理サーバー（WebAPI）の代替: the copy requests (コピー依頼書) — the new forms G8002PA (K) / G8002PR (R) and the old form GP0003 (OLD):
// APIs PARKING_COPYREQUEST, SinseiTourokuParking, TransCallSetting, PARKING_KUMIKAEJUN_DO_TENKAI, PostRecord, IX_QS0006.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// コピー依頼書の API。
  /// 依頼は TBW_COPY_REQUEST（RECORD_ID, DATA_KBN: K / R / OLD, HEADER: CopyRequestHeaderInfo, MEISAI: 明細の配列, UPDATE_USER, UPDATE_DATE）と、
  /// 検索・画面選択のための TBW_RECORD の行（RECORD_NAME = コピー依頼番号, DATA_KBN, DOC_TYPE = コピー依頼書）。
  /// 雛形（印刷設定のテンプレート）は TBW_COPY_SETTING（ID, NAME, DATA_KBN, USER_ID, MAIN_FLG: 1 = 新規のとき自動で呼び出す, HEADER）。
  /// 図番の図面は TBW_RECORD の RECORD_NAME（DOC_TYPE 帳票種類, HINMEI, DOCUMENT_KBN, TECH_KBN, HYOJUN, STATUS 2 = 承認済）、
  /// ページ数・サイズはその版のメインの PDF（TBW_FILE、データフォルダ/files/FILE_ID）の各ページの MediaBox から求める。
  /// 展開は TBW_SAGYO_LINK（RECORD_ID, SAGYO 親の記録と作業 → CRECORD_ID, CSAGYO 子, SORT_KEY, SHORYAKU_FLG 1 = 省略展開対象）と、
  /// 指示書の画面が保存した明細 TBW_SHIJISHO_MEISAI（RECORD_ID, SHIJISHO_KAITEI_NO, ZUBAN, SAGYO）、部品表の画面が保存した明細
  /// TBW_E_BOM_MEISAI（BOM_RECORD_ID, BOM_KAITEI_NO, RECORD_ID, ZUBAN, SAGYOU）、
  /// TableFlg=1 のときは TBW_LINK（PRECORD_ID → CRECORD_ID, SORT_KEY）。
  /// マスタ: TBM_KUBUN の PRODUCT_KBN（製品区分）, COPY_IRAI_STATUS（依頼状態）, FUTAN_CODE（負担コード、ほかに作番マスタ TBM_SAKUBAN の作番）, GENZUKO_USER（原図庫ユーザー、KOMOKU_CD = ユーザーID）、
  /// TBM_OPTION の COPY_WARNING_PAGE（登録確認を出す枚数）, COPY_NOKI_DAYS（希望納期の初期値 = 今日 + 日数）, BRAINTECH_SETTING（ブレインテックの共通設定）。
  /// </summary>
  public sealed class CopyRequestApi : IApiFamily {
    public const string RequestTable = "TBW_COPY_REQUEST";
    public const string SettingTable = "TBW_COPY_SETTING";
    public const string SagyoLinkTable = "TBW_SAGYO_LINK";
    public const string DocType = "コピー依頼書";

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    /// <summary>{0}を入力してください。</summary>
    public const string MustInput = "E0001";
    /// <summary>ファイルが見つかりません: {0}</summary>
    public const string FileNotFound = "E0099";

    private readonly DataStore store;

    public CopyRequestApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("PARKING_COPYREQUEST", req => ByProcType(req, new Dictionary<string, ApiHandler> {
        ["INIT"] = Init, ["TEMPLATE"] = GetTemplate, ["ZUBAN_CHECK"] = ZubanCheck, ["FILE_CHECK"] = FileCheck,
      }));
      router.Add("SinseiTourokuParking", req => ByProcType(req, new Dictionary<string, ApiHandler> {
        ["REGIST"] = Regist, ["UPDATE"] = Regist, ["TEMPLATE"] = SaveTemplate, ["TEMPLATE_DEL"] = DeleteTemplate,
      }));
      router.Add("TransCallSetting", req => ByProcType(req, new Dictionary<string, ApiHandler> {
        ["TEMPLATE"] = GetTemplate, ["TEMPLATE_DEL"] = DeleteTemplate,
      }));
      router.Add("PARKING_KUMIKAEJUN_DO_TENKAI", Tenkai);
      router.Add("PostRecord", req => ApiRouter.ByProcId(req, new Dictionary<string, ApiHandler> {
        ["PRO0003"] = Regist, ["PRO0004"] = Search,
      }));
      router.Add("IX_QS0006", Download);
    }

    private static ApiResponse ByProcType(ApiRequest req, Dictionary<string, ApiHandler> procs) =>
      procs.TryGetValue(req.Param("ProcType"), out var h) ? h(req) : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

    /// <summary>データ区分（PostRecord の旧コピー依頼は OLD）</summary>
    private static string DataKbn(ApiRequest req) => req.Api == "PostRecord" ? "OLD" : (req.Param("DataKbn") != "" ? req.Param("DataKbn") : "K");

    private static JArray Rows(params JObject[] rows) => new JArray(rows);

    private static JArray Empty => new JArray();

    // ---------- マスタ ----------

    private IEnumerable<JObject> Kubun(string kbn) => store.Rows(SaibanApi.KubunTable).Where(r => DataStore.Get(r, "KBN_CD") == kbn);

    private string Option(string id, string def) {
      string v = DataStore.Get(store.FindRow("TBM_OPTION", "OPTION_ID", id), "OPTION_VALUE");
      return v != "" ? v : def;
    }

    private JArray ProductKbnList() => new JArray(Kubun("PRODUCT_KBN").Select(r => new JObject {
      ["CD"] = DataStore.Get(r, "KOMOKU_CD"), ["LIST_VALUE"] = DataStore.Get(r, "KOMOKU_NAME") }));

    /// <summary>負担コード：TBM_KUBUN の FUTAN_CODE と、作番マスタ（TBM_SAKUBAN）の作番（作番がそのまま負担コードになる）</summary>
    private JArray FutanCodeList() => new JArray(
      Kubun("FUTAN_CODE").Select(r => new JObject { ["CD"] = DataStore.Get(r, "KOMOKU_CD"), ["NAME"] = DataStore.Get(r, "KOMOKU_NAME") })
        .Concat(store.Rows("TBM_SAKUBAN").GroupBy(r => DataStore.Get(r, "SAKUBAN"))
          .Select(g => new JObject { ["CD"] = g.Key, ["NAME"] = DataStore.Get(g.First(), "BKNAME") })));

    private string UserName(string userId) => DataStore.Get(Users.Find(store, userId), "USERNAME");

    // ---------- 依頼の読込（INIT） ----------

    /// <summary>
    /// INIT: RecordId_CopyRequest（空は新規）, RecordId（指示書）, Sagyo, DataKbn →
    /// CopyRequestHeaderInfo, CopyRequestMeisaiList, KaiteiNo, ProductKbnList, StatusKbnList, FutanCodeList, SettingList, MainId, WarningPageNum,
    /// GenzukoUser, TalrabexPC, ReadOnlyMode, CoUserId, ZenkaitiKbn, ZenkaitiHaifu, ZenkaitiHaitatsu, KiboNoki, GroupIdList, KomokuIdList。
    /// 新規は発行者・発行日・依頼状態 0 の依頼で、自動呼出の雛形があればその印刷設定を入れる。指示書からのときは明細の 1 行目が指示書。
    /// </summary>
    private ApiResponse Init(ApiRequest req) {
      string user = req.Session.UserId, kbn = DataKbn(req);
      string recordId = req.Param("RecordId_CopyRequest");
      JObject header;
      JArray meisai;
      string kaitei = "0";
      if (recordId != "") {
        JObject row = store.FindRow(RequestTable, "RECORD_ID", recordId);
        if (row == null) return ApiResponse.Message(NoData);
        header = (JObject)row["HEADER"].DeepClone();
        meisai = (JArray)row["MEISAI"].DeepClone();
        kaitei = DataStore.Get(store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId), "KAITEI_NO");
      } else {
        header = new JObject { ["IRAI_STATUS"] = "0", ["HAKKO_DATE"] = Now(), ["HAKKO_NAME"] = UserName(user) };
        JObject main = Settings(user, kbn).FirstOrDefault(s => DataStore.Get(s, "MAIN_FLG") == "1");
        if (main != null) {
          // 自動呼出：雛形の印刷設定を新しい依頼に入れる
          foreach (var p in TemplateHeader(main).Properties()) header[p.Name] = p.Value.DeepClone();
        }
        meisai = new JArray();
        string shijisho = req.Param("RecordId");
        if (shijisho != "") {
          JObject doc = Latest(shijisho);
          if (doc == null) return ApiResponse.Message(NotExists, "", shijisho);
          JObject line = DocumentRow(doc, req.Param("Sagyo"), 1);
          meisai.Add(line);
        }
      }
      // 前回値：このユーザーの直前の依頼の製品区分・配付先・配達先
      JObject last = store.Rows(RequestTable)
        .Where(r => DataStore.Get(r, "DATA_KBN") == kbn && DataStore.Get(r, "CREATE_USER") == user && DataStore.Get(r, "RECORD_ID") != recordId)
        .OrderByDescending(r => DataStore.Get(r, "UPDATE_DATE")).FirstOrDefault();
      JObject lastHeader = last?["HEADER"] as JObject;
      bool genzuko = Kubun("GENZUKO_USER").Any(r => DataStore.Get(r, "KOMOKU_CD") == user);
      int days = int.TryParse(Option("COPY_NOKI_DAYS", "3"), out int d) ? d : 3;
      return new ApiResponse()
        .Set("CopyRequestHeaderInfo", header)
        .Set("CopyRequestMeisaiList", meisai)
        .Set("KaiteiNo", kaitei)
        .Set("ProductKbnList", ProductKbnList())
        .Set("StatusKbnList", new JArray(Kubun("COPY_IRAI_STATUS").Select(r => new JObject {
          ["KOMOKU_ID"] = DataStore.Get(r, "KOMOKU_CD"), ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME") })))
        .Set("FutanCodeList", FutanCodeList())
        .Set("SettingList", SettingList(user, kbn))
        .Set("MainId", MainId(user, kbn))
        .Set("WarningPageNum", Option("COPY_WARNING_PAGE", "-1"))
        .Set("GenzukoUser", genzuko ? "1" : "0")
        .Set("TalrabexPC", "0")
        .Set("ReadOnlyMode", "0")
        .Set("CoUserId", "")
        .Set("ZenkaitiKbn", recordId == "" ? DataStore.Get(lastHeader, "PRODUCT_KBN_VALUE") : "")
        .Set("ZenkaitiHaifu", recordId == "" ? DataStore.Get(lastHeader, "HAIFUSAKI") : "")
        .Set("ZenkaitiHaitatsu", recordId == "" ? DataStore.Get(lastHeader, "HAITATSUSAKI") : "")
        .Set("KiboNoki", DateTime.Today.AddDays(days).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture))
        .Set("GroupIdList", Empty)
        .Set("KomokuIdList", Empty);
    }

    // ---------- 図面の情報 ----------

    /// <summary>記録の最新の改訂の TBW_RECORD の行（無ければ null）</summary>
    private JObject Latest(string recordId) =>
      store.FindRows(FilesApi.RecordTable, "RECORD_ID", recordId)
        .OrderByDescending(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).FirstOrDefault();

    /// <summary>図番（RECORD_NAME）の最新の記録（コピー依頼は除く。無ければ null）</summary>
    private JObject ByZuban(string zuban) =>
      store.Rows(FilesApi.RecordTable).Where(r => DataStore.Get(r, "RECORD_NAME") == zuban && DataStore.Get(r, "DOC_TYPE") != DocType)
        .OrderByDescending(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).FirstOrDefault();

    /// <summary>版のメインの PDF（無ければ改訂の PDF の最初、無ければ null）</summary>
    private JObject Pdf(string recordId, string kaitei) {
      var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId)
        .Where(f => DataStore.Get(f, "DEL_FLG") != "1" && (kaitei == "" || DataStore.Get(f, "KAITEI_NO") == kaitei)
          && DataStore.Get(f, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase)).ToList();
      return files.FirstOrDefault(f => DataStore.Get(f, "MAIN_FILE_FLG") == "1") ?? files.FirstOrDefault();
    }

    private bool HasFile(string recordId, string kaitei) =>
      store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Any(f => DataStore.Get(f, "DEL_FLG") != "1" && DataStore.Get(f, "KAITEI_NO") == kaitei);

    /// <summary>図面の状態の表示名：出図禁止 → 使用禁止(廃図)、ファイルなし → ファイル未登録、承認済 → 承認済み</summary>
    private string StatusName(JObject rec) {
      string id = DataStore.Get(rec, "RECORD_ID");
      if (store.FindRow(RecordStatusApi.ProhibitTable, "RECORD_ID", id) != null) return "使用禁止(廃図)";
      if (!HasFile(id, DataStore.Get(rec, "KAITEI_NO"))) return "ファイル未登録";
      switch (DataStore.Get(rec, "STATUS")) {
        case "2": return "承認済み";
        case "1": return "承認中";
        default: return "作成中";
      }
    }

    /// <summary>展開・指示書から作る明細の 1 行（図面の情報つき）</summary>
    private JObject DocumentRow(JObject rec, string sagyo, int level) => new JObject {
      ["RECORD_ID"] = DataStore.Get(rec, "RECORD_ID"),
      ["KAITEI_NO"] = DataStore.Get(rec, "KAITEI_NO"),
      ["LV"] = level,
      ["ZUBAN"] = DataStore.Get(rec, "RECORD_NAME"),
      ["SAGYO"] = sagyo,
      ["STATUS"] = StatusName(rec),
      ["HINMEI"] = DataStore.Get(rec, "HINMEI"),
      ["DOCUMENT_TYPE"] = DocTypeName(rec),
      ["DOCUMENT_KBN"] = DataStore.Get(rec, "DOCUMENT_KBN"),
      ["TECH_KBN"] = DataStore.Get(rec, "TECH_KBN"),
      ["HYOJUN"] = DataStore.Get(rec, "HYOJUN"),
      ["SORT_KEY_DOCTYPE"] = DocTypeSortKey(DocTypeName(rec)),
    };

    /// <summary>帳票種類の表示名：指示書の画面が保存した記録（DOC_TYPE = SHIJISHO）は 指示書、部品表の画面が採番した記録（GAMEN_KBN = 1、種類なし）は 部品表、
    /// 記録の種類の番号（FilesApi.ScreenKind: 1 部品表, 2 指示書, 3 コピー依頼書, 4 目録）はその名前</summary>
    private static string DocTypeName(JObject rec) {
      string docType = DataStore.Get(rec, "DOC_TYPE");
      if (docType == "SHIJISHO" || docType == "2") return "指示書";
      if (docType == "" && DataStore.Get(rec, "GAMEN_KBN") == "1" || docType == "1") return "部品表";
      if (docType == "3") return DocType;
      if (docType == "4") return "図面目録";
      return docType;
    }

    /// <summary>帳票種類の並び順（指示書、部品表、購入仕様書、その他、なし）</summary>
    private static string DocTypeSortKey(string docType) =>
      docType == "" ? "99" : docType.Contains("指示書") ? "01" : docType.Contains("部品表") ? "02" : docType.Contains("購入仕様書") ? "03" : "10";

    /// <summary>
    /// ZUBAN_CHECK: ZubanList → ZubanInfo（1 行 = 図番、SAGYO_TO = ALL）: ZUBAN, SAGYO_TO, RECORD_ID, KAITEI_NO, STATUS, HINMEI, DOCUMENT_TYPE,
    /// DOCUMENT_KBN, TECH_KBN, SONAE, HYOJUN, PAGECOUNT_A1..A4, PAGECOUNT_TOTAL, PAPER_SIZE_DEF, SIZE_PER_PAGE, OLD_DATA_FLG, ITKEY, VERSION,
    /// DL_FLG（"1" = PDF があるのでページ数・サイズは FILE_CHECK で取る）。図面の無い図番は STATUS 未登録。
    /// </summary>
    private ApiResponse ZubanCheck(ApiRequest req) {
      var result = new JArray();
      foreach (string zuban in (req.Params["ZubanList"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t).Trim()).Where(z => z != "").Distinct()) {
        JObject rec = ByZuban(zuban);
        string id = DataStore.Get(rec, "RECORD_ID"), kaitei = DataStore.Get(rec, "KAITEI_NO");
        bool pdf = rec != null && Pdf(id, kaitei) != null;
        result.Add(new JObject {
          ["ZUBAN"] = zuban, ["SAGYO_TO"] = "ALL", ["RECORD_ID"] = id, ["KAITEI_NO"] = kaitei,
          ["STATUS"] = rec == null ? "未登録" : StatusName(rec),
          ["HINMEI"] = DataStore.Get(rec, "HINMEI"), ["DOCUMENT_TYPE"] = rec == null ? "" : DocTypeName(rec),
          ["DOCUMENT_KBN"] = DataStore.Get(rec, "DOCUMENT_KBN"), ["TECH_KBN"] = DataStore.Get(rec, "TECH_KBN"),
          ["SONAE"] = "", ["HYOJUN"] = DataStore.Get(rec, "HYOJUN"),
          ["PAGECOUNT_A1"] = "0", ["PAGECOUNT_A2"] = "0", ["PAGECOUNT_A3"] = "0", ["PAGECOUNT_A4"] = "0", ["PAGECOUNT_TOTAL"] = "0",
          ["PAPER_SIZE_DEF"] = "", ["SIZE_PER_PAGE"] = "", ["OLD_DATA_FLG"] = "0",
          ["ITKEY"] = id, ["VERSION"] = kaitei, ["DL_FLG"] = pdf ? "1" : "0",
        });
      }
      return new ApiResponse().Set("ZubanInfo", result);
    }

    /// <summary>FILE_CHECK: RecordId, Version → FileInfo（PAGECOUNT_A1..A4, PAGECOUNT_TOTAL, PAPER_SIZE_DEF: A1～A4 か混在は M, SIZE_PER_PAGE）</summary>
    private ApiResponse FileCheck(ApiRequest req) {
      JObject file = Pdf(req.Param("RecordId"), req.Param("Version"));
      string path = file == null ? null : Path.Combine(store.DataFolder, "files", DataStore.Get(file, "FILE_ID"));
      if (path == null || !File.Exists(path)) return ApiResponse.Message(FileNotFound, req.Param("RecordId"));
      List<string> sizes = PageSizes(File.ReadAllBytes(path));
      var info = new JObject();
      foreach (string s in new[] { "A1", "A2", "A3", "A4" }) info["PAGECOUNT_" + s] = sizes.Count(x => x == s).ToString();
      info["PAGECOUNT_TOTAL"] = sizes.Count.ToString();
      info["PAPER_SIZE_DEF"] = sizes.Count == 0 ? "" : sizes.Distinct().Count() == 1 ? sizes[0] : "M";
      info["SIZE_PER_PAGE"] = string.Join(",", sizes);
      return new ApiResponse().Set("FileInfo", info);
    }

    private static readonly Regex PdfObject = new Regex(@"\d+\s+\d+\s+obj\b(?<body>.*?)\bendobj", RegexOptions.Singleline);
    private static readonly Regex PageType = new Regex(@"/Type\s*/Page(?![a-zA-Z])");
    private static readonly Regex MediaBox = new Regex(@"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]");

    /// <summary>PDF の各ページ（/Type /Page のオブジェクト）のサイズ（長辺で A4 ≦ 900pt, A3 ≦ 1250pt, A2 ≦ 1750pt, それ以上 A1）。ページに MediaBox が無ければ文書の最初の MediaBox。</summary>
    public static List<string> PageSizes(byte[] pdf) {
      string text = Encoding.Latin1.GetString(pdf);
      Match first = MediaBox.Match(text);
      var sizes = new List<string>();
      foreach (Match obj in PdfObject.Matches(text)) {
        string body = obj.Groups["body"].Value;
        int stream = body.IndexOf("stream", StringComparison.Ordinal);
        string dict = stream >= 0 ? body.Substring(0, stream) : body;
        if (!PageType.IsMatch(dict)) continue;
        Match box = MediaBox.Match(dict);
        if (!box.Success) box = first;
        double w = 595, h = 842;
        if (box.Success) {
          w = Math.Abs(double.Parse(box.Groups[3].Value, CultureInfo.InvariantCulture) - double.Parse(box.Groups[1].Value, CultureInfo.InvariantCulture));
          h = Math.Abs(double.Parse(box.Groups[4].Value, CultureInfo.InvariantCulture) - double.Parse(box.Groups[2].Value, CultureInfo.InvariantCulture));
        }
        double longSide = Math.Max(w, h);
        sizes.Add(longSide <= 900 ? "A4" : longSide <= 1250 ? "A3" : longSide <= 1750 ? "A2" : "A1");
      }
      return sizes;
    }

    // ---------- 展開 ----------

    /// <summary>
    /// PARKING_KUMIKAEJUN_DO_TENKAI: RecordId（空なら Zuban の記録）, Sagyo, Level, ZentenkaiFlg, TableFlg → DocumentInfo（明細の行）。
    /// 部品・指示書の展開は 1 階層、省略展開対象（SHORYAKU_FLG=1）は除く。全展開（ZentenkaiFlg=1）は省略展開対象も含めて下位の階層まで。
    /// 行の LV は展開元のレベル + 階層、P_ZUBAN は親の図番。
    /// </summary>
    private ApiResponse Tenkai(ApiRequest req) {
      string recordId = req.Param("RecordId");
      if (recordId == "") recordId = DataStore.Get(ByZuban(req.Param("Zuban").Trim()), "RECORD_ID");
      if (recordId == "" || Latest(recordId) == null) return ApiResponse.Message(NotExists, "", req.Param("Zuban"));
      int level = int.TryParse(req.Param("Level"), out int lv) ? Math.Max(1, lv) : 1;
      bool all = req.Param("ZentenkaiFlg") == "1";
      bool link = req.Param("TableFlg") == "1";
      var result = new JArray();
      var visited = new HashSet<string> { recordId + "\t" + req.Param("Sagyo") };
      Expand(recordId, req.Param("Sagyo"), level + 1, all, link, result, visited);
      return new ApiResponse().Set("DocumentInfo", result);
    }

    private void Expand(string recordId, string sagyo, int level, bool all, bool link, JArray result, HashSet<string> visited) {
      string parentZuban = DataStore.Get(Latest(recordId), "RECORD_NAME");
      IEnumerable<(string Id, string Sagyo, bool Omit)> children = link
        ? store.Rows(TenkaiApi.LinkTable).Where(l => DataStore.Get(l, "PRECORD_ID") == recordId)
            .OrderBy(l => int.TryParse(DataStore.Get(l, "SORT_KEY"), out int n) ? n : 0)
            .Select(l => (DataStore.Get(l, "CRECORD_ID"), sagyo, false))
        : store.Rows(SagyoLinkTable).Where(l => DataStore.Get(l, "RECORD_ID") == recordId && DataStore.Get(l, "SAGYO") == sagyo)
            .OrderBy(l => int.TryParse(DataStore.Get(l, "SORT_KEY"), out int n) ? n : 0)
            .Select(l => (DataStore.Get(l, "CRECORD_ID"), DataStore.Get(l, "CSAGYO") != "" ? DataStore.Get(l, "CSAGYO") : sagyo, DataStore.Get(l, "SHORYAKU_FLG") == "1"));
      if (!link) children = children.Concat(SheetLines(recordId, sagyo)).Concat(PartsLines(recordId, sagyo));
      foreach (var child in children.ToList()) {
        if (child.Omit && !all) continue;
        JObject rec = Latest(child.Id);
        if (rec == null) continue;
        JObject row = DocumentRow(rec, child.Sagyo, level);
        row["P_ZUBAN"] = parentZuban;
        result.Add(row);
        if (all && visited.Add(child.Id + "\t" + child.Sagyo)) {
          Expand(child.Id, child.Sagyo, level + 1, all, link, result, visited);
        }
      }
    }

    private static int Kaitei(JObject row, string column) => int.TryParse(DataStore.Get(row, column), out int n) ? n : 0;

    /// <summary>指示書の画面が保存した明細（TBW_SHIJISHO_MEISAI の最新の改訂、削除行を除く）の図番の記録</summary>
    private IEnumerable<(string Id, string Sagyo, bool Omit)> SheetLines(string recordId, string sagyo) {
      var rows = store.FindRows("TBW_SHIJISHO_MEISAI", "RECORD_ID", recordId).Where(m => DataStore.Get(m, "ROW_DEL_FLG") != "1").ToList();
      if (rows.Count == 0) return Enumerable.Empty<(string, string, bool)>();
      int latest = rows.Max(m => Kaitei(m, "SHIJISHO_KAITEI_NO"));
      return rows.Where(m => Kaitei(m, "SHIJISHO_KAITEI_NO") == latest)
        .Select(m => (DataStore.Get(ByZuban(DataStore.Get(m, "ZUBAN").Trim()), "RECORD_ID"), DataStore.Get(m, "SAGYO") != "" ? DataStore.Get(m, "SAGYO") : sagyo, false))
        .Where(c => c.Item1 != "").ToList();
    }

    /// <summary>部品表の画面が保存した明細（TBW_E_BOM_MEISAI の最新の改訂）の図面（行の RECORD_ID、無ければ図番の記録）</summary>
    private IEnumerable<(string Id, string Sagyo, bool Omit)> PartsLines(string recordId, string sagyo) {
      var rows = store.FindRows("TBW_E_BOM_MEISAI", "BOM_RECORD_ID", recordId);
      if (rows.Count == 0) return Enumerable.Empty<(string, string, bool)>();
      int latest = rows.Max(m => Kaitei(m, "BOM_KAITEI_NO"));
      return rows.Where(m => Kaitei(m, "BOM_KAITEI_NO") == latest)
        .Select(m => (DataStore.Get(m, "RECORD_ID") != "" ? DataStore.Get(m, "RECORD_ID") : DataStore.Get(ByZuban(DataStore.Get(m, "ZUBAN").Trim()), "RECORD_ID"),
          DataStore.Get(m, "SAGYOU") != "" ? DataStore.Get(m, "SAGYOU") : sagyo, false))
        .Where(c => c.Item1 != "" && c.Item1 != recordId).ToList();
    }

    // ---------- 登録 ----------

    /// <summary>
    /// 登録・更新（SinseiTourokuParking の REGIST / UPDATE、PostRecord PRO0003 の SaveType REGIST / UPDATE）:
    /// CopyRequestHeaderInfo, CopyRequestMeisaiList, RecordId_CopyRequest, DataKbn → ErrorRecords, CopyIraiRecordId。
    /// 新規はコピー依頼番号（DATA_KBN + 年 + "-" + 連番 5 桁）とレコードIDを振る。図番のない明細は保存しない（1 行も無ければ E0010）。
    /// </summary>
    private ApiResponse Regist(ApiRequest req) {
      string user = req.Session.UserId, kbn = DataKbn(req);
      JObject header = req.Params["CopyRequestHeaderInfo"] as JObject;
      if (header == null) return ApiResponse.Message(NoData);
      header = (JObject)header.DeepClone();
      header.Remove("SETTING_LIST");
      var meisai = new JArray((req.Params["CopyRequestMeisaiList"] as JArray ?? new JArray()).OfType<JObject>()
        .Where(m => DataStore.Get(m, "ZUBAN").Trim() != "").Select(m => m.DeepClone()));
      if (meisai.Count == 0) return ApiResponse.Message(NoData);
      string recordId = req.Param("RecordId_CopyRequest");
      string now = Now();
      JObject row;
      if (recordId == "") {
        recordId = NewRecordId();
        string year = DateTime.Today.Year.ToString(CultureInfo.InvariantCulture);
        string prefix = kbn + year + "-";
        int max = store.Rows(RequestTable).Select(r => DataStore.Get(r["HEADER"] as JObject, "COPY_REQUEST_NO"))
          .Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
          .Select(n => int.TryParse(n.Substring(prefix.Length), out int s) ? s : 0).DefaultIfEmpty(0).Max();
        header["COPY_REQUEST_NO"] = prefix + (max + 1).ToString("D5", CultureInfo.InvariantCulture);
        if (DataStore.Get(header, "HAKKO_DATE") == "") header["HAKKO_DATE"] = now;
        if (DataStore.Get(header, "HAKKO_NAME") == "") header["HAKKO_NAME"] = UserName(user);
        row = new JObject { ["RECORD_ID"] = recordId, ["DATA_KBN"] = kbn, ["CREATE_USER"] = user, ["CREATE_DATE"] = now };
        store.AddRow(RequestTable, row);
        store.AddRow(FilesApi.RecordTable, new JObject {
          ["RECORD_ID"] = recordId, ["RECORD_NAME"] = header["COPY_REQUEST_NO"], ["KAITEI_NO"] = "0", ["DATA_KBN"] = kbn,
          ["DOC_TYPE"] = DocType, ["STATUS"] = "0", ["CREATE_USER"] = user, ["CREATE_DATE"] = now,
        });
      } else {
        row = store.FindRow(RequestTable, "RECORD_ID", recordId);
        if (row == null) return ApiResponse.Message(NotExists, "", recordId);
        header["COPY_REQUEST_NO"] = DataStore.Get(row["HEADER"] as JObject, "COPY_REQUEST_NO");
      }
      int no = 0;
      foreach (JObject m in meisai.OfType<JObject>()) {
        m["COPY_REQUEST_NO"] = header["COPY_REQUEST_NO"];
        m["MEISAI_NO"] = (++no).ToString(CultureInfo.InvariantCulture);
      }
      row["HEADER"] = header;
      row["MEISAI"] = meisai;
      row["UPDATE_USER"] = user;
      row["UPDATE_DATE"] = now;
      store.Save();
      return new ApiResponse().Set("ErrorRecords", Empty).Set("CopyIraiRecordId", recordId);
    }

    private string NewRecordId() {
      int max = store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_ID"))
        .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "R" + (max + 1).ToString("D8", CultureInfo.InvariantCulture);
    }

    // ---------- 雛形 ----------

    private List<JObject> Settings(string user, string kbn) =>
      store.Rows(SettingTable).Where(s => DataStore.Get(s, "USER_ID") == user && DataStore.Get(s, "DATA_KBN") == kbn)
        .OrderBy(s => DataStore.Get(s, "NAME"), StringComparer.Ordinal).ToList();

    /// <summary>雛形の一覧: Name, Id（名前順。空の選択肢は画面のコンボボックスが先頭に置く）</summary>
    private JArray SettingList(string user, string kbn) {
      var list = new JArray();
      foreach (var s in Settings(user, kbn)) list.Add(new JObject { ["Name"] = DataStore.Get(s, "NAME"), ["Id"] = DataStore.Get(s, "ID") });
      return list;
    }

    private string MainId(string user, string kbn) => DataStore.Get(Settings(user, kbn).FirstOrDefault(s => DataStore.Get(s, "MAIN_FLG") == "1"), "ID");

    /// <summary>雛形に残す依頼の項目（依頼ごとの番号・発行・状態・部数の実績は除く）</summary>
    private static readonly string[] NotInTemplate = {
      "COPY_REQUEST_NO", "HAKKO_DATE", "HAKKO_NAME", "SAKUBAN", "FUTAN_CODE", "KIBO_NOKI", "IRAI_STATUS", "SEIKYU_STATUS", "BRAIN_NG_FLG",
      "BUSU_ZUMI", "SUETSUKE_REMAIND_PAGE", "SETTING_LIST", "PRODUCT_KBN_ID", "PRODUCT_KBN_VALUE",
    };

    private static JObject TemplateHeader(JObject setting) {
      var header = (JObject)(setting["HEADER"] as JObject ?? new JObject()).DeepClone();
      foreach (string key in NotInTemplate) header.Remove(key);
      return header;
    }

    /// <summary>
    /// TEMPLATE（保存）: Id（空は新規、同じ名前の雛形があればそれを更新）, Name, MainFlg, CopyRequestHeaderInfo, DataKbn →
    /// ErrorRecords, SettingList, MainId, SetId。自動呼出（MainFlg=1）はユーザー・データ区分ごとに 1 つ。
    /// </summary>
    private ApiResponse SaveTemplate(ApiRequest req) {
      string user = req.Session.UserId, kbn = DataKbn(req), name = req.Param("Name").Trim();
      if (name == "") return ApiResponse.Message(MustInput, "テンプレート");
      var settings = Settings(user, kbn);
      JObject setting = settings.FirstOrDefault(s => req.Param("Id") != "" && DataStore.Get(s, "ID") == req.Param("Id"))
        ?? settings.FirstOrDefault(s => DataStore.Get(s, "NAME") == name);
      if (setting == null) {
        int max = store.Rows(SettingTable).Select(s => int.TryParse(DataStore.Get(s, "ID"), out int n) ? n : 0).DefaultIfEmpty(0).Max();
        setting = new JObject { ["ID"] = (max + 1).ToString(CultureInfo.InvariantCulture), ["USER_ID"] = user, ["DATA_KBN"] = kbn };
        store.AddRow(SettingTable, setting);
      }
      var header = (req.Params["CopyRequestHeaderInfo"] as JObject ?? new JObject()).DeepClone() as JObject;
      header.Remove("SETTING_LIST");
      setting["NAME"] = name;
      setting["HEADER"] = header;
      bool main = req.Param("MainFlg") == "1";
      if (main) foreach (var s in settings) s["MAIN_FLG"] = "0";
      setting["MAIN_FLG"] = main ? "1" : "0";
      store.Save();
      return new ApiResponse().Set("ErrorRecords", Empty).Set("SettingList", SettingList(user, kbn))
        .Set("MainId", MainId(user, kbn)).Set("SetId", DataStore.Get(setting, "ID"));
    }

    /// <summary>TEMPLATE_DEL: Id, DataKbn → ErrorRecords, SettingList, MainId。無い雛形は E0112。</summary>
    private ApiResponse DeleteTemplate(ApiRequest req) {
      string user = req.Session.UserId, kbn = DataKbn(req), id = req.Param("Id");
      if (store.RemoveRows(SettingTable, s => id != "" && DataStore.Get(s, "ID") == id && DataStore.Get(s, "USER_ID") == user) == 0) {
        return ApiResponse.Message(NotExists, "", "テンプレート");
      }
      store.Save();
      return new ApiResponse().Set("ErrorRecords", Empty).Set("SettingList", SettingList(user, kbn)).Set("MainId", MainId(user, kbn));
    }

    /// <summary>TEMPLATE（呼出）: Id → CopyRequestHeaderInfo（雛形の印刷設定、依頼状態は入力中）。無い雛形は E0112。</summary>
    private ApiResponse GetTemplate(ApiRequest req) {
      JObject setting = store.FindRow(SettingTable, "ID", req.Param("Id"));
      if (req.Param("Id") == "" || setting == null || DataStore.Get(setting, "USER_ID") != req.Session.UserId) {
        return ApiResponse.Message(NotExists, "", "テンプレート");
      }
      JObject header = TemplateHeader(setting);
      header["IRAI_STATUS"] = "0";
      header["SEIKYU_STATUS"] = "0";
      header["BRAIN_NG_FLG"] = "0";
      return new ApiResponse().Set("CopyRequestHeaderInfo", header);
    }

    // ---------- 旧コピー依頼（PostRecord / IX_QS0006） ----------

    /// <summary>
    /// PRO0004: SearchType = RECORD（旧コピー依頼の読込: RecordId_CopyRequest → CopyRequestHeaderInfo, CopyRequestMeisaiList（旧明細: MEISAI_NO, LEVEL, ZUBAN, SAGYO, ...）,
    /// ProductKbnList, KaiteiNo）、PRINT（ブレインテックの出力先: BrainTechOutputTo → BrainTechInfo: PATH = データフォルダ/braintech/号機, COMMON_SETTING）。
    /// </summary>
    private ApiResponse Search(ApiRequest req) {
      string recordId = req.Param("RecordId_CopyRequest");
      switch (req.Param("SearchType")) {
        case "RECORD": {
          JObject header = new JObject { ["IRAI_STATUS"] = "0", ["HAKKO_DATE"] = Now(), ["HAKKO_NAME"] = UserName(req.Session.UserId) };
          var meisai = new JArray();
          if (recordId != "") {
            JObject row = store.FindRow(RequestTable, "RECORD_ID", recordId);
            if (row == null) return ApiResponse.Message(NoData);
            header = (JObject)row["HEADER"].DeepClone();
            foreach (JObject m in (row["MEISAI"] as JArray ?? new JArray()).OfType<JObject>()) {
              var old = (JObject)m.DeepClone();
              if (old["LEVEL"] == null) old["LEVEL"] = old["LV"] ?? 1;
              meisai.Add(old);
            }
          }
          return new ApiResponse().Set("CopyRequestHeaderInfo", header).Set("CopyRequestMeisaiList", meisai)
            .Set("ProductKbnList", ProductKbnList())
            .Set("KaiteiNo", recordId == "" ? "0" : DataStore.Get(store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId), "KAITEI_NO"));
        }
        case "PRINT": {
          string machine = req.Param("BrainTechOutputTo");
          if (machine == "") return ApiResponse.Message(MustInput, "号機");
          string path = Path.Combine(store.DataFolder, "braintech", machine);
          return new ApiResponse().Set("BrainTechInfo", new JObject {
            ["PATH"] = path, ["COMMON_SETTING"] = Option("BRAINTECH_SETTING", "Printer=" + machine),
          });
        }
      }
      return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("SearchType"));
    }

    /// <summary>
    /// IX_QS0006: DownloadType = OUTPUT（RECORD_ID, KAITEI_NO の版のメインの PDF）、PREVIEW（依頼書の PDF: 依頼番号・発行者・作番・部数と明細の図番・作業・処理区分を並べた 1 ページ）。
    /// </summary>
    private ApiResponse Download(ApiRequest req) {
      if (req.Param("DownloadType") == "OUTPUT") {
        JObject file = Pdf(req.Param("RECORD_ID"), req.Param("KAITEI_NO"));
        string path = file == null ? null : Path.Combine(store.DataFolder, "files", DataStore.Get(file, "FILE_ID"));
        if (path == null || !File.Exists(path)) return ApiResponse.Message(FileNotFound, req.Param("RECORD_ID"));
        return ApiResponse.File(DataStore.Get(file, "FILE_NAME") + ".pdf", File.ReadAllBytes(path));
      }
      JObject header = req.Params["CopyRequestHeaderInfo"] as JObject ?? new JObject();
      var lines = new List<string> {
        "COPY REQUEST " + DataStore.Get(header, "COPY_REQUEST_NO"),
        "SAKUBAN " + DataStore.Get(header, "SAKUBAN") + "  BUSU " + DataStore.Get(header, "BUSU_ALL") + "  NOKI " + DataStore.Get(header, "KIBO_NOKI"),
      };
      foreach (JObject m in (req.Params["CopyRequestMeisaiList"] as JArray ?? new JArray()).OfType<JObject>()) {
        if (DataStore.Get(m, "ZUBAN").Trim() == "") continue;
        lines.Add(DataStore.Get(m, "ZUBAN").Trim() + "  " + DataStore.Get(m, "SAGYO") + "  " + DataStore.Get(m, "PAPER_SIZE"));
      }
      return ApiResponse.File("Preview.pdf", TextPdf(lines));
    }

    /// <summary>文字（ASCII 以外は ?）の行を並べた A4 1 ページの PDF</summary>
    public static byte[] TextPdf(IEnumerable<string> lines) {
      var content = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL\n");
      foreach (string line in lines) {
        string ascii = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        content.Append('(').Append(ascii).Append(") Tj T*\n");
      }
      content.Append("ET");
      var objects = new[] {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
        "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
      };
      var pdf = new StringBuilder("%PDF-1.4\n");
      var offsets = new List<int>();
      for (int i = 0; i < objects.Length; i++) {
        offsets.Add(pdf.Length);
        pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
      }
      int xref = pdf.Length;
      pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
      foreach (int o in offsets) pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
      pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
      return Encoding.ASCII.GetBytes(pdf.ToString());
    }
  }
}
