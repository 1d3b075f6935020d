// TBM_USER, TBM_USER_P, TBM_USER_PRINT, TBM_ROLL: ユーザーマスタ画面（M0004P_User）が使う列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// 列名。TBM_USER と TBM_USER_P に同じ名前の項目（IS_SYSTEM_ADMIN, MAIL_ADDRESS, PASSWORD）があり、
    /// 一つの表に並べるため、列名は項目名とは別に持つ。ユーザー一覧の行はそのままユーザー情報ダイアログ
    /// （M0004P_Dialog: DrawingManagementCommon.Const の列名）に渡すので、同じ列は同じ名前にしてある。
    /// </summary>
    public sealed class ColumnName
    {
        /// <summary>
        /// The actual column name in the returned data, which can differ from the field name that
        /// refers to it.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The name is stored as given. A null name would make ToString return null.
        /// </summary>
        public ColumnName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns the column name, so these objects follow the same X.Y.ToString() convention as
        /// the enum-based column lists.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>ユーザーマスタ(TBM_USER)の列</summary>
    public static class TBM_USER
    {
        /// <summary>
        /// Example: TBM_USER.USER_ID.ToString() is "USERID", not "USER_ID".
        /// </summary>
        public static readonly ColumnName USER_ID = new ColumnName("USERID");
        public static readonly ColumnName USER_NAME = new ColumnName("USERNAME");
        public static readonly ColumnName PASSWORD = new ColumnName("PASSWD");
        public static readonly ColumnName MAIL_ADDRESS = new ColumnName("MAIL_ADD");
        public static readonly ColumnName IS_ADMIN = new ColumnName("ADMIN_FLG");
        public static readonly ColumnName IS_SYSTEM_ADMIN = new ColumnName("IS_SYSTEM_ADMIN");
        /// <summary>
        /// Has the same text as TBM_ROLL.ROLL_ID, so a row joining users and roles has a single
        /// ROLLID column.
        /// </summary>
        public static readonly ColumnName ROLL_ID = new ColumnName("ROLLID");
        public static readonly ColumnName NOTE = new ColumnName("NOTE");
    }

    /// <summary>ユーザーマスタ（パーキング追加分, TBM_USER_P）の列</summary>
    public static class TBM_USER_P
    {
        /// <summary>
        /// The P_ prefix keeps these three apart from TBM_USER's IS_SYSTEM_ADMIN, MAIL_ADDRESS and
        /// PASSWORD when both sets share one table.
        /// </summary>
        public static readonly ColumnName IS_SYSTEM_ADMIN = new ColumnName("P_IS_SYSTEM_ADMIN");
        public static readonly ColumnName MAIL_ADDRESS = new ColumnName("P_MAIL_ADDRESS");
        public static readonly ColumnName PASSWORD = new ColumnName("P_PASSWORD");
        /// <summary>
        /// These names do not clash with TBM_USER, so they keep their plain names without a prefix.
        /// </summary>
        public static readonly ColumnName IS_OCCUPIED = new ColumnName("IS_OCCUPIED");
        public static readonly ColumnName OCCUPANCY_LIMIT = new ColumnName("OCCUPANCY_LIMIT");
        public static readonly ColumnName OCCUPANCY_LIMIT_USED = new ColumnName("OCCUPANCY_LIMIT_USED");
    }

    /// <summary>ユーザー印刷制御(TBM_USER_PRINT)の列</summary>
    public static class TBM_USER_PRINT
    {
        public static readonly ColumnName PRINT_CONTROL_ID = new ColumnName("PRINTCD");
    }

    /// <summary>権限マスタ(TBM_ROLL)の列</summary>
    public static class TBM_ROLL
    {
        /// <summary>
        /// Has the same text as TBM_USER.ROLL_ID.
        /// </summary>
        public static readonly ColumnName ROLL_ID = new ColumnName("ROLLID");
        public static readonly ColumnName ROLL_NAME = new ColumnName("ROLL_NAME");
    }
}
