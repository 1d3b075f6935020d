// TBW_MAKER_INFO: メーカー情報テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// メーカー情報(TBW_MAKER_INFO)の列
    /// </summary>
    public enum TBW_MAKER_INFO
    {
        RECORD_ID,
        SAGYO
    }
}
