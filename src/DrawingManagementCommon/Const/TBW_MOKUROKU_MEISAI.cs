// TBW_MOKUROKU_MEISAI: 成果物目録明細テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 成果物目録明細(TBW_MOKUROKU_MEISAI)の列
    /// </summary>
    public enum TBW_MOKUROKU_MEISAI
    {
        MEISAI_NO
    }
}
