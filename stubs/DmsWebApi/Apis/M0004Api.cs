// 図面管理サーバー（WebAPI）の代替: user's own data and password, M0004_API (M0004P_Dialog).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// ユーザー情報 API（M0004_API）。
  /// PROCESS1 / ProcDiv=LOAD_USER: ユーザー・権限一覧・印刷制御一覧。
  /// PROCESS34: パスワードの規則チェック（違反 = EP0025、引数は規則の文。まだ無いユーザーは新規として）。
  /// PROCESS3 / ProcDiv=SAVE_USER: ユーザー情報の保存（PASSWD があれば新しいパスワード）。
  /// </summary>
  public sealed class M0004Api : IApiFamily {
    /// <summary>パスワードが規則に合っていません: {0}</summary>
    public const string PasswordRuleViolation = "EP0025";
    /// <summary>ユーザーが見つかりません: {0}</summary>
    public const string UserNotFound = "EP0028";
    /// <summary>{0}が完了しました。（引数は要求の ProcName）</summary>
    public const string Done = "I0001";

    /// <summary>User 表で返す列（パスワードは返さない。PASSWD 列は常に空）</summary>
    public static readonly string[] UserColumns = {
      "USERID", "USERNAME", "USERNAME_KANA", "MAIL_ADD", "ADMIN_FLG", "PRINTCD", "ROLLID", "ROLL_NAME",
      "SSO_LINKAGE_FLG", "DEL_FLG", "NIDANKAI", "ACCOUNT_LOCK", "PASSWD_UPDATEWAIT", "PASSWD_VALIDTERM",
      "LOGIN_ATTEMPT_NUM", "PASSWD"
    };

    /// <summary>SAVE_USER で送られれば保存する列</summary>
    private static readonly string[] SavedColumns = {
      "USERNAME", "USERNAME_KANA", "MAIL_ADD", "ADMIN_FLG", "PRINTCD", "ROLLID", "SSO_LINKAGE_FLG", "DEL_FLG",
      "NIDANKAI", "ACCOUNT_LOCK", "PASSWD_UPDATEWAIT", "LOGIN_ATTEMPT_NUM"
    };

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public M0004Api(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["PROCESS1"] = Load,
        ["PROCESS34"] = CheckPassword,
        ["PROCESS3"] = Save,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("M0004_API", req => ApiRouter.ByProcId(req, procs));
    }

    /// <summary>PROCESS1: ProcDiv=LOAD_USER（UserId のユーザー。無ければログインユーザー）</summary>
    private ApiResponse Load(ApiRequest req) {
      if (req.Param("ProcDiv") != "LOAD_USER") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("ProcDiv"));
      string userId = req.Param("UserId") != "" ? req.Param("UserId") : req.Session.UserId;
      JObject user = Users.Find(store, userId);
      var userRows = new List<JObject>();
      if (user != null) {
        var row = new JObject();
        foreach (var c in UserColumns) row[c] = DataStore.Get(user, c);
        row["ROLL_NAME"] = Users.RollName(store, DataStore.Get(user, "ROLLID"));
        row["PASSWD"] = "";
        userRows.Add(row);
      }
      return new ApiResponse()
        .Set("User", DataStore.ToTable(userRows, UserColumns))
        .Set("Roll", DataStore.ToTable(store.Rows(Users.RollTable), "ROLL_NAME", "ROLLID"))
        .Set("PrintControlList", DataStore.ToTable(
          store.FindRows(Users.KubunTable, "KBN_CD", Users.PrintControlKbn), "KOMOKU_NAME", "KOMOKU_CD"));
    }

    /// <summary>PROCESS34: パスワードの規則チェック。Params USER_ID, PASSWORD。</summary>
    private ApiResponse CheckPassword(ApiRequest req) {
      // 管理者がユーザーマスタで追加する新しいユーザー（まだ無い）は、今のパスワードとの比較なしで検査する
      JObject user = Users.Find(store, req.Param("USER_ID"));
      string broken = PolicyRules.Broken(store, user, Users.DecryptSent(req.Param("PASSWORD")));
      return broken == null ? new ApiResponse() : ApiResponse.Message(PasswordRuleViolation, broken);
    }

    /// <summary>PROCESS3: ProcDiv=SAVE_USER。ユーザーの列を保存し、PASSWD が空でなければ新しいパスワードにする。</summary>
    private ApiResponse Save(ApiRequest req) {
      if (req.Param("ProcDiv") != "SAVE_USER") return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.ProcId + " " + req.Param("ProcDiv"));
      string userId = req.Param("USERID");
      JObject user = Users.Find(store, userId);
      if (user == null) return ApiResponse.Message(UserNotFound, userId);

      string password = Users.DecryptSent(req.Param("PASSWD"));
      if (password != "") {
        string broken = PolicyRules.Broken(store, user, password);
        if (broken != null) return ApiResponse.Message(PasswordRuleViolation, broken);
      }

      foreach (var c in SavedColumns) {
        if (req.HasParam(c)) user[c] = req.Param(c);
      }
      if (password != "") {
        Users.SetPassword(user, password);
        user["PASSWD_VALIDTERM"] = PolicyRules.ValidTerm(store, "NEW_PASS_YUKO_KIGEN", DateTime.Now);
        user["LOGIN_ATTEMPT_NUM"] = "0";
        // 管理者がリセットを指示したとき以外は、変更が済んだのでリセット状態を解く
        if (req.Param("PASSWD_UPDATEWAIT") != "1") user["PASSWD_UPDATEWAIT"] = "0";
      }
      if (req.Param("DEL_FLG") == "1") {
        store.RemoveRows(Users.LoginTicketTable, r => DataStore.Get(r, "USERID") == userId);
      }
      store.Save();
      return ApiResponse.Message(Done, req.ProcName != "" ? req.ProcName : "ユーザー情報の登録");
    }
  }
}
