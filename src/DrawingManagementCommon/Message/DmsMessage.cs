namespace DrawingManagementCommon.Message
{
    /// <summary>
    /// メッセージ ID の判定
    /// </summary>
    public static class DmsMessage
    {
        /// <summary>
        /// メッセージ本文の後ろに ID を付けたもの（ステータス表示用）：「本文(ID)」
        /// </summary>
        /// <param name="messageId">メッセージ ID</param>
        /// <param name="args">本文の {0}, {1} … に差し込む値</param>
        public static string GetMessageWithId(string messageId, params object[] args)
        {
            return DMSMessageBox.GetMessageText(messageId, args) + "(" + messageId + ")";
        }

        /// <summary>
        /// 処理を続けられるか：メッセージ無し、I（情報）、S（状態）、Q（確認）、W（警告）、E（エラー）は true、
        /// C（致命的）は false。E は呼び出し元が ResMessageId を読んで扱う
        /// </summary>
        public static bool IsCanContinu(string messageId)
        {
            if (string.IsNullOrEmpty(messageId))
            {
                return true;
            }
            switch (messageId[0])
            {
                case 'I':
                case 'S':
                case 'Q':
                case 'W':
                case 'E':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 処理を続けられ、エラー（E）でもないか：メッセージを読まずに先へ進む呼び出し元の判定
        /// </summary>
        public static bool IsCanContinuWithoutError(string messageId)
        {
            return IsCanContinu(messageId) && (string.IsNullOrEmpty(messageId) || messageId[0] != 'E');
        }
    }
}
