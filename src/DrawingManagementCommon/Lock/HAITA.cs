namespace DrawingManagementCommon.Lock
{
    /// <summary>排他の種類</summary>
    public enum HAITA
    {
        /// <summary>画面（マスタ画面など、画面ID単位の排他）</summary>
        MAIN
    }
}
