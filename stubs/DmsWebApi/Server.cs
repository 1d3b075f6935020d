// 図面管理サーバー（WebAPI）の代替: HTTP on 127.0.0.1, POST /{context}/api/{API名} with a JSON body, JSON answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DmsWebApi {
  /// <summary>HTTP の受付。要求は1件ずつ順に処理する（データは1つのストア）。</summary>
  public sealed class Server {
    private readonly HttpListener listener = new HttpListener();
    private readonly ApiRouter router;
    private readonly string apiPath;
    private readonly object gate = new object();

    public Server(int port, string context, ApiRouter router) {
      this.router = router;
      apiPath = "/" + context + "/api/";
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/" + context + "/");
    }

    public void Start() => listener.Start();

    public void Stop() {
      listener.Stop();
      listener.Close();
    }

    /// <summary>止められるまで要求を受け付ける</summary>
    public async Task RunAsync() {
      while (listener.IsListening) {
        HttpListenerContext ctx;
        try {
          ctx = await listener.GetContextAsync();
        } catch (Exception) when (!listener.IsListening) {
          break;
        } catch (HttpListenerException) {
          break;
        } catch (ObjectDisposedException) {
          break;
        }
        _ = Task.Run(() => Handle(ctx));
      }
    }

    private void Handle(HttpListenerContext ctx) {
      try {
        string path = ctx.Request.Url.AbsolutePath;
        if (ctx.Request.HttpMethod != "POST" || !path.StartsWith(apiPath, StringComparison.Ordinal)) {
          WriteText(ctx.Response, 404, "not found: " + ctx.Request.HttpMethod + " " + path);
          return;
        }
        string api = Uri.UnescapeDataString(path.Substring(apiPath.Length).Trim('/'));
        byte[] raw;
        using (var buffer = new MemoryStream()) {
          ctx.Request.InputStream.CopyTo(buffer);
          raw = buffer.ToArray();
        }
        JObject json;
        var files = new List<UploadedFile>();
        try {
          // ファイルのアップロード（multipart/form-data）: パート json が要求、file0, file1 ... がファイル
          string contentType = ctx.Request.ContentType ?? "";
          string body;
          if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
            var parts = Multipart.Parse(raw, contentType);
            var jsonPart = parts.Find(p => p.Name == "json");
            body = jsonPart == null ? "" : Encoding.UTF8.GetString(jsonPart.Data);
            files.AddRange(parts.FindAll(p => p.FileName != null).ConvertAll(p => new UploadedFile(p.Name, p.FileName, p.Data)));
          } else {
            body = Encoding.UTF8.GetString(raw);
          }
          json = string.IsNullOrWhiteSpace(body) ? new JObject() : ParseJson(body);
        } catch (JsonException ex) {
          WriteText(ctx.Response, 400, "bad JSON: " + ex.Message);
          return;
        }
        var req = ApiRequest.FromJson(api, json);
        req.Files = files;
        ApiResponse res;
        lock (gate) {
          res = router.Dispatch(req);
        }
        Console.WriteLine("{0:HH:mm:ss} {1} {2} {3} -> {4}", DateTime.Now, api, req.ProcId, req.UserId,
          res.MessageId == "" ? "OK" : res.MessageId);
        if (res.FileBody != null) {
          WriteFile(ctx.Response, res.FileName, res.FileBody);
        } else {
          WriteJson(ctx.Response, res.ToJson());
        }
      } catch (Exception ex) {
        Console.Error.WriteLine(ex);
        try { WriteText(ctx.Response, 500, ex.Message); } catch (Exception) { }
      }
    }

    /// <summary>JSON を読む（日付らしい文字列も文字列のまま）</summary>
    private static JObject ParseJson(string text) {
      using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None }) {
        return JObject.Load(reader);
      }
    }

    private static void WriteJson(HttpListenerResponse response, JObject json) {
      byte[] bytes = new UTF8Encoding(false).GetBytes(json.ToString(Formatting.None));
      response.StatusCode = 200;
      response.ContentType = "application/json; charset=utf-8";
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write(bytes, 0, bytes.Length);
      response.Close();
    }

    /// <summary>ファイルを返す（ダウンロード）: application/octet-stream, Content-Disposition に UTF-8 のファイル名</summary>
    private static void WriteFile(HttpListenerResponse response, string fileName, byte[] bytes) {
      response.StatusCode = 200;
      response.ContentType = "application/octet-stream";
      response.AddHeader("Content-Disposition", "attachment; filename*=UTF-8''" + Uri.EscapeDataString(fileName));
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write(bytes, 0, bytes.Length);
      response.Close();
    }

    private static void WriteText(HttpListenerResponse response, int status, string text) {
      byte[] bytes = new UTF8Encoding(false).GetBytes(text);
      response.StatusCode = status;
      response.ContentType = "text/plain; charset=utf-8";
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write(bytes, 0, bytes.Length);
      response.Close();
    }
  }
}
