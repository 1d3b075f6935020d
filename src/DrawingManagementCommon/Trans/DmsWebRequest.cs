/*
 * Builds one WebAPI call and runs it synchronously. The JSON body is made from the screen, user
 * and parameter fields and posted through the shared DmsHttpClient, and the reply is read into
 * ResJson, ResMessageId and ResMessageArgs. There are three entry points: DoPostAsync sends plain
 * JSON, FileuploadAsync sends multipart with files, and DoDownload saves a returned file. All
 * three use send for the transport and connection errors, and readAnswer for JSON replies. Each
 * returns an already completed Task, and callers read the result fields on the same instance
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Stec.Common.Log;

namespace DrawingManagementCommon.Trans
{
    /// <summary>
    /// WebAPI への要求。POST {APIUrl}/api/{WebAPI} に JSON（PgId, ProcId, ProcName, Language, UserId, Ticket, Params）を送り、
    /// 応答（MessageId, MessageArgs と結果のキー）を受け取る。
    /// </summary>
    public class DmsWebRequest : IDisposable
    {
        /// <summary>サーバーに接続できないときのメッセージ（接続先設定が誤っています。）</summary>
        public const string CONNECT_ERROR = "E0127";

        /// <summary>
        /// StringEnumConverter writes enum values as their names, both in Params and when reading
        /// results with DeserializeObject.
        /// </summary>
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        });

        private readonly UserInfo user;
        private readonly DmsBaseForm form;
        /// <summary>
        /// Parameters stay on the instance between calls and are cleared only by Dispose. A
        /// repeated call re-sends everything set so far.
        /// </summary>
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private ProcDefine procId;
        /// <summary>
        /// Tracks whether ProcId was ever assigned, so that makeBody sends an empty ProcId instead
        /// of the enum's default value.
        /// </summary>
        private bool isProcIdSet;

        /// <summary>
        /// PgId is the form's Name and the user is the shared login user. Keeping the form lets
        /// send show the wait cursor on it.
        /// </summary>
        public DmsWebRequest(DmsBaseForm form)
            : this(UserInfo.GetInstance(), form.Name)
        {
            this.form = form;
        }

        /// <summary>
        /// Without a form, send never changes a cursor.
        /// </summary>
        public DmsWebRequest(UserInfo user, string pgId)
        {
            this.user = user;
            this.PgId = pgId;
            this.Language = SystemVariable.ApplicationLanguage;
        }

        /// <summary>呼び出す API</summary>
        public WebAPIDefine WebAPI { get; set; }

        /// <summary>API 内の処理 ID</summary>
        public ProcDefine ProcId
        {
            get { return this.procId; }
            set
            {
                this.procId = value;
                // Setting ProcId, even to the enum's default value, marks it as set.
                this.isProcIdSet = true;
            }
        }

        /// <summary>処理名（エラー表示用）</summary>
        public string ProcName { get; set; } = string.Empty;
        /// <summary>画面 ID</summary>
        public string PgId { get; set; }
        /// <summary>言語</summary>
        public string Language { get; set; }
        /// <summary>ユーザー ID（設定しなければログインユーザー）</summary>
        public string UserId { get; set; }

        /// <summary>応答 JSON</summary>
        public JObject ResJson { get; private set; }
        /// <summary>応答メッセージ ID（無ければ空）</summary>
        public string ResMessageId { get; private set; } = string.Empty;
        /// <summary>応答メッセージの差し込み引数</summary>
        public string[] ResMessageArgs { get; private set; } = new string[0];

        public void SetParams(string key, object value)
        {
            // A repeated key overwrites the earlier value.
            this.parameters[key] = value;
        }

        public void SetParams(Enum key, object value)
        {
            // Enum keys are sent under their member name.
            this.SetParams(key.ToString(), value);
        }

        /// <summary>
        /// 要求を送信する。
        /// </summary>
        /// <param name="asynchro">true: 待機カーソルを出し、サーバーのメッセージ（確認以外）を表示する。false: 表示は呼び出し元</param>
        /// <param name="canContinuErrorExists">表示しないメッセージ ID（呼び出し元が読んで続ける）</param>
        /// <returns>サーバーが処理したとき true（業務のメッセージ I・S・Q・W・E も: 呼び出し元が ResMessageId で判定する）。
        /// 通信できない、またはサーバーが処理できなかった（C: 致命的）とき false</returns>
        public Task<bool> DoPostAsync(bool asynchro = true, string canContinuErrorExists = "")
        {
            // The body is serialized once. The content factory below only wraps this string, so
            // each send gets a fresh StringContent.
            string body = this.makeBody().ToString(Formatting.None);
            DmsHttpAnswer answer = this.send(() => new StringContent(body, Encoding.UTF8, "application/json"), asynchro);
            // A null answer means send already recorded CONNECT_ERROR and showed it, so only false
            // is returned here.
            if (answer == null)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(this.readAnswer(answer, asynchro, canContinuErrorExists));
        }

        /// <summary>
        /// ファイルをアップロードする（multipart/form-data: パート json に要求、file0, file1 ... に各ファイル）。
        /// 各ファイルの情報（識別子・ファイル名・種別）はパラメータ UploadFiles で送る。応答は DoPostAsync と同じに読む。
        /// </summary>
        public Task<bool> FileuploadAsync(List<DmsFileUploadItem> files, bool asynchro = true)
        {
            // The file list is stored in Params before the body is built, so its order matches the
            // part names file0, file1 and so on.
            this.SetParams(UPLOAD_FILES, files);
            string body = this.makeBody().ToString(Formatting.None);
            DmsHttpAnswer answer = this.send(() =>
            {
                // The multipart content is built inside send's task and disposed there after the
                // POST. The "json" part carries the same body that DoPostAsync would send.
                var content = new MultipartFormDataContent();
                content.Add(new StringContent(body, Encoding.UTF8, "application/json"), "json");
                for (int i = 0; i < files.Count; i++)
                {
                    // Each file is read fully into memory. A read failure is not one of the
                    // exceptions send catches, so it reaches the caller.
                    var file = new ByteArrayContent(File.ReadAllBytes(files[i].LocalPath));
                    file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    content.Add(file, "file" + i, Path.GetFileName(files[i].LocalPath));
                }
                return content;
            }, asynchro);
            if (answer == null)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(this.readAnswer(answer, asynchro, string.Empty));
        }

        /// <summary>
        /// ダウンロードしたファイルの名前（フォルダを含まない）
        /// </summary>
        public string DownloadFileName { get; private set; }

        /// <summary>
        /// 要求を送信し、応答のファイルをフォルダに保存する。サーバーがファイルの代わりにメッセージを返したときは false。
        /// </summary>
        /// <param name="dir">保存先フォルダ（無ければ作る）</param>
        /// <param name="fileName">保存するファイル名（null ならサーバーが付けた名前。どちらも DownloadFileName で読める）</param>
        /// <param name="asynchro">true: 待機カーソルを出し、サーバーのメッセージを表示する</param>
        /// <param name="isOpen">true: 保存したファイルを関連付けられたプログラムで開く</param>
        public Task<bool> DoDownload(string dir, string fileName = null, bool asynchro = true, bool isOpen = false)
        {
            // Cleared first, so a failed or message-only download never leaves the previous name
            // behind.
            this.DownloadFileName = null;
            string body = this.makeBody().ToString(Formatting.None);
            DmsHttpAnswer answer = this.send(() => new StringContent(body, Encoding.UTF8, "application/json"), asynchro);
            if (answer == null)
            {
                return Task.FromResult(false);
            }
            // A JSON reply means the server sent a message instead of a file. readAnswer stores
            // and shows it, but the result is always false.
            if (answer.IsJson)
            {
                // ファイルが無い: メッセージを読む（メッセージ無しでもファイルは無いので失敗）
                this.readAnswer(answer, asynchro, string.Empty);
                return Task.FromResult(false);
            }

            // A file reply has no message, so the result fields from any earlier call on this
            // instance are reset.
            this.ResJson = null;
            this.ResMessageId = string.Empty;
            this.ResMessageArgs = new string[0];
            // Only the last segment of the server's name is kept, so the file is written directly
            // inside dir. An explicit fileName is used as given.
            string name = string.IsNullOrEmpty(fileName) ? Path.GetFileName(answer.FileName ?? string.Empty) : fileName;
            if (string.IsNullOrEmpty(name))
            {
                // Fallback when neither name exists: for example, the API name followed by "_" and
                // the current time to the second, such as "PostRecord_20240101093000" in shape.
                name = this.WebAPI.ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            // CreateDirectory does nothing if the folder already exists. WriteAllBytes then
            // overwrites a file with the same name.
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, answer.Body);
            this.DownloadFileName = name;
            if (isOpen)
            {
                // UseShellExecute opens the saved file with the program registered for its
                // extension.
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            return Task.FromResult(true);
        }

        /// <summary>アップロードするファイルの情報を送るパラメータ名</summary>
        public const string UPLOAD_FILES = "UploadFiles";

        /// <summary>
        /// 送信する（通信できなければ接続エラーを表示して null）
        /// </summary>
        private DmsHttpAnswer send(Func<HttpContent> makeContent, bool asynchro)
        {
            string url = SystemVariable.APIUrl.TrimEnd('/') + "/api/" + this.WebAPI.ToString();
            Cursor cursor = null;
            // The cursor is changed only on the UI thread of the form, and only when asynchro is
            // true. The original cursor is kept for the finally block.
            if (asynchro && this.form != null && !this.form.InvokeRequired)
            {
                cursor = this.form.Cursor;
                this.form.Cursor = Cursors.WaitCursor;
            }
            try
            {
                // The POST runs on a thread-pool task and this thread blocks on Result. Failures
                // therefore arrive wrapped in AggregateException.
                return Task.Run(async () =>
                {
                    using (HttpContent content = makeContent())
                    {
                        return await DmsHttpClient.GetInstance().PostAsync(url, content).ConfigureAwait(false);
                    }
                }).Result;
            }
            catch (AggregateException ex) when (ex.InnerException is HttpRequestException || ex.InnerException is TaskCanceledException)
            {
                StecLogger.Fatal(string.Format("通信エラー {0}: {1}", url, ex.InnerException));
                this.ResJson = null;
                this.ResMessageId = CONNECT_ERROR;
                this.ResMessageArgs = new string[0];
                DMSMessageBox.ShowMessage(CONNECT_ERROR);
                return null;
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor never stays on the form.
                if (cursor != null)
                {
                    this.form.Cursor = cursor;
                }
            }
        }

        /// <summary>
        /// JSON の応答（MessageId, MessageArgs と結果のキー）を読む
        /// </summary>
        private bool readAnswer(DmsHttpAnswer answer, bool asynchro, string canContinuErrorExists)
        {
            // The body is decoded as UTF-8. A body that is not a JSON object makes JObject.Parse
            // throw, and that exception reaches the caller.
            this.ResJson = JObject.Parse(Encoding.UTF8.GetString(answer.Body));
            this.ResMessageId = this.ResJson["MessageId"]?.ToString() ?? string.Empty;
            JArray args = this.ResJson["MessageArgs"] as JArray;
            // JSON null items stay null in the array. Other tokens become their string form, so a
            // number 3 becomes "3".
            this.ResMessageArgs = args == null ? new string[0] : args.Select(a => a.Type == JTokenType.Null ? null : a.ToString()).ToArray();

            // A message is shown only when asynchro is true and the ID is non-empty, does not
            // start with "Q", and differs from canContinuErrorExists. Q messages are confirmations
            // that the caller asks itself.
            if (asynchro && this.ResMessageId != string.Empty && !this.ResMessageId.StartsWith("Q") && this.ResMessageId != canContinuErrorExists)
            {
                DMSMessageBox.ShowMessage(this.ResMessageId, this.ResMessageArgs);
            }

            // Only IDs starting with "C" count as failure. For example, "E0005" is shown and
            // returns true, "C0001" is shown and returns false, and an empty ID returns true.
            return !this.ResMessageId.StartsWith("C");
        }

        /// <summary>送信する JSON</summary>
        private JObject makeBody()
        {
            // An explicit UserId overrides the login user. Null values in the body are sent as
            // empty strings.
            string userId = !string.IsNullOrEmpty(this.UserId) ? this.UserId : (this.user.UserId ?? string.Empty);
            return new JObject
            {
                ["PgId"] = this.PgId ?? string.Empty,
                ["ProcId"] = this.isProcIdSet ? this.procId.ToString() : string.Empty,
                ["ProcName"] = this.ProcName ?? string.Empty,
                ["Language"] = this.Language ?? string.Empty,
                ["UserId"] = userId,
                ["Ticket"] = this.user.Ticket ?? string.Empty,
                ["Params"] = JObject.FromObject(this.parameters, serializer)
            };
        }

        /// <summary>
        /// 応答のキーを型 T で取り出す（キーが無ければ null）
        /// </summary>
        public T DeserializeObject<T>(string key)
        {
            // The result is default(T) when there is no reply yet (ResJson is null), when the key
            // is missing, or when its value is JSON null.
            JToken token = this.ResJson?[key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return default(T);
            }
            return token.ToObject<T>(serializer);
        }

        /// <summary>
        /// Looks the key up under the enum member's name.
        /// </summary>
        public T DeserializeObject<T>(Enum key)
        {
            return this.DeserializeObject<T>(key.ToString());
        }

        public void Dispose()
        {
            // Dispose only empties the parameters and drops the reply. The instance can still be
            // used afterwards, but with no parameters.
            this.parameters.Clear();
            this.ResJson = null;
        }
    }
}
