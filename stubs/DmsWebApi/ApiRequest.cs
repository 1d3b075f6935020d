// 図面管理サーバー（WebAPI）の代替: one request as the client's DmsWebRequest posts it.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace DmsWebApi {
  /// <summary>
  /// クライアントから受け取った1件の要求（POST /{context}/api/{API名}）
  /// 本文: {"PgId","ProcId","ProcName","Language","UserId","Ticket","Params":{...}}
  /// </summary>
  public sealed class ApiRequest {
    public string Api { get; set; } = "";
    public string PgId { get; set; } = "";
    public string ProcId { get; set; } = "";
    public string ProcName { get; set; } = "";
    public string Language { get; set; } = "";
    public string UserId { get; set; } = "";
    public string Ticket { get; set; } = "";
    public JObject Params { get; set; } = new JObject();

    /// <summary>アップロードされたファイル（multipart の file0, file1 ... の順）</summary>
    public List<UploadedFile> Files { get; set; } = new List<UploadedFile>();

    /// <summary>チケットで確認したセッション（API_COMMON_03・ログインでは null）</summary>
    public Session Session { get; set; }

    public static ApiRequest FromJson(string api, JObject body) {
      var req = new ApiRequest { Api = api };
      if (body == null) return req;
      req.PgId = Text(body["PgId"]);
      req.ProcId = Text(body["ProcId"]);
      req.ProcName = Text(body["ProcName"]);
      req.Language = Text(body["Language"]);
      req.UserId = Text(body["UserId"]);
      req.Ticket = Text(body["Ticket"]);
      if (body["Params"] is JObject p) req.Params = p;
      return req;
    }

    /// <summary>パラメータの文字列値（無い・null は ""）</summary>
    public string Param(string key) => Text(Params[key]);

    /// <summary>パラメータが送られたか（null 値でも送られていれば true）</summary>
    public bool HasParam(string key) => Params.ContainsKey(key);

    /// <summary>JSON の値を文字列にする（null・欠落は ""）</summary>
    public static string Text(JToken token) {
      if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined) return "";
      if (token.Type == JTokenType.String) return (string)token;
      if (token.Type == JTokenType.Object || token.Type == JTokenType.Array) return token.ToString(Newtonsoft.Json.Formatting.None);
      return token.ToString();
    }
  }

  /// <summary>アップロードされた1ファイル（パート名・ファイル名・内容）</summary>
  public sealed class UploadedFile {
    public UploadedFile(string name, string fileName, byte[] data) {
      Name = name;
      FileName = fileName;
      Data = data;
    }
    public string Name { get; }
    public string FileName { get; }
    public byte[] Data { get; }
  }
}
