/*
 * Logs an exception and then shows it to the user, and also serves as the wrapper that carries
 * screen and user context into the fatal log entry.
 */
using System;
using System.Threading.Tasks;
using Stec.Common.Exception;
using Stec.Common.Log;

namespace DrawingManagementCommon.Error
{
    /// <summary>
    /// 例外の処理：ログに書き、利用者に表示する。業務エラー（LogicException）はそのメッセージを出す。
    /// </summary>
    public class DmsSendException : System.Exception
    {
        public DmsSendException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// 画面で発生した例外を記録して表示する
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="userId">ログインユーザー</param>
        /// <param name="pgName">発生した画面</param>
        public static Task doAsync(System.Exception ex, string userId, string pgName)
        {
            // Business errors are logged at Info with only their message ID; anything else,
            // including an AggregateException around one, is wrapped and logged at Fatal. Both are
            // then shown modally before the already-completed task is returned.
            if (ex is LogicException logic)
            {
                StecLogger.Info(string.Format("{0} {1}: {2}", pgName, userId, logic.MessageId));
            }
            else
            {
                StecLogger.Fatal(new DmsSendException(string.Format("{0} {1}", pgName, userId), ex));
            }
            DMSMessageBox.ShowMessage(ex);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 例外を記録して表示する（画面外の処理）
        /// </summary>
        public static Task doAsyncShow(System.Exception ex, string pgName)
        {
            return doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, pgName);
        }

        public override string ToString()
        {
            // A null inner exception adds nothing after the newline.
            return this.Message + Environment.NewLine + this.InnerException;
        }
    }
}
