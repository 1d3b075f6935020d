namespace DrawingManagementParking.Const
{
    /// <summary>区分マスタ（パーキング）の列</summary>
    public enum TBM_KUBUN
    {
        /// <summary>区分コード</summary>
        KBN_CD,
        /// <summary>区分ID</summary>
        KUBUN_ID,
        /// <summary>項目コード</summary>
        KOUMOKU_CODE,
        /// <summary>項目名</summary>
        KOUMOKU_NAME,
        /// <summary>項目値1</summary>
        KOUMOKU_VALUE1,
        /// <summary>属性項目ID</summary>
        ZOKUSEI_KOMOKU_ID,
    }
}
