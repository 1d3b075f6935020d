// 図面管理サーバー（WebAPI）の代替: the session tickets handed out at login (kept in memory).
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace DmsWebApi {
  /// <summary>ログインで発行したセッション</summary>
  public sealed class Session {
    public string Ticket { get; set; }
    public string UserId { get; set; }
    public DateTime LoginTime { get; set; }
  }

  /// <summary>セッションの発行と確認（サーバーを再起動すると無効になる）</summary>
  public sealed class SessionRegistry {
    private readonly ConcurrentDictionary<string, Session> sessions = new ConcurrentDictionary<string, Session>();

    public Session Open(string userId) {
      var session = new Session { Ticket = NewToken(16), UserId = userId, LoginTime = DateTime.Now };
      sessions[session.Ticket] = session;
      return session;
    }

    /// <summary>チケットのセッション（無効なら null）</summary>
    public Session Find(string ticket) {
      if (string.IsNullOrEmpty(ticket)) return null;
      return sessions.TryGetValue(ticket, out var s) ? s : null;
    }

    /// <summary>乱数のトークン（16進）</summary>
    public static string NewToken(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
  }
}
