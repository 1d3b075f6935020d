/*
 * Declares private int-backed enums nested in the form class: keys for a directory path and common
 * settings, the context-menu actions for batch editing and sorting, and two table identifiers. No
 * member has an explicit value, so each is numbered from zero in declaration order, and reordering
 * or inserting members changes those numbers.
 */
using System.Data.Odbc;
using System.Drawing.Text;
using System.Windows.Forms;


using DrawingManagementCommon;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Stec.Common;

using SB = DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
	public partial class G8002PA_CopyRequest_N: DmsBaseForm
	{
        #region プライベート変数
        // 共通設定用Enum
        private enum BRAIN_KEY : int
        {
            /// <summary>
            /// ディレクトリパス
            /// </summary>
            PATH,
            /// <summary>
            /// 共通設定
            /// </summary>
            COMMON_SETTING                      
        }

        // 一括編集用Enum
        private enum CONTEXT_MENU : int
        {
            /// <summary>
            /// 一括編集(行追加)
            /// </summary>
            ADD_ROW,
            /// <summary>
            /// 一括編集(行削除)
            /// </summary>
            DELETE_ROW,
            /// <summary>
            /// 一括編集(展開)
            /// </summary>
            TENKAI,
            /// <summary>
            /// 並び替え
            /// </summary>
            SORT
        }
        /// <summary>
        /// With implicit numbering, TBW_SAGYO_LINK is 0 and TBW_LINK is 1.
        /// </summary>
        private enum TABLE : int
        {
            TBW_SAGYO_LINK,   // 作業連携
            TBW_LINK,   // リンク
        }


        #endregion

    }
}
