namespace DrawingManagementParking.Const
{
    /// <summary>各テーブル共通の列（パーキング）</summary>
    public enum COMMON
    {
        /// <summary>退職・削除フラグ</summary>
        COMMON_WITHDRAWAL_DEL_FLG,
        /// <summary>ドラッグ＆ドロップで追加した行か</summary>
        DRAG_DROP_FLAG,
    }
}
