// 図面管理サーバー（WebAPI）の代替: one answer, {"MessageId","MessageArgs", result keys...}.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace DmsWebApi {
  /// <summary>
  /// 応答: MessageId（"" = 正常）、MessageArgs、トップレベルの結果キー
  /// </summary>
  public sealed class ApiResponse {
    public string MessageId { get; private set; } = "";
    public List<object> MessageArgs { get; } = new List<object>();
    private readonly JObject result = new JObject();

    /// <summary>メッセージだけの応答</summary>
    public static ApiResponse Message(string messageId, params object[] args) {
      var res = new ApiResponse();
      res.SetMessage(messageId, args);
      return res;
    }

    public ApiResponse SetMessage(string messageId, params object[] args) {
      MessageId = messageId ?? "";
      MessageArgs.Clear();
      if (args != null) MessageArgs.AddRange(args);
      return this;
    }

    /// <summary>ダウンロードの応答（ファイルの名前と内容）。null ならば JSON の応答</summary>
    public string FileName { get; private set; }
    public byte[] FileBody { get; private set; }

    /// <summary>ファイルを返す応答</summary>
    public static ApiResponse File(string fileName, byte[] body) => new ApiResponse { FileName = fileName, FileBody = body };

    /// <summary>結果キーを設定する（値は Json.NET の形で送る）</summary>
    public ApiResponse Set(string key, object value) {
      result[key] = value == null ? JValue.CreateNull() : value as JToken ?? JToken.FromObject(value);
      return this;
    }

    public JObject ToJson() {
      var json = new JObject {
        ["MessageId"] = MessageId,
        ["MessageArgs"] = JArray.FromObject(MessageArgs)
      };
      foreach (var p in result.Properties()) json[p.Name] = p.Value;
      return json;
    }
  }
}
