// 図面管理サーバー（WebAPI）の代替: typed helpers for the user, role and password-policy tables.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DmsWebApi {
  /// <summary>
  /// ユーザー（TBM_USER）、権限（TBM_ROLL, TBM_ROLL_PG）、パスワードポリシー（TBM_PASSWORD_POLICY）、
  /// ログインチケット（TBT_LOGIN_TICKET）の読み書き。
  /// パスワードは PASSWD_SALT（ユーザーごとの乱数）と PASSWD_HASH（SHA-256(salt + パスワード)）で持つ。
  /// </summary>
  public static class Users {
    public const string UserTable = "TBM_USER";
    public const string RollTable = "TBM_ROLL";
    public const string RollPgTable = "TBM_ROLL_PG";
    public const string KubunTable = "TBM_KUBUN";
    public const string PolicyTable = "TBM_PASSWORD_POLICY";
    public const string LoginTicketTable = "TBT_LOGIN_TICKET";

    /// <summary>
    /// クライアントが暗号化して送るパスワード（StringUtility.Encryption: AES-256-CBC、鍵 SHA-256("SYNCHRO-P")、
    /// 先頭 16 バイトが IV、Base64）を元に戻す。空文字は空のまま。
    /// </summary>
    public static string DecryptSent(string text) {
      if (text == "") return "";
      byte[] data = Convert.FromBase64String(text);
      using var aes = Aes.Create();
      aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("SYNCHRO-P"));
      return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
    }

    /// <summary>印刷制御の区分（TBM_KUBUN.KBN_CD）</summary>
    public const string PrintControlKbn = "PRINT_CONTROL";

    public const string DateFormat = "yyyy/MM/dd";
    public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

    /// <summary>初回起動: seed の平文パスワード（PASSWD）をハッシュにして平文を消す</summary>
    public static void HashSeedPasswords(DataStore store) {
      foreach (var user in store.Rows(UserTable)) {
        string plain = DataStore.Get(user, "PASSWD");
        user.Remove("PASSWD");
        if (plain != "") SetPassword(user, plain);
      }
    }

    public static JObject Find(DataStore store, string userId) =>
      string.IsNullOrEmpty(userId) ? null : store.FindRow(UserTable, "USERID", userId);

    /// <summary>パスワードを設定する（新しいソルトでハッシュ）</summary>
    public static void SetPassword(JObject user, string password) {
      byte[] salt = RandomNumberGenerator.GetBytes(16);
      user["PASSWD_SALT"] = Convert.ToHexString(salt).ToLowerInvariant();
      user["PASSWD_HASH"] = Hash(salt, password);
    }

    /// <summary>パスワードが一致するか</summary>
    public static bool CheckPassword(JObject user, string password) {
      string saltHex = DataStore.Get(user, "PASSWD_SALT");
      string hash = DataStore.Get(user, "PASSWD_HASH");
      if (saltHex == "" || hash == "") return false;
      byte[] expected = Convert.FromHexString(hash);
      byte[] actual = Convert.FromHexString(Hash(Convert.FromHexString(saltHex), password ?? ""));
      return CryptographicOperations.FixedTimeEquals(expected, actual);
    }

    private static string Hash(byte[] salt, string password) {
      byte[] text = Encoding.UTF8.GetBytes(password);
      byte[] data = new byte[salt.Length + text.Length];
      Buffer.BlockCopy(salt, 0, data, 0, salt.Length);
      Buffer.BlockCopy(text, 0, data, salt.Length, text.Length);
      return Convert.ToHexString(SHA256.HashData(data)).ToLowerInvariant();
    }

    /// <summary>パスワードポリシー（1行）。無ければ空の行。</summary>
    public static JObject Policy(DataStore store) => store.Rows(PolicyTable).FirstOrDefault() ?? new JObject();

    /// <summary>ポリシーの数値列（空・数値でなければ 0）</summary>
    public static int PolicyInt(DataStore store, string column) =>
      int.TryParse(DataStore.Get(Policy(store), column), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

    /// <summary>パスワードの有効期限切れか（PASSWD_VALIDTERM が今日より前）</summary>
    public static bool IsPasswordExpired(JObject user, DateTime today) {
      string term = DataStore.Get(user, "PASSWD_VALIDTERM");
      return term != "" && DateTime.TryParseExact(term, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
        && d.Date < today.Date;
    }

    /// <summary>ユーザーの権限の画面別アクセスレベル（FormId名 → レベル）</summary>
    public static JObject AccessLevels(DataStore store, string rollId) {
      var levels = new JObject();
      foreach (var row in store.FindRows(RollPgTable, "ROLLID", rollId)) {
        int.TryParse(DataStore.Get(row, "ACCESS_KBN"), out int level);
        levels[DataStore.Get(row, "DISP_ID")] = level;
      }
      return levels;
    }

    public static string RollName(DataStore store, string rollId) =>
      DataStore.Get(store.FindRow(RollTable, "ROLLID", rollId), "ROLL_NAME");
  }
}
