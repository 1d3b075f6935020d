// 図面管理サーバー（WebAPI）の代替: the numbering window and the dialogs beside it —
// G0005_Saiban (API_COMMON_107: attribute groups, numbering, search by file name), G0017_CheckCountUp (API_COMMON_110:
// check-out with revision count-up), Shinsei (API_CUSTOM_02: approval request), SelfApproval (API_CUSTOM_73) and
// DmsFolder (work / common folders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 採番登録と、その周りのダイアログの API。
  /// 属性グループは TBM_ZOKUSEI_GROUP（ZOKUSEI_GROUP_ID, ZOKUSEI_GROUP_NAME, SAIBAN_PREFIX, SAIBAN_DIGITS, SAIBAN_MAX_COUNT, RECORD_NAME_DISP, SORT_NO）、
  /// 属性項目は TBM_ZOKUSEI_KOMOKU（ZokuseiKomoku の列と SORT_NO）、図面区分は TBM_KUBUN の KBN_CD = ZUMEN_KBN。
  /// 採番した図番は TBW_RECORD（RECORD_ID, RECORD_NAME, KAITEI_NO, ZOKUSEI_GROUP_ID, STATUS: 0 作成中 / 1 申請中 / 2 承認済）と
  /// TBW_ZOKUSEI（RECORD_ID, ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, ZOKUSEI_VALUE）に入り、登録者がチェックアウトした状態（TBT_CHECKOUT）になる。
  /// 申請・承認は TBW_SHINSEI、フォルダは TBW_FOLDER（FOLDER_ID, PARENT_FOLDER_ID, FOLDER_NAME, FOLDER_TYPE, USER_ID）と
  /// TBW_FOLDER_RECORD（FOLDER_ID, RECORD_ID, USER_ID, SEND_DATE）。
  /// </summary>
  public sealed class SaibanApi : IApiFamily {
    public const string GroupTable = "TBM_ZOKUSEI_GROUP";
    public const string KomokuTable = "TBM_ZOKUSEI_KOMOKU";
    public const string KubunTable = "TBM_KUBUN";
    public const string ZokuseiTable = "TBW_ZOKUSEI";
    public const string ShinseiTable = "TBW_SHINSEI";
    public const string FolderTable = "TBW_FOLDER";
    public const string FolderRecordTable = "TBW_FOLDER_RECORD";

    /// <summary>{0}を選択してください。（必須の属性が空）</summary>
    public const string MustInput = "E0002";
    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}のため、処理できません。（ロック中）</summary>
    public const string Locked = "E0060";
    /// <summary>{0}の権限がありません。</summary>
    public const string NoRight = "E0101";
    /// <summary>{0}が登録されていません。</summary>
    public const string NotRegistered = "E0106";
    /// <summary>{0}はチェックアウト中のため申請できません。</summary>
    public const string CheckedOut = "EW0701";
    /// <summary>{0}は申請中または承認済みです。</summary>
    public const string AlreadyRequested = "EW0702";

    public const string StatusNew = "0";
    public const string StatusRequested = "1";
    public const string StatusApproved = "2";

    private readonly DataStore store;

    public SaibanApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      var saiban = new Dictionary<string, ApiHandler> { ["INIT"] = Init, ["SAIBAN"] = Saiban, ["SEARCH_FILE"] = SearchFile };
      foreach (var p in new SaibanParkingApi(store).Procs()) saiban[p.Key] = p.Value;
      router.Add("API_COMMON_107", req => saiban.TryGetValue(req.Param("PROC_TYPE"), out var h) ? h(req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("PROC_TYPE")));
      var countUp = new Dictionary<string, ApiHandler> { ["INFO"] = CountUpInfo, ["COUNTUP"] = CountUp };
      router.Add("API_COMMON_110", req => ByProcType(req, countUp));
      var shinsei = new Dictionary<string, ApiHandler> { ["CHECK"] = req => CheckRequest(req, true), ["SHINSEI"] = Request };
      router.Add("API_CUSTOM_02", req => ByProcType(req, shinsei));
      var self = new Dictionary<string, ApiHandler> { ["CHECK"] = req => CheckRequest(req, false), ["APPROVE"] = SelfApprove };
      router.Add("API_CUSTOM_73", req => ByProcType(req, self));
      var folder = new Dictionary<string, ApiHandler> { ["LIST"] = FolderList, ["SEND"] = SendToFolder };
      router.Add("DmsFolder", req => ByProcType(req, folder));
    }

    private static ApiResponse ByProcType(ApiRequest req, Dictionary<string, ApiHandler> procs) =>
      procs.TryGetValue(req.Param("ProcType"), out var h) ? h(req) : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));

    private static string Now() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

    private static int Int(JObject row, string column) => int.TryParse(DataStore.Get(row, column), out int n) ? n : 0;

    private static List<string> Ids(ApiRequest req) =>
      (req.Params["RECORD_ID_LIST"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").Distinct().ToList();

    // ---------- 採番登録 ----------

    /// <summary>
    /// INIT: ZOKUSEI_GROUP_ID（空: 最初のグループ） → ZokuseiGroupList, ZokuseiGroupId, DispColumnList（属性項目）,
    /// ValueKbnMainList（図面区分 KOMOKU_ID, KOMOKU_NAME）, MaxCount, RecordNameEditable
    /// </summary>
    private ApiResponse Init(ApiRequest req) {
      var groups = store.Rows(GroupTable).OrderBy(g => Int(g, "SORT_NO")).ToList();
      if (groups.Count == 0) return ApiResponse.Message(NoData);
      var group = groups.FirstOrDefault(g => DataStore.Get(g, "ZOKUSEI_GROUP_ID") == req.Param("ZOKUSEI_GROUP_ID")) ?? groups[0];
      string groupId = DataStore.Get(group, "ZOKUSEI_GROUP_ID");
      var columns = new JArray();
      foreach (var k in Komoku(groupId)) {
        var item = (JObject)k.DeepClone();
        item.Remove("SORT_NO");
        item["WIDTH"] = Int(k, "WIDTH");
        item["LENGTH"] = Int(k, "LENGTH");
        columns.Add(item);
      }
      var kbn = new JArray(store.FindRows(KubunTable, "KBN_CD", "ZUMEN_KBN")
        .Select(r => new JObject { ["KOMOKU_ID"] = DataStore.Get(r, "KOMOKU_CD"), ["KOMOKU_NAME"] = DataStore.Get(r, "KOMOKU_NAME") }));
      return new ApiResponse()
        .Set("ZokuseiGroupList", DataStore.ToTable(groups, "ZOKUSEI_GROUP_ID", "ZOKUSEI_GROUP_NAME"))
        .Set("ZokuseiGroupId", groupId)
        .Set("DispColumnList", columns)
        .Set("ValueKbnMainList", kbn)
        .Set("MaxCount", Int(group, "SAIBAN_MAX_COUNT"))
        .Set("RecordNameEditable", DataStore.Get(group, "RECORD_NAME_DISP") == "1" ? "1" : "0");
    }

    private List<JObject> Komoku(string groupId) =>
      store.FindRows(KomokuTable, "ZOKUSEI_GROUP_ID", groupId).OrderBy(k => Int(k, "SORT_NO")).ToList();

    /// <summary>図番の属性（共通・システム固定・入力タイプ 7）か</summary>
    private static bool IsRecordNoKomoku(JObject k) =>
      DataStore.Get(k, "COMMON_FLG") == "1" && DataStore.Get(k, "SYSTEM_FIX_FLG") == "1" && DataStore.Get(k, "INPUT_TYPE") == "7";

    /// <summary>
    /// 次の図番: グループの接頭辞（SAIBAN_PREFIX）に、その接頭辞の図番で一番大きい連番 + 1 を SAIBAN_DIGITS 桁で付けたもの
    /// </summary>
    public static string NextRecordName(IEnumerable<string> existingNames, string prefix, int digits) {
      int max = existingNames.Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
        .Select(n => int.TryParse(n.Substring(prefix.Length), out int seq) ? seq : 0).DefaultIfEmpty(0).Max();
      return prefix + (max + 1).ToString("D" + Math.Max(1, digits));
    }

    private string NewRecordId() => NewRecordIdOf(store);

    /// <summary>次のレコードID（R + 8桁: TBW_RECORD の最大 + 1）。指示書の採番（ShijishoApi）も使う。</summary>
    public static string NewRecordIdOf(DataStore store) {
      int max = store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_ID"))
        .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "R" + (max + 1).ToString("D8");
    }

    /// <summary>
    /// SAIBAN: ZOKUSEI_GROUP_ID, SAIBAN_LIST（OI_NO = 一覧の行, ZOKUSEI_VALUE_LIST） → SaibanResultList
    /// （ROW_INDEX, RECORD_ID, RECORD_NAME, SAIBAN_RESULT "1"/"0", MESSAGE_ID, ZOKUSEI_VALUE_LIST）。
    /// 必須の属性が空の行は採番しない（E0002）。採番した図番は登録者がチェックアウトしている。
    /// </summary>
    private ApiResponse Saiban(ApiRequest req) {
      var group = store.FindRow(GroupTable, "ZOKUSEI_GROUP_ID", req.Param("ZOKUSEI_GROUP_ID"));
      if (group == null) return ApiResponse.Message(NotRegistered, req.Param("ZOKUSEI_GROUP_ID"));
      string groupId = DataStore.Get(group, "ZOKUSEI_GROUP_ID");
      var komoku = Komoku(groupId);
      var results = new JArray();
      foreach (var item in (req.Params["SAIBAN_LIST"] as JArray ?? new JArray()).OfType<JObject>()) {
        var values = (item["ZOKUSEI_VALUE_LIST"] as JArray ?? new JArray()).OfType<JObject>().ToList();
        string Value(JObject k) => DataStore.Get(values.FirstOrDefault(v => DataStore.Get(v, "ZOKUSEI_GROUP_ID") == groupId
          && DataStore.Get(v, "ZOKUSEI_KOMOKU_ID") == DataStore.Get(k, "ZOKUSEI_KOMOKU_ID")), "ZOKUSEI_VALUE");
        var result = new JObject {
          ["ROW_INDEX"] = DataStore.Get(item, "OI_NO"), ["RECORD_ID"] = "", ["RECORD_NAME"] = "", ["SAIBAN_RESULT"] = "0", ["MESSAGE_ID"] = "",
        };
        var missing = komoku.FirstOrDefault(k => DataStore.Get(k, "MUST_INPUT_FLG") == "1" && !IsRecordNoKomoku(k) && Value(k).Trim() == "");
        if (missing != null) {
          result["MESSAGE_ID"] = MustInput;
          result["ZOKUSEI_VALUE_LIST"] = new JArray(values.Select(v => v.DeepClone()));
          results.Add(result);
          continue;
        }
        string recordId = NewRecordId();
        string recordName = NextRecordName(store.Rows(FilesApi.RecordTable).Select(r => DataStore.Get(r, "RECORD_NAME")),
          DataStore.Get(group, "SAIBAN_PREFIX"), Int(group, "SAIBAN_DIGITS"));
        store.AddRow(FilesApi.RecordTable, new JObject {
          ["RECORD_ID"] = recordId, ["RECORD_NAME"] = recordName, ["KAITEI_NO"] = "0", ["ZOKUSEI_GROUP_ID"] = groupId,
          ["STATUS"] = StatusNew, ["CREATE_USER"] = req.Session.UserId, ["CREATE_DATE"] = Now(),
        });
        var stored = new JArray();
        foreach (var k in komoku) {
          var value = new JObject {
            ["ZOKUSEI_GROUP_ID"] = groupId, ["ZOKUSEI_KOMOKU_ID"] = DataStore.Get(k, "ZOKUSEI_KOMOKU_ID"),
            ["ZOKUSEI_VALUE"] = IsRecordNoKomoku(k) ? recordName : Value(k),
          };
          var row = (JObject)value.DeepClone();
          row["RECORD_ID"] = recordId;
          store.AddRow(ZokuseiTable, row);
          stored.Add(value);
        }
        store.AddRow(FilesApi.CheckoutTable, new JObject { ["RECORD_ID"] = recordId, ["USER_ID"] = req.Session.UserId, ["CHECKOUT_DATE"] = Now() });
        result["RECORD_ID"] = recordId;
        result["RECORD_NAME"] = recordName;
        result["SAIBAN_RESULT"] = "1";
        result["ZOKUSEI_VALUE_LIST"] = stored;
        results.Add(result);
      }
      store.Save();
      return new ApiResponse().Set("SaibanResultList", results);
    }

    /// <summary>SEARCH_FILE: FILE_NAME（拡張子なし） → SearchResultList（図番がその名前の図番: RECORD_ID, RECORD_NAME, KAITEI_NO）</summary>
    private ApiResponse SearchFile(ApiRequest req) {
      string name = req.Param("FILE_NAME");
      var found = store.Rows(FilesApi.RecordTable)
        .Where(r => name != "" && string.Equals(DataStore.Get(r, "RECORD_NAME"), name, StringComparison.OrdinalIgnoreCase));
      return new ApiResponse().Set("SearchResultList", DataStore.ToTable(found, "RECORD_ID", "RECORD_NAME", "KAITEI_NO"));
    }

    // ---------- 図番の状態 ----------

    private JObject Record(string recordId) => store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId);

    private bool Exists(string recordId) => Record(recordId) != null || store.FindRow(FilesApi.FileTable, "RECORD_ID", recordId) != null;

    private string RecordName(string recordId) {
      string name = DataStore.Get(Record(recordId), "RECORD_NAME");
      return name != "" ? name : recordId;
    }

    /// <summary>図番の最新の改訂番号（TBW_RECORD とファイルの大きい方）</summary>
    private int LatestKaitei(string recordId) =>
      store.FindRows(FilesApi.RecordTable, "RECORD_ID", recordId).Concat(store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId))
        .Select(r => Int(r, "KAITEI_NO")).DefaultIfEmpty(0).Max();

    private JObject RecordFile(string recordId, string messageId) => new JObject {
      ["RECORD_ID"] = recordId, ["RECORD_NAME"] = RecordName(recordId), ["KAITEI_NO"] = LatestKaitei(recordId), ["MessageId"] = messageId,
    };

    private bool LockedByOther(string recordId, string user) =>
      store.Rows(FilesApi.HaitaTable).Any(h => DataStore.Get(h, "HAITA_KBN") == "TBW_RECORD" && DataStore.Get(h, "HAITA_KEY") == recordId
                                                && DataStore.Get(h, "USER_ID") != user);

    private string CheckoutUser(string recordId) => DataStore.Get(store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId), "USER_ID");

    // ---------- 改訂作成（チェックアウトとカウントアップ） ----------

    /// <summary>チェックアウトできない理由（無い E0010 / 他のユーザーが編集中 E0011 / チェックアウト中 E0014）。できれば null</summary>
    private string CheckoutBlocker(string recordId, string user) {
      if (!Exists(recordId)) return NoData;
      if (LockedByOther(recordId, user)) return FilesApi.LockedByOther;
      string owner = CheckoutUser(recordId);
      if (owner != "" && owner != user) return FilesApi.CheckedOutByOther;
      return null;
    }

    /// <summary>INFO: RECORD_ID_LIST → RecordList（RECORD_ID, RECORD_NAME, KAITEI_NO）, ErrorRecords（チェックアウトできない図番）</summary>
    private ApiResponse CountUpInfo(ApiRequest req) {
      var list = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        string blocker = CheckoutBlocker(id, req.Session.UserId);
        var rec = RecordFile(id, blocker ?? "");
        if (blocker != null) errors.Add(rec);
        else list.Add(new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = rec["RECORD_NAME"], ["KAITEI_NO"] = rec["KAITEI_NO"] });
      }
      return new ApiResponse().Set("RecordList", list).Set("ErrorRecords", errors);
    }

    /// <summary>
    /// COUNTUP: CountUpList（RECORD_ID, COUNTUP_FLG） → 図番をチェックアウトし、COUNTUP_FLG = "1" なら改訂番号を一つ上げて
    /// 前の改訂のファイルを新しい改訂に写す。Records（チェックアウトした図番と改訂番号）, ErrorRecords
    /// </summary>
    private ApiResponse CountUp(ApiRequest req) {
      string user = req.Session.UserId;
      var done = new JArray();
      var errors = new JArray();
      foreach (var item in (req.Params["CountUpList"] as JArray ?? new JArray()).OfType<JObject>()) {
        string id = DataStore.Get(item, "RECORD_ID");
        string blocker = CheckoutBlocker(id, user);
        if (blocker != null) {
          errors.Add(RecordFile(id, blocker));
          continue;
        }
        if (CheckoutUser(id) == "") {
          store.AddRow(FilesApi.CheckoutTable, new JObject { ["RECORD_ID"] = id, ["USER_ID"] = user, ["CHECKOUT_DATE"] = Now() });
        }
        if (DataStore.Get(item, "COUNTUP_FLG") == "1") {
          int current = LatestKaitei(id);
          string next = (current + 1).ToString();
          var rec = Record(id);
          if (rec == null) {
            rec = new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = id, ["STATUS"] = StatusNew };
            store.AddRow(FilesApi.RecordTable, rec);
          }
          rec["KAITEI_NO"] = next;
          rec["STATUS"] = StatusNew;
          CopyFiles(id, current.ToString(), next, user);
        }
        done.Add(RecordFile(id, ""));
      }
      store.Save();
      return new ApiResponse().Set("Records", done).Set("ErrorRecords", errors);
    }

    /// <summary>改訂 from の（削除していない）ファイルを改訂 to に写す（新しいファイルID、内容も写す）</summary>
    private void CopyFiles(string recordId, string from, string to, string user) {
      string folder = Path.Combine(store.DataFolder, "files");
      var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId)
        .Where(f => DataStore.Get(f, "KAITEI_NO") == from && DataStore.Get(f, "DEL_FLG") != "1").ToList();
      foreach (var f in files) {
        int max = store.Rows(FilesApi.FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
          .Select(fid => fid.StartsWith("F") && int.TryParse(fid.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
        string newId = "F" + (max + 1).ToString("D8");
        var copy = (JObject)f.DeepClone();
        copy["FILE_ID"] = newId;
        copy["KAITEI_NO"] = to;
        copy["UPDATE_USER"] = user;
        copy["UPDATE_DATE"] = Now();
        store.AddRow(FilesApi.FileTable, copy);
        string source = Path.Combine(folder, DataStore.Get(f, "FILE_ID"));
        if (File.Exists(source)) File.Copy(source, Path.Combine(folder, newId), true);
      }
    }

    // ---------- 申請・自分で承認 ----------

    /// <summary>申請・承認できない理由（無い / チェックアウト中 / 申請中・承認済）。できれば null</summary>
    private string RequestBlocker(string recordId) {
      if (!Exists(recordId)) return NoData;
      if (CheckoutUser(recordId) != "") return CheckedOut;
      string status = DataStore.Get(Record(recordId), "STATUS");
      if (status == StatusRequested || status == StatusApproved) return AlreadyRequested;
      return null;
    }

    private bool CanRequest(string userId) {
      var user = Users.Find(store, userId);
      var levels = Users.AccessLevels(store, DataStore.Get(user, "ROLLID"));
      return DataStore.Get(user, "ADMIN_FLG") == "1" || (int.TryParse(ApiRequest.Text(levels["G0002P"]), out int lv) && lv >= 2);
    }

    /// <summary>
    /// CHECK: RECORD_ID_LIST → TargetList（申請・承認できる図番）, ErrorList（できない図番と理由）, ApproverList（申請のとき: USERID, USERNAME）。
    /// 権限が無ければ E0101。他のユーザーが編集中の図番は除いて E0060（残りは申請できる）
    /// </summary>
    private ApiResponse CheckRequest(ApiRequest req, bool withApprovers) {
      string user = req.Session.UserId;
      if (!CanRequest(user)) return ApiResponse.Message(NoRight);
      var targets = new JArray();
      var errors = new JArray();
      bool locked = false;
      foreach (var id in Ids(req)) {
        if (LockedByOther(id, user)) {
          locked = true;
          continue;
        }
        string blocker = RequestBlocker(id);
        if (blocker != null) errors.Add(RecordFile(id, blocker));
        else targets.Add(RecordFile(id, ""));
      }
      var res = locked ? ApiResponse.Message(Locked) : new ApiResponse();
      res.Set("TargetList", targets).Set("ErrorList", errors);
      if (withApprovers) {
        var approvers = store.Rows(Users.UserTable).Where(u => DataStore.Get(u, "DEL_FLG") != "1" && DataStore.Get(u, "USERID") != user);
        res.Set("ApproverList", DataStore.ToTable(approvers, "USERID", "USERNAME"));
      }
      return res;
    }

    /// <summary>図番の状態を変え、申請・承認の履歴を残す。Records（変えた図番）, ErrorRecords</summary>
    private ApiResponse ChangeStatus(ApiRequest req, string status, string approver) {
      string user = req.Session.UserId;
      if (!CanRequest(user)) return ApiResponse.Message(NoRight);
      var done = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        string blocker = LockedByOther(id, user) ? FilesApi.LockedByOther : RequestBlocker(id);
        if (blocker != null) {
          errors.Add(RecordFile(id, blocker));
          continue;
        }
        var rec = Record(id);
        if (rec == null) {
          rec = new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = id, ["KAITEI_NO"] = LatestKaitei(id).ToString() };
          store.AddRow(FilesApi.RecordTable, rec);
        }
        rec["STATUS"] = status;
        store.AddRow(ShinseiTable, new JObject {
          ["RECORD_ID"] = id, ["KAITEI_NO"] = LatestKaitei(id).ToString(), ["SHINSEI_USER_ID"] = user, ["SHONIN_USER_ID"] = approver,
          ["COMMENT"] = req.Param("COMMENT"), ["STATUS"] = status, ["SHINSEI_DATE"] = Now(),
          ["SHONIN_DATE"] = status == StatusApproved ? Now() : "",
        });
        done.Add(RecordFile(id, ""));
      }
      store.Save();
      return new ApiResponse().Set("Records", done).Set("ErrorRecords", errors);
    }

    /// <summary>SHINSEI: RECORD_ID_LIST, SHONIN_USER_ID, COMMENT → 図番を申請中にする。承認者がいなければ E0106</summary>
    private ApiResponse Request(ApiRequest req) {
      var approver = Users.Find(store, req.Param("SHONIN_USER_ID"));
      if (approver == null || DataStore.Get(approver, "DEL_FLG") == "1") return ApiResponse.Message(NotRegistered, req.Param("SHONIN_USER_ID"));
      return ChangeStatus(req, StatusRequested, DataStore.Get(approver, "USERID"));
    }

    /// <summary>APPROVE: RECORD_ID_LIST, COMMENT → 図番を自分で承認済にする</summary>
    private ApiResponse SelfApprove(ApiRequest req) => ChangeStatus(req, StatusApproved, req.Session.UserId);

    // ---------- フォルダ ----------

    /// <summary>種類のフォルダ（USER_WORK はログインユーザーのもの）。無ければ最上位のフォルダを作る</summary>
    private List<JObject> Folders(string type, string user) {
      var folders = store.FindRows(FolderTable, "FOLDER_TYPE", type).Where(f => type != "USER_WORK" || DataStore.Get(f, "USER_ID") == user).ToList();
      if (folders.Count == 0 && (type == "USER_WORK" || type == "COMMON")) {
        int max = store.Rows(FolderTable).Select(f => Int(f, "FOLDER_ID")).DefaultIfEmpty(0).Max();
        var root = new JObject {
          ["FOLDER_ID"] = (max + 1).ToString(), ["PARENT_FOLDER_ID"] = "", ["FOLDER_NAME"] = type == "USER_WORK" ? "作業フォルダ" : "共有フォルダ",
          ["FOLDER_TYPE"] = type, ["USER_ID"] = type == "USER_WORK" ? user : "",
        };
        store.AddRow(FolderTable, root);
        store.Save();
        folders.Add(root);
      }
      return folders;
    }

    /// <summary>LIST: FOLDER_TYPE → FolderList（FOLDER_ID, PARENT_FOLDER_ID, FOLDER_NAME）</summary>
    private ApiResponse FolderList(ApiRequest req) =>
      new ApiResponse().Set("FolderList", DataStore.ToTable(Folders(req.Param("FOLDER_TYPE"), req.Session.UserId), "FOLDER_ID", "PARENT_FOLDER_ID", "FOLDER_NAME"));

    /// <summary>SEND: FOLDER_TYPE, FOLDER_ID, RECORD_ID_LIST → 図番をフォルダに入れる（入っていればそのまま）。Records, ErrorRecords（無い図番）</summary>
    private ApiResponse SendToFolder(ApiRequest req) {
      string user = req.Session.UserId;
      var folder = Folders(req.Param("FOLDER_TYPE"), user).FirstOrDefault(f => DataStore.Get(f, "FOLDER_ID") == req.Param("FOLDER_ID"));
      if (folder == null) return ApiResponse.Message(NoData);
      var done = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        if (!Exists(id)) {
          errors.Add(RecordFile(id, NoData));
          continue;
        }
        if (!store.Rows(FolderRecordTable).Any(r => DataStore.Get(r, "FOLDER_ID") == req.Param("FOLDER_ID") && DataStore.Get(r, "RECORD_ID") == id)) {
          store.AddRow(FolderRecordTable, new JObject { ["FOLDER_ID"] = req.Param("FOLDER_ID"), ["RECORD_ID"] = id, ["USER_ID"] = user, ["SEND_DATE"] = Now() });
        }
        done.Add(RecordFile(id, ""));
      }
      store.Save();
      return new ApiResponse().Set("Records", done).Set("ErrorRecords", errors);
    }
  }
}
