// 図面管理サーバー（WebAPI）の代替: the user master (WEBAPI_111: users, groups, roles; M0004P_User) and the
// password policy (HDL_CMN_TAICOLIST; M0004P_Policy).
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
  /// ユーザーマスタ API（WEBAPI_111）とパスワードポリシー API（HDL_CMN_TAICOLIST）。管理者だけが使える。
  /// WEBAPI_111  SELECT (LoadData=LOAD_USERGROUP): グループ・ユーザー・権限・画面権限の一覧。
  ///             REGIST (SaveData=SAVE_USERGROUP): グループ・所属・ユーザー・権限・画面権限の追加・変更・削除をまとめて保存。
  ///             UPDATE: USER_ID のユーザーを削除できるか（ログイン中のユーザーは不可）。
  /// HDL_CMN_TAICOLIST  PROC_SEL (ProcType=LOAD_POLICY) / PROC_EDIT (ProcType=SAVE_POLICY): ポリシーの取得・保存。
  /// </summary>
  public sealed class UserMasterApi : IApiFamily {
    /// <summary>{0}を入力してください。</summary>
    public const string Required = "E0001";
    /// <summary>{0}は{1}の形式で入力してください。（入力値: {2}）</summary>
    public const string Format = "E0005";
    /// <summary>{0}の権限がありません。</summary>
    public const string NoAuthority = "E0101";
    /// <summary>{0}は既に登録されています。</summary>
    public const string Duplicate = "EP0056";
    /// <summary>ログイン中のユーザーは削除できません。</summary>
    public const string SelfDelete = "EP0057";
    /// <summary>権限「{0}」はユーザーに割り当てられているため削除できません。</summary>
    public const string RollInUse = "EP0058";

    public const string GroupTable = "TBM_USER_GROUP";
    public const string MemberTable = "TBM_USER_MEMBER";
    /// <summary>ポリシーの選択肢（KBN: 列名, DATA_ID: 値, EXPAND_FIELD1: "default" が既定）</summary>
    public const string PolicyChoiceTable = "TBM_POLICY_CHOICE";

    private const string Separator = "-@$!-";

    /// <summary>アクセス区分（DmsCommonConstValue.SECURITY の 0〜4）</summary>
    private static readonly string[][] AccessKinds = {
      new[] { "0", "なし" }, new[] { "1", "参照" }, new[] { "2", "更新" }, new[] { "3", "追加" }, new[] { "4", "削除" },
    };

    /// <summary>UserList の列（ユーザーマスタ画面とユーザー情報ダイアログの列。パスワードは返さない）</summary>
    private static readonly string[] UserListColumns = {
      "USERID", "USERNAME", "USERNAME_KANA", "MAIL_ADD", "NOTE", "ADMIN_FLG", "PRINTCD", "ROLLID", "ROLL_NAME",
      "USER_GROUP_ID", "USER_GROUP_NAME", "DEL_FLG", "PASSWD", "INIT_PASSWORD", "IS_SYSTEM_ADMIN", "P_IS_SYSTEM_ADMIN",
      "P_MAIL_ADDRESS", "P_PASSWORD", "IS_OCCUPIED", "OCCUPANCY_LIMIT", "OCCUPANCY_LIMIT_USED", "LAST_LOGIN_DATE_DISP",
      "SSO_LINKAGE_FLG", "NIDANKAI", "ACCOUNT_LOCK", "PASSWD_UPDATEWAIT", "PASSWD_VALIDTERM", "LOGIN_ATTEMPT_NUM", "KOBAN",
    };

    /// <summary>AddUser で送られれば保存する列</summary>
    private static readonly string[] SavedUserColumns = {
      "USERNAME", "MAIL_ADD", "NOTE", "ADMIN_FLG", "PRINTCD", "ROLLID", "DEL_FLG", "IS_SYSTEM_ADMIN", "P_IS_SYSTEM_ADMIN",
      "P_MAIL_ADDRESS", "IS_OCCUPIED", "OCCUPANCY_LIMIT", "OCCUPANCY_LIMIT_USED",
    };

    /// <summary>ポリシー画面で保存する列</summary>
    private static readonly string[] PolicyColumns = {
      "PASS_YUKO_KIGEN", "NEW_PASS_YUKO_KIGEN", "LOGIN_MISS_KAISU", "NOTIFY_MESSAGE_DISP", "NOTIFY_MAIL_SEND",
      "NOTIFY_MAIL_INTERVAL", "NOTIFY_MAIL_SUBJECT", "NOTIFY_MAIL_TEXT",
    };

    private readonly DataStore store;

    public UserMasterApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      var userProcs = new Dictionary<string, ApiHandler> { ["SELECT"] = Load, ["REGIST"] = Save, ["UPDATE"] = CheckDeletable };
      var policyProcs = new Dictionary<string, ApiHandler> { ["PROC_SEL"] = LoadPolicy, ["PROC_EDIT"] = SavePolicy };
      router.Add("WEBAPI_111", req => AdminOnly(req) ?? ApiRouter.ByProcId(req, userProcs));
      router.Add("HDL_CMN_TAICOLIST", req => AdminOnly(req) ?? ApiRouter.ByProcId(req, policyProcs));
    }

    /// <summary>管理者でなければ E0101</summary>
    private ApiResponse AdminOnly(ApiRequest req) =>
      DataStore.Get(Users.Find(store, req.Session.UserId), "ADMIN_FLG") == "1" ? null : ApiResponse.Message(NoAuthority, "ユーザーマスタ");

    #region WEBAPI_111

    /// <summary>SELECT: LoadData=LOAD_USERGROUP</summary>
    private ApiResponse Load(ApiRequest req) {
      if (req.Param("LoadData") != "LOAD_USERGROUP") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("LoadData"));
      var groups = store.Rows(GroupTable).ToList();
      var users = new List<JObject>();
      foreach (var user in store.Rows(Users.UserTable)) {
        var row = new JObject();
        foreach (var c in UserListColumns) row[c] = DataStore.Get(user, c);
        string userId = DataStore.Get(user, "USERID");
        var groupIds = store.FindRows(MemberTable, "USER_ID", userId).Select(m => DataStore.Get(m, "USER_GROUP_ID")).ToList();
        row["USER_GROUP_ID"] = string.Join(Separator, groupIds);
        row["USER_GROUP_NAME"] = string.Join("、", groupIds.Select(id => DataStore.Get(groups.FirstOrDefault(g => DataStore.Get(g, "USER_GROUP_ID") == id), "USER_GROUP_NAME")));
        row["ROLL_NAME"] = Users.RollName(store, DataStore.Get(user, "ROLLID"));
        row["LAST_LOGIN_DATE_DISP"] = DataStore.Get(user, "LAST_LOGIN_DATE");
        row["PASSWD"] = "";
        row["P_PASSWORD"] = "";
        row["INIT_PASSWORD"] = "";
        users.Add(row);
      }
      // 画面の名前は画面IDのラベル（画面のタイトル SetFormTitle と同じ）
      var functions = store.Rows(Users.RollPgTable).Select(r => DataStore.Get(r, "DISP_ID")).Distinct()
        .Select(id => new JObject { ["DISP_ID"] = id, ["DISP_NAME"] = store.FindRow(CommonApi.LabelTable, "LABEL_ID", id)?["LABEL"] ?? id });
      var rollPgs = store.Rows(Users.RollPgTable).Select(r => new JObject {
        ["ROLL_ID"] = DataStore.Get(r, "ROLLID"), ["DISP_ID"] = DataStore.Get(r, "DISP_ID"), ["ACCESS_KBN"] = DataStore.Get(r, "ACCESS_KBN"),
      });
      return new ApiResponse()
        .Set("GroupList", DataStore.ToTable(groups, "USER_GROUP_ID", "PARENT_ID", "SORT_KEY", "USER_GROUP_NAME"))
        .Set("UserList", DataStore.ToTable(users, UserListColumns))
        .Set("RollList", DataStore.ToTable(store.Rows(Users.RollTable), "ROLLID", "ROLL_NAME"))
        .Set("PrintControlList", PrintControlList())
        .Set("AccessList", DataStore.ToTable(AccessKinds.Select(a => new JObject { ["ACCESS_KBN"] = a[0], ["ACCESS_NAME"] = a[1] })))
        .Set("FunctionList", DataStore.ToTable(functions, "DISP_ID", "DISP_NAME"))
        .Set("RollPgList", DataStore.ToTable(rollPgs, "ROLL_ID", "DISP_ID", "ACCESS_KBN"));
    }

    /// <summary>印刷制御の一覧。コードはユーザーマスタ画面の読む KBN_CD とダイアログの読む KOMOKU_CD の両方に入れる。</summary>
    private JArray PrintControlList() =>
      DataStore.ToTable(store.FindRows(Users.KubunTable, "KBN_CD", Users.PrintControlKbn).Select(k => new JObject {
        ["KBN_CD"] = DataStore.Get(k, "KOMOKU_CD"), ["KOMOKU_CD"] = DataStore.Get(k, "KOMOKU_CD"), ["KOMOKU_NAME"] = DataStore.Get(k, "KOMOKU_NAME"),
      }), "KBN_CD", "KOMOKU_CD", "KOMOKU_NAME");

    private static IEnumerable<JObject> Rows(ApiRequest req, string key) =>
      req.Params[key] is JArray a ? a.OfType<JObject>() : Enumerable.Empty<JObject>();

    /// <summary>UPDATE: 削除できるユーザーか</summary>
    private ApiResponse CheckDeletable(ApiRequest req) {
      string userId = req.Param("USERID");
      if (Users.Find(store, userId) == null) return ApiResponse.Message(M0004Api.UserNotFound, userId);
      if (userId == req.Session.UserId) return ApiResponse.Message(SelfDelete);
      return ApiResponse.Message(M0004Api.Done, req.ProcName != "" ? req.ProcName : "削除の確認");
    }

    /// <summary>REGIST: SaveData=SAVE_USERGROUP。先にすべてを検査し、誤りがあれば何も変えない。</summary>
    private ApiResponse Save(ApiRequest req) {
      if (req.Param("SaveData") != "SAVE_USERGROUP") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("SaveData"));
      var addUsers = Rows(req, "AddUser").ToList();
      var delUsers = Rows(req, "DelUser").Select(r => DataStore.Get(r, "USERID")).ToList();
      var delRolls = Rows(req, "DelRoll").Select(r => DataStore.Get(r, "ROLLID")).ToList();

      // 検査
      var passwords = new Dictionary<string, string>();
      foreach (var u in addUsers) {
        string userId = DataStore.Get(u, "USERID");
        if (userId == "") return ApiResponse.Message(Required, "ユーザーID");
        if (DataStore.Get(u, "USERNAME") == "") return ApiResponse.Message(Required, "ユーザー名");
        if (!Regex.IsMatch(userId, "^[0-9A-Za-z_.@-]{1,20}$")) return ApiResponse.Message(Format, "ユーザーID", "半角英数字（20文字以内）", userId);
        if (addUsers.Count(o => DataStore.Get(o, "USERID") == userId) > 1) return ApiResponse.Message(Duplicate, "ユーザーID " + userId);
        string password = Users.DecryptSent(DataStore.Get(u, "PASSWD"));
        if (password != "" && password != DataStore.Get(u, "INIT_PASSWORD")) {
          string broken = PolicyRules.Broken(store, Users.Find(store, userId), password);
          if (broken != null) return ApiResponse.Message(M0004Api.PasswordRuleViolation, broken);
        }
        passwords[userId] = password;
        bool deleting = DataStore.Get(u, "DEL_FLG") == "1" || delUsers.Contains(userId);
        if (deleting && userId == req.Session.UserId) return ApiResponse.Message(SelfDelete);
      }
      if (delUsers.Contains(req.Session.UserId)) return ApiResponse.Message(SelfDelete);
      foreach (var rollId in delRolls) {
        bool used = store.Rows(Users.UserTable).Any(u => DataStore.Get(u, "ROLLID") == rollId && !delUsers.Contains(DataStore.Get(u, "USERID")))
          || addUsers.Any(u => DataStore.Get(u, "ROLLID") == rollId);
        if (used) return ApiResponse.Message(RollInUse, Users.RollName(store, rollId));
      }

      // 権限
      foreach (var r in Rows(req, "AddRoll").Concat(Rows(req, "ModRoll"))) {
        string rollId = DataStore.Get(r, "ROLLID");
        JObject roll = store.FindRow(Users.RollTable, "ROLLID", rollId);
        if (roll == null) store.AddRow(Users.RollTable, roll = new JObject { ["ROLLID"] = rollId });
        roll["ROLL_NAME"] = DataStore.Get(r, "ROLL_NAME");
      }
      foreach (var rollId in delRolls) {
        store.RemoveRows(Users.RollTable, r => DataStore.Get(r, "ROLLID") == rollId);
        store.RemoveRows(Users.RollPgTable, r => DataStore.Get(r, "ROLLID") == rollId);
      }
      foreach (var r in Rows(req, "DelRollPg")) {
        string rollId = DataStore.Get(r, "ROLL_ID");
        store.RemoveRows(Users.RollPgTable, p => DataStore.Get(p, "ROLLID") == rollId);
      }
      foreach (var r in Rows(req, "AddRollPg").Concat(Rows(req, "ModRollPg"))) {
        string rollId = DataStore.Get(r, "ROLL_ID"), dispId = DataStore.Get(r, "DISP_ID");
        JObject pg = store.Rows(Users.RollPgTable).FirstOrDefault(p => DataStore.Get(p, "ROLLID") == rollId && DataStore.Get(p, "DISP_ID") == dispId);
        if (pg == null) store.AddRow(Users.RollPgTable, pg = new JObject { ["ROLLID"] = rollId, ["DISP_ID"] = dispId });
        pg["ACCESS_KBN"] = DataStore.Get(r, "ACCESS_KBN");
      }

      // グループ（新しいグループは NEW_ で始まる仮ID: 採番して置き換える）
      var newIds = new Dictionary<string, string>();
      string RealId(string id) => newIds.TryGetValue(id, out var real) ? real : id;
      foreach (var g in Rows(req, "AddGroup").Where(g => DataStore.Get(g, "USER_GROUP_ID").StartsWith("NEW_"))) {
        int next = store.Rows(GroupTable).Select(r => DataStore.Get(r, "USER_GROUP_ID"))
          .Select(id => id.StartsWith("G") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
        string id = "G" + next.ToString("000", CultureInfo.InvariantCulture);
        newIds[DataStore.Get(g, "USER_GROUP_ID")] = id;
        store.AddRow(GroupTable, new JObject { ["USER_GROUP_ID"] = id });
      }
      foreach (var g in Rows(req, "AddGroup")) {
        JObject group = store.FindRow(GroupTable, "USER_GROUP_ID", RealId(DataStore.Get(g, "USER_GROUP_ID")));
        if (group == null) store.AddRow(GroupTable, group = new JObject { ["USER_GROUP_ID"] = DataStore.Get(g, "USER_GROUP_ID") });
        group["PARENT_ID"] = RealId(DataStore.Get(g, "PARENT_ID"));
        group["SORT_KEY"] = DataStore.Get(g, "SORT_KEY");
        group["USER_GROUP_NAME"] = DataStore.Get(g, "USER_GROUP_NAME");
      }
      foreach (var g in Rows(req, "DelGroup")) {
        string id = DataStore.Get(g, "USER_GROUP_ID");
        store.RemoveRows(GroupTable, r => DataStore.Get(r, "USER_GROUP_ID") == id);
        store.RemoveRows(MemberTable, r => DataStore.Get(r, "USER_GROUP_ID") == id);
      }

      // ユーザー
      DateTime today = DateTime.Now;
      foreach (var u in addUsers) {
        string userId = DataStore.Get(u, "USERID");
        JObject user = Users.Find(store, userId);
        bool isNew = user == null;
        if (isNew) {
          user = new JObject {
            ["USERID"] = userId, ["USERNAME_KANA"] = "", ["SSO_LINKAGE_FLG"] = "0", ["NIDANKAI"] = "0", ["ACCOUNT_LOCK"] = "0",
            ["PASSWD_UPDATEWAIT"] = "0", ["PASSWD_VALIDTERM"] = "", ["LOGIN_ATTEMPT_NUM"] = "0", ["EXCEPTION_USER_FLG"] = "0", ["LAST_LOGIN_DATE"] = "",
          };
          store.AddRow(Users.UserTable, user);
        }
        foreach (var c in SavedUserColumns) {
          if (u.ContainsKey(c)) user[c] = DataStore.Get(u, c);
        }
        string password = passwords[userId];
        string initPassword = DataStore.Get(u, "INIT_PASSWORD");
        // 入力が無い新規ユーザー、またはリセット（初期パスワードが送られたとき）は初期パスワードをメールで知らせ、次のログインで変えさせる
        bool reset = (isNew && password == "") || (password != "" && password == initPassword);
        if (reset) {
          password = initPassword;
          user["PASSWD_UPDATEWAIT"] = "1";
          user["ACCOUNT_LOCK"] = "0";
          File.AppendAllText(Path.Combine(store.DataFolder, "outbox.txt"),
            today.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + " " + userId + " 初期パスワード " + password + "\n",
            new UTF8Encoding(false));
        }
        if (password != "") {
          Users.SetPassword(user, password);
          user["PASSWD_VALIDTERM"] = PolicyRules.ValidTerm(store, "PASS_YUKO_KIGEN", today);
          user["LOGIN_ATTEMPT_NUM"] = "0";
        }
        if (DataStore.Get(user, "DEL_FLG") == "1") {
          store.RemoveRows(Users.LoginTicketTable, r => DataStore.Get(r, "USERID") == userId);
        }
      }
      foreach (var userId in delUsers) {
        JObject user = Users.Find(store, userId);
        if (user == null) continue;
        user["DEL_FLG"] = "1";
        store.RemoveRows(Users.LoginTicketTable, r => DataStore.Get(r, "USERID") == userId);
      }

      // 所属
      foreach (var m in Rows(req, "DelMember")) {
        string groupId = RealId(DataStore.Get(m, "USER_GROUP_ID")), userId = DataStore.Get(m, "USER_ID");
        store.RemoveRows(MemberTable, r => DataStore.Get(r, "USER_GROUP_ID") == groupId && DataStore.Get(r, "USER_ID") == userId);
      }
      foreach (var m in Rows(req, "AddMember")) {
        string groupId = RealId(DataStore.Get(m, "USER_GROUP_ID")), userId = DataStore.Get(m, "USER_ID");
        if (!store.Rows(MemberTable).Any(r => DataStore.Get(r, "USER_GROUP_ID") == groupId && DataStore.Get(r, "USER_ID") == userId)) {
          store.AddRow(MemberTable, new JObject { ["USER_GROUP_ID"] = groupId, ["USER_ID"] = userId });
        }
      }

      store.Save();
      return ApiResponse.Message(M0004Api.Done, req.ProcName != "" ? req.ProcName : "登録")
        .Set("UserPrint", DataStore.Get(Users.Find(store, req.Session.UserId), "PRINTCD"));
    }

    #endregion

    #region HDL_CMN_TAICOLIST

    /// <summary>PROC_SEL: ProcType=LOAD_POLICY</summary>
    private ApiResponse LoadPolicy(ApiRequest req) {
      if (req.Param("ProcType") != "LOAD_POLICY") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("ProcType"));
      var policy = store.Rows(Users.PolicyTable).Take(1);
      return new ApiResponse()
        .Set("PolicyInfo", DataStore.ToTable(policy, PolicyColumns))
        .Set("PassYukoKigenList", Choices("PASS_YUKO_KIGEN"))
        .Set("NewPassYukoKigenList", Choices("NEW_PASS_YUKO_KIGEN"))
        .Set("LoginMissKaisuList", Choices("LOGIN_MISS_KAISU"));
    }

    private JArray Choices(string kbn) =>
      DataStore.ToTable(store.FindRows(PolicyChoiceTable, "KBN", kbn), "DATA_ID", "EXPAND_FIELD1");

    /// <summary>PROC_EDIT: ProcType=SAVE_POLICY。選択肢に無い値・数でない日数は受け付けない。</summary>
    private ApiResponse SavePolicy(ApiRequest req) {
      if (req.Param("ProcType") != "SAVE_POLICY") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("ProcType"));
      foreach (var kbn in new[] { "PASS_YUKO_KIGEN", "NEW_PASS_YUKO_KIGEN", "LOGIN_MISS_KAISU" }) {
        if (!store.FindRows(PolicyChoiceTable, "KBN", kbn).Any(c => DataStore.Get(c, "DATA_ID") == req.Param(kbn))) {
          return ApiResponse.Message(Format, kbn, "選択肢の値", req.Param(kbn));
        }
      }
      foreach (var c in new[] { "NOTIFY_MESSAGE_DISP", "NOTIFY_MAIL_SEND", "NOTIFY_MAIL_INTERVAL" }) {
        if (!int.TryParse(req.Param(c), NumberStyles.None, CultureInfo.InvariantCulture, out int days) || days < 1) {
          return ApiResponse.Message(Format, c, "1以上の整数", req.Param(c));
        }
      }
      JObject policy = store.Rows(Users.PolicyTable).FirstOrDefault();
      if (policy == null) store.AddRow(Users.PolicyTable, policy = new JObject());
      foreach (var c in PolicyColumns) policy[c] = req.Param(c);
      store.Save();
      return ApiResponse.Message(M0004Api.Done, req.ProcName != "" ? req.ProcName : "ポリシーの更新");
    }

    #endregion
  }

  /// <summary>パスワードポリシーの適用（規則・有効期限）</summary>
  public static class PolicyRules {
    /// <summary>
    /// パスワードの規則（PASS_MIN_LENGTH〜PASS_MAX_LENGTH 文字、英大文字・英小文字・数字を各1文字以上、
    /// 今のパスワードと違うこと）。守られていれば null、破っていればその規則の文。user が null なら新しいユーザー。
    /// 規則例外ユーザー（EXCEPTION_USER_FLG）は長さと文字種を問わない。
    /// </summary>
    public static string Broken(DataStore store, JObject user, string password) {
      var broken = new List<string>();
      if (DataStore.Get(user, "EXCEPTION_USER_FLG") != "1") {
        int min = Users.PolicyInt(store, "PASS_MIN_LENGTH");
        int max = Users.PolicyInt(store, "PASS_MAX_LENGTH");
        if ((min > 0 && password.Length < min) || (max > 0 && password.Length > max)) {
          broken.Add(min > 0 && max > 0 ? $"{min}文字以上{max}文字以内" : min > 0 ? $"{min}文字以上" : $"{max}文字以内");
        }
        if (!Regex.IsMatch(password, "[A-Z]") || !Regex.IsMatch(password, "[a-z]") || !Regex.IsMatch(password, "[0-9]")) {
          broken.Add("英大文字・英小文字・数字を各1文字以上");
        }
      }
      if (user != null && Users.CheckPassword(user, password)) {
        broken.Add("現在のパスワードと異なるもの");
      }
      return broken.Count == 0 ? null : string.Join("、", broken);
    }

    /// <summary>パスワードの有効期限（ポリシーの column 日後。0 なら無期限 = ""）</summary>
    public static string ValidTerm(DataStore store, string column, DateTime today) {
      int days = Users.PolicyInt(store, column);
      return days > 0 ? today.Date.AddDays(days).ToString(Users.DateFormat, CultureInfo.InvariantCulture) : "";
    }
  }
}
