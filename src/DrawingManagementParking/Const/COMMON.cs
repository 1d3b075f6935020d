// COMMON: 各テーブル共通の列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>各テーブル共通の列</summary>
    public static class COMMON
    {
        /// <summary>削除（退会）フラグ。ユーザー情報ダイアログの DEL_FLG と同じ列</summary>
        public static readonly ColumnName COMMON_WITHDRAWAL_DEL_FLG = new ColumnName("DEL_FLG");
        /// <summary>ドラッグ＆ドロップで追加した行か</summary>
        public static readonly ColumnName DRAG_DROP_FLAG = new ColumnName("DRAG_DROP_FLAG");
    }
}
