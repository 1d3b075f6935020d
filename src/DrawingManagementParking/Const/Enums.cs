/*
 * Groups enums for parking request parameters, AutoCAD column positions, AutoCAD edition detection
 * and AutoCAD print sizes.
 */
namespace DrawingManagementParking.Const
{
    public class Enums
    {
        public enum RequestParking
        {
            /// <summary>
            /// Explicit values 0 to 4, with no gaps.
            /// </summary>
            RECORD_ID_LIST = 0,
            CHECK_TIMING = 1,
            TARGET_FILE_LIST = 2,
            TARGET_INFO_LIST = 3,
            CadConvertExtList = 4,
        }

        public enum AUTOCAD_COLUMNS
        {
            /// <summary>
            /// The explicit values 0 to 4 follow declaration order.
            /// </summary>
            RECORD_ID = 0,
            FILE_ID = 1,
            FILE_NAME = 2,
            KANRI_NO = 3,
            DOC_TYPE = 4
        }

        /// <summary>
        /// AutoCAD型番判定用
        /// </summary>
        public enum AutoCadType
        {
            /// <summary>
            /// No explicit values, so STANDARD is 0 and NONE is 2. A field of this type that is
            /// never assigned reads as STANDARD, not NONE.
            /// </summary>
            STANDARD,
            LT,
            NONE
        }

        /// <summary>
        /// AutoCAD印刷サイズ用
        /// </summary>
        public enum AUTOCAD_SCRIPT
        {
            /// <summary>
            /// A1 to A4 take the implicit values 0 to 3, in declaration order.
            /// </summary>
            A1,
            A2,
            A3,
            A4
        }
    }
}
