/*
 * Wraps one shared HttpClient to send POST requests with a configurable per-request timeout. It
 * returns either the response text, or a DmsHttpAnswer holding the media type, the download file
 * name and the raw body. Both POST methods throw on a non-success HTTP status and when the timeout
 * cancels the request, so callers must catch those failures.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DrawingManagementCommon.Trans
{
    /// <summary>
    /// WebAPI 通信用の HTTP クライアント（アプリケーションで 1 つ）。
    /// </summary>
    public class DmsHttpClient
    {
        private static readonly DmsHttpClient instance = new DmsHttpClient();

        /// <summary>
        /// The client's own timeout is switched off, so the only limit is the
        /// CancellationTokenSource that each POST creates from timeoutSeconds (100 seconds until
        /// setTimeout changes it).
        /// </summary>
        private readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private int timeoutSeconds = 100;

        public static DmsHttpClient GetInstance()
        {
            return instance;
        }

        /// <summary>HTTP タイムアウト（秒）を設定する</summary>
        public void setTimeout(int seconds)
        {
            // Zero or negative values are ignored and the previous timeout stays, so a setting of
            // 0 does not mean "no timeout".
            if (seconds > 0)
            {
                this.timeoutSeconds = seconds;
            }
        }

        /// <summary>HTTP ファイル転送サイズ（サーバー設定値）</summary>
        public int FileTransSize { get; set; }

        /// <summary>
        /// JSON を POST し、応答本文を返す（HTTP エラー・タイムアウトは例外）
        /// </summary>
        public async Task<string> PostJsonAsync(string url, string json)
        {
            // The token source is created per call, so a later setTimeout affects only requests
            // that start after it.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(this.timeoutSeconds)))
            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage res = await this.client.PostAsync(url, content, cts.Token).ConfigureAwait(false))
            {
                // Any status outside 2xx throws HttpRequestException before the body is read.
                res.EnsureSuccessStatusCode();
                return await res.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// 本文（JSON またはマルチパート）を POST し、応答の種類・ファイル名・本文を返す（HTTP エラー・タイムアウトは例外）
        /// </summary>
        public async Task<DmsHttpAnswer> PostAsync(string url, HttpContent content)
        {
            // The caller owns content and disposes it. This method disposes only the token source
            // and the response.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(this.timeoutSeconds)))
            using (HttpResponseMessage res = await this.client.PostAsync(url, content, cts.Token).ConfigureAwait(false))
            {
                res.EnsureSuccessStatusCode();
                byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var disposition = res.Content.Headers.ContentDisposition;
                // FileNameStar, the encoded filename* parameter of Content-Disposition, wins over
                // the plain filename, which has its surrounding quotes removed. With no
                // Content-Disposition header the name is null.
                string fileName = disposition == null ? null : (disposition.FileNameStar ?? disposition.FileName?.Trim('"'));
                // A missing Content-Type becomes an empty media type, so IsJson is false and the
                // body is treated as a file.
                return new DmsHttpAnswer(res.Content.Headers.ContentType?.MediaType ?? string.Empty, fileName, body);
            }
        }
    }

    /// <summary>
    /// 応答：種類（application/json ならメッセージ、それ以外はファイル）、ファイル名、本文
    /// </summary>
    public class DmsHttpAnswer
    {
        public DmsHttpAnswer(string mediaType, string fileName, byte[] body)
        {
            this.MediaType = mediaType;
            this.FileName = fileName;
            this.Body = body;
        }

        public string MediaType { get; }
        public string FileName { get; }
        public byte[] Body { get; }

        /// <summary>JSON の応答（メッセージ）か</summary>
        public bool IsJson
        {
            // The check only looks at the end of the media type, so "application/json" and any
            // "+json" type both count as a message. An empty media type does not.
            get { return this.MediaType.EndsWith("json", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
