// 図面管理サーバー（WebAPI）の代替: the property screen (G0004_Property / G0004P_Property, G0004P_Dialog), API G0004P_Property,
// and the revision-number dialog (G8012P_EditKaiteiNo), API G8012P_EditKaiteiNo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// プロパティ API（G0004P_Property）。
  /// Search（SearchType）: LOAD = レコードの属性・ファイル・改訂・履歴（RecordIdList。RegisterModeFlg=1 なら新規の仮レコード）、
  /// CHANGES = Sysdate より後に更新されたレコード、ZOKUSEISETP = 改訂の属性値と更新不可フラグ、RIREKI = 改訂（履歴）の属性・ファイル。
  /// Update: PropertiesList の UPD_STATUS=1 の行の属性・ファイルを保存（CheckInFlg=1 ならチェックインも）。
  /// 属性はマスタ TBM_ZOKUSEI_GROUP（ZOKUSEI_GROUP_ID, ZOKUSEI_GROUP_NAME, SORT_NO）・TBM_ZOKUSEI_KOMOKU（ZOKUSEI_GROUP_ID,
  /// ZOKUSEI_KOMOKU_ID, ZOKUSEI_KOMOKU_NAME, HISSU_FLG, UPDATE_DISABLED_FLG, SORT_NO）と、値 TBW_ZOKUSEI（RECORD_ID, KAITEI_NO,
  /// ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, ZOKUSEI_VALUE）。レコードに出す属性は共通グループ（ZG0000000000）とレコードの ZOKUSEI_GROUP_ID。
  /// 更新不可（UPDATE_DISABLED_FLG=1）の属性は値が入った後は変えられない。ただし管理者は共通グループの図面名称（ZK0000000002）を変えられる。
  /// 履歴は TBW_RECORD_RIREKI（RECORD_ID, RIREKI_NO, KAITEI_NO, RIREKI_DATE, TANTO_USER, PROC_NAIYO, USER_COMMENT, ZOKUSEI）。
  /// 改訂情報変更 API（G8012P_EditKaiteiNo）: Search = RecordIdList のレコードの REVISION_NO、Update = KaiteiList（RECORD_ID, CHANGE_REVISION_NO）の登録。
  /// </summary>
  public sealed class PropertyApi : IApiFamily {
    public const string ZokuseiGroupTable = "TBM_ZOKUSEI_GROUP";
    public const string ZokuseiKomokuTable = "TBM_ZOKUSEI_KOMOKU";
    public const string ZokuseiTable = "TBW_ZOKUSEI";
    public const string RirekiTable = "TBW_RECORD_RIREKI";
    public const string CommonGroupId = "ZG0000000000";
    /// <summary>レコード名にする属性（図番）</summary>
    public const string RecordNameKomokuId = "ZK0000000001";
    /// <summary>図面名称の属性（管理者は値が入った後も変えられる）</summary>
    public const string DrawingNameKomokuId = "ZK0000000002";
    /// <summary>更新日時の形（文字列の比較で前後が分かる）</summary>
    public const string DateFormat = "yyyy/MM/dd HH:mm:ss.fff";

    /// <summary>{0}を入力してください。</summary>
    public const string Required = "E0001";
    /// <summary>{0}は{1}から{2}の範囲で入力してください。（入力値: {3}）</summary>
    public const string OutOfRange = "E0007";
    /// <summary>{0}は{1}できません。</summary>
    public const string CannotDo = "E0041";
    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    /// <summary>{0}は他のユーザーがチェックアウト中のため、参照モードで開きます。</summary>
    public const string CheckedOutByOther = "E0014";

    private readonly DataStore store;

    public PropertyApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      var procs = new Dictionary<string, ApiHandler> { ["Search"] = Search, ["Update"] = Update };
      router.Add("G0004P_Property", req => ApiRouter.ByProcId(req, procs));
      var kaitei = new Dictionary<string, ApiHandler> { ["Search"] = KaiteiSearch, ["Update"] = KaiteiUpdate };
      router.Add("G8012P_EditKaiteiNo", req => ApiRouter.ByProcId(req, kaitei));
    }

    private static string Now() => DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);

    private static int ToInt(string s) => int.TryParse(s, out int n) ? n : 0;

    private static List<string> Ids(ApiRequest req, string key) =>
      (req.Params[key] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").Distinct().ToList();

    private JObject Record(string recordId) => store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId);

    private ApiResponse Search(ApiRequest req) {
      switch (req.Param("SearchType")) {
        case "LOAD": return Load(req);
        case "CHANGES": return Changes(req);
        case "ZOKUSEISETP": return ZokuseiSet(req);
        case "RIREKI": return Rireki(req);
      }
      return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("SearchType"));
    }

    // ---------- 属性 ----------

    /// <summary>グループの属性項目（マスタの順）</summary>
    private List<JObject> Komokus(string groupId) =>
      store.FindRows(ZokuseiKomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(k => ToInt(DataStore.Get(k, "SORT_NO"))).ToList();

    /// <summary>必須の属性項目か（HISSU_FLG、採番画面と同じ MUST_INPUT_FLG）</summary>
    private static bool IsRequired(JObject komoku) => DataStore.Get(komoku, "HISSU_FLG") == "1" || DataStore.Get(komoku, "MUST_INPUT_FLG") == "1";

    private string GroupName(string groupId) {
      var g = store.FindRow(ZokuseiGroupTable, "ZOKUSEI_GROUP_ID", groupId);
      return g == null ? groupId : DataStore.Get(g, "ZOKUSEI_GROUP_NAME");
    }

    /// <summary>レコードの改訂の属性（共通グループとレコードのグループ）。改訂の値、無ければ改訂の無い値（採番が入れた値）。値の無い項目は空で。</summary>
    private JArray Attributes(string recordId, string kaitei, string groupId) {
      var values = store.FindRows(ZokuseiTable, "RECORD_ID", recordId).Where(z => DataStore.Get(z, "KAITEI_NO") == kaitei || DataStore.Get(z, "KAITEI_NO") == "")
        .OrderBy(z => DataStore.Get(z, "KAITEI_NO") == "").ToList();
      var list = new JArray();
      var groups = new List<string> { CommonGroupId };
      if (groupId != "" && groupId != CommonGroupId) groups.Add(groupId);
      foreach (string g in groups) {
        foreach (var k in Komokus(g)) {
          string komokuId = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID");
          var v = values.FirstOrDefault(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komokuId);
          list.Add(new JObject {
            ["ZOKUSEI_GROUP_ID"] = g,
            ["ZOKUSEI_GROUP_NAME"] = GroupName(g),
            ["ZOKUSEI_KOMOKU_ID"] = komokuId,
            ["ZOKUSEI_KOMOKU_NAME"] = DataStore.Get(k, "ZOKUSEI_KOMOKU_NAME"),
            ["ZOKUSEI_VALUE"] = v == null ? "" : DataStore.Get(v, "ZOKUSEI_VALUE"),
            ["HISSU_FLG"] = IsRequired(k) ? "1" : "0",
            ["UPDATE_DISABLED_FLG"] = DataStore.Get(k, "UPDATE_DISABLED_FLG") == "1" ? "1" : "0",
          });
        }
      }
      return list;
    }

    /// <summary>改訂のファイル（削除済みを除く）</summary>
    private JArray Files(string recordId, string kaitei) {
      var list = new JArray();
      int sort = 0;
      foreach (var f in store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId)
                 .Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei && DataStore.Get(f, "DEL_FLG") != "1")
                 .OrderByDescending(f => DataStore.Get(f, "MAIN_FILE_FLG"))) {
        list.Add(new JObject {
          ["FILE_ID"] = DataStore.Get(f, "FILE_ID"),
          ["FILE_NAME"] = DataStore.Get(f, "FILE_NAME"),
          ["DOC_KIND_KBN"] = DataStore.Get(f, "DOC_KIND_KBN"),
          ["MAIN_FILE_FLG"] = DataStore.Get(f, "MAIN_FILE_FLG") == "1" ? "1" : "0",
          ["DEL_FLG"] = "0",
          ["PDF_CHANGE_KBN"] = "0",
          ["SORT_KEY"] = (sort++).ToString("D4"),
          ["LOCAL_PATH"] = "",
        });
      }
      return list;
    }

    /// <summary>レコードの改訂の一覧（TBW_RECORD・属性・ファイルにある改訂）</summary>
    private List<int> Kaiteis(string recordId) {
      var numbers = new[] { Record(recordId) }.Where(r => r != null)
        .Concat(store.FindRows(ZokuseiTable, "RECORD_ID", recordId))
        .Concat(store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId))
        .Select(r => ToInt(DataStore.Get(r, "KAITEI_NO")));
      return numbers.Distinct().OrderByDescending(n => n).ToList();
    }

    private JObject PropertyRow(string recordId, JObject rec, string groupId) {
      string kaitei = rec == null ? "0" : ToInt(DataStore.Get(rec, "KAITEI_NO")).ToString();
      var checkout = store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId);
      var row = new JObject {
        ["RECORD_ID"] = recordId,
        ["KAITEI_NO"] = kaitei,
        ["RECORD_NAME"] = rec == null ? "" : DataStore.Get(rec, "RECORD_NAME"),
        ["DATA_KBN"] = rec == null ? "" : DataStore.Get(rec, "DATA_KBN"),
        ["ZOKUSEI_GROUP_ID"] = groupId,
        ["UPDATE_DATE"] = rec == null ? "" : DataStore.Get(rec, "UPDATE_DATE"),
        ["CHECK_OUT_USER_ID"] = checkout == null ? "" : DataStore.Get(checkout, "USER_ID"),
      };
      var kaiteis = new JArray();
      foreach (int k in rec == null ? new List<int> { 0 } : Kaiteis(recordId)) kaiteis.Add(new JObject { ["KAITEI_NO"] = k.ToString() });
      var rireki = DataStore.ToTable(store.FindRows(RirekiTable, "RECORD_ID", recordId).OrderByDescending(r => ToInt(DataStore.Get(r, "RIREKI_NO"))),
        "RIREKI_NO", "KAITEI_NO", "RIREKI_DATE", "TANTO_USER", "PROC_NAIYO", "USER_COMMENT");
      // 入れ子の表は JSON の文字列で送る（クライアントが列ごとに表に戻す）
      row["ZOKUSEI_KOMOKU_LIST"] = Attributes(recordId, kaitei, groupId).ToString(Newtonsoft.Json.Formatting.None);
      row["KANREN_FILE_LIST"] = (rec == null ? new JArray() : Files(recordId, kaitei)).ToString(Newtonsoft.Json.Formatting.None);
      row["KAITEI_NO_LIST"] = kaiteis.ToString(Newtonsoft.Json.Formatting.None);
      row["RIREKI_LIST"] = rireki.ToString(Newtonsoft.Json.Formatting.None);
      return row;
    }

    /// <summary>LOAD: 属性・ファイル・改訂・履歴。無いレコードは ErrorRecords（登録モードでは新規の行）</summary>
    private ApiResponse Load(ApiRequest req) {
      bool register = req.Param("RegisterModeFlg") == "1";
      var list = new JArray();
      var errors = new JArray();
      foreach (string id in Ids(req, "RecordIdList")) {
        JObject rec = Record(id);
        if (rec == null && !register) {
          errors.Add(new JObject { ["RECORD_ID"] = id, ["MessageId"] = NotExists });
          continue;
        }
        string groupId = rec != null ? DataStore.Get(rec, "ZOKUSEI_GROUP_ID") : req.Param("ZokuseiGroupId");
        list.Add(PropertyRow(id, rec, groupId));
      }
      return new ApiResponse().Set("PropertiesList", list).Set("ErrorRecords", errors).Set("Sysdate", Now());
    }

    /// <summary>CHANGES: Sysdate より後に更新されたレコード</summary>
    private ApiResponse Changes(ApiRequest req) {
      string since = req.Param("Sysdate");
      var changed = Ids(req, "RecordIdList").Where(id => {
        var rec = Record(id);
        return rec != null && string.CompareOrdinal(DataStore.Get(rec, "UPDATE_DATE"), since) > 0;
      }).ToList();
      return new ApiResponse().Set("RefreshRecords", changed);
    }

    /// <summary>ZOKUSEISETP: 改訂の属性値と更新不可フラグ</summary>
    private ApiResponse ZokuseiSet(ApiRequest req) {
      string id = req.Param("RecordId");
      var rec = Record(id);
      var attrs = Attributes(id, req.Param("KaiteiNo"), rec == null ? "" : DataStore.Get(rec, "ZOKUSEI_GROUP_ID"));
      return new ApiResponse().Set("ZokuseiSetList", DataStore.ToTable(attrs.OfType<JObject>(), "ZOKUSEI_KOMOKU_ID", "ZOKUSEI_VALUE", "UPDATE_DISABLED_FLG"));
    }

    /// <summary>RIREKI: 改訂（履歴番号があればその時点の属性）の属性とファイル</summary>
    private ApiResponse Rireki(ApiRequest req) {
      string id = req.Param("RecordId");
      var rec = Record(id);
      if (rec == null) return ApiResponse.Message(NotExists, "", id);
      string kaitei = req.Param("KaiteiNo") != "" ? req.Param("KaiteiNo") : DataStore.Get(rec, "KAITEI_NO");
      JArray attrs = Attributes(id, kaitei, DataStore.Get(rec, "ZOKUSEI_GROUP_ID"));
      var rireki = store.FindRows(RirekiTable, "RECORD_ID", id).FirstOrDefault(r => DataStore.Get(r, "RIREKI_NO") == req.Param("RirekiNo"));
      if (rireki?["ZOKUSEI"] is JArray snapshot) attrs = (JArray)snapshot.DeepClone();
      return new ApiResponse().Set("Property", attrs).Set("FileList", Files(id, kaitei));
    }

    // ---------- 保存 ----------

    /// <summary>入れ子の表（配列、または JSON の文字列）</summary>
    private static JArray Nested(JToken token) {
      if (token is JArray a) return a;
      string s = ApiRequest.Text(token);
      return s.StartsWith("[") ? JArray.Parse(s) : new JArray();
    }

    private string NewRecordId() {
      int max = store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_ID"))
        .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "R" + (max + 1).ToString("D9");
    }

    /// <summary>Update: 更新した行の属性・ファイルを保存し、CheckInFlg=1 ならチェックインする</summary>
    private ApiResponse Update(ApiRequest req) {
      string user = req.Session.UserId;
      bool checkin = req.Param("CheckInFlg") == "1";
      var rows = (req.Params["PropertiesList"] as JArray ?? new JArray()).OfType<JObject>().Where(r => DataStore.Get(r, "UPD_STATUS") == "1" || checkin).ToList();
      var refresh = new List<string>();
      var temp = new JObject();
      var errorRecords = new JArray();
      var uploadItems = req.Params["UploadFiles"] as JArray ?? new JArray();
      var uploaded = new JArray();
      var errorFiles = new JArray();
      string now = Now();
      Directory.CreateDirectory(Path.Combine(store.DataFolder, "files"));

      foreach (var row in rows) {
        string id = DataStore.Get(row, "RECORD_ID");
        JObject rec = Record(id);
        var attrs = Nested(row["ZOKUSEI_KOMOKU_LIST"]).OfType<JObject>().ToList();
        string error = CheckRow(rec, id, attrs, user, checkin);
        if (error != null) {
          errorRecords.Add(new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = DataStore.Get(row, "RECORD_NAME"), ["MessageId"] = error });
          continue;
        }
        string newId = id;
        if (rec == null) {
          newId = NewRecordId();
          rec = new JObject { ["RECORD_ID"] = newId, ["KAITEI_NO"] = "0", ["DATA_KBN"] = "", ["ZOKUSEI_GROUP_ID"] = DataStore.Get(row, "ZOKUSEI_GROUP_ID") };
          store.AddRow(FilesApi.RecordTable, rec);
          temp[id] = newId;
        }
        string kaitei = ToInt(DataStore.Get(rec, "KAITEI_NO")).ToString();
        foreach (var a in attrs) {
          string komoku = DataStore.Get(a, "ZOKUSEI_KOMOKU_ID");
          store.RemoveRows(ZokuseiTable, z => DataStore.Get(z, "RECORD_ID") == newId && DataStore.Get(z, "KAITEI_NO") == kaitei
                                              && DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komoku);
          store.AddRow(ZokuseiTable, new JObject {
            ["RECORD_ID"] = newId, ["KAITEI_NO"] = kaitei, ["ZOKUSEI_GROUP_ID"] = DataStore.Get(a, "ZOKUSEI_GROUP_ID"),
            ["ZOKUSEI_KOMOKU_ID"] = komoku, ["ZOKUSEI_VALUE"] = DataStore.Get(a, "ZOKUSEI_VALUE"),
          });
          if (komoku == RecordNameKomokuId) rec["RECORD_NAME"] = DataStore.Get(a, "ZOKUSEI_VALUE");
        }
        // 削除したファイル
        foreach (var f in Nested(row["KANREN_FILE_LIST"]).OfType<JObject>().Where(f => DataStore.Get(f, "DEL_FLG") == "1" && DataStore.Get(f, "FILE_ID") != "")) {
          var stored = store.FindRow(FilesApi.FileTable, "FILE_ID", DataStore.Get(f, "FILE_ID"));
          if (stored != null) stored["DEL_FLG"] = "1";
        }
        // アップロードしたファイル（UploadFiles の i 番目 = パート file{i}）
        for (int i = 0; i < uploadItems.Count; i++) {
          var item = uploadItems[i] as JObject;
          if (item == null || DataStore.Get(item, "RECORD_ID") != id) continue;
          var data = req.Files.FirstOrDefault(f => f.Name == "file" + i);
          if (data == null) {
            var err = (JObject)item.DeepClone();
            err["MessageId"] = FilesApi.FileNotFound;
            errorFiles.Add(err);
            continue;
          }
          bool main = DataStore.Get(item, "MAIN_FILE_FLG") == "1";
          if (main) {
            foreach (var other in store.FindRows(FilesApi.FileTable, "RECORD_ID", newId).Where(f => DataStore.Get(f, "KAITEI_NO") == kaitei)) other["MAIN_FILE_FLG"] = "0";
          }
          // 置き換えたファイル（アップロードの FILE_ID: チェックアウトして編集したメインファイル）は削除済みにする
          var replaced = DataStore.Get(item, "FILE_ID") == "" ? null : store.FindRow(FilesApi.FileTable, "FILE_ID", DataStore.Get(item, "FILE_ID"));
          if (replaced != null && DataStore.Get(replaced, "RECORD_ID") == newId) replaced["DEL_FLG"] = "1";
          string fileId = NewFileId();
          var fileRow = new JObject {
            ["RECORD_ID"] = newId, ["KAITEI_NO"] = kaitei, ["FILE_ID"] = fileId,
            ["FILE_NAME"] = DataStore.Get(item, "FILE_NAME") != "" ? DataStore.Get(item, "FILE_NAME") : Path.GetFileNameWithoutExtension(data.FileName),
            ["DOC_KIND_KBN"] = DataStore.Get(item, "DOC_KIND_KBN") != "" ? DataStore.Get(item, "DOC_KIND_KBN") : Path.GetExtension(data.FileName),
            ["MAIN_FILE_FLG"] = main ? "1" : "0", ["DEL_FLG"] = "0", ["UPDATE_USER"] = user, ["UPDATE_DATE"] = now,
          };
          store.AddRow(FilesApi.FileTable, fileRow);
          File.WriteAllBytes(Path.Combine(store.DataFolder, "files", fileId), data.Data);
          uploaded.Add(new JObject { ["RECORD_ID"] = id, ["FILE_ID"] = fileId, ["FILE_NAME"] = DataStore.Get(fileRow, "FILE_NAME"),
                                     ["DOC_KIND_KBN"] = DataStore.Get(fileRow, "DOC_KIND_KBN"), ["MAIN_FILE_FLG"] = DataStore.Get(fileRow, "MAIN_FILE_FLG") });
        }
        if (checkin) store.RemoveRows(FilesApi.CheckoutTable, c => DataStore.Get(c, "RECORD_ID") == newId);
        rec["UPDATE_DATE"] = now;
        rec["UPDATE_USER"] = user;
        AddRireki(newId, kaitei, user, checkin ? "チェックイン" : "属性更新", attrs);
        refresh.Add(newId);
      }
      store.Save();
      return new ApiResponse().Set("RefreshRecords", refresh).Set("RegisteredTempRecords", temp).Set("UploadedFiles", uploaded)
        .Set("ErrorFiles", errorFiles).Set("ErrorRecords", errorRecords);
    }

    /// <summary>保存できない理由（必須の空・設定済みの更新不可の変更・他のユーザーのチェックアウト・チェックアウトしていないチェックイン）。無ければ null</summary>
    private string CheckRow(JObject rec, string id, List<JObject> attrs, string user, bool checkin) {
      string groupId = rec == null ? "" : DataStore.Get(rec, "ZOKUSEI_GROUP_ID");
      string kaitei = rec == null ? "0" : ToInt(DataStore.Get(rec, "KAITEI_NO")).ToString();
      var current = rec == null ? new List<JObject>() : Attributes(id, kaitei, groupId).OfType<JObject>().ToList();
      foreach (var a in attrs) {
        string komoku = DataStore.Get(a, "ZOKUSEI_KOMOKU_ID");
        var master = store.FindRows(ZokuseiKomokuTable, "ZOKUSEI_KOMOKU_ID", komoku).FirstOrDefault();
        if (master == null) continue;
        string value = DataStore.Get(a, "ZOKUSEI_VALUE");
        if (IsRequired(master) && value.Trim() == "") return Required;
        var old = current.FirstOrDefault(c => DataStore.Get(c, "ZOKUSEI_KOMOKU_ID") == komoku);
        string oldValue = old == null ? "" : DataStore.Get(old, "ZOKUSEI_VALUE");
        // 更新不可の属性は値が入った後は変えられない（管理者は図面名称を変えられる：画面と同じ）
        bool adminEditable = komoku == DrawingNameKomokuId && DataStore.Get(Users.Find(store, user), "ADMIN_FLG") == "1";
        if (DataStore.Get(master, "UPDATE_DISABLED_FLG") == "1" && oldValue != "" && oldValue != value && !adminEditable) return CannotDo;
      }
      if (rec == null) return null;
      var checkout = store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", id);
      if (checkout != null && DataStore.Get(checkout, "USER_ID") != user) return CheckedOutByOther;
      if (checkin && checkout == null) return CannotDo;
      return null;
    }

    private void AddRireki(string recordId, string kaitei, string user, string naiyo, List<JObject> attrs) {
      int next = store.FindRows(RirekiTable, "RECORD_ID", recordId).Select(r => ToInt(DataStore.Get(r, "RIREKI_NO"))).DefaultIfEmpty(0).Max() + 1;
      store.AddRow(RirekiTable, new JObject {
        ["RECORD_ID"] = recordId, ["RIREKI_NO"] = next.ToString(), ["KAITEI_NO"] = kaitei, ["RIREKI_DATE"] = Now(),
        ["TANTO_USER"] = user, ["PROC_NAIYO"] = naiyo, ["USER_COMMENT"] = "",
        ["ZOKUSEI"] = new JArray(attrs.Select(a => (JObject)a.DeepClone())),
      });
    }

    private string NewFileId() {
      int max = store.Rows(FilesApi.FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
        .Select(id => id.StartsWith("F") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "F" + (max + 1).ToString("D8");
    }

    // ---------- 改訂情報変更 ----------

    /// <summary>改訂番号の規則：半角数字 1～5 桁</summary>
    public static bool IsRevisionNo(string value) => value.Length >= 1 && value.Length <= 5 && value.All(c => c >= '0' && c <= '9');

    /// <summary>Search: RecordIdList のレコード（RECORD_ID, RECORD_NAME, KAITEI_NO, REVISION_NO）。無いレコードは E0112</summary>
    private ApiResponse KaiteiSearch(ApiRequest req) {
      var list = new JArray();
      foreach (string id in Ids(req, "RecordIdList")) {
        var rec = Record(id);
        if (rec == null) return ApiResponse.Message(NotExists, "", id);
        list.Add(new JObject {
          ["RECORD_ID"] = id, ["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME"),
          ["KAITEI_NO"] = ToInt(DataStore.Get(rec, "KAITEI_NO")).ToString(), ["REVISION_NO"] = DataStore.Get(rec, "REVISION_NO"),
        });
      }
      return new ApiResponse().Set("Records", list);
    }

    /// <summary>Update: KaiteiList の改訂番号を登録する（規則に合わない・無いレコード・他のユーザーのチェックアウトなら何も変えない）</summary>
    private ApiResponse KaiteiUpdate(ApiRequest req) {
      var items = (req.Params["KaiteiList"] as JArray ?? new JArray()).OfType<JObject>().ToList();
      foreach (var item in items) {
        string id = DataStore.Get(item, "RECORD_ID"), value = DataStore.Get(item, "CHANGE_REVISION_NO");
        if (!IsRevisionNo(value)) return ApiResponse.Message(OutOfRange, "改訂番号", "0", "99999", value);
        if (Record(id) == null) return ApiResponse.Message(NotExists, "", id);
        var checkout = store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", id);
        if (checkout != null && DataStore.Get(checkout, "USER_ID") != req.Session.UserId) return ApiResponse.Message(CheckedOutByOther, id);
      }
      var changed = new JArray();
      string now = Now();
      foreach (var item in items) {
        var rec = Record(DataStore.Get(item, "RECORD_ID"));
        rec["REVISION_NO"] = DataStore.Get(item, "CHANGE_REVISION_NO");
        rec["UPDATE_DATE"] = now;
        rec["UPDATE_USER"] = req.Session.UserId;
        changed.Add(new JObject { ["RECORD_ID"] = DataStore.Get(rec, "RECORD_ID"), ["CHANGE_REVISION_NO"] = DataStore.Get(rec, "REVISION_NO") });
      }
      store.Save();
      return new ApiResponse().Set("ChangedList", changed);
    }
  }
}
