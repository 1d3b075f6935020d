/*
 * Sets up the drawing merge screen from a file list table and a folder ID. The two enums fix
 * column positions for the file list and the display-order list. The constructor initializes the
 * designer controls, footer buttons and controls, and only then stores the folder ID and table.
 */
#region

using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using System.Data;
using System.Windows.Forms;

#endregion

namespace DrawingManagement.Window.ZumenMerge
{
	public partial class G0008P_ZUMEN_MERGE : DmsBaseForm
	{
		#region 定数

		/// <summary>
		/// ファイル一覧KEY項目indexを定義します
		/// </summary>
		private enum FLIST : int
		{
			/// <summary>
			/// Each value is a fixed column position in the file list, so moving a grid column
			/// means changing its value here.
			/// </summary>
			RECORD_ID = 0, RECORD_NAME = 1, CUR_KAITEI_NO = 2, CUR_RIREKI_NO = 3, BUTTON = 4, KAITEI_NO_MIN = 5,
			CHECKBOX = 6, FILE_NAME = 7, FILE_FOLDER_ID = 8, FILE_KBN = 9, RECORD_SEQ = 10
		}

		/// <summary>
		/// 表示範囲順序リストKEY項目indexを定義します
		/// </summary>
		private enum ORDER : int
		{
			/// <summary>
			/// Column positions in the display-order list, separate from the file list positions in
			/// FLIST.
			/// </summary>
			RECORD_SEQ = 0, CUR_RECORD_ID = 1, KAITEI_NO = 2, RIREKI_NO = 3, SEQ_CHECKBOX = 4, NAME_CHECKBOX = 5
		}

		#endregion

		/// <summary>
		/// DmsCommand
		/// </summary>
		private DmsCommandParking cmd = (DmsCommandParking)DmsCommand.GetInstance();

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public G0008P_ZUMEN_MERGE(DataTable dt, string folderId)
		{
			InitializeComponent();

			if (!cmd.IsUserCanPrint())
			{
				initFooterButton("");
			}
			else
			{
				initFooterButton("");
			}

			// CurFolderId and FldList are assigned only after initControl returns, so neither is
			// set while initControl runs.
			initControl();

            CurFolderId = folderId;
			FldList = dt;
		}

		#endregion
	}
}
