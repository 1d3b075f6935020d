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

        private readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private int timeoutSeconds = 100;

        public static DmsHttpClient GetInstance()
        {
            return instance;
        }

        /// <summary>HTTP タイムアウト（秒）を設定する</summary>
        public void setTimeout(int seconds)
        {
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
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(this.timeoutSeconds)))
            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage res = await this.client.PostAsync(url, content, cts.Token).ConfigureAwait(false))
            {
                res.EnsureSuccessStatusCode();
                return await res.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
