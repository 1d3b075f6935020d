/*
 * Sets up the merge screen's file list and keeps it bound to a DataTable. initControl gives the
 * sheet one column per FLIST value, leaves only the selection column editable, sets the headers
 * and hides the key columns. Assigning FldList rebinds the grid, so the operation handlers
 * re-assign it after every change. initControl has to run before a table is assigned, because the
 * setter binds only as many columns as the sheet already has.
 */
using System;
using System.Data;
using DrawingManagementCommon.FormControl;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace DrawingManagement.Window.ZumenMerge
{
	/// <summary>
	/// 図面マージ画面：マージするファイルの一覧（列は FLIST の順）と、開いたフォルダ。
	/// マージの操作（追加・並べ替え・マージ）は G0008P_ZUMEN_MERGE.Merge.cs
	/// </summary>
	public partial class G0008P_ZUMEN_MERGE : DmsBaseForm
	{
		/// <summary>開いたフォルダの ID</summary>
		private string CurFolderId;

		/// <summary>
		/// Backing field for FldList. Code that changes the table goes through the property so that
		/// the grid is rebound.
		/// </summary>
		private DataTable fldList;

		/// <summary>
		/// ファイル一覧（i 列目が FLIST の i 番目の項目）。入れると一覧に出す。
		/// </summary>
		private DataTable FldList
		{
			get { return fldList; }
			set
			{
				fldList = value;
				SheetView sheet = Spr_FileList.ActiveSheet;
				// The old binding is cleared first, so assigning null leaves the sheet empty and
				// unbound.
				sheet.DataSource = null;
				if (value == null)
				{
					return;
				}
				// 空の一覧（メニューから開いた）には FLIST の列を作る。選択欄は bool
				if (value.Columns.Count == 0)
				{
					foreach (FLIST column in Enum.GetValues(typeof(FLIST)))
					{
						value.Columns.Add(column.ToString(), column == FLIST.CHECKBOX ? typeof(bool) : typeof(string));
					}
				}
				// Columns are bound by position up to the smaller count. For example, 12 sheet
				// columns and 10 table columns bind only the first 10.
				for (int i = 0; i < sheet.ColumnCount && i < value.Columns.Count; i++)
				{
					sheet.BindDataColumn(i, value.Columns[i].ColumnName);
				}
				sheet.DataSource = value;
			}
		}

		/// <summary>
		/// フッターのボタンを初期化する
		/// </summary>
		/// <param name="message">画面下部のステータスに出す文言</param>
		private void initFooterButton(string message)
		{
			StatusMessage = message;
			Pnl_Footer.Enabled = true;
		}

		/// <summary>
		/// ファイル一覧の列を作る：チェック欄だけ入力でき、キー項目（レコード ID・フォルダ ID など）は隠す
		/// </summary>
		private void initControl()
		{
			SheetView sheet = Spr_FileList.ActiveSheet;
			sheet.AutoGenerateColumns = false;
			// Each column index is the FLIST value cast to int, so the same index reads a cell
			// here and a DataRow field in the handlers.
			sheet.ColumnCount = Enum.GetValues(typeof(FLIST)).Length;
			foreach (FLIST column in Enum.GetValues(typeof(FLIST)))
			{
				int index = (int)column;
				sheet.ColumnHeader.Cells[0, index].Text = column.ToString();
				// Locking every column except CHECKBOX means the selection box is the only thing
				// the user can edit.
				sheet.Columns[index].Locked = column != FLIST.CHECKBOX;
				sheet.Columns[index].CellType = column == FLIST.CHECKBOX ? (ICellType)new CheckBoxCellType() : new TextCellType();
			}
			sheet.ColumnHeader.Cells[0, (int)FLIST.RECORD_NAME].Text = "図面名";
			sheet.ColumnHeader.Cells[0, (int)FLIST.CUR_KAITEI_NO].Text = "改訂";
			sheet.ColumnHeader.Cells[0, (int)FLIST.CUR_RIREKI_NO].Text = "履歴";
			sheet.ColumnHeader.Cells[0, (int)FLIST.CHECKBOX].Text = "選択";
			sheet.ColumnHeader.Cells[0, (int)FLIST.FILE_NAME].Text = "ファイル名";
			// Hidden columns stay bound, so values such as RECORD_ID are still in the DataTable
			// for the merge.
			foreach (FLIST hidden in new[] { FLIST.RECORD_ID, FLIST.BUTTON, FLIST.KAITEI_NO_MIN, FLIST.FILE_FOLDER_ID, FLIST.FILE_KBN, FLIST.RECORD_SEQ })
			{
				sheet.Columns[(int)hidden].Visible = false;
			}
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		private void Btn_Close_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
