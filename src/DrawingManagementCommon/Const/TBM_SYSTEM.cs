namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// システム設定（API_COMMON_03 の systems のキー）
    /// </summary>
    public enum TBM_SYSTEM
    {
        OPERATION_MODE,
        WORKFLOW_MODE,
        MAINTENANCE_MODE,
        SML_MODE,
        METRO_SML_MODE,
        IPAD_DISPLAY_MODE,
    }
}
