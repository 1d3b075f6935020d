// TBM_PASSWORD_POLICY: パスワードポリシーマスタテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// パスワードポリシーマスタ(TBM_PASSWORD_POLICY)の列
    /// </summary>
    public enum TBM_PASSWORD_POLICY
    {
        /// <summary>
        /// Each member's ToString() is used as a column name, so renaming a member changes the
        /// column it refers to.
        /// </summary>
        LOGIN_MISS_KAISU,
        NEW_PASS_YUKO_KIGEN,
        NOTIFY_MAIL_INTERVAL,
        NOTIFY_MAIL_SEND,
        NOTIFY_MAIL_SUBJECT,
        NOTIFY_MAIL_TEXT,
        NOTIFY_MESSAGE_DISP,
        PASS_YUKO_KIGEN
    }
}
