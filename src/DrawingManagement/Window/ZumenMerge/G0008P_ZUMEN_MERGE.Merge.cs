/*
 * Handles adding drawings, reordering them and merging them. Add looks up the typed IDs through
 * cmd.GetCurrentInfo and appends the found records as checked rows. Up and Down swap row contents.
 * Merge takes the checked rows in grid order, downloads their reference files, drops any that are
 * not PDF, and combines the rest into a timestamped file in a per-user Merge folder. It then
 * stores that file in MergedPdfPath and opens it in the preview.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;
using DrawingManagementParking.Converter;
using FarPoint.Win.Spread;

namespace DrawingManagement.Window.ZumenMerge
{
	/// <summary>
	/// 図面マージ画面の操作：識別子で図面を一覧に追加し、選んだ図面（選択欄）を一覧の並び順（上へ・下へで変える）に
	/// 参照 PDF をダウンロードして 1 つの PDF にまとめ（CombinePdf）、図面プレビューで開く。
	/// まとめた PDF は 個人データ用フォルダ/ユーザーID/Merge/ に残る。
	/// </summary>
	public partial class G0008P_ZUMEN_MERGE
	{
		/// <summary>まとめた PDF の表示名</summary>
		private const string MERGED_NAME = "図面マージ";

		/// <summary>まとめた PDF（直近のマージ。マージしていなければ null）</summary>
		public string MergedPdfPath { get; private set; }

		/// <summary>
		/// 追加：入力した識別子（空白・カンマ区切りで複数）のレコードを一覧の末尾に加える（選択済み）。
		/// 無いレコードは理由を表示し、入力欄に残す。
		/// </summary>
		private void Btn_Add_Click(object sender, EventArgs e)
		{
			try
			{
				string[] ids = DmsCommand.DelDupOrBlank(Txt_RecordId.Text.Split(new[] { ' ', ',', '、', '\t', '\u3000' }, StringSplitOptions.RemoveEmptyEntries));
				if (ids.Length == 0)
				{
					DMSMessageBox.ShowMessage("E0001", Lbl_RecordId.Text);
					return;
				}
				// A null result ends the handler with the list unchanged. Records that carry a
				// MessageId are failures and are never added.
				List<DmsRecordFile> records = cmd.GetCurrentInfo(this, ids, true);
				if (records == null)
				{
					return;
				}
				DataTable table = FldList;
				foreach (DmsRecordFile record in records.Where(r => string.IsNullOrEmpty(r.MessageId)))
				{
					// An ID that is already listed is skipped, so adding it again does not create
					// a duplicate row.
					if (table.Rows.Cast<DataRow>().Any(r => r[(int)FLIST.RECORD_ID].ToString() == record.RECORD_ID))
					{
						continue;
					}
					DataRow row = table.NewRow();
					row[(int)FLIST.RECORD_ID] = record.RECORD_ID;
					row[(int)FLIST.RECORD_NAME] = record.RECORD_NAME;
					row[(int)FLIST.CUR_KAITEI_NO] = record.KAITEI_NO.HasValue ? record.KAITEI_NO.Value.ToString() : string.Empty;
					row[(int)FLIST.CHECKBOX] = true;
					row[(int)FLIST.FILE_FOLDER_ID] = CurFolderId;
					table.Rows.Add(row);
				}
				// Re-assigning the table rebinds the grid so the new rows appear.
				FldList = table;
				List<DmsRecordFile> errors = records.Where(r => !string.IsNullOrEmpty(r.MessageId)).ToList();
				// The input box keeps only the failed IDs, joined by spaces, so the user can
				// correct and retry them. It ends up empty when every ID was added.
				Txt_RecordId.Text = string.Join(" ", errors.Select(r => r.RECORD_ID));
				DmsCommand.ShowError(errors, true, LabelId.TargetFile);
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>上へ：選んでいる行を 1 つ上に</summary>
		private void Btn_Up_Click(object sender, EventArgs e)
		{
			moveActiveRow(-1);
		}

		/// <summary>下へ：選んでいる行を 1 つ下に</summary>
		private void Btn_Down_Click(object sender, EventArgs e)
		{
			moveActiveRow(1);
		}

		private void moveActiveRow(int step)
		{
			try
			{
				SheetView sheet = Spr_FileList.ActiveSheet;
				int from = sheet.ActiveRowIndex, to = from + step;
				DataTable table = FldList;
				// ActiveRowIndex is -1 when no row is active. Moves past either end are ignored.
				if (table == null || from < 0 || to < 0 || to >= table.Rows.Count)
				{
					return;
				}
				// Row contents are swapped rather than the rows themselves. With from=2 and
				// step=-1, rows 2 and 1 swap, and the active cell follows to row 1, so pressing Up
				// again keeps moving the same drawing.
				object[] values = table.Rows[from].ItemArray;
				table.Rows[from].ItemArray = table.Rows[to].ItemArray;
				table.Rows[to].ItemArray = values;
				FldList = table;
				sheet.SetActiveCell(to, (int)FLIST.RECORD_NAME);
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>
		/// マージ：選んだ図面の参照 PDF を一覧の並び順にまとめて、図面プレビューで開く。
		/// 選んでいなければ「対象ファイルを選択してください」。PDF の無い図面は理由を表示して除く。
		/// </summary>
		private void Btn_Merge_Click(object sender, EventArgs e)
		{
			try
			{
				DataTable table = FldList;
				// Only cells holding a bool true count, so DBNull is skipped. Row order here
				// becomes the page order of the merged PDF.
				string[] ids = table == null ? new string[0] : table.Rows.Cast<DataRow>()
					.Where(r => r[(int)FLIST.CHECKBOX] is bool && (bool)r[(int)FLIST.CHECKBOX])
					.Select(r => r[(int)FLIST.RECORD_ID].ToString()).ToArray();
				if (ids.Length == 0)
				{
					DmsCommand.ShowError(null, false, LabelId.TargetFile);
					return;
				}

				List<DmsRecordFile> okList, errorList;
				// The handler stops only when the download fails and also returns no okList. A
				// partial result still goes on to merge.
				if (!cmd.DownloadOnlyRefFile(this, ids, out okList, out errorList) && okList == null)
				{
					return;
				}
				// まとめられるのは PDF だけ（TIFF の参照ファイルは除く）
				foreach (DmsRecordFile file in okList.Where(f => !".pdf".Equals(Path.GetExtension(f.Hidden_PdfFileName), StringComparison.OrdinalIgnoreCase)).ToList())
				{
					okList.Remove(file);
					file.MessageId = "E0099";
					errorList.Add(file);
				}
				if (errorList.Count > 0)
				{
					DmsCommand.ShowError(errorList, true, LabelId.TargetFile);
				}
				// Mapping through ids keeps the checked-row order whatever order okList comes back
				// in. IDs with no downloaded file are dropped.
				List<string> paths = ids.Select(id => okList.FirstOrDefault(f => f.RECORD_ID == id))
					.Where(f => f != null).Select(f => Path.Combine(f.Hidden_PdfPath, f.Hidden_PdfFileName)).ToList();
				if (paths.Count == 0)
				{
					return;
				}

				// A null data folder falls back to the temp path, and a null user ID gives an
				// empty path segment.
				string folder = Path.Combine(SystemVariable.PrivateDataFileFolder ?? Path.GetTempPath(), UserInfo.GetInstance().UserId ?? string.Empty, "Merge");
				Directory.CreateDirectory(folder);
				// The millisecond timestamp gives each merge a new file name, so earlier merged
				// PDFs are kept.
				string name = MERGED_NAME + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";
				var combine = new CombinePdf();
				// On failure the combiner's message is shown and MergedPdfPath keeps its previous
				// value.
				if (!combine.Combine(paths, Path.Combine(folder, name)))
				{
					DMSMessageBox.ShowMessage(this, "E0003", Text, combine.Message);
					return;
				}
				MergedPdfPath = Path.Combine(folder, name);
				StatusMessage = MergedPdfPath;
				// The preview gets a record built only from the merged file's folder and name.
				var merged = new DmsRecordFile { RECORD_NAME = MERGED_NAME, KAITEI_NO = 0, Hidden_PdfPath = folder, Hidden_PdfFileName = name };
				CommonAction.OpenG8001P(this, new[] { merged });
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}
	}
}
