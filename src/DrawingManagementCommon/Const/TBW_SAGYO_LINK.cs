// TBW_SAGYO_LINK: 作業リンクテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 作業リンク(TBW_SAGYO_LINK)の列
    /// </summary>
    public enum TBW_SAGYO_LINK
    {
        SAGYO
    }
}
