/*
 * Carries a message ID and its arguments; the ID also becomes the exception's Message.
 */
namespace Stec.Common.Exception
{
    /// <summary>
    /// 業務上のエラー（入力誤りなど）。メッセージIDと差し込み引数を持ち、画面にそのメッセージを出す。
    /// </summary>
    public class LogicException : System.Exception
    {
        public string MessageId { get; }
        public object[] MessageArgs { get; }

        public LogicException(string messageId, params object[] args)
            : base(messageId)
        {
            this.MessageId = messageId;
            // A null argument array becomes empty, so MessageArgs is never null.
            this.MessageArgs = args ?? new object[0];
        }
    }
}
