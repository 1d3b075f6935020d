// 図面管理サーバー（WebAPI）の代替: which class answers which API (WebAPIDefine member name).
using System;
using System.Collections.Generic;

namespace DmsWebApi {
  public delegate ApiResponse ApiHandler(ApiRequest req);

  /// <summary>APIの系統ごとのクラス（Apis/ の下）。Register で自分の API を登録する。</summary>
  public interface IApiFamily {
    void Register(ApiRouter router);
  }

  /// <summary>API名 → 処理。未登録の API・ProcId は E0999（未対応の処理です: {0}）。</summary>
  public sealed class ApiRouter {
    /// <summary>未対応の処理</summary>
    public const string NotSupported = "E0999";
    /// <summary>セッション無効</summary>
    public const string InvalidSession = "C0005";

    private readonly Dictionary<string, (ApiHandler Handler, bool NeedsTicket)> apis =
      new Dictionary<string, (ApiHandler, bool)>(StringComparer.Ordinal);
    private readonly SessionRegistry sessions;

    public ApiRouter(SessionRegistry sessions) {
      this.sessions = sessions;
    }

    public void Add(string api, ApiHandler handler, bool needsTicket = true) => apis[api] = (handler, needsTicket);

    public ApiResponse Dispatch(ApiRequest req) {
      if (!apis.TryGetValue(req.Api, out var entry)) {
        return ApiResponse.Message(NotSupported, req.Api);
      }
      if (entry.NeedsTicket) {
        req.Session = sessions.Find(req.Ticket);
        if (req.Session == null) return ApiResponse.Message(InvalidSession);
      }
      return entry.Handler(req);
    }

    /// <summary>ProcId で処理を選ぶ API 用: ProcId ごとの処理表から呼ぶ（無ければ E0999）</summary>
    public static ApiResponse ByProcId(ApiRequest req, IReadOnlyDictionary<string, ApiHandler> procs) {
      if (procs.TryGetValue(req.ProcId ?? "", out var handler)) return handler(req);
      return ApiResponse.Message(NotSupported, req.Api + " " + req.ProcId);
    }
  }
}
