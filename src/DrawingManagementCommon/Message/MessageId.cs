namespace DrawingManagementCommon.Message
{
    /// <summary>
    /// 画面から直接出すメッセージの ID（本文は SystemTables.Messages）
    /// </summary>
    public static class MessageId
    {
        /// <summary>処理が完了しました。</summary>
        public const string I0001 = "I0001";
        /// <summary>パスワードは10～15文字、半角英数字の大文字・小文字・数字を各1つ以上使用してください。</summary>
        public const string EP0026 = "EP0026";
        /// <summary>アカウントを初期化してもよろしいですか？</summary>
        public const string QP0006 = "QP0006";
        /// <summary>パスワードを変更せずに終了しますか？</summary>
        public const string QP0013 = "QP0013";
    }
}
