// 図面管理サーバー（WebAPI）の代替: multipart/form-data の本文をパートに分ける（ファイルのアップロード用）。
using System;
using System.Collections.Generic;
using System.Text;

namespace DmsWebApi {
  /// <summary>multipart/form-data の1パート（名前、ファイル名（ファイルでなければ null）、内容）</summary>
  public sealed class MultipartPart {
    public string Name { get; set; } = "";
    public string FileName { get; set; }
    public byte[] Data { get; set; } = new byte[0];
  }

  public static class Multipart {
    /// <summary>本文を Content-Type の boundary で区切り、各パートのヘッダー（Content-Disposition）と内容を読む</summary>
    public static List<MultipartPart> Parse(byte[] body, string contentType) {
      string boundary = null;
      foreach (var item in contentType.Split(';')) {
        var kv = item.Trim();
        if (kv.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase)) boundary = kv.Substring(9).Trim('"');
      }
      var parts = new List<MultipartPart>();
      if (boundary == null) return parts;

      byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
      int pos = IndexOf(body, delimiter, 0);
      while (pos >= 0) {
        int start = pos + delimiter.Length;
        if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break; // 終わり
        start += 2; // CRLF
        int next = IndexOf(body, delimiter, start);
        if (next < 0) break;
        int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
        if (headerEnd < 0 || headerEnd > next) break;
        string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
        int dataStart = headerEnd + 4;
        int dataEnd = next - 2; // パートの後の CRLF
        var part = new MultipartPart { Data = new byte[Math.Max(0, dataEnd - dataStart)] };
        Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
        foreach (var line in headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)) {
          if (!line.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)) continue;
          foreach (var item in line.Substring(line.IndexOf(':') + 1).Split(';')) {
            var kv = item.Trim();
            int eq = kv.IndexOf('=');
            if (eq < 0) continue;
            string key = kv.Substring(0, eq).Trim().ToLowerInvariant();
            string value = kv.Substring(eq + 1).Trim().Trim('"');
            if (key == "name") part.Name = value;
            else if (key == "filename" && part.FileName == null) part.FileName = value;
            else if (key == "filename*") part.FileName = DecodeExtValue(value);
          }
        }
        parts.Add(part);
        pos = next;
      }
      return parts;
    }

    /// <summary>RFC 5987 の値（utf-8''%E5...）を文字列にする</summary>
    private static string DecodeExtValue(string value) {
      int quote = value.IndexOf("''", StringComparison.Ordinal);
      return Uri.UnescapeDataString(quote >= 0 ? value.Substring(quote + 2) : value);
    }

    private static int IndexOf(byte[] data, byte[] pattern, int start) {
      for (int i = start; i <= data.Length - pattern.Length; i++) {
        int j = 0;
        while (j < pattern.Length && data[i + j] == pattern[j]) j++;
        if (j == pattern.Length) return i;
      }
      return -1;
    }
  }
}
