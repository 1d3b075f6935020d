// TBW_E_BOM_HEADER: 部品表ヘッダテーブルの列名 (X.Y.ToString() が列名)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// 部品表ヘッダ(TBW_E_BOM_HEADER)の列
    /// </summary>
    public enum TBW_E_BOM_HEADER
    {
        /// <summary>
        /// Each member's ToString() is the column name. The numeric values follow declaration
        /// order, so inserting a member shifts the numbers of all later members.
        /// </summary>
        ATTACH_FILE_NAME,
        ATTACH_SAVE_NAME,
        DRAFTING_DATE,
        DRAFTING_NAME,
        HINMEI,
        KAITEI_NO,
        KATASHIKI,
        KIJI,
        RECORD_ID,
        /// <summary>
        /// SAGYONAIYO_A through SAGYONAIYO_Z are 26 members, one for each letter.
        /// </summary>
        SAGYONAIYO_A,
        SAGYONAIYO_B,
        SAGYONAIYO_C,
        SAGYONAIYO_D,
        SAGYONAIYO_E,
        SAGYONAIYO_F,
        SAGYONAIYO_G,
        SAGYONAIYO_H,
        SAGYONAIYO_I,
        SAGYONAIYO_J,
        SAGYONAIYO_K,
        SAGYONAIYO_L,
        SAGYONAIYO_M,
        SAGYONAIYO_N,
        SAGYONAIYO_O,
        SAGYONAIYO_P,
        SAGYONAIYO_Q,
        SAGYONAIYO_R,
        SAGYONAIYO_S,
        SAGYONAIYO_T,
        SAGYONAIYO_U,
        SAGYONAIYO_V,
        SAGYONAIYO_W,
        SAGYONAIYO_X,
        SAGYONAIYO_Y,
        SAGYONAIYO_Z,
        SEIHIN_TYPE,
        ZUBAN
    }
}
