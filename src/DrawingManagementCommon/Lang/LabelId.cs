namespace DrawingManagementCommon.Lang
{
    /// <summary>
    /// ラベル ID。名前がラベルマスタ（SystemTables.Labels の LABEL_ID）のキーになる。
    /// </summary>
    public enum LabelId
    {
        /// <summary>管理者</summary>
        Administrator,
        /// <summary>パスワード</summary>
        LabelId185,
        /// <summary>ユーザー情報登録</summary>
        LabelId199,
        /// <summary>二段階認証</summary>
        LabelId894,
        /// <summary>アカウントロック</summary>
        LabelId895,
        /// <summary>パスワードリセット</summary>
        LabelId896,
        /// <summary>印刷制御</summary>
        LabelId945,
        /// <summary>パスワードの変更が必要です</summary>
        LabelId1087,
    }
}
