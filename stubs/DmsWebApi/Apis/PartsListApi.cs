// 図面管理サーバー（WebAPI）の代替: the parts lists (資材補給依頼書) A (GP0001A_Buhinhyo: GP0001A_LOAD, PA000B, BORDERPATTERN,
// SaveHintsho, MaxFileSequence) and R (GP0001R_Buhinhyo: WPI_D_GP0001R, GetSaibanParking, C_03_E040, P0060_SELECT,
// P0020_FILE_UPLOAD, P0030_UPLOAD), and the instruction-sheet search the parts lists import from (GP0001_Dialog: RenewSJNG0001).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 部品表（データ区分 K = A / R）の API。
  /// 部品表の図面は TBW_RECORD（RECORD_ID, RECORD_NAME = 採番した図番, KAITEI_NO, DATA_KBN, DOC_TYPE, GAMEN_KBN "1", STATUS "0"）、
  /// 改訂ごとの内容は TBW_E_BOM_HEADER（RECORD_ID, KAITEI_NO, DISPLAY_KAITEI_NO, CHECKIN_FLG と画面のヘッダー列）、
  /// TBW_E_BOM_KAITEI・TBW_E_BOM_MEISAI（BOM_RECORD_ID, BOM_KAITEI_NO と画面の列: 明細の RECORD_ID・KAITEI_NO はその行の図面のもの）。採番した人がチェックアウトし（TBT_CHECKOUT）、
  /// チェックインで解除する。改訂（API_COMMON_110 で KAITEI_NO が上がる）を開くと、前の改訂の内容を表示改訂番号 + 1 で引き継ぐ。
  /// 製品・技術区分・文書の選択肢は TBM_KUBUN（KBN_CD = SEIHIN / TECH_KBN / BUHINHYO_DOCTYPE）。
  /// 指示書（指示書の画面が保存するもの）は TBW_SHIJISHO_HEADER（RECORD_ID, KAITEI_NO, SHIJISHONO, SAKUBAN, MAGOBAN, SEIHIN_KBN, BUNSHO_CODE, KATASHIKI）と
  /// TBW_SHIJISHO_MEISAI（RECORD_ID, SHIJISHO_KAITEI_NO, MEISAI_NO, ZUBAN, SAGYO, HINMEI, ZAISHITSU, KATASHIKI, SOZAI, SIAGE, BIKO, A..D）、
  /// その製品区分・文書種別の選択肢は TBM_SHIJISHO_SELECT（KBN = SEIHIN / BUNSHO, CODE, NAME）。
  /// </summary>
  public sealed class PartsListApi : IApiFamily {
    public const string HeaderTable = "TBW_E_BOM_HEADER";
    public const string KaiteiTable = "TBW_E_BOM_KAITEI";
    public const string MeisaiTable = "TBW_E_BOM_MEISAI";
    public const string ShijishoHeaderTable = "TBW_SHIJISHO_HEADER";
    public const string ShijishoMeisaiTable = "TBW_SHIJISHO_MEISAI";
    public const string ShijishoSelectTable = "TBM_SHIJISHO_SELECT";

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}を選択してください。</summary>
    public const string MustSelect = "E0002";
    /// <summary>{0}を入力してください。</summary>
    public const string MustInput = "E0001";
    /// <summary>{0}は他のユーザーがチェックアウト中のため、参照モードで開きます。</summary>
    public const string CheckedOutByOther = "E0014";
    /// <summary>{0}はチェックアウトされていないため、保存できません。</summary>
    public const string NotCheckedOut = "EB0001";
    /// <summary>{0}が完了しました。</summary>
    public const string Done = "I0001";
    /// <summary>検索が完了しました。</summary>
    public const string SearchDone = "S0005";

    /// <summary>採番の接頭辞（データ区分ごと）と連番の桁数</summary>
    private static readonly Dictionary<string, string> SaibanPrefix = new Dictionary<string, string> { ["K"] = "BA", ["R"] = "BR" };
    private const int SaibanDigits = 5;

    /// <summary>明細の状態: 0 有効、1 削除（登録済の行）、3 削除（未登録の行）</summary>
    private const string MeisaiActive = "0", MeisaiDeleted = "1", MeisaiDropped = "3";

    private readonly DataStore store;
    private readonly FilesApi files;

    public PartsListApi(DataStore store) {
      this.store = store;
      files = new FilesApi(store);
    }

    public void Register(ApiRouter router) {
      var loadA = new Dictionary<string, ApiHandler> {
        ["NEW"] = req => Load(req, "K"), ["UPDATE"] = req => Load(req, "K"), ["ZUBAN"] = Zuban, ["SAIBAN"] = req => Saiban(req, "K"),
      };
      router.Add("GP0001A_LOAD", req => ByProcType(req, loadA));
      router.Add("PA000B", req => Save(req, "K"));
      router.Add("BORDERPATTERN", files.Upload);
      router.Add("SaveHintsho", Pdf);
      router.Add("MaxFileSequence", MainFileId);

      var loadR = new Dictionary<string, ApiHandler> {
        ["NEW"] = req => Load(req, "R"), ["UPDATE"] = req => Load(req, "R"),
        ["ZUBAN"] = Zuban, ["ZUBAN_LIST"] = ZubanList, ["ZUBAN_CHECK"] = ZubanCheck,
      };
      router.Add("WPI_D_GP0001R", req => ByProcType(req, loadR));
      router.Add("GetSaibanParking", req => Saiban(req, "R"));
      router.Add("C_03_E040", req => Save(req, "R"));
      router.Add("P0060_SELECT", MainFileId);
      router.Add("P0020_FILE_UPLOAD", files.Upload);
      router.Add("P0030_UPLOAD", IndexPdfUpload);

      var shijisho = new Dictionary<string, ApiHandler> {
        ["P0001 SHIJISHO"] = ShijishoInit, ["P0004 SHIJISHO"] = ShijishoSearch, ["P0004 SHIJISHO_SELECT"] = ShijishoSelect,
      };
      router.Add("RenewSJNG0001", req => shijisho.TryGetValue(req.ProcId + " " + req.Param("ProcType"), out var h) ? h(req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("ProcType")));
    }

    private static ApiResponse ByProcType(ApiRequest req, Dictionary<string, ApiHandler> procs) =>
      procs.TryGetValue(req.Param("ProcType"), out var h) ? h(req) : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

    private static int Int(string s) => int.TryParse(s, out int n) ? n : 0;

    private JObject Record(string recordId) => store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId);

    private string CheckoutUser(string recordId) => DataStore.Get(store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId), "USER_ID");

    private string UserName(string userId) => DataStore.Get(store.FindRow(Users.UserTable, "USERID", userId), "USERNAME");

    /// <summary>区分マスタの選択肢（表示列・値列の名前を指定）</summary>
    private JArray Choices(string kbn, string display, string value) =>
      new JArray(store.FindRows(Users.KubunTable, "KBN_CD", kbn)
        .Select(r => new JObject { [display] = DataStore.Get(r, "KOMOKU_NAME"), [value] = DataStore.Get(r, "KOMOKU_CD") }));

    /// <summary>指示書の選択肢（TBM_SHIJISHO_SELECT）の名前</summary>
    private string ShijishoChoiceName(string kbn, string code) =>
      DataStore.Get(store.FindRows(ShijishoSelectTable, "KBN", kbn).FirstOrDefault(r => DataStore.Get(r, "CODE") == code), "NAME");

    private List<JObject> Rows(string table, string recordId, string kaitei) =>
      store.FindRows(table, "RECORD_ID", recordId).Where(r => DataStore.Get(r, "KAITEI_NO") == kaitei).ToList();

    /// <summary>部品表の改訂の改訂行・明細行（BOM_RECORD_ID, BOM_KAITEI_NO で引く）</summary>
    private List<JObject> Lines(string table, string recordId, string kaitei) =>
      store.FindRows(table, "BOM_RECORD_ID", recordId).Where(r => DataStore.Get(r, "BOM_KAITEI_NO") == kaitei).ToList();

    /// <summary>改訂行・明細行から部品表のキーを除いた写し</summary>
    private static JObject StripLine(JObject row) {
      var copy = (JObject)row.DeepClone();
      copy.Remove("BOM_RECORD_ID");
      copy.Remove("BOM_KAITEI_NO");
      return copy;
    }

    /// <summary>行から保存用の列（RECORD_ID, KAITEI_NO）を除いた写し</summary>
    private static JObject Strip(JObject row) {
      var copy = (JObject)row.DeepClone();
      copy.Remove("RECORD_ID");
      copy.Remove("KAITEI_NO");
      copy.Remove("DISPLAY_KAITEI_NO");
      copy.Remove("CHECKIN_FLG");
      copy.Remove("DATA_KBN");
      copy.Remove("UPDATE_USER");
      copy.Remove("UPDATE_DATE");
      return copy;
    }

    // ---------- 読込 ----------

    /// <summary>
    /// NEW: SeihinList・TechKbnList（A）/ DocTypeList（R）（VALUE 表示 / KEY 値）、ZenkaitiValue（このユーザーが前回保存した部品表の製品名）。
    /// UPDATE: RECORD_ID の部品表 → さらに Record{KAITEI_NO, RECORD_NAME, CHECK_OUT_USER, STATUS}, ZokuseiKaiteiNo, Header, Kaitei, Meisai,
    /// DocType, MigrationHeaderFlg, MigrationHeaderFileId。部品表でない・データ区分が違う図面は E0010。
    /// </summary>
    private ApiResponse Load(ApiRequest req, string dataKbn) {
      var res = new ApiResponse()
        .Set("SeihinList", Choices("SEIHIN", "VALUE", "KEY"))
        .Set("TechKbnList", Choices("TECH_KBN", "VALUE", "KEY"))
        .Set("DocTypeList", Choices("BUHINHYO_DOCTYPE", "VALUE", "KEY"));
      if (req.Param("ProcType") == "NEW") {
        var last = store.Rows(HeaderTable)
          .Where(h => DataStore.Get(h, "DATA_KBN") == dataKbn && DataStore.Get(h, "UPDATE_USER") == req.Session.UserId)
          .OrderByDescending(h => DataStore.Get(h, "UPDATE_DATE"), StringComparer.Ordinal).FirstOrDefault();
        return res.Set("ZenkaitiValue", DataStore.Get(last, "SEIHIN_TEXT"));
      }

      string recordId = req.Param("RECORD_ID");
      var rec = Record(recordId);
      if (rec == null || DataStore.Get(rec, "DATA_KBN") != dataKbn) return ApiResponse.Message(NoData);
      string kaitei = DataStore.Get(rec, "KAITEI_NO");
      var content = Content(recordId, kaitei);
      if (content.Header == null) return ApiResponse.Message(NoData);

      string checkout = CheckoutUser(recordId);
      int status = checkout != "" ? 1 : DataStore.Get(content.Header, "CHECKIN_FLG") == "1" ? 2 : 0;
      var header = Strip(content.Header);
      return res
        .Set("Record", new JObject {
          ["KAITEI_NO"] = kaitei, ["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME"), ["CHECK_OUT_USER"] = checkout, ["STATUS"] = status,
        })
        .Set("ZokuseiKaiteiNo", content.Display)
        .Set("Header", new JArray(header))
        .Set("Kaitei", new JArray(content.Kaitei.Select(StripLine)))
        .Set("Meisai", new JArray(content.Meisai.Select(StripLine)))
        .Set("DocType", DataStore.Get(rec, "DOC_TYPE"))
        .Set("MigrationHeaderFlg", "0")
        .Set("MigrationHeaderFileId", "");
    }

    private sealed class BomContent {
      public JObject Header;
      public List<JObject> Kaitei = new List<JObject>();
      public List<JObject> Meisai = new List<JObject>();
      public string Display = "0";
    }

    /// <summary>
    /// 改訂の内容。その改訂の保存が無ければ、いちばん近い前の改訂の内容を引き継ぐ
    /// （チェックイン済の改訂からなら表示改訂番号 + 1、削除した明細は除く）。
    /// </summary>
    private BomContent Content(string recordId, string kaitei) {
      var own = Rows(HeaderTable, recordId, kaitei).FirstOrDefault();
      if (own != null) {
        return new BomContent {
          Header = own, Kaitei = Lines(KaiteiTable, recordId, kaitei), Meisai = Lines(MeisaiTable, recordId, kaitei),
          Display = DataStore.Get(own, "DISPLAY_KAITEI_NO"),
        };
      }
      var before = store.FindRows(HeaderTable, "RECORD_ID", recordId)
        .Where(h => Int(DataStore.Get(h, "KAITEI_NO")) < Int(kaitei))
        .OrderByDescending(h => Int(DataStore.Get(h, "KAITEI_NO"))).FirstOrDefault();
      if (before == null) return new BomContent();
      string prev = DataStore.Get(before, "KAITEI_NO");
      bool checkedIn = DataStore.Get(before, "CHECKIN_FLG") == "1";
      var header = (JObject)before.DeepClone();
      header["CHECKIN_FLG"] = "0";
      return new BomContent {
        Header = header,
        Kaitei = Lines(KaiteiTable, recordId, prev),
        Meisai = Lines(MeisaiTable, recordId, prev).Where(m => !checkedIn || DataStore.Get(m, "MEISAI_STATUS") != MeisaiDeleted).ToList(),
        Display = checkedIn ? (Int(DataStore.Get(before, "DISPLAY_KAITEI_NO")) + 1).ToString() : DataStore.Get(before, "DISPLAY_KAITEI_NO"),
      };
    }

    // ---------- 採番 ----------

    /// <summary>
    /// SAIBAN: SEIHIN_CD（必須）, SEIHIN_TYPE, TECH_KBN（A）/ DOCTYPE_VALUE（R、必須）, HINMEI（必須）, KATASHIKI → RecordId, SaibanVal。
    /// 図番は接頭辞（A: BA / R: BR）+ 製品コード + "-" + 連番 5 桁。図面は採番した人がチェックアウトし、改訂 1・表示改訂 0 のヘッダーを持つ。
    /// </summary>
    private ApiResponse Saiban(ApiRequest req, string dataKbn) {
      string seihin = req.Param("SEIHIN_CD").Trim(), hinmei = req.Param("HINMEI").Trim();
      if (seihin == "") return ApiResponse.Message(MustSelect, "製品");
      if (dataKbn == "R" && req.Param("DOCTYPE_VALUE").Trim() == "") return ApiResponse.Message(MustSelect, "文書");
      if (hinmei == "") return ApiResponse.Message(MustInput, "品名");

      string prefix = SaibanPrefix[dataKbn] + seihin + "-";
      string name = SaibanApi.NextRecordName(store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_NAME")), prefix, SaibanDigits);
      string recordId = NewRecordId();
      string user = req.Session.UserId;
      // 属性は採番登録（G0005P）の図番と同じく製品の属性のグループに: 図番、製品（画面の製品名）、ほかは同じ名前の要求の値（品名）
      var seihinKomoku = store.Rows(SaibanApi.KomokuTable).FirstOrDefault(k => DataStore.Get(k, "ZOKUSEI_KOMOKU_NAME") == SaibanParkingApi.SeihinKomokuName);
      string groupId = DataStore.Get(seihinKomoku, "ZOKUSEI_GROUP_ID");
      foreach (var k in store.FindRows(SaibanApi.KomokuTable, "ZOKUSEI_GROUP_ID", groupId)) {
        string komokuId = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID");
        store.AddRow(SaibanApi.ZokuseiTable, new JObject { ["RECORD_ID"] = recordId, ["ZOKUSEI_GROUP_ID"] = groupId, ["ZOKUSEI_KOMOKU_ID"] = komokuId,
          ["ZOKUSEI_VALUE"] = DataStore.Get(k, "INPUT_TYPE") == "7" ? name : k == seihinKomoku ? req.Param("SEIHIN_TYPE") : req.Param(komokuId) });
      }
      store.AddRow(FilesApi.RecordTable, new JObject {
        ["RECORD_ID"] = recordId, ["RECORD_NAME"] = name, ["KAITEI_NO"] = "1", ["DATA_KBN"] = dataKbn, ["GAMEN_KBN"] = "1", ["ZOKUSEI_GROUP_ID"] = groupId,
        ["DOC_TYPE"] = dataKbn == "R" ? req.Param("DOCTYPE_VALUE") : "", ["STATUS"] = SaibanApi.StatusNew,
        ["CREATE_USER"] = user, ["CREATE_DATE"] = Now(),
      });
      store.AddRow(HeaderTable, new JObject {
        ["RECORD_ID"] = recordId, ["KAITEI_NO"] = "1", ["DISPLAY_KAITEI_NO"] = "0", ["CHECKIN_FLG"] = "0", ["DATA_KBN"] = dataKbn,
        ["ZUBAN"] = name, ["SEIHIN_TYPE"] = seihin, ["SEIHIN_TEXT"] = req.Param("SEIHIN_TYPE"), ["HINMEI"] = hinmei,
        ["KATASHIKI"] = req.Param("KATASHIKI"), ["TECH_KBN"] = req.Param("TECH_KBN"),
        ["DRAFTING_NAME"] = UserName(user), ["DRAFTING_DATE"] = DateTime.Now.ToString("yyyy/MM/dd"), ["KIJI"] = "",
        ["SAGYONAIYO_A"] = "", ["SAGYONAIYO_B"] = "", ["SAGYONAIYO_C"] = "", ["SAGYONAIYO_D"] = "",
        ["ATTACH_FILE_NAME"] = "", ["ATTACH_SAVE_NAME"] = "", ["UPDATE_USER"] = user, ["UPDATE_DATE"] = Now(),
      });
      store.AddRow(FilesApi.CheckoutTable, new JObject { ["RECORD_ID"] = recordId, ["USER_ID"] = user, ["CHECKOUT_DATE"] = Now() });
      store.Save();
      return new ApiResponse().SetMessage(Done, req.ProcName != "" ? req.ProcName : "採番")
        .Set("RecordId", recordId).Set("SaibanVal", name);
    }

    private string NewRecordId() {
      int max = store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_ID"))
        .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "R" + (max + 1).ToString("D8");
    }

    // ---------- 保存 ----------

    /// <summary>
    /// SAVETEMP / CHECKIN: DisplayKaiteiNo, Header（1 行: RECORD_ID, KAITEI_NO ...）, Kaitei, Meisai → その改訂の内容を置き換える。
    /// 図面をチェックアウトしていないと ErrorRecords（他のユーザー: E0014 / 誰も: EB0001）。未登録のまま削除した明細（状態 3）は保存しない。
    /// CHECKIN はチェックアウトを解除する。成功は I0001（ProcName）、ErrorRecords は常に送る。
    /// </summary>
    private ApiResponse Save(ApiRequest req, string dataKbn) {
      var header = (req.Params["Header"] as JArray)?.OfType<JObject>().FirstOrDefault();
      string recordId = DataStore.Get(header, "RECORD_ID");
      var rec = Record(recordId);
      if (header == null || rec == null || DataStore.Get(rec, "DATA_KBN") != dataKbn) return ApiResponse.Message(NoData);
      bool checkIn = req.Param("ProcType") == "CHECKIN";
      string user = req.Session.UserId;
      string checkout = CheckoutUser(recordId);
      if (checkout != user) {
        var error = new JObject {
          ["RECORD_ID"] = recordId, ["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME"), ["KAITEI_NO"] = Int(DataStore.Get(rec, "KAITEI_NO")),
          ["MessageId"] = checkout != "" ? CheckedOutByOther : NotCheckedOut,
        };
        return new ApiResponse().Set("ErrorRecords", new JArray(error));
      }

      string kaitei = DataStore.Get(rec, "KAITEI_NO");
      store.RemoveRows(HeaderTable, r => DataStore.Get(r, "RECORD_ID") == recordId && DataStore.Get(r, "KAITEI_NO") == kaitei);
      foreach (var table in new[] { KaiteiTable, MeisaiTable }) {
        store.RemoveRows(table, r => DataStore.Get(r, "BOM_RECORD_ID") == recordId && DataStore.Get(r, "BOM_KAITEI_NO") == kaitei);
      }
      JObject Keyed(JObject row) {
        var keyed = new JObject { ["BOM_RECORD_ID"] = recordId, ["BOM_KAITEI_NO"] = kaitei };
        foreach (var p in StripLine(row).Properties()) keyed[p.Name] = p.Value.DeepClone();
        return keyed;
      }
      var h = Strip(header);
      h.AddFirst(new JProperty("KAITEI_NO", kaitei));
      h.AddFirst(new JProperty("RECORD_ID", recordId));
      h["DISPLAY_KAITEI_NO"] = req.Param("DisplayKaiteiNo") != "" ? req.Param("DisplayKaiteiNo") : "0";
      h["CHECKIN_FLG"] = checkIn ? "1" : "0";
      h["DATA_KBN"] = dataKbn;
      h["ZUBAN"] = DataStore.Get(rec, "RECORD_NAME");
      h["UPDATE_USER"] = user;
      h["UPDATE_DATE"] = Now();
      store.AddRow(HeaderTable, h);
      foreach (var k in (req.Params["Kaitei"] as JArray ?? new JArray()).OfType<JObject>()) store.AddRow(KaiteiTable, Keyed(k));
      foreach (var m in (req.Params["Meisai"] as JArray ?? new JArray()).OfType<JObject>()) {
        if (DataStore.Get(m, "MEISAI_STATUS") == MeisaiDropped) continue;
        store.AddRow(MeisaiTable, Keyed(m));
      }
      if (checkIn) store.RemoveRows(FilesApi.CheckoutTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      store.Save();
      return new ApiResponse().SetMessage(Done, req.ProcName).Set("ErrorRecords", new JArray());
    }

    /// <summary>
    /// MaxFileSequence（FILE_SYU_KB）/ P0060_SELECT（DOC_KIND_KBN）: RECORD_ID, 種別 "1" = メインファイル / "2" = PDF
    /// → FileId（最新の改訂のそのファイルの FILE_ID、無ければ空の表: 新しいファイルになる）
    /// </summary>
    private ApiResponse MainFileId(ApiRequest req) {
      string recordId = req.Param("RECORD_ID");
      var rec = Record(recordId);
      if (rec == null) return ApiResponse.Message(NoData);
      string kaitei = DataStore.Get(rec, "KAITEI_NO");
      bool pdf = (req.HasParam("FILE_SYU_KB") ? req.Param("FILE_SYU_KB") : req.Param("DOC_KIND_KBN")) == "2";
      var found = store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId)
        .Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei && DataStore.Get(f, "DEL_FLG") != "1")
        .Where(f => pdf ? DataStore.Get(f, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase) && DataStore.Get(f, "MAIN_FILE_FLG") != "1"
                        : DataStore.Get(f, "MAIN_FILE_FLG") == "1")
        .Take(1);
      return new ApiResponse().Set("FileId", DataStore.ToTable(found, "FILE_ID"));
    }

    /// <summary>
    /// P0030_UPLOAD（部材図索引作成）: 主ファイル（Excel）の選んだシートから作った PDF を同じ改訂に置く。主ファイルは Excel のまま（PDF はメインにしない）。
    /// </summary>
    private ApiResponse IndexPdfUpload(ApiRequest req) {
      foreach (var item in (req.Params["UploadFiles"] as JArray ?? new JArray()).OfType<JObject>()) item["MAIN_FILE_FLG"] = "0";
      return files.Upload(req);
    }

    // ---------- 図番の参照 ----------

    /// <summary>図番（RECORD_NAME）が一致する図面（部品表自身は除く）</summary>
    private JObject Drawing(string zuban) =>
      zuban.Trim() == "" ? null : store.Rows(FilesApi.RecordTable).FirstOrDefault(r =>
        string.Equals(DataStore.Get(r, "RECORD_NAME"), zuban.Trim(), StringComparison.OrdinalIgnoreCase) && DataStore.Get(r, "GAMEN_KBN") != "1");

    private string Zokusei(string recordId, string komoku) =>
      DataStore.Get(store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId).FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komoku), "ZOKUSEI_VALUE");

    /// <summary>図面の属性の行（RECORD_ID, KAITEI_NO, DOC_TYPE, FILE_FLG, Security, HYOJUN, HINMEI, ZAISHITSU, SUNPOU）</summary>
    private JObject ZokuseiRow(JObject rec) {
      string id = DataStore.Get(rec, "RECORD_ID");
      bool hasFile = store.FindRows(FilesApi.FileTable, "RECORD_ID", id).Any(f => DataStore.Get(f, "DEL_FLG") != "1");
      return new JObject {
        ["RECORD_ID"] = id, ["KAITEI_NO"] = DataStore.Get(rec, "KAITEI_NO"), ["DOC_TYPE"] = DataStore.Get(rec, "DOC_TYPE"),
        ["FILE_FLG"] = hasFile ? "1" : "0", ["Security"] = DataStore.Get(rec, "SECURITY") != "" ? DataStore.Get(rec, "SECURITY") : "1",
        ["HYOJUN"] = DataStore.Get(rec, "HYOJUN"), ["HINMEI"] = Zokusei(id, "HINMEI"),
        ["ZAISHITSU"] = Zokusei(id, "ZAISHITSU"), ["SUNPOU"] = Zokusei(id, "SUNPOU"),
      };
    }

    /// <summary>ZUBAN: Zuban, Sagyo → ZokuseiList（その図番の図面、無ければ空）</summary>
    private ApiResponse Zuban(ApiRequest req) {
      var rec = Drawing(req.Param("Zuban"));
      return new ApiResponse().Set("ZokuseiList", rec == null ? new JArray() : new JArray(ZokuseiRow(rec)));
    }

    /// <summary>ZUBAN_LIST: ZubanList（ROW_INDEX, ZUBAN, SAGYOU）→ ZokuseiList（見つかった行だけ、ROW_INDEX 付き）</summary>
    private ApiResponse ZubanList(ApiRequest req) {
      var list = new JArray();
      foreach (var item in (req.Params["ZubanList"] as JArray ?? new JArray()).OfType<JObject>()) {
        var rec = Drawing(DataStore.Get(item, "ZUBAN"));
        if (rec == null) continue;
        var row = ZokuseiRow(rec);
        row["ROW_INDEX"] = DataStore.Get(item, "ROW_INDEX");
        list.Add(row);
      }
      return new ApiResponse().Set("ZokuseiList", list);
    }

    /// <summary>ZUBAN_CHECK: Zuban → DataKbn（その図番の図面のデータ区分 DATA_KBN）、KatabanhinFlg（片端品なら "1"）</summary>
    private ApiResponse ZubanCheck(ApiRequest req) {
      var recs = store.Rows(FilesApi.RecordTable)
        .Where(r => string.Equals(DataStore.Get(r, "RECORD_NAME"), req.Param("Zuban").Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
      return new ApiResponse()
        .Set("DataKbn", new JArray(recs.Select(r => new JObject { ["DATA_KBN"] = DataStore.Get(r, "DATA_KBN") })))
        .Set("KatabanhinFlg", recs.Any(r => DataStore.Get(r, "KATABANHIN_FLG") == "1") ? "1" : "0");
    }

    // ---------- PDF ----------

    /// <summary>SaveHintsho（PDF）: DisplayKaiteiNo, Header, Kaitei, Meisai → 部品表の PDF（Preview.pdf）</summary>
    private ApiResponse Pdf(ApiRequest req) {
      var header = (req.Params["Header"] as JArray)?.OfType<JObject>().FirstOrDefault();
      if (header == null) return ApiResponse.Message(NoData);
      var kaitei = (req.Params["Kaitei"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      var meisai = (req.Params["Meisai"] as JArray ?? new JArray()).OfType<JObject>()
        .Where(m => DataStore.Get(m, "MEISAI_STATUS") == MeisaiActive || DataStore.Get(m, "MEISAI_STATUS") == "").ToList();
      byte[] pdf = PartsListPdf.Render(header, req.Param("DisplayKaiteiNo"), kaitei, meisai);
      return ApiResponse.File("Preview.pdf", pdf);
    }

    // ---------- 指示書の検索（GP0001_Dialog） ----------

    /// <summary>P0001 SHIJISHO: SeihinList（NAME / CODE）, DocCatList（NAME / CODE）: 指示書の製品区分・文書種別</summary>
    private ApiResponse ShijishoInit(ApiRequest req) =>
      new ApiResponse()
        .Set("SeihinList", DataStore.ToTable(store.FindRows(ShijishoSelectTable, "KBN", "SEIHIN"), "NAME", "CODE"))
        .Set("DocCatList", DataStore.ToTable(store.FindRows(ShijishoSelectTable, "KBN", "BUNSHO"), "NAME", "CODE"));

    private static bool Prefix(string value, string prefix) => value.StartsWith(prefix.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// P0004 SHIJISHO: Shijisho・Sakuban・Magoban（前方一致）, Koban（その工番の明細を持つ）, Seihin・DocCat（名前）
    /// → 各指示書の最新の改訂 ShijishoData（SHIJISHONO, SAKUBAN, MAGOBAN, SEIHIN_KBN, BUNSHO_CODE, KATASHIKI, RECORD_ID, KAITEI_NO, Security, FILE_FLG）と S0005
    /// </summary>
    private ApiResponse ShijishoSearch(ApiRequest req) {
      string seihin = req.Param("Seihin").Trim(), docCat = req.Param("DocCat").Trim(), koban = req.Param("Koban").Trim();
      var latest = store.Rows(ShijishoHeaderTable).GroupBy(h => DataStore.Get(h, "RECORD_ID"))
        .Select(g => g.OrderByDescending(h => Int(DataStore.Get(h, "KAITEI_NO"))).First());
      var found = latest.Where(h =>
          Prefix(DataStore.Get(h, "SHIJISHONO"), req.Param("Shijisho")) && Prefix(DataStore.Get(h, "SAKUBAN"), req.Param("Sakuban"))
          && Prefix(DataStore.Get(h, "MAGOBAN"), req.Param("Magoban"))
          && (seihin == "" || DataStore.Get(h, "SEIHIN_KBN") == seihin || ShijishoChoiceName("SEIHIN", DataStore.Get(h, "SEIHIN_KBN")) == seihin)
          && (docCat == "" || DataStore.Get(h, "BUNSHO_CODE") == docCat || ShijishoChoiceName("BUNSHO", DataStore.Get(h, "BUNSHO_CODE")) == docCat)
          && (koban == "" || ShijishoMeisai(DataStore.Get(h, "RECORD_ID"), DataStore.Get(h, "KAITEI_NO")).Any(m => DataStore.Get(m, "MEISAI_NO") == koban)))
        .OrderBy(h => DataStore.Get(h, "SHIJISHONO"), StringComparer.Ordinal)
        .Select(h => {
          string id = DataStore.Get(h, "RECORD_ID");
          return new JObject {
            ["SHIJISHONO"] = DataStore.Get(h, "SHIJISHONO"), ["SAKUBAN"] = DataStore.Get(h, "SAKUBAN"), ["MAGOBAN"] = DataStore.Get(h, "MAGOBAN"),
            ["SEIHIN_KBN"] = DataStore.Get(h, "SEIHIN_KBN"), ["BUNSHO_CODE"] = DataStore.Get(h, "BUNSHO_CODE"),
            ["KATASHIKI"] = DataStore.Get(h, "KATASHIKI"), ["RECORD_ID"] = id, ["KAITEI_NO"] = DataStore.Get(h, "KAITEI_NO"),
            ["Security"] = "1",
            ["FILE_FLG"] = store.FindRows(FilesApi.FileTable, "RECORD_ID", id).Any(f => DataStore.Get(f, "DEL_FLG") != "1") ? "1" : "0",
          };
        });
      return new ApiResponse().SetMessage(SearchDone).Set("ShijishoData", new JArray(found));
    }

    private List<JObject> ShijishoMeisai(string recordId, string kaitei) =>
      store.FindRows(ShijishoMeisaiTable, "RECORD_ID", recordId)
        .Where(m => DataStore.Get(m, "SHIJISHO_KAITEI_NO") == kaitei && DataStore.Get(m, "ROW_DEL_FLG") != "1").ToList();

    /// <summary>
    /// P0004 SHIJISHO_SELECT: RecordId, KaiteiNo → 明細があれば ShijishoMeisaiFlg "1" と ShijishoMeisaiList、
    /// 無ければ "0" とメインファイル ShijishoFile（DmsRecordFile の形）。どちらも無ければ E0010。
    /// </summary>
    private ApiResponse ShijishoSelect(ApiRequest req) {
      string id = req.Param("RecordId"), kaitei = req.Param("KaiteiNo");
      if (store.FindRows(ShijishoHeaderTable, "RECORD_ID", id).All(h => DataStore.Get(h, "KAITEI_NO") != kaitei)) return ApiResponse.Message(NoData);
      var meisai = ShijishoMeisai(id, kaitei);
      if (meisai.Count > 0) {
        string[] columns = { "MEISAI_NO", "ZUBAN", "SAGYO", "HINMEI", "ZAISHITSU", "KATASHIKI", "SOZAI", "SIAGE", "BIKO", "A", "B", "C", "D" };
        return new ApiResponse().Set("ShijishoMeisaiFlg", "1").Set("ShijishoMeisaiList", DataStore.ToTable(meisai, columns));
      }
      var main = store.FindRows(FilesApi.FileTable, "RECORD_ID", id)
        .FirstOrDefault(f => DataStore.Get(f, "KAITEI_NO") == kaitei && DataStore.Get(f, "MAIN_FILE_FLG") == "1" && DataStore.Get(f, "DEL_FLG") != "1");
      if (main == null) return ApiResponse.Message(NoData);
      return new ApiResponse().Set("ShijishoMeisaiFlg", "0").Set("ShijishoFile", new JObject {
        ["RECORD_ID"] = id, ["KAITEI_NO"] = Int(kaitei), ["FILE_ID"] = DataStore.Get(main, "FILE_ID"),
        ["FILE_NAME"] = DataStore.Get(main, "FILE_NAME"), ["DOC_KIND_KBN"] = DataStore.Get(main, "DOC_KIND_KBN"), ["MAIN_FILE_FLG"] = "1",
      });
    }
  }
}
