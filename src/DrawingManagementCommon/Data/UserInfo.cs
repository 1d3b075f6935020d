/*
 * Keeps the logged-in user's identity, session ticket and per-screen access levels in one
 * process-wide instance. Each of the three Authenticate methods builds a Login request with
 * different credentials and passes it to login. login calls the overridable doRequestCompProcLogin
 * and then records the server's message ID and arguments whatever the outcome. Only a successful
 * login overwrites the user fields, and the access checks read the level map stored at that point.
 */
using System.Collections.Generic;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using Stec.Common.Log;

namespace DrawingManagementCommon.Data
{
    /// <summary>
    /// ログインユーザーの情報。ログイン（CustomWebAPI.Login）でサーバーから受け取ったユーザー情報、
    /// セッションチケット、画面ごとの権限レベルを持つ。各製品版は SetInstance で派生クラスを登録する。
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// GetInstance creates a plain UserInfo only when none is registered, so a derived instance
        /// set later replaces it only for callers that ask again.
        /// </summary>
        private static UserInfo instance;

        /// <summary>画面（FormId の名前）→ 権限レベル。無い画面は 0（NONE）。</summary>
        private Dictionary<string, int> accessLevels = new Dictionary<string, int>();

        public static void SetInstance(UserInfo user)
        {
            instance = user;
        }

        public static UserInfo GetInstance()
        {
            if (instance == null)
            {
                instance = new UserInfo();
            }
            return instance;
        }

        /// <summary>ユーザーID（ログイン前は空）</summary>
        public string UserId { get; private set; } = string.Empty;
        /// <summary>ユーザー名</summary>
        public string UserName { get; private set; } = string.Empty;
        /// <summary>管理者か（サーバーの AdminFlg が "1"）</summary>
        public bool AdminFlg { get; private set; }
        /// <summary>セッションチケット。ログイン後の通信に付ける。</summary>
        public string Ticket { get; private set; } = string.Empty;
        /// <summary>次回起動用の長期ログインチケット</summary>
        public string LoginTicket { get; private set; } = string.Empty;
        /// <summary>直近のログイン要求に対するサーバーのメッセージID（無ければ空）</summary>
        public string LoginMessageId { get; private set; } = string.Empty;
        /// <summary>直近のログイン要求に対するサーバーのメッセージ引数</summary>
        public object[] LoginMessageArgs { get; private set; } = new object[0];

        /// <summary>
        /// ID・パスワードでログインする
        /// </summary>
        /// <returns>ログインできたら true</returns>
        public bool Authenticate(string userId, string password, string language, string pgId)
        {
            using (DmsWebRequest req = new DmsWebRequest(this, pgId))
            {
                req.WebAPI = CustomWebAPI.Login;
                // Only the ID/password login sends a language; the ticket and key logins leave it
                // unset.
                req.Language = language;
                req.SetParams("UserId", userId);
                req.SetParams("Password", password);
                // The flag only changes the wording of the log line written on success.
                return login(req, userId, true);
            }
        }

        /// <summary>
        /// 以前のログインで受け取ったログインチケットでログインする
        /// </summary>
        public bool AuthenticateTicket(string userId, string ticket, string date, string pgId)
        {
            using (DmsWebRequest req = new DmsWebRequest(this, pgId))
            {
                req.WebAPI = CustomWebAPI.Login;
                req.SetParams("UserId", userId);
                req.SetParams("LoginTicket", ticket);
                req.SetParams("Date", date);
                return login(req, userId, false);
            }
        }

        /// <summary>
        /// 二段階認証：メールで届いた認証キーでログインを完了する
        /// </summary>
        /// <param name="randomKey">サーバーが発行した認証の識別子（RandomKey2FA）</param>
        /// <param name="hakkoDate">発行日時（HakkoDate2FA）</param>
        /// <param name="authKey">ユーザーが入力した認証キー</param>
        public bool AuthenticateKey(string userId, string randomKey, string hakkoDate, string authKey, string pgId)
        {
            using (DmsWebRequest req = new DmsWebRequest(this, pgId))
            {
                req.WebAPI = CustomWebAPI.Login;
                req.SetParams("UserId", userId);
                req.SetParams("RandomKey2FA", randomKey);
                req.SetParams("HakkoDate2FA", hakkoDate);
                req.SetParams("AuthKey", authKey);
                return login(req, userId, false);
            }
        }

