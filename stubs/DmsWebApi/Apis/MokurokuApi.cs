// 図面管理サーバー（WebAPI）の代替: the drawing catalogue screen (G8008P_Mokuroku): API_G8008 (load, one instruction sheet,
// save, the catalogue's PDF, a drawing by its management number), WADP0016 (the instruction sheets of a job number),
// API_SAIBAN (numbering a catalogue) and WABU0001 (the catalogue's PDF as its main file, before the check-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using StandIn.Fonts;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 図面目録。目録は TBW_RECORD の行（DOC_TYPE = MOKUROKU、RECORD_NAME = 目録番号、ZOKUSEI_GROUP_ID = 目録の属性グループ、
  /// 画面区分 GAMEN_KBN 4・データ区分 DATA_KBN R: CommonAction.GetCheckSrc が目録画面を選ぶ）と、
  /// TBW_MOKUROKU_INFO（RECORD_ID と MokurokuInfo の列）、TBW_MOKUROKU_HEADER、TBW_MOKUROKU_MEISAI、TBW_MOKUROKU_KAITEI
  /// （いずれも RECORD_ID で記録に紐づく）。目録の属性グループは TBM_ZOKUSEI_GROUP の MOKUROKU_FLG = "1" の行、
  /// その属性項目（TBM_ZOKUSEI_KOMOKU）の ZOKUSEI_KOMOKU_ID は画面の項目の区分 ID（KANRIBANGOU, JOB_NO, BUKKEN_NAME, MODEL, ...）、
  /// 図番の属性（入力タイプ 7）が目録番号。目録番号（管理番号）は共通の属性グループ（SORT_NO 最小）の先頭の属性項目（図番）でも返す。
  /// 指示書は TBW_SHIJISHO_HEADER（RECORD_ID, KAITEI_NO, SHIJISHONO, SAKUBAN, HAKKO_DATE, HAKKO_RIYU, ASSY_NAME, BAD_CODE, HAKKO_NAME）。
  /// RecordId が空なら新規の目録: 目録情報は空の 1 行、ヘッダーは作成者 = ログインユーザー・作成日 = 今日、明細・改訂は空、書込可。
  /// 採番しただけで登録していない目録は、目録番号と採番した属性、採番した人と日で読み込む。
  /// 書込可（WritableFlg "0"）は新規か、ログインユーザーがチェックアウトしている目録。それ以外は "1"（参照のみ）。
  /// </summary>
  public sealed class MokurokuApi : IApiFamily {
    public const string InfoTable = "TBW_MOKUROKU_INFO";
    public const string HeaderTable = "TBW_MOKUROKU_HEADER";
    public const string MeisaiTable = "TBW_MOKUROKU_MEISAI";
    public const string KaiteiTable = "TBW_MOKUROKU_KAITEI";
    public const string ShijishoHeaderTable = "TBW_SHIJISHO_HEADER";
    public const string DocType = "MOKUROKU";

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
    /// <summary>明細（目録に載せる指示書）の列</summary>
    public static readonly string[] MeisaiColumns = {
      "MEISAI_NO", "SHIJISHO_KANRI_NO", "REFERENCE", "HAKKO_DATE", "HAKKO_RIYU", "ASSY_NAME", "BAD_CODE", "HAKKO_NAME",
      "SHIJISHO_RECORD_ID", "SHIJISHO_KAITEI_NO",
    };

    /// <summary>{0}を入力してください。</summary>
    public const string MustInput = "E0001";
    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}は他のユーザーが更新中のため、参照モードで開きます。</summary>
    public const string LockedByOther = "E0011";
    /// <summary>{0}は他のユーザーがチェックアウト中のため、参照モードで開きます。</summary>
    public const string CheckedOutByOther = "E0014";
    /// <summary>ファイルが見つかりません: {0}</summary>
    public const string FileNotFound = "E0099";
    /// <summary>{0}が登録されていません。</summary>
    public const string NotRegistered = "E0106";

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public MokurokuApi(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["INITIALIZE_CUSTOM_CONTROLS"] = Load,
        ["SET_SHIJISHO_INFO"] = ShijishoInfo,
        ["UPDATE"] = Update,
        ["P_ShijishoConvertToPdf"] = Pdf,
        ["Search"] = SearchKanriNo,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("API_G8008", req => ApiRouter.ByProcId(req, procs));
      router.Add("WADP0016", req => req.ProcId == "PRCD0508" ? ShijishoInfo(req) : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId));
      router.Add("API_SAIBAN", Saiban);
      router.Add("WABU0001", UploadMainFile);
    }

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

    private static int SortNo(JObject row) => int.TryParse(DataStore.Get(row, "SORT_NO"), out int n) ? n : int.MaxValue;

    private static int Int(JObject row, string column) => int.TryParse(DataStore.Get(row, column), out int n) ? n : 0;

    /// <summary>目録の属性グループ（MOKUROKU_FLG = "1"）</summary>
    private JObject MokurokuGroup() => store.Rows(SaibanApi.GroupTable).FirstOrDefault(g => DataStore.Get(g, "MOKUROKU_FLG") == "1");

    private List<JObject> Komoku(string groupId) =>
      store.FindRows(SaibanApi.KomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(SortNo).ToList();

    private static bool IsRecordNoKomoku(JObject k) => DataStore.Get(k, "INPUT_TYPE") == "7";

    /// <summary>共通の属性グループとその先頭の属性項目（目録番号を返す属性）</summary>
    private (string GroupId, string KomokuId) CommonKanriNo() {
      var commonGroup = store.Rows(BaseInfoApi.GroupTable).OrderBy(SortNo).FirstOrDefault();
      string groupId = DataStore.Get(commonGroup, "ZOKUSEI_GROUP_ID");
      var kanriNo = store.FindRows(SearchItemApi.KomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(SortNo).FirstOrDefault();
      return (groupId, DataStore.Get(kanriNo, "ZOKUSEI_KOMOKU_ID"));
    }

    private JObject Record(string recordId) => store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId);

    private string CheckoutUser(string recordId) => DataStore.Get(store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId), "USER_ID");

    /// <summary>他のユーザーが編集を止めている理由（排他 E0011 / チェックアウト E0014）。止められていなければ null</summary>
    private string HeldByOther(string recordId, string user) {
      if (store.Rows(FilesApi.HaitaTable).Any(h => DataStore.Get(h, "HAITA_KBN") == "TBW_RECORD" && DataStore.Get(h, "HAITA_KEY") == recordId
                                                 && DataStore.Get(h, "USER_ID") != user)) return LockedByOther;
      string owner = CheckoutUser(recordId);
      return owner != "" && owner != user ? CheckedOutByOther : null;
    }

    // ---------- 読み込み ----------

    private ApiResponse Load(ApiRequest req) {
      string recordId = req.Param("RecordId");
      string user = req.Session.UserId;
      JArray info, header, meisai, kaitei, saibanValues = new JArray(), recordInfo = new JArray();
      string kaiteiNo = "", mainFileId = "", writable = "0";
      if (recordId.Length == 0) {
        var row = new JObject();
        foreach (var c in InfoColumns) row[c] = "";
        info = new JArray { row };
        header = new JArray { NewHeader(user, DateTime.Now) };
        meisai = new JArray();
        kaitei = new JArray();
      } else {
        var infoRows = store.FindRows(InfoTable, "RECORD_ID", recordId);
        var rec = Record(recordId);
        if (rec == null || (infoRows.Count == 0 && DataStore.Get(rec, "DOC_TYPE") != DocType)) return ApiResponse.Message(NoData);
        if (infoRows.Count == 0) {
          // 採番しただけの目録: 目録情報は目録番号・改訂と採番した属性、ヘッダーは採番した人と日
          var row = new JObject { ["KANRINO"] = DataStore.Get(rec, "RECORD_NAME"), ["KAITEINO"] = DataStore.Get(rec, "KAITEI_NO") };
          foreach (var c in InfoColumns.Skip(2)) {
            row[c] = DataStore.Get(store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId).FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == c), "ZOKUSEI_VALUE");
          }
          info = new JArray { row };
          var created = DateTime.TryParse(DataStore.Get(rec, "CREATE_DATE"), out var d) ? d : DateTime.Now;
          header = new JArray { NewHeader(DataStore.Get(rec, "CREATE_USER"), created) };
        } else {
          info = DataStore.ToTable(infoRows, InfoColumns);
          header = DataStore.ToTable(store.FindRows(HeaderTable, "RECORD_ID", recordId), HeaderColumns);
        }
        meisai = DataStore.ToTable(store.FindRows(MeisaiTable, "RECORD_ID", recordId).OrderBy(r => Int(r, "MEISAI_NO")), MeisaiColumns);
        kaitei = DataStore.ToTable(store.FindRows(KaiteiTable, "RECORD_ID", recordId), KaiteiColumns);
        kaiteiNo = DataStore.Get(rec, "KAITEI_NO");
        mainFileId = DataStore.Get(store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId)
          .FirstOrDefault(f => DataStore.Get(f, "KAITEI_NO") == kaiteiNo && DataStore.Get(f, "MAIN_FILE_FLG") == "1" && DataStore.Get(f, "DEL_FLG") != "1"), "FILE_ID");
        writable = CheckoutUser(recordId) == user && HeldByOther(recordId, user) == null ? "0" : "1";
        foreach (var z in store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId)) {
          saibanValues.Add(new JObject {
            ["ZOKUSEI_GROUP_ID"] = DataStore.Get(z, "ZOKUSEI_GROUP_ID"), ["ZOKUSEI_KOMOKU_ID"] = DataStore.Get(z, "ZOKUSEI_KOMOKU_ID"),
            ["ZOKUSEI_VALUE"] = DataStore.Get(z, "ZOKUSEI_VALUE"),
          });
        }
        recordInfo = RecordInfo(recordId, kaiteiNo);
      }

      var group = MokurokuGroup();
      var komoku = Komoku(DataStore.Get(group, "ZOKUSEI_GROUP_ID"));
      var (commonGroupId, kanriNoId) = CommonKanriNo();
      return new ApiResponse()
        .Set("MokurokuInfo", info)
        .Set("KaiteiInfo", kaitei)
        .Set("MokurokuHeader", header)
        .Set("MokurokuMeisai", meisai)
        .Set("ZumenMokurokuZokuseiKomoku", new JArray(komoku.Select(k => {
          var item = (JObject)k.DeepClone();
          item.Remove("SORT_NO");
          item["WIDTH"] = Int(k, "WIDTH");
          item["LENGTH"] = Int(k, "LENGTH");
          return item;
        })))
        .Set("ZokuseiKoumokuList", new JArray(komoku.Select(k => new JObject {
          ["ZOKUSEI_KOMOKU_ID"] = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID"), ["KUBUN_ID"] = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID"),
        })))
        .Set("SaibanZokuseiList", saibanValues)
        .Set("RecordInfo", recordInfo)
        .Set("ZokuseiGroupIdCommon", commonGroupId)
        .Set("ZokuseiKomokuIdKanriNo", kanriNoId)
        .Set("KaiteiNo", kaiteiNo)
        .Set("MainFileId", mainFileId)
        .Set("WritableFlg", writable);
    }

    /// <summary>図面管理情報（検図 = 申請した人・日、承認 = 承認した人・日。審査は申請の承認者が承認前のとき）。申請が無ければ空</summary>
    private JArray RecordInfo(string recordId, string kaiteiNo) {
      var shinsei = store.FindRows(SaibanApi.ShinseiTable, "RECORD_ID", recordId).Where(s => DataStore.Get(s, "KAITEI_NO") == kaiteiNo).LastOrDefault();
      if (shinsei == null) return new JArray();
      string Name(string id) => DataStore.Get(Users.Find(store, id), "USERNAME");
      bool approved = DataStore.Get(shinsei, "STATUS") == SaibanApi.StatusApproved;
      return new JArray { new JObject {
        ["KENZU_USER_NAME"] = Name(DataStore.Get(shinsei, "SHINSEI_USER_ID")), ["KENZU_DATE"] = DataStore.Get(shinsei, "SHINSEI_DATE"),
        ["SHINSA_USER_NAME"] = approved ? "" : Name(DataStore.Get(shinsei, "SHONIN_USER_ID")), ["SHINSA_DATE"] = "",
        ["SHONIN_USER_NAME"] = approved ? Name(DataStore.Get(shinsei, "SHONIN_USER_ID")) : "", ["SHONIN_DATE"] = DataStore.Get(shinsei, "SHONIN_DATE"),
      } };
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

    // ---------- 指示書 ----------

    /// <summary>
    /// SET_SHIJISHO_INFO（ShijishoNo: 指示書管理番号の指示書 1 件）/ WADP0016 PRCD0508（Sakuban: 作番の指示書すべて、管理番号順） →
    /// MokurokuMeisai（MEISAI_NO は 1 から）。どちらも無ければ空の表。
    /// </summary>
    private ApiResponse ShijishoInfo(ApiRequest req) {
      string sakuban = req.Param("Sakuban").Trim(), no = req.Param("ShijishoNo").Trim();
      var sheets = store.Rows(ShijishoHeaderTable)
        .Where(h => sakuban != "" ? string.Equals(DataStore.Get(h, "SAKUBAN"), sakuban, StringComparison.OrdinalIgnoreCase)
                                  : no != "" && string.Equals(DataStore.Get(h, "SHIJISHONO"), no, StringComparison.OrdinalIgnoreCase))
        .OrderBy(h => DataStore.Get(h, "SHIJISHONO"), StringComparer.Ordinal).ToList();
      var rows = new JArray();
      int n = 0;
      foreach (var h in sheets) {
        string recordId = DataStore.Get(h, "RECORD_ID");
        string kaitei = DataStore.Get(Record(recordId), "KAITEI_NO");
        rows.Add(new JObject {
          ["MEISAI_NO"] = (++n).ToString(), ["SHIJISHO_KANRI_NO"] = DataStore.Get(h, "SHIJISHONO"), ["REFERENCE"] = "",
          ["HAKKO_DATE"] = DataStore.Get(h, "HAKKO_DATE"), ["HAKKO_RIYU"] = DataStore.Get(h, "HAKKO_RIYU"),
          ["ASSY_NAME"] = DataStore.Get(h, "ASSY_NAME"), ["BAD_CODE"] = DataStore.Get(h, "BAD_CODE"), ["HAKKO_NAME"] = DataStore.Get(h, "HAKKO_NAME"),
          ["SHIJISHO_RECORD_ID"] = recordId, ["SHIJISHO_KAITEI_NO"] = kaitei != "" ? kaitei : DataStore.Get(h, "KAITEI_NO"),
        });
      }
      return new ApiResponse().Set("MokurokuMeisai", rows);
    }

    // ---------- 採番 ----------

    private string NewRecordId() {
      int max = store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_ID"))
        .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "R" + (max + 1).ToString("D8");
    }

    /// <summary>
    /// API_SAIBAN: RecordList（DmsSaibanItem: ZOKUSEI_VALUE_LIST = 目録の属性の値）→ 目録の属性グループの接頭辞と連番で目録番号を採り、
    /// 目録（TBW_RECORD、DOC_TYPE MOKUROKU、改訂 0）と属性を登録し、登録者がチェックアウトする。
    /// 必須の属性が空なら E0001（属性の名前）。RecordList（RECORD_ID, KAITEI_NO, ZOKUSEI_VALUE_LIST: 目録の属性と共通の図番）
    /// </summary>
    private ApiResponse Saiban(ApiRequest req) {
      var group = MokurokuGroup();
      if (group == null) return ApiResponse.Message(NotRegistered, "図面目録");
      string groupId = DataStore.Get(group, "ZOKUSEI_GROUP_ID");
      var komoku = Komoku(groupId);
      var items = (req.Params["RecordList"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      if (items.Count == 0) return ApiResponse.Message(NoData);
      var (commonGroupId, kanriNoId) = CommonKanriNo();
      string user = req.Session.UserId;

      var result = new JArray();
      foreach (var item in items) {
        var values = (item["ZOKUSEI_VALUE_LIST"] as JArray ?? new JArray()).OfType<JObject>().ToList();
        string Value(JObject k) => DataStore.Get(values.FirstOrDefault(v => DataStore.Get(v, "ZOKUSEI_GROUP_ID") == groupId
          && DataStore.Get(v, "ZOKUSEI_KOMOKU_ID") == DataStore.Get(k, "ZOKUSEI_KOMOKU_ID")), "ZOKUSEI_VALUE");
        var missing = komoku.FirstOrDefault(k => DataStore.Get(k, "MUST_INPUT_FLG") == "1" && !IsRecordNoKomoku(k) && Value(k).Trim() == "");
        if (missing != null) return ApiResponse.Message(MustInput, DataStore.Get(missing, "ZOKUSEI_KOMOKU_NAME"));
      }
      foreach (var item in items) {
        var values = (item["ZOKUSEI_VALUE_LIST"] as JArray ?? new JArray()).OfType<JObject>().ToList();
        string recordId = NewRecordId();
        string recordName = SaibanApi.NextRecordName(store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_NAME")),
          DataStore.Get(group, "SAIBAN_PREFIX"), Int(group, "SAIBAN_DIGITS"));
        store.AddRow(FilesApi.RecordTable, new JObject {
          ["RECORD_ID"] = recordId, ["RECORD_NAME"] = recordName, ["KAITEI_NO"] = "0", ["ZOKUSEI_GROUP_ID"] = groupId, ["DOC_TYPE"] = DocType,
          ["DATA_KBN"] = "R", ["GAMEN_KBN"] = "4",
          ["STATUS"] = SaibanApi.StatusNew, ["CREATE_USER"] = user, ["CREATE_DATE"] = Now(),
        });
        var stored = new JArray();
        foreach (var k in komoku) {
          string komokuId = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID");
          string value = IsRecordNoKomoku(k) ? recordName
            : DataStore.Get(values.FirstOrDefault(v => DataStore.Get(v, "ZOKUSEI_GROUP_ID") == groupId && DataStore.Get(v, "ZOKUSEI_KOMOKU_ID") == komokuId), "ZOKUSEI_VALUE");
          store.AddRow(SaibanApi.ZokuseiTable, new JObject { ["RECORD_ID"] = recordId, ["ZOKUSEI_GROUP_ID"] = groupId, ["ZOKUSEI_KOMOKU_ID"] = komokuId, ["ZOKUSEI_VALUE"] = value });
          stored.Add(new JObject { ["ZOKUSEI_GROUP_ID"] = groupId, ["ZOKUSEI_KOMOKU_ID"] = komokuId, ["ZOKUSEI_VALUE"] = value });
        }
        if (commonGroupId != "" && kanriNoId != "") {
          store.AddRow(SaibanApi.ZokuseiTable, new JObject { ["RECORD_ID"] = recordId, ["ZOKUSEI_GROUP_ID"] = commonGroupId, ["ZOKUSEI_KOMOKU_ID"] = kanriNoId, ["ZOKUSEI_VALUE"] = recordName });
          stored.Add(new JObject { ["ZOKUSEI_GROUP_ID"] = commonGroupId, ["ZOKUSEI_KOMOKU_ID"] = kanriNoId, ["ZOKUSEI_VALUE"] = recordName });
        }
        store.AddRow(FilesApi.CheckoutTable, new JObject { ["RECORD_ID"] = recordId, ["USER_ID"] = user, ["CHECKOUT_DATE"] = Now() });
        result.Add(new JObject { ["RECORD_ID"] = recordId, ["KAITEI_NO"] = "0", ["FILE_ID"] = "", ["OI_NO"] = "0", ["ZOKUSEI_VALUE_LIST"] = stored });
      }
      store.Save();
      return new ApiResponse().Set("RecordList", result);
    }

    // ---------- 登録 ----------

    private static JObject FirstRow(ApiRequest req, string key) => (req.Params[key] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault() ?? new JObject();

    private static IEnumerable<JObject> Rows(ApiRequest req, string key) => (req.Params[key] as JArray ?? new JArray()).OfType<JObject>();

    private static JObject Pick(JObject source, string recordId, IEnumerable<string> columns) {
      var row = new JObject { ["RECORD_ID"] = recordId };
      foreach (var c in columns) row[c] = DataStore.Get(source, c);
      return row;
    }

    /// <summary>
    /// UPDATE: RecordId, MokurokuInfo, MokurokuHeader, MokurokuMeisai, MokurokuKaitei, IsCheckIn → 目録の内容を置き換え、
    /// 目録の属性（TBW_ZOKUSEI）を目録情報の値にする。目録が無ければ E0106、他のユーザーが編集中なら E0011 / E0014、
    /// 自分がチェックアウトしていなければ E0014。明細は指示書管理番号のある行だけを 1 から番号を振って、改訂は何か入った行だけを残す。→ KaiteiNo
    /// </summary>
    private ApiResponse Update(ApiRequest req) {
      string recordId = req.Param("RecordId"), user = req.Session.UserId;
      var rec = Record(recordId);
      if (rec == null || DataStore.Get(rec, "DOC_TYPE") != DocType) return ApiResponse.Message(NotRegistered, recordId);
      string name = DataStore.Get(rec, "RECORD_NAME");
      string blocker = HeldByOther(recordId, user) ?? (CheckoutUser(recordId) == user ? null : CheckedOutByOther);
      if (blocker != null) return ApiResponse.Message(blocker, name);
      string kaiteiNo = DataStore.Get(rec, "KAITEI_NO");

      store.RemoveRows(InfoTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      var info = Pick(FirstRow(req, "MokurokuInfo"), recordId, InfoColumns);
      info["KANRINO"] = name;
      info["KAITEINO"] = kaiteiNo;
      store.AddRow(InfoTable, info);

      store.RemoveRows(HeaderTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      var header = Pick(FirstRow(req, "MokurokuHeader"), recordId, HeaderColumns);
      if (DataStore.Get(header, "SAKUSEI_USER_ID") == "") {
        header["SAKUSEI_USER_ID"] = DataStore.Get(rec, "CREATE_USER");
        header["SAKUSEI_USER_NAME"] = DataStore.Get(Users.Find(store, DataStore.Get(rec, "CREATE_USER")), "USERNAME");
      }
      store.AddRow(HeaderTable, header);

      store.RemoveRows(MeisaiTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      int n = 0;
      foreach (var m in Rows(req, "MokurokuMeisai").Where(m => DataStore.Get(m, "SHIJISHO_KANRI_NO").Trim() != "")) {
        var row = Pick(m, recordId, MeisaiColumns);
        row["MEISAI_NO"] = (++n).ToString();
        store.AddRow(MeisaiTable, row);
      }
      store.RemoveRows(KaiteiTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      foreach (var k in Rows(req, "MokurokuKaitei").Where(k => KaiteiColumns.Any(c => DataStore.Get(k, c).Trim() != ""))) {
        store.AddRow(KaiteiTable, Pick(k, recordId, KaiteiColumns));
      }

      string groupId = DataStore.Get(rec, "ZOKUSEI_GROUP_ID");
      foreach (var k in Komoku(groupId).Where(k => !IsRecordNoKomoku(k) && InfoColumns.Contains(DataStore.Get(k, "ZOKUSEI_KOMOKU_ID")))) {
        string komokuId = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID");
        var z = store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId)
          .FirstOrDefault(r => DataStore.Get(r, "ZOKUSEI_GROUP_ID") == groupId && DataStore.Get(r, "ZOKUSEI_KOMOKU_ID") == komokuId);
        if (z == null) {
          z = new JObject { ["RECORD_ID"] = recordId, ["ZOKUSEI_GROUP_ID"] = groupId, ["ZOKUSEI_KOMOKU_ID"] = komokuId };
          store.AddRow(SaibanApi.ZokuseiTable, z);
        }
        z["ZOKUSEI_VALUE"] = DataStore.Get(info, komokuId);
      }
      rec["UPDATE_USER"] = user;
      rec["UPDATE_DATE"] = Now();
      store.Save();
      return new ApiResponse().Set("KaiteiNo", kaiteiNo);
    }

    // ---------- 管理番号の図書 ----------

    /// <summary>Search: KanriNo → Hinmei（その図番の図書の名称: 属性「品名」、無ければ図番）, RecordId。無ければ E0010</summary>
    private ApiResponse SearchKanriNo(ApiRequest req) {
      string kanriNo = req.Param("KanriNo").Trim();
      var rec = store.Rows(FilesApi.RecordTable).FirstOrDefault(r => kanriNo != "" && string.Equals(DataStore.Get(r, "RECORD_NAME"), kanriNo, StringComparison.OrdinalIgnoreCase));
      if (rec == null) return ApiResponse.Message(NoData);
      string recordId = DataStore.Get(rec, "RECORD_ID");
      string hinmei = DataStore.Get(store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", recordId)
        .FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == "HINMEI"), "ZOKUSEI_VALUE");
      return new ApiResponse().Set("Hinmei", hinmei != "" ? hinmei : DataStore.Get(rec, "RECORD_NAME")).Set("RecordId", recordId);
    }

    // ---------- PDF ----------

    /// <summary>
    /// P_ShijishoConvertToPdf: 画面の目録（MokurokuInfo, MokurokuHeader, MokurokuMeisai, MokurokuKaitei）と FileName → 目録の PDF（A4 縦 1 ページ）
    /// </summary>
    private ApiResponse Pdf(ApiRequest req) {
      var info = FirstRow(req, "MokurokuInfo");
      var header = FirstRow(req, "MokurokuHeader");
      string I(string c) => DataStore.Get(info, c);
      string H(string c) => DataStore.Get(header, c);
      var lines = new List<string> {
        "目録番号: " + (DataStore.Get(header, "MOKUROKU_NO") != "" ? H("MOKUROKU_NO") : I("KANRINO")) + "   改訂: Δ" + (req.Param("KaiteiNo") != "" ? req.Param("KaiteiNo") : "0"),
        "管理番号: " + I("KANRIBANGOU") + "   作番: " + I("JOB_NO") + "   型式: " + I("MODEL"),
        "物件名称: " + I("BUKKEN_NAME"),
        "工事名: " + I("KOJINAME") + "   工事完成日: " + I("KOJIYMD"),
        "改修名: " + I("KAISHUNAME") + "   改修日: " + I("KAISHUYMD"),
        "作成: " + H("SAKUSEI_USER_NAME") + " " + H("SAKUSEI_DATE_DISP"),
        "",
        "受結書 備考: " + H("JUKETSU_BIKO"),
        "施工: " + H("SEKO_KANRI_NO") + " " + H("SEKO_BIKO"),
        "機械: " + H("KIKAI_KANRI_NO") + " " + H("KIKAI_BIKO"),
        "電気: " + H("DENKI_KANRI_NO") + " " + H("DENKI_BIKO"),
        "建築: " + H("KENCHIKU_KANRI_NO") + " " + H("KENCHIKU_BIKO"),
        "取扱説明書: " + H("MANUAL_KANRI_NO"),
        "特記事項: " + H("TOKKI_JIKO"),
        "",
        "指示書一覧",
      };
      foreach (var m in Rows(req, "MokurokuMeisai").Where(m => DataStore.Get(m, "SHIJISHO_KANRI_NO").Trim() != "")) {
        lines.Add("  " + string.Join("  ", new[] { "SHIJISHO_KANRI_NO", "HAKKO_DATE", "HAKKO_RIYU", "ASSY_NAME", "BAD_CODE", "HAKKO_NAME" }.Select(c => DataStore.Get(m, c))));
      }
      lines.Add("");
      lines.Add("改訂履歴");
      foreach (var k in Rows(req, "MokurokuKaitei").Where(k => KaiteiColumns.Any(c => DataStore.Get(k, c).Trim() != ""))) {
        lines.Add("  Δ" + string.Join("  ", KaiteiColumns.Select(c => DataStore.Get(k, c))));
      }

      SystemFontResolver.Install();
      var title = new XFont(SystemFontResolver.FamilyName, 16, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
      var font = new XFont(SystemFontResolver.FamilyName, 9, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
      using (var doc = new PdfDocument()) {
        var page = doc.AddPage();
        page.Size = PdfSharp.PageSize.A4;
        using (var g = XGraphics.FromPdfPage(page)) {
          g.DrawString("定本目録", title, XBrushes.Black, new XPoint(40, 50));
          double y = 80;
          foreach (var line in lines) {
            if (y > page.Height.Point - 40) break;
            g.DrawString(line, font, XBrushes.Black, new XPoint(40, y));
            y += 14;
          }
        }
        using (var ms = new MemoryStream()) {
          doc.Save(ms, false);
          string fileName = req.Param("FileName") != "" ? Path.GetFileName(req.Param("FileName")) : "mokuroku.pdf";
          return ApiResponse.File(fileName, ms.ToArray());
        }
      }
    }

    // ---------- メインファイル ----------

    /// <summary>
    /// WABU0001（multipart）: UploadFiles（RECORD_ID, FILE_ID = 目録のメインファイル（空: 新しく作る）, FILE_NAME, DOC_KIND_KBN, MAIN_FILE_FLG）と file0 ...
    /// → 目録の最新の改訂のメインファイルにする（改訂の他のファイルはメインでなくなる）。
    /// 無い目録・他のユーザーが編集中・自分がチェックアウトしていない目録のファイルは ErrorFiles（MessageId 付き）。→ UploadedFiles, ErrorFiles
    /// </summary>
    private ApiResponse UploadMainFile(ApiRequest req) {
      var items = req.Params["UploadFiles"] as JArray ?? new JArray();
      var uploaded = new JArray();
      var errors = new JArray();
      string user = req.Session.UserId;
      string folder = Path.Combine(store.DataFolder, "files");
      Directory.CreateDirectory(folder);
      for (int i = 0; i < items.Count; i++) {
        var item = items[i] as JObject ?? new JObject();
        var data = req.Files.FirstOrDefault(f => f.Name == "file" + i);
        string recordId = DataStore.Get(item, "RECORD_ID");
        var rec = Record(recordId);
        string blocker = data == null ? FileNotFound : rec == null ? NoData
          : HeldByOther(recordId, user) ?? (CheckoutUser(recordId) == user ? null : CheckedOutByOther);
        if (blocker != null) {
          errors.Add(new JObject { ["RECORD_ID"] = recordId, ["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME"), ["FILE_NAME"] = DataStore.Get(item, "FILE_NAME"), ["MessageId"] = blocker });
          continue;
        }
        string kaitei = DataStore.Get(rec, "KAITEI_NO");
        var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei).ToList();
        var file = files.FirstOrDefault(f => DataStore.Get(item, "FILE_ID") != "" && DataStore.Get(f, "FILE_ID") == DataStore.Get(item, "FILE_ID"));
        if (file == null) {
          int max = store.Rows(FilesApi.FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
            .Select(id => id.StartsWith("F") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
          file = new JObject { ["RECORD_ID"] = recordId, ["KAITEI_NO"] = kaitei, ["FILE_ID"] = "F" + (max + 1).ToString("D8"), ["DEL_FLG"] = "0" };
          store.AddRow(FilesApi.FileTable, file);
        }
        foreach (var other in files.Where(f => f != file)) other["MAIN_FILE_FLG"] = "0";
        string name = DataStore.Get(item, "FILE_NAME"), ext = DataStore.Get(item, "DOC_KIND_KBN");
        file["FILE_NAME"] = name != "" ? name : Path.GetFileNameWithoutExtension(data.FileName);
        file["DOC_KIND_KBN"] = ext != "" ? ext : Path.GetExtension(data.FileName);
        file["MAIN_FILE_FLG"] = "1";
        file["DEL_FLG"] = "0";
        file["UPDATE_USER"] = user;
        file["UPDATE_DATE"] = Now();
        File.WriteAllBytes(Path.Combine(folder, DataStore.Get(file, "FILE_ID")), data.Data);
        uploaded.Add(new JObject {
          ["RECORD_ID"] = recordId, ["KAITEI_NO"] = Int(file, "KAITEI_NO"), ["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME"),
          ["FILE_ID"] = DataStore.Get(file, "FILE_ID"), ["FILE_NAME"] = DataStore.Get(file, "FILE_NAME"), ["DOC_KIND_KBN"] = DataStore.Get(file, "DOC_KIND_KBN"),
          ["MAIN_FILE_FLG"] = "1", ["MessageId"] = "",
        });
      }
      store.Save();
      return new ApiResponse().Set("UploadedFiles", uploaded).Set("ErrorFiles", errors);
    }
  }
}
