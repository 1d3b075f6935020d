namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 画面から直接出すメッセージの ID（本文は SystemTables.Messages）。指示書Ａ画面が使う。
    /// </summary>
    public static class MESSAGE_ID
    {
        /// <summary>処理が完了しました。（引数：処理名）</summary>
        public const string I0001 = "I0001";
        /// <summary>手配指示メールの配信をやめるかの確認（はい：配信しない）</summary>
        public const string QP0002 = "QP0002";
    }
}
