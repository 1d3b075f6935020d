// TBW_RECORD_RIREKI: レコード履歴テーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// レコード履歴(TBW_RECORD_RIREKI)の列
    /// </summary>
    public enum TBW_RECORD_RIREKI
    {
        RIREKI_NO
    }
}
