// COMMON, TBM_KUBUN: ユーザーマスタ画面（M0004P_User）が使う共通列・区分マスタの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>各テーブル共通の列</summary>
    public static class COMMON
    {
        /// <summary>削除（退会）フラグ。ユーザー情報ダイアログの DEL_FLG と同じ列</summary>
        public static readonly ColumnName COMMON_WITHDRAWAL_DEL_FLG = new ColumnName("DEL_FLG");
    }

    /// <summary>区分マスタ(TBM_KUBUN)の列</summary>
    public enum TBM_KUBUN
    {
        /// <summary>区分の値（印刷制御の一覧では印刷制御コード）</summary>
        KBN_CD
    }
}