        private bool login(DmsWebRequest req, string userId, bool isIdPassLogin)
        {
            bool isOk = doRequestCompProcLogin(req, userId, isIdPassLogin);
            // Copied after every attempt, successful or not, so callers can read LoginMessageId to
            // learn why a login did not complete.
            this.LoginMessageId = req.ResMessageId;
            this.LoginMessageArgs = req.ResMessageArgs;
            return isOk;
        }

        /// <summary>
        /// ログイン要求を送信し、成功したらユーザー情報・チケット・権限を取り込む
        /// </summary>
        /// <param name="req">パラメータ設定済みのログイン要求</param>
        /// <param name="userId">ログインするユーザーID</param>
        /// <param name="isIdPassLogin">ID・パスワードによるログインか（false：チケット・認証キー）</param>
        /// <returns>ログインできたら true</returns>
        protected virtual bool doRequestCompProcLogin(DmsWebRequest req, string userId, bool isIdPassLogin = true)
        {
            // Blocks the calling thread until the post completes.
            bool isOk = req.DoPostAsync(false).Result;
            string ticket = req.DeserializeObject<string>("Ticket");
            // Success needs all three: the post succeeded, ResMessageId is exactly the empty
            // string, and a non-empty Ticket came back. On failure no field changes, so values
            // from an earlier login remain.
            if (!isOk || req.ResMessageId != string.Empty || string.IsNullOrEmpty(ticket))
            {
                StecLogger.Info(string.Format("ログイン失敗 UserId={0} MessageId={1}", userId, req.ResMessageId));
                return false;
            }

            this.Ticket = ticket;
            // UserId falls back to the requested ID when the response omits it, AdminFlg is true
            // only for the exact string "1", and a missing AccessLevels map becomes empty, so
            // every screen reads as NONE.
            this.UserId = req.DeserializeObject<string>("UserId") ?? userId;
            this.UserName = req.DeserializeObject<string>("UserName") ?? string.Empty;
            this.AdminFlg = "1" == req.DeserializeObject<string>("AdminFlg");
            this.LoginTicket = req.DeserializeObject<string>("LoginTicket") ?? string.Empty;
            this.accessLevels = req.DeserializeObject<Dictionary<string, int>>("AccessLevels") ?? new Dictionary<string, int>();

            StecLogger.Info(string.Format("ログイン UserId={0} ({1})", this.UserId, isIdPassLogin ? "ID・パスワード" : "チケット・認証キー"));
            return true;
        }

        /// <summary>画面の権限レベル</summary>
        private int getAccessLevel(DmsCommonConstValue.FormId formId)
        {
            int level;
            // Keys are the FormId member names, so a screen absent from the map gets NONE rather
            // than an error.
            return this.accessLevels.TryGetValue(formId.ToString(), out level) ? level : (int)DmsCommonConstValue.SECURITY.NONE;
        }

        /// <summary>画面の権限レベルが指定のレベルと等しいか</summary>
        public bool checkAccessLevel(DmsCommonConstValue.FormId formId, DmsCommonConstValue.SECURITY level)
        {
            // Exact match: a stored level of 2 passes here only for a SECURITY value of 2, whereas
            // checkAccessLevelOver accepts any value up to 2.
            return getAccessLevel(formId) == (int)level;
        }

        /// <summary>画面の権限レベルが指定のレベル以上か</summary>
        public bool checkAccessLevelOver(DmsCommonConstValue.FormId formId, DmsCommonConstValue.SECURITY level)
        {
            return getAccessLevel(formId) >= (int)level;
        }
    }
}
