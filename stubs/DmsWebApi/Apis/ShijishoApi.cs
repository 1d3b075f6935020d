// 図面管理サーバー（WebAPI）の代替: the instruction sheets A (GP0002A_Shijisho, DATA_KBN K) and R (GP0002R_Shijisho, DATA_KBN R):
// DPK9301 (load, drawing attributes, checks before registering), ShiijiShoAPI (numbering, order-request import),
// Shijisho / ShijishoCheckIn and their R twins PARKING_COMMON_PROC / SHIJISHO_BULK_INSERT (save), ShijishoCommonAPI (preview PDF),
// DmsParking / BUSINESS (parts-list expansion, attributes, maker), ShijishoToroku / ZTEH_JGEN (assembly drawing of a drawing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 指示書 A・R の API。どれも Params の ProcType で処理を選ぶ。
  /// 指示書は TBW_RECORD（RECORD_NAME = 指示書番号, DATA_KBN, DOC_TYPE = SHIJISHO）と、
  /// TBW_SHIJISHO_HEADER（画面のヘッダの項目そのまま + RECORD_ID, DATA_KBN）、TBW_SHIJISHO_MEISAI（RECORD_ID, SHIJISHO_KAITEI_NO, 明細の列）。
  /// 選択肢は TBM_SHIJISHO_SELECT（KBN = SEIHIN / BUNSHO, CODE, NAME）、TBM_KUBUN（KBN_CD = BAD_CODE, HAIFU_DEF_NAME_K/R
  /// (KOMOKU_CD = 配布先の欄 2..9), KANRI_CODE, GENPIN_SHORI, SHIJI_KBN (KOMOKU_CD = 画面の区分, KOMOKU_VALUE = 保存する値)）、
  /// TBM_ASSY（ASSY_CODE, ASSY_NAME）、TBM_USER_GROUP（メール配信グループ）。手配依頼の明細は TBT_TEHAI_IRAI_MEISAI（SAKUBAN, SEQNO, 明細の列）、
  /// 図番の組図は図番の属性 KUMIZU_ZUBAN / KUMIZU_SAGYO、メーカーは図番の属性 MAKER_NAME / MODEL_NUMBER（TBW_ZOKUSEI）。
  /// 前回の選択（製品区分・メール配信グループ）は TBW_USER_CONTROL に覚える。
  /// </summary>
  public sealed class ShijishoApi : IApiFamily {
    public const string HeaderTable = "TBW_SHIJISHO_HEADER";
    public const string MeisaiTable = "TBW_SHIJISHO_MEISAI";
    public const string SelectTable = "TBM_SHIJISHO_SELECT";
    public const string AssyTable = "TBM_ASSY";
    public const string OrderMeisaiTable = "TBT_TEHAI_IRAI_MEISAI";
    public const string DocType = "SHIJISHO";

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}は他のユーザーがチェックアウト中のため、参照モードで開きます。</summary>
    public const string CheckedOutByOther = "E0014";
    /// <summary>{0}（確認して続ける）</summary>
    public const string ConfirmImport = "QS0001";

    /// <summary>登録状態区分: 0 新規 / 1 一時保存 / 2 登録済</summary>
    public static readonly Dictionary<string, string> TourokuNames = new Dictionary<string, string> {
      ["0"] = "新規", ["1"] = "一時保存", ["2"] = "登録済",
    };
    /// <summary>承認状況: 0 未承認 / 1 承認中 / 2 承認済</summary>
    public static readonly Dictionary<string, string> StatusNames = new Dictionary<string, string> {
      ["0"] = "未承認", ["1"] = "承認中", ["2"] = "承認済",
    };

    private readonly DataStore store;
    private readonly FilesApi files;

    public ShijishoApi(DataStore store) {
      this.store = store;
      files = new FilesApi(store);
    }

    public void Register(ApiRouter router) {
      var dpk = new Dictionary<string, ApiHandler> {
        ["LOAD_INS"] = LoadIns, ["LOAD_UPD"] = LoadUpd, ["GET_ZOKUSEI"] = GetZokusei, ["GET_ZOKUSEI_LIST"] = GetZokuseiList,
        ["SEARCH_CHECK_REGISTER"] = SearchCheckRegister, ["SEARCH_LATEST_KAITEI"] = SearchLatestKaiteiApi,
      };
      var tenkai = new Dictionary<string, ApiHandler> {
        ["EXPAND_BUHINHYO"] = ExpandBuhinhyo, ["GET_ZOKUSEI"] = GetZokusei, ["GET_MAKER"] = GetMaker,
      };
      var kumizu = new Dictionary<string, ApiHandler> { ["GET_BUHINHYO"] = GetBuhinhyo };
      var saiban = new Dictionary<string, ApiHandler> { ["SAIBAN"] = Saiban, ["SIYO_IMPORT"] = SiyoImport };
      var save = new Dictionary<string, ApiHandler> { ["SAVE"] = Save, ["SAVETEMP"] = Save };

      router.Add("DPK9301", req => ByProcType(req, dpk));
      router.Add("DmsParking", req => ByProcType(req, tenkai));
      router.Add("BUSINESS", req => ByProcType(req, tenkai));
      router.Add("ShijishoToroku", req => ByProcType(req, kumizu));
      router.Add("ZTEH_JGEN", req => ByProcType(req, kumizu));
      router.Add("ShiijiShoAPI", req => ByProcType(req, saiban));
      foreach (var api in new[] { "Shijisho", "ShijishoCheckIn", "PARKING_COMMON_PROC", "SHIJISHO_BULK_INSERT" }) {
        router.Add(api, req => ByProcType(req, save));
      }
      router.Add("ShijishoCommonAPI", Preview);
    }

    private static ApiResponse ByProcType(ApiRequest req, Dictionary<string, ApiHandler> procs) =>
      procs.TryGetValue(req.Param("ProcType"), out var handler)
        ? handler(req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

    private static string DataKbn(ApiRequest req) => req.Param("DATA_KBN") == "R" ? "R" : "K";

    // ---------- 読込み ----------

    /// <summary>LOAD_INS: 新規の指示書の選択肢と前回の選択、配布先の既定名</summary>
    private ApiResponse LoadIns(ApiRequest req) => SetChoices(new ApiResponse(), req);

    private ApiResponse SetChoices(ApiResponse res, ApiRequest req) {
      string kbn = DataKbn(req), user = req.Session.UserId;
      JArray Select(string selectKbn) => new JArray(store.Rows(SelectTable)
        .Where(r => DataStore.Get(r, "KBN") == selectKbn && (DataStore.Get(r, "DATA_KBN") == "" || DataStore.Get(r, "DATA_KBN") == kbn))
        .Select(r => new JObject { ["KAITEI_NO"] = DataStore.Get(r, "NAME"), ["CODE"] = DataStore.Get(r, "CODE") }));
      List<JObject> Kubun(string kbnCd) => store.FindRows(Users.KubunTable, "KBN_CD", kbnCd);

      res.Set("SeihinList", Select("SEIHIN"))
        .Set("BunshoList", Select("BUNSHO"))
        .Set("ZenkaitiValue", LastValue(user, "Cmb_SeihinKbn", kbn))
        .Set("BadCodeList", new JArray(Kubun("BAD_CODE").Select(r => new JObject { ["KOUMOKU_CODE"] = DataStore.Get(r, "KOMOKU_CD") })))
        .Set("MailHaishinGroupList", DataStore.ToTable(store.Rows("TBM_USER_GROUP").OrderBy(r => DataStore.Get(r, "SORT_KEY"), StringComparer.Ordinal),
          "USER_GROUP_NAME", "USER_GROUP_ID"))
        .Set("MaileZenkaitiValue", LastValue(user, "Cmb_MailHaishinGroup", kbn))
        .Set("KbnHaifuDefNameList", new JArray(Kubun("HAIFU_DEF_NAME_" + kbn).Select(r => new JObject {
          ["KOUMOKU_VALUE1"] = DataStore.Get(r, "KOMOKU_CD"), ["KOUMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME") })));
      if (kbn == "R") {
        res.Set("AssyCodeList", DataStore.ToTable(store.Rows(AssyTable), "ASSY_NAME", "ASSY_CODE"))
          .Set("KbnKanriCodeList", new JArray(Kubun("KANRI_CODE").Select(r => new JObject { ["KOUMOKU_CODE"] = DataStore.Get(r, "KOMOKU_CD") })))
          .Set("KbnGenpinShoriList", new JArray(Kubun("GENPIN_SHORI").Select(r => new JObject {
            ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME"), ["KOUMOKU_CODE"] = DataStore.Get(r, "KOMOKU_CD") })))
          .Set("KbnShijiKbnList", new JArray(Kubun("SHIJI_KBN").Select(r => new JObject {
            ["KUBUN"] = DataStore.Get(r, "KOMOKU_CD"), ["KUBUN_VAL1"] = DataStore.Get(r, "KOMOKU_VALUE") })));
      }
      return res;
    }

    private string LastValue(string user, string control, string kbn) => DataStore.Get(store.Rows(BaseInfoApi.UserControlTable)
      .FirstOrDefault(r => DataStore.Get(r, "USER_ID") == user && DataStore.Get(r, "CONTROL_NAME") == control + "_" + kbn), "VALUE");

    private void RememberValue(string user, string control, string kbn, string value) {
      string name = control + "_" + kbn;
      var row = store.Rows(BaseInfoApi.UserControlTable)
        .FirstOrDefault(r => DataStore.Get(r, "USER_ID") == user && DataStore.Get(r, "CONTROL_NAME") == name);
      if (row == null) {
        row = new JObject { ["USER_ID"] = user, ["CONTROL_NAME"] = name };
        store.AddRow(BaseInfoApi.UserControlTable, row);
      }
      row["VALUE"] = value ?? "";
    }

    private JObject Header(string recordId) => store.FindRow(HeaderTable, "RECORD_ID", recordId);

    private JObject Record(string recordId) => store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId);

    private string CheckoutUser(string recordId) => DataStore.Get(store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId), "USER_ID");

    /// <summary>
    /// LOAD_UPD: RecordId（開く指示書）または ShijishoNo（写す元の指示書、同じ DATA_KBN）→ ShijishoHeader, Record, ShijishoMeisai,
    /// ShijishoAddedFiles（写すときだけ）, ZokuseiKaiteiChgList（明細の図番のうち、保存した改訂より新しい改訂があるもの）, MainFileInfo（null）と選択肢。
    /// </summary>
    private ApiResponse LoadUpd(ApiRequest req) {
      string kbn = DataKbn(req);
      JObject header;
      if (req.Param("RecordId") != "") {
        header = Header(req.Param("RecordId"));
      } else {
        string no = req.Param("ShijishoNo").Trim();
        header = store.Rows(HeaderTable).FirstOrDefault(h => DataStore.Get(h, "SHIJISHONO") == no && DataStore.Get(h, "DATA_KBN") == kbn);
      }
      if (header == null) return ApiResponse.Message(NoData);
      string recordId = DataStore.Get(header, "RECORD_ID");
      var rec = Record(recordId);
      string touroku = DataStore.Get(header, "TOUROKU_KBN");
      string status = DataStore.Get(rec, "STATUS") == "" ? "0" : DataStore.Get(rec, "STATUS");
      var headerOut = (JObject)header.DeepClone();
      // 採番だけの指示書（保存前）には無い列も、表の列として空で返す（画面は列を読むだけで有無を見ない）
      foreach (string column in store.Rows(HeaderTable).SelectMany(h => h.Properties()).Select(p => p.Name).Distinct())
        if (headerOut[column] == null) headerOut[column] = "";
      headerOut["TOROKU_NAME"] = TourokuNames.TryGetValue(touroku, out var tn) ? tn : "";

      var meisai = MeisaiRows(recordId, DataStore.Get(header, "KAITEI_NO")).Select(WithUchisu).ToList();
      var res = SetChoices(new ApiResponse(), req)
        .Set("MainFileInfo", null)
        .Set("ShijishoHeader", headerOut)
        .Set("Record", new JObject {
          ["KAITEI_NO"] = DataStore.Get(rec, "KAITEI_NO"), ["STATUS"] = status,
          ["STATUS_NAME"] = StatusNames.TryGetValue(status, out var sn) ? sn : "", ["SHONIN_DATE"] = DataStore.Get(rec, "SHONIN_DATE"),
          ["TOUROKU_KBN"] = touroku, ["TOROKU_NAME"] = headerOut["TOROKU_NAME"],
          ["CHECK_OUT"] = CheckoutUser(recordId) == req.Session.UserId ? "1" : "0",
        })
        .Set("ShijishoMeisai", DataStore.ToTable(meisai))
        .Set("ZokuseiKaiteiChgList", KaiteiChanges(meisai));
      var added = req.Param("RecordId") != "" ? new List<JObject>()
        : store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Where(f => DataStore.Get(f, "DEL_FLG") != "1").ToList();
      res.Set("ShijishoAddedFiles", DataStore.ToTable(added, "RECORD_ID", "KAITEI_NO", "FILE_ID", "FILE_NAME", "DOC_KIND_KBN"));
      return res;
    }

    /// <summary>内数フラグ（UCHISU_x_FLG = 1）の数は画面の書き方「(n)」で返す（保存時に画面が括弧を外してフラグにしたもの）</summary>
    private static JObject WithUchisu(JObject m) {
      var o = (JObject)m.DeepClone();
      foreach (var c in new[] { "A", "B", "C", "D" })
        if (DataStore.Get(o, "UCHISU_" + c + "_FLG") == "1" && DataStore.Get(o, c) != "") o[c] = "(" + DataStore.Get(o, c) + ")";
      return o;
    }

    private IEnumerable<JObject> MeisaiRows(string recordId, string kaiteiNo) => store.Rows(MeisaiTable)
      .Where(m => DataStore.Get(m, "RECORD_ID") == recordId && DataStore.Get(m, "SHIJISHO_KAITEI_NO") == kaiteiNo)
      .OrderBy(m => int.TryParse(DataStore.Get(m, "MEISAI_NO"), out int n) ? n : 0);

    /// <summary>明細の図番のうち、図番の今の改訂が明細に保存した改訂より新しいもの（KOUBAN, ZUBAN, ZOKUSEI_KAITEI, SHONIN_DATE）</summary>
    private JArray KaiteiChanges(List<JObject> meisai) {
      var list = new JArray();
      for (int i = 0; i < meisai.Count; i++) {
        var drawing = Drawing(DataStore.Get(meisai[i], "ZUBAN"), DataStore.Get(meisai[i], "SAGYO"));
        if (drawing == null || DataStore.Get(meisai[i], "KAITEI_NO") == "") continue;
        if (Int(drawing, "KAITEI_NO") > Int(meisai[i], "KAITEI_NO")) {
          list.Add(new JObject {
            ["KOUBAN"] = (i + 1).ToString(), ["ZUBAN"] = DataStore.Get(meisai[i], "ZUBAN"),
            ["ZOKUSEI_KAITEI"] = DataStore.Get(drawing, "KAITEI_NO"), ["SHONIN_DATE"] = DataStore.Get(drawing, "SHONIN_DATE"),
          });
        }
      }
      return list;
    }

    private static int Int(JObject row, string column) => int.TryParse(DataStore.Get(row, column), out int n) ? n : 0;

    // ---------- 図番の属性 ----------

    /// <summary>図番（と作業）の図面レコード。図番+作業の名前を先に、無ければ図番だけで探す。指示書そのものは除く。</summary>
    private JObject Drawing(string zuban, string sagyo) {
      zuban = (zuban ?? "").Trim();
      if (zuban == "") return null;
      var drawings = store.Rows(FilesApi.RecordTable).Where(r => DataStore.Get(r, "DOC_TYPE") != DocType).ToList();
      JObject Named(string name) => drawings.FirstOrDefault(r => string.Equals(DataStore.Get(r, "RECORD_NAME"), name, StringComparison.OrdinalIgnoreCase));
      return (string.IsNullOrWhiteSpace(sagyo) ? null : Named(zuban + sagyo.Trim()) ?? Named(zuban + "-" + sagyo.Trim())) ?? Named(zuban);
    }

    /// <summary>図番の属性値（項目IDのどれか、先にあるもの）</summary>
    private string Zokusei(string recordId, params string[] komokuIds) {
      var values = store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId);
      foreach (var id in komokuIds) {
        string v = DataStore.Get(values.FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == id), "ZOKUSEI_VALUE");
        if (v != "") return v;
      }
      return "";
    }

    private JObject ZokuseiOf(JObject drawing) {
      string id = DataStore.Get(drawing, "RECORD_ID");
      string group = DataStore.Get(drawing, "ZOKUSEI_GROUP_ID");
      string docType = DataStore.Get(drawing, "DOC_TYPE");
      if (docType == "") docType = DataStore.Get(store.FindRow(SaibanApi.GroupTable, "ZOKUSEI_GROUP_ID", group), "ZOKUSEI_GROUP_NAME");
      bool hasFile = store.FindRows(FilesApi.FileTable, "RECORD_ID", id).Any(f => DataStore.Get(f, "DEL_FLG") != "1");
      return new JObject {
        ["RECORD_ID"] = id, ["KAITEI_NO"] = DataStore.Get(drawing, "KAITEI_NO"),
        ["ZOKUSEI_KAITEI_NO"] = DataStore.Get(drawing, "ZOKUSEI_KAITEI_NO") == "" ? DataStore.Get(drawing, "KAITEI_NO") : DataStore.Get(drawing, "ZOKUSEI_KAITEI_NO"),
        ["HINMEI"] = Zokusei(id, "HINMEI", "ZK0000000002"),
        ["KUMIZU_ZUBAN"] = Zokusei(id, "KUMIZU_ZUBAN"), ["KUMIZU_SAGYO"] = Zokusei(id, "KUMIZU_SAGYO"),
        ["DOC_TYPE"] = docType, ["FILE_FLG"] = hasFile ? "1" : "0", ["SECURITY"] = DataStore.Get(drawing, "SECURITY"),
        ["HYOJUN"] = Zokusei(id, "HYOJUN"),
      };
    }

    /// <summary>GET_ZOKUSEI: Zuban, Sagyo → ZUBAN_ZOKUSEI_LIST（見つかった図番 1 件、無ければ空）</summary>
    private ApiResponse GetZokusei(ApiRequest req) {
      var drawing = Drawing(req.Param("Zuban"), req.Param("Sagyo"));
      var list = new JArray();
      if (drawing != null) list.Add(ZokuseiOf(drawing));
      return new ApiResponse().Set("ZUBAN_ZOKUSEI_LIST", list);
    }

    /// <summary>GET_ZOKUSEI_LIST: SelectList（rowIndex, Zuban, Sagyo ...）→ ZUBAN_ZOKUSEI_LIST（見つかった行だけ、ROWINDEX 付き）</summary>
    private ApiResponse GetZokuseiList(ApiRequest req) {
      var list = new JArray();
      foreach (var item in (req.Params["SelectList"] as JArray ?? new JArray()).OfType<JObject>()) {
        var drawing = Drawing(DataStore.Get(item, "Zuban"), DataStore.Get(item, "Sagyo"));
        if (drawing == null) continue;
        var z = ZokuseiOf(drawing);
        z["ROWINDEX"] = DataStore.Get(item, "rowIndex");
        list.Add(z);
      }
      return new ApiResponse().Set("ZUBAN_ZOKUSEI_LIST", list);
    }

    private List<string> ZubanParam(ApiRequest req) => (req.Params["ZubanList"] as JArray ?? new JArray()).OfType<JObject>()
      .Select(z => DataStore.Get(z, "Zuban").Trim()).Where(z => z != "").Distinct().ToList();

    private JArray LatestKaitei(IEnumerable<string> zubans) {
      var list = new JArray();
      foreach (var zuban in zubans) {
        var drawing = Drawing(zuban, null);
        if (drawing == null) continue;
        var z = ZokuseiOf(drawing);
        list.Add(new JObject {
          ["Zuban"] = zuban, ["RecordId"] = z["RECORD_ID"], ["KaiteiNo"] = z["KAITEI_NO"], ["FileFlg"] = z["FILE_FLG"],
          ["Security"] = z["SECURITY"], ["ZokuseiKaiteiNo"] = z["ZOKUSEI_KAITEI_NO"], ["ShoninDate"] = DataStore.Get(drawing, "SHONIN_DATE"),
          // 型番品（KATABANHIN_FLG 1、部品表 R の ZUBAN_CHECK と同じ）は "1": その図番の行に作業は要らない（HasEmptySagyoZuban）
          ["KatabanFlg"] = DataStore.Get(drawing, "KATABANHIN_FLG") == "1" ? "1" : "0",
        });
      }
      return list;
    }

    /// <summary>SEARCH_LATEST_KAITEI: ZubanList → LatestKaiteiList（登録されている図番の最新改訂）</summary>
    private ApiResponse SearchLatestKaiteiApi(ApiRequest req) => new ApiResponse().Set("LatestKaiteiList", LatestKaitei(ZubanParam(req)));

    /// <summary>
    /// SEARCH_CHECK_REGISTER: ZubanList → NGZubanList（登録されていない図番）、OnCheckOutZubanList（他のユーザーがチェックアウト中:
    /// ZUBAN, CO_USER_ID, CO_USER_NAME）、LatestKaiteiList
    /// </summary>
    private ApiResponse SearchCheckRegister(ApiRequest req) {
      var zubans = ZubanParam(req);
      var ng = new JArray();
      var checkedOut = new JArray();
      foreach (var zuban in zubans) {
        var drawing = Drawing(zuban, null);
        if (drawing == null) {
          ng.Add(zuban);
          continue;
        }
        string user = CheckoutUser(DataStore.Get(drawing, "RECORD_ID"));
        if (user != "" && user != req.Session.UserId) {
          checkedOut.Add(new JObject {
            ["ZUBAN"] = zuban, ["CO_USER_ID"] = user,
            ["CO_USER_NAME"] = DataStore.Get(store.FindRow(Users.UserTable, "USERID", user), "USERNAME"),
          });
        }
      }
      return new ApiResponse().Set("NGZubanList", ng).Set("OnCheckOutZubanList", checkedOut)
        .Set("LatestKaiteiList", LatestKaitei(zubans.Except(ng.Select(n => (string)n))));
    }

    /// <summary>GET_MAKER: Zuban, Sagyo → MakerList（図番の属性 MAKER_NAME, MODEL_NUMBER。無ければ空）</summary>
    private ApiResponse GetMaker(ApiRequest req) {
      var drawing = Drawing(req.Param("Zuban"), req.Param("Sagyo"));
      var list = new JArray();
      if (drawing != null) {
        string id = DataStore.Get(drawing, "RECORD_ID");
        string maker = Zokusei(id, "MAKER_NAME"), model = Zokusei(id, "MODEL_NUMBER");
        if (maker != "" || model != "") list.Add(new JObject { ["MAKER_NAME"] = maker, ["MODEL_NUMBER"] = model });
      }
      return new ApiResponse().Set("MakerList", list);
    }

    /// <summary>GET_BUHINHYO: Zuban, Sagyo → KumizuList（図番の組図 KUMIZU_ZUBAN, KUMIZU_SAGYO。無ければ空）</summary>
    private ApiResponse GetBuhinhyo(ApiRequest req) {
      var drawing = Drawing(req.Param("Zuban"), req.Param("Sagyo"));
      var list = new JArray();
      if (drawing != null) {
        string id = DataStore.Get(drawing, "RECORD_ID");
        string zuban = Zokusei(id, "KUMIZU_ZUBAN"), sagyo = Zokusei(id, "KUMIZU_SAGYO");
        if (zuban != "") list.Add(new JObject { ["KUMIZU_ZUBAN"] = zuban, ["KUMIZU_SAGYO"] = sagyo });
      }
      return new ApiResponse().Set("KumizuList", list);
    }

    /// <summary>
    /// EXPAND_BUHINHYO: RecordId, KaiteiNo（部品表として登録した指示書など、明細を持つレコード）→ TenkaiList（その明細の ZUBAN, SAGYOU）。
    /// 明細を持たないレコードは E0010。
    /// </summary>
    private ApiResponse ExpandBuhinhyo(ApiRequest req) {
      string recordId = req.Param("RecordId");
      var header = Header(recordId);
      if (header == null) return ApiResponse.Message(NoData);
      string kaitei = req.Param("KaiteiNo") != "" ? req.Param("KaiteiNo") : DataStore.Get(header, "KAITEI_NO");
      var list = new JArray(MeisaiRows(recordId, kaitei).Where(m => DataStore.Get(m, "ZUBAN") != "")
        .Select(m => new JObject { ["ZUBAN"] = DataStore.Get(m, "ZUBAN"), ["SAGYOU"] = DataStore.Get(m, "SAGYO") }));
      return new ApiResponse().Set("TenkaiList", list);
    }

    // ---------- 採番・取込 ----------

    /// <summary>
    /// SAIBAN: SeihinKbnId, BunshoShuruiId, Sakuban, Magoban, DATA_KBN → Sakuban（作番台帳の KATASHIKI, NONYU_SAKI）, RecordId, ShijishoNo。
    /// 指示書番号 = DATA_KBN + 文書種類 + 年月 yyMM + "-" + 連番4桁（同じ頭の最大 + 1。関連指示書No. の 15 バイトに収まる）。作番台帳に無い作番・孫番は E0010。
    /// 指示書は登録者がチェックアウトして作る（改訂 1、登録状態 0 新規）。
    /// </summary>
    private ApiResponse Saiban(ApiRequest req) {
      var ledger = Ledger(req.Param("Sakuban"), req.Param("Magoban"));
      if (ledger == null) return ApiResponse.Message(NoData);
      var header = CreateSheet(req, ledger, req.Param("SeihinKbnId"), req.Param("SeihinKbnName"), req.Param("BunshoShuruiId"), req.Param("BunshoShuruiName"));
      store.Save();
      return new ApiResponse()
        .Set("Sakuban", new JObject { ["KATASHIKI"] = DataStore.Get(ledger, "KATASHIKI"), ["NONYU_SAKI"] = DataStore.Get(ledger, "NONYU_SAKI") })
        .Set("RecordId", header["RECORD_ID"]).Set("ShijishoNo", header["SHIJISHONO"]);
    }

    /// <summary>作番台帳の行（作番・孫番が一致。無ければ null）</summary>
    private JObject Ledger(string sakuban, string magoban) => store.Rows(ShijishoDialogApi.SakubanTable)
      .FirstOrDefault(r => DataStore.Get(r, "SAKUBAN") == sakuban.Trim() && DataStore.Get(r, "MAGOBAN") == magoban.Trim());

    /// <summary>指示書を採番して作る（TBW_RECORD、ヘッダ、登録者のチェックアウト）。作ったヘッダの行を返す。</summary>
    private JObject CreateSheet(ApiRequest req, JObject ledger, string seihinId, string seihinName, string bunshoId, string bunshoName) {
      string kbn = DataKbn(req), sakuban = DataStore.Get(ledger, "SAKUBAN"), magoban = DataStore.Get(ledger, "MAGOBAN");
      string prefix = kbn + bunshoId + DateTime.Now.ToString("yyMM") + "-";
      int max = store.Rows(HeaderTable).Select(h => DataStore.Get(h, "SHIJISHONO"))
        .Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
        .Select(n => int.TryParse(n.Substring(prefix.Length), out int s) ? s : 0).DefaultIfEmpty(0).Max();
      string shijishoNo = prefix + (max + 1).ToString("D4");
      string recordId = SaibanApi.NewRecordIdOf(store);
      string user = req.Session.UserId;

      store.AddRow(FilesApi.RecordTable, new JObject {
        ["RECORD_ID"] = recordId, ["RECORD_NAME"] = shijishoNo, ["KAITEI_NO"] = "1", ["DATA_KBN"] = kbn, ["DOC_TYPE"] = DocType,
        ["STATUS"] = "0", ["CREATE_USER"] = user, ["CREATE_DATE"] = Now(),
      });
      var header = new JObject {
        ["RECORD_ID"] = recordId, ["KAITEI_NO"] = "1", ["DATA_KBN"] = kbn, ["SHIJISHONO"] = shijishoNo, ["TOUROKU_KBN"] = "0",
        ["SEIHIN_KBN"] = seihinId, ["SEIHIN_KBN_NAME"] = seihinName, ["BUNSHO_CODE"] = bunshoId, ["BUNSHO_SHURUI_NAME"] = bunshoName,
        ["SAKUBAN"] = sakuban, ["MAGOBAN"] = magoban, ["KATASHIKI"] = DataStore.Get(ledger, "KATASHIKI"),
        ["NONYUSAKI"] = DataStore.Get(ledger, "NONYU_SAKI"),
        ["HAKKO_NAME"] = DataStore.Get(store.FindRow(Users.UserTable, "USERID", user), "USERNAME"),
        ["CREATE_USER"] = user, ["CREATE_DATE"] = Now(),
      };
      store.AddRow(HeaderTable, header);
      store.AddRow(FilesApi.CheckoutTable, new JObject { ["RECORD_ID"] = recordId, ["USER_ID"] = user, ["CHECKOUT_DATE"] = Now() });
      RememberValue(user, "Cmb_SeihinKbn", kbn, seihinName);
      return header;
    }

    public static readonly string[] OrderColumns = { "A", "B", "C", "D", "CODE", "ZUBAN", "SAGYO", "HINMEI", "ZAISHITSU", "KATASHIKI", "BIKO", "uchisu_flg" };

    /// <summary>
    /// SIYO_IMPORT: Sakuban, SeqNo（手配依頼）→ OrderMeisai（TBT_TEHAI_IRAI_MEISAI のその依頼の明細、行番号順）。
    /// 明細の無い依頼は E0010。同じ手配依頼を別の指示書が取り込み済みで、確認（WarningOKFlg）前なら QS0001（取込済みの指示書番号）。
    /// </summary>
    private ApiResponse SiyoImport(ApiRequest req) {
      string sakuban = req.Param("Sakuban").Trim(), seqNo = req.Param("SeqNo").Trim();
      var rows = store.Rows(OrderMeisaiTable)
        .Where(r => DataStore.Get(r, "SAKUBAN") == sakuban && DataStore.Get(r, "SEQNO") == seqNo)
        .OrderBy(r => Int(r, "GYO_NO")).ToList();
      if (rows.Count == 0) return ApiResponse.Message(NoData);
      string self = req.Param("ShijishoNo");
      var other = store.Rows(HeaderTable).FirstOrDefault(h => DataStore.Get(h, "SAKUBAN") == sakuban
        && DataStore.Get(h, "TEHAISEQNO") == seqNo && DataStore.Get(h, "SHIJISHONO") != self);
      if (other != null && req.Param("WarningOKFlg") != "1") {
        return ApiResponse.Message(ConfirmImport, "手配依頼 " + sakuban + " " + seqNo + " は指示書 " + DataStore.Get(other, "SHIJISHONO") + " に取込済みです。取り込みますか？");
      }
      return new ApiResponse().Set("OrderMeisai", DataStore.ToTable(rows, OrderColumns));
    }

    // ---------- 保存 ----------

    /// <summary>
    /// SAVE（登録）/ SAVETEMP（一時保存）: ShijishoHeader, ShijishoMeisai, ShijishoAddedFiles, DATA_KBN（ファイルがあれば multipart: Excel を変換した PDF）。
    /// 指示書は採番済みで、保存する人がチェックアウトしていること（他のユーザー: E0014、無い指示書: E0010）。
    /// RECORD_ID の無いヘッダ（採番の手順の無い指示書 R）はヘッダの作番・孫番で採番してから保存する（作番台帳に無ければ E0010）。
    /// ヘッダの空の型式・納入先は作番台帳から採番で入れた値を残す。
    /// ヘッダは送られた項目そのまま、明細はその改訂の行を置き換える。SAVE は登録済（2）にしてチェックインする、SAVETEMP は一時保存（1）。
    /// → ErrorRecords（アップロードできなかったファイル）
    /// </summary>
    private ApiResponse Save(ApiRequest req) {
      var sent = req.Params["ShijishoHeader"] as JObject ?? new JObject();
      string recordId = DataStore.Get(sent, "RECORD_ID");
      if (recordId == "") {
        // 採番の手順を持たない画面（指示書 R）: 保存するときに作番・孫番で採番する
        var ledger = Ledger(DataStore.Get(sent, "SAKUBAN"), DataStore.Get(sent, "MAGOBAN"));
        if (ledger == null) return ApiResponse.Message(NoData);
        recordId = DataStore.Get(CreateSheet(req, ledger, DataStore.Get(sent, "SEIHIN_KBN"), DataStore.Get(sent, "SEIHIN_KBN_NAME"),
          DataStore.Get(sent, "BUNSHO_CODE"), DataStore.Get(sent, "BUNSHO_SHURUI_NAME")), "RECORD_ID");
      }
      var header = Header(recordId);
      var rec = Record(recordId);
      if (header == null || rec == null) return ApiResponse.Message(NoData);
      string user = req.Session.UserId, holder = CheckoutUser(recordId);
      if (holder != user) return ApiResponse.Message(CheckedOutByOther, DataStore.Get(rec, "RECORD_NAME"));

      bool register = req.Param("ProcType") == "SAVE";
      string kbn = DataKbn(req), kaitei = DataStore.Get(rec, "KAITEI_NO");
      foreach (var p in sent.Properties()) {
        if (p.Name == "RECORD_ID" || p.Name == "SHIJISHONO" || p.Name == "KATASHIKI" && ApiRequest.Text(p.Value) == "" || p.Name == "NONYUSAKI" && ApiRequest.Text(p.Value) == "") continue;
        header[p.Name] = ApiRequest.Text(p.Value);
      }
      header["KAITEI_NO"] = kaitei;
      header["DATA_KBN"] = kbn;
      header["TOUROKU_KBN"] = register ? "2" : "1";
      header["UPDATE_USER"] = user;
      header["UPDATE_DATE"] = Now();

      store.RemoveRows(MeisaiTable, m => DataStore.Get(m, "RECORD_ID") == recordId && DataStore.Get(m, "SHIJISHO_KAITEI_NO") == kaitei);
      int no = 1;
      foreach (var row in (req.Params["ShijishoMeisai"] as JArray ?? new JArray()).OfType<JObject>()) {
        var stored = new JObject();
        foreach (var p in row.Properties()) stored[p.Name] = ApiRequest.Text(p.Value);
        stored["RECORD_ID"] = recordId;
        stored["SHIJISHO_KAITEI_NO"] = kaitei;
        stored["MEISAI_NO"] = (no++).ToString();
        store.AddRow(MeisaiTable, stored);
      }

      var errors = new JArray();
      if (req.Files.Count > 0) {
        var uploaded = files.Upload(req).ToJson();
        foreach (var e in (uploaded["ErrorFiles"] as JArray ?? new JArray())) errors.Add(e);
      }
      if (register) store.RemoveRows(FilesApi.CheckoutTable, c => DataStore.Get(c, "RECORD_ID") == recordId);
      if (DataStore.Get(sent, "SEIHIN_KBN_NAME") != "") RememberValue(user, "Cmb_SeihinKbn", kbn, DataStore.Get(sent, "SEIHIN_KBN_NAME"));
      RememberValue(user, "Cmb_MailHaishinGroup", kbn, DataStore.Get(sent, "MAILE_HAISHIN_GROUP_NAME"));
      store.Save();
      return new ApiResponse().Set("ErrorRecords", errors);
    }

    // ---------- プレビュー ----------

    /// <summary>
    /// ShijishoCommonAPI（P_ShijishoConvertToPdf）: ShijishoHeader, ShijishoMeisai → 指示書の PDF（ヘッダの主な項目と明細の表）。
    /// 明細の無い指示書は E0010。
    /// </summary>
    private ApiResponse Preview(ApiRequest req) {
      var header = req.Params["ShijishoHeader"] as JObject ?? new JObject();
      var meisai = (req.Params["ShijishoMeisai"] as JArray ?? new JArray()).OfType<JObject>()
        .Where(m => DataStore.Get(m, "ROW_DEL_FLG") != "1" && OrderColumns.Take(11).Any(c => DataStore.Get(m, c).Trim() != "")).ToList();
      if (meisai.Count == 0) return ApiResponse.Message(NoData);
      string no = DataStore.Get(header, "SHIJISHONO");
      return ApiResponse.File("Preview_" + no + ".pdf", SheetPdf(header, meisai));
    }

    /// <summary>指示書の PDF（A4 横、文字だけ）</summary>
    public static byte[] SheetPdf(JObject header, List<JObject> meisai) {
      StandIn.Fonts.SystemFontResolver.Install();
      var doc = new PdfDocument();
      var font = new XFont(StandIn.Fonts.SystemFontResolver.FamilyName, 9);
      var title = new XFont(StandIn.Fonts.SystemFontResolver.FamilyName, 14);
      string H(string key) => DataStore.Get(header, key);
      string[] heads = { "項番", "D", "C", "B", "A", "コード", "図番", "作業", "品名", "材質", "型式", "備考" };
      string[] cols = { "", "D", "C", "B", "A", "CODE", "ZUBAN", "SAGYO", "HINMEI", "ZAISHITSU", "KATASHIKI", "BIKO" };
      double[] widths = { 30, 35, 35, 35, 35, 40, 90, 30, 130, 80, 110, 120 };
      int index = 0;
      while (index < meisai.Count || doc.PageCount == 0) {
        var page = doc.AddPage();
        page.Width = XUnit.FromMillimeter(297);
        page.Height = XUnit.FromMillimeter(210);
        using (var g = XGraphics.FromPdfPage(page)) {
          double y = 40;
          g.DrawString((H("DATA_KBN") == "R" ? "製図依頼書（発生）" : "製図依頼書（変更）") + "  " + H("SHIJISHONO"), title, XBrushes.Black, 40, y);
          y += 22;
          foreach (var line in new[] {
            "製品区分: " + H("SEIHIN_KBN_NAME") + "   文書種類: " + H("BUNSHO_SHURUI_NAME") + "   作番: " + H("SAKUBAN") + "-" + H("MAGOBAN"),
            "型式: " + H("KATASHIKI") + "   納入先: " + H("NONYUSAKI") + "   発行者: " + H("HAKKO_NAME") + "   希望納期: " + H("KIBO_NOKI"),
            "発行理由: " + H("HAKKO_RIYU") + "   台数 A/B/C/D: " + H("DAISU_A") + "/" + H("DAISU_B") + "/" + H("DAISU_C") + "/" + H("DAISU_D"),
          }) {
            g.DrawString(line, font, XBrushes.Black, 40, y);
            y += 14;
          }
          y += 6;
          double x = 40;
          for (int c = 0; c < heads.Length; c++) {
            g.DrawRectangle(XPens.Black, x, y, widths[c], 16);
            g.DrawString(heads[c], font, XBrushes.Black, x + 2, y + 12);
            x += widths[c];
          }
          y += 16;
          while (index < meisai.Count && y < page.Height.Point - 40) {
            x = 40;
            for (int c = 0; c < cols.Length; c++) {
              string text = c == 0 ? (index + 1).ToString() : DataStore.Get(meisai[index], cols[c]);
              g.DrawRectangle(XPens.Black, x, y, widths[c], 16);
              g.DrawString(Fit(g, text, font, widths[c] - 4), font, XBrushes.Black, x + 2, y + 12);
              x += widths[c];
            }
            y += 16;
            index++;
          }
        }
      }
      using (var ms = new MemoryStream()) {
        doc.Save(ms, false);
        return ms.ToArray();
      }
    }

    private static string Fit(XGraphics g, string text, XFont font, double width) {
      text = (text ?? "").Replace("\r", " ").Replace("\n", " ");
      while (text.Length > 0 && g.MeasureString(text, font).Width > width) text = text.Substring(0, text.Length - 1);
      return text;
    }
  }
}
