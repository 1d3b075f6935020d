// 図面管理サーバー（WebAPI）の代替: login, API_CUSTOM_01 (password, stored login ticket, second factor).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// ログインチェック API（CustomWebAPI.Login = API_CUSTOM_01）。
  /// Params UserId + Password: パスワード認証。UserId + LoginTicket (+ Date): ログインチケット認証。
  /// UserId + RandomKey2FA + HakkoDate2FA + AuthKey: 二段階認証の認証キー確認。
  /// </summary>
  public sealed class LoginApi : IApiFamily {
    /// <summary>ユーザーIDまたはパスワードが違います。</summary>
    public const string WrongUserOrPassword = "EP0002";
    /// <summary>認証キーが正しくありません。</summary>
    public const string WrongAuthKey = "EP0003";
    /// <summary>アカウントがロックされています。</summary>
    public const string AccountLocked = "EP0027";
    /// <summary>二段階認証: 認証キーをメールで送信しました。</summary>
    public const string SecondFactor = "IP0001";

    /// <summary>認証キーの有効時間</summary>
    public static readonly TimeSpan AuthKeyLifetime = TimeSpan.FromMinutes(10);
    /// <summary>ログインチケットの有効日数</summary>
    public const int LoginTicketDays = 30;

    private readonly DataStore store;
    private readonly SessionRegistry sessions;
    /// <summary>発行中の二段階認証（RandomKey2FA → 内容）。メモリ上だけに持つ。</summary>
    private readonly Dictionary<string, Challenge> challenges = new Dictionary<string, Challenge>();

    private sealed class Challenge {
      public string UserId;
      public string Key;
      public DateTime Issued;
      public string IssuedText;
    }

    public LoginApi(DataStore store, SessionRegistry sessions) {
      this.store = store;
      this.sessions = sessions;
    }

    public void Register(ApiRouter router) {
      router.Add("API_CUSTOM_01", Login, needsTicket: false);
    }

    private ApiResponse Login(ApiRequest req) {
      if (req.HasParam("AuthKey") || req.Param("RandomKey2FA") != "") return CheckAuthKey(req);
      if (req.Param("LoginTicket") != "") return LoginByTicket(req);
      return LoginByPassword(req);
    }

    /// <summary>ID・パスワードでのログイン</summary>
    private ApiResponse LoginByPassword(ApiRequest req) {
      JObject user = ActiveUser(req.Param("UserId"));
      if (user == null) return ApiResponse.Message(WrongUserOrPassword);
      if (DataStore.Get(user, "ACCOUNT_LOCK") == "1") return ApiResponse.Message(AccountLocked);

      if (!Users.CheckPassword(user, req.Param("Password"))) {
        // ログイン試行回数を数え、ポリシーの回数に達したらロックする
        int.TryParse(DataStore.Get(user, "LOGIN_ATTEMPT_NUM"), out int attempts);
        attempts++;
        user["LOGIN_ATTEMPT_NUM"] = attempts.ToString(CultureInfo.InvariantCulture);
        int limit = Users.PolicyInt(store, "LOGIN_MISS_KAISU");
        bool locked = limit > 0 && attempts >= limit;
        if (locked) user["ACCOUNT_LOCK"] = "1";
        store.Save();
        return ApiResponse.Message(locked ? AccountLocked : WrongUserOrPassword);
      }

      if (DataStore.Get(user, "NIDANKAI") == "1") {
        return IssueChallenge(user);
      }
      return Success(user, IssueLoginTicket(user));
    }

    /// <summary>二段階認証: 認証キーを作って outbox.txt へ（メール送信の代わり）</summary>
    private ApiResponse IssueChallenge(JObject user) {
      DateTime now = DateTime.Now;
      var challenge = new Challenge {
        UserId = DataStore.Get(user, "USERID"),
        Key = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6", CultureInfo.InvariantCulture),
        Issued = now,
        IssuedText = now.ToString(Users.DateTimeFormat, CultureInfo.InvariantCulture)
      };
      string id = SessionRegistry.NewToken(16);
      challenges[id] = challenge;

      // 試行回数は正しいパスワードで戻す
      if (DataStore.Get(user, "LOGIN_ATTEMPT_NUM") != "0") {
        user["LOGIN_ATTEMPT_NUM"] = "0";
        store.Save();
      }
      File.AppendAllText(Path.Combine(store.DataFolder, "outbox.txt"),
        now.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + " " + challenge.UserId + " " + challenge.Key + "\n",
        new UTF8Encoding(false));

      return ApiResponse.Message(SecondFactor)
        .Set("RandomKey2FA", id)
        .Set("HakkoDate2FA", challenge.IssuedText);
    }

    /// <summary>二段階認証の認証キー確認（10分以内、発行した試行の正しいキー）</summary>
    private ApiResponse CheckAuthKey(ApiRequest req) {
      string id = req.Param("RandomKey2FA");
      if (!challenges.TryGetValue(id, out var challenge) || challenge.UserId != req.Param("UserId")
          || challenge.IssuedText != req.Param("HakkoDate2FA")) {
        return ApiResponse.Message(WrongAuthKey);
      }
      if (DateTime.Now - challenge.Issued > AuthKeyLifetime) {
        challenges.Remove(id);
        return ApiResponse.Message(WrongAuthKey);
      }
      if (challenge.Key != req.Param("AuthKey").Trim()) {
        return ApiResponse.Message(WrongAuthKey);
      }
      challenges.Remove(id);

      JObject user = ActiveUser(challenge.UserId);
      if (user == null) return ApiResponse.Message(WrongUserOrPassword);
      if (DataStore.Get(user, "ACCOUNT_LOCK") == "1") return ApiResponse.Message(AccountLocked);
      return Success(user, IssueLoginTicket(user));
    }

    /// <summary>以前のログインで発行したログインチケットでのログイン</summary>
    private ApiResponse LoginByTicket(ApiRequest req) {
      string userId = req.Param("UserId");
      JObject user = ActiveUser(userId);
      if (user == null) return ApiResponse.Message(WrongUserOrPassword);
      if (DataStore.Get(user, "ACCOUNT_LOCK") == "1") return ApiResponse.Message(AccountLocked);

      string loginTicket = req.Param("LoginTicket");
      JObject row = null;
      foreach (var r in store.FindRows(Users.LoginTicketTable, "LOGIN_TICKET", loginTicket)) {
        if (DataStore.Get(r, "USERID") == userId) row = r;
      }
      if (row == null || IsExpired(row, DateTime.Now)) return ApiResponse.Message(WrongUserOrPassword);
      return Success(user, loginTicket);
    }

    /// <summary>削除されていないユーザー（無ければ null）</summary>
    private JObject ActiveUser(string userId) {
      JObject user = Users.Find(store, userId);
      return user == null || DataStore.Get(user, "DEL_FLG") == "1" ? null : user;
    }

    /// <summary>長期のログインチケットを発行して保存する（期限切れは消す）</summary>
    private string IssueLoginTicket(JObject user) {
      DateTime now = DateTime.Now;
      store.RemoveRows(Users.LoginTicketTable, r => IsExpired(r, now));
      string ticket = SessionRegistry.NewToken(32);
      store.AddRow(Users.LoginTicketTable, new JObject {
        ["USERID"] = DataStore.Get(user, "USERID"),
        ["LOGIN_TICKET"] = ticket,
        ["ISSUE_DATE"] = now.ToString(Users.DateTimeFormat, CultureInfo.InvariantCulture)
      });
      return ticket;
    }

    private static bool IsExpired(JObject ticketRow, DateTime now) =>
      !DateTime.TryParseExact(DataStore.Get(ticketRow, "ISSUE_DATE"), Users.DateTimeFormat, CultureInfo.InvariantCulture,
        DateTimeStyles.None, out var issued) || now - issued > TimeSpan.FromDays(LoginTicketDays);

    /// <summary>ログイン成功: セッションを開き、ユーザー情報と権限を返す</summary>
    private ApiResponse Success(JObject user, string loginTicket) {
      DateTime now = DateTime.Now;
      string userId = DataStore.Get(user, "USERID");
      user["LOGIN_ATTEMPT_NUM"] = "0";
      user["LAST_LOGIN_DATE"] = now.ToString(Users.DateTimeFormat, CultureInfo.InvariantCulture);
      store.Save();

      // 管理者がリセットした（PASSWD_UPDATEWAIT）か有効期限切れなら、このログインで変更が必要
      bool mustChange = DataStore.Get(user, "PASSWD_UPDATEWAIT") == "1" || Users.IsPasswordExpired(user, now);
      Session session = sessions.Open(userId);
      return new ApiResponse()
        .Set("Ticket", session.Ticket)
        .Set("UserId", userId)
        .Set("UserName", DataStore.Get(user, "USERNAME"))
        .Set("AdminFlg", DataStore.Get(user, "ADMIN_FLG") == "1" ? "1" : "0")
        .Set("AccessLevels", Users.AccessLevels(store, DataStore.Get(user, "ROLLID")))
        .Set("ExceptionUserFlg", DataStore.Get(user, "EXCEPTION_USER_FLG") == "1" ? "1" : "0")
        .Set("ResetPasswordFlg", mustChange ? "1" : "0")
        .Set("LoginTicket", loginTicket);
    }
  }
}
