/*
 * Declares fixed values for one part of a partial form: a queue status code and numbered
 * enumerations for context-menu entries, HYOSHI_KOMOKU items and two tables.
 */
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    public partial class G8002PR_CopyRequest_N : DmsBaseForm
    {
        private class QueStatus
        {
            /// <summary>
            /// Kept as a string, so it matches the text "2" and not a number.
            /// </summary>
            public const string COMPLETED = "2";
        }

        /// <summary>
        /// Explicit values keep each member's number fixed if members are reordered.
        /// </summary>
        private enum CONTEXT_MENU
        {
            ADD_ROW = 0,
            DELETE_ROW = 1,
            TENKAI = 2,
            SORT = 3,
        }

        private enum HYOSHI_KOMOKU
        {
            TITLE = 0,
            SAKUBAN = 1,
            BUKKEN_NAME = 2,
            KATASHIKI = 3,
            YOTO = 4,
        }

        private enum TABLE
        {
            TBW_SAGYO_LINK = 0,
            TBW_LINK = 1,
        }
    }
}
