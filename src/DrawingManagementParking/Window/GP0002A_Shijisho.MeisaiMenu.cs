/*
 * Handlers for the context menu and edit events of the detail grid Spr_ShijishoMeisai, all working
 * row by row on its active sheet. TehaiTorikeshi and TehaiTorikeshiKaijo switch
 * TEHAI_TORIKESHI_FLG and negate the A–D quantities. SaiShutoku and TenkaiBuhin refresh or expand
 * rows through server calls. The cell-change handler fills in attributes, maker data and BIKO.
 * Every server call goes through a DmsWebRequest that is posted and then blocked on with Wait.
 * Each path that changes a row finishes by calling ChangeValue on that row.
 */
#region
using System;
using System.Net.Http;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Media;
using System.IO;
using Newtonsoft.Json;

using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win;
using FarPoint.Win.Spread;
using ExcelDataReader;
using System.Linq;
using System.Data;
using DataTable = System.Data.DataTable;
using NPOI.Util;
using Stec.Common.Utility;
using System.Runtime.CompilerServices;

using static DrawingManagementParking.Common.ShijishoCommonFunc;
#endregion
// 作図指示書画面
namespace DrawingManagementParking.Window
{
	// 作図指示書
	public partial class GP0002A_Shijisho : DmsBaseForm
	{
		/// <summary>
		/// 手配取消
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void TehaiTorikeshi(object sender, System.EventArgs e)
		{
			try
			{

				// The user may select several separate blocks of cells, so every selected range is
				// walked and each row inside it is processed.
				FarPoint.Win.Spread.Model.CellRange[] selections = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

				foreach (FarPoint.Win.Spread.Model.CellRange range in selections)
				{
					for (int j = range.Row; j < range.Row + range.RowCount; j++)
					{
                        // Skipping rows already flagged "1" keeps a row from being negated twice
                        // when it appears in two overlapping selection ranges.
                        if ("1".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text))
                        {
							continue;
						}

						// The flag is set before the quantities flip, so the row counts as handled
						// even if a later step throws.
						Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text = "1";

						// Each of A–D is multiplied by -1 in place; for example "3" becomes "-3".
						// Blank cells are left alone.
						string suuA = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.A].Text;
						if (!string.IsNullOrEmpty(suuA))
						{
							// Text that IsIntParse rejects keeps its value unchanged; only cells
							// that parse as integers are negated.
							if (NumberUtility.IsIntParse(suuA))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.A].Text = (int.Parse(suuA) * -1).ToString();
							}
						}
						string suuB = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.B].Text;
						if (!string.IsNullOrEmpty(suuB))
						{
							if (NumberUtility.IsIntParse(suuB))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.B].Text = (int.Parse(suuB) * -1).ToString();
							}
						}
						string suuC = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.C].Text;
						if (!string.IsNullOrEmpty(suuC))
						{
							if (NumberUtility.IsIntParse(suuC))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.C].Text = (int.Parse(suuC) * -1).ToString();
							}
						}
						string suuD = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.D].Text;
						if (!string.IsNullOrEmpty(suuD))
						{
							if (NumberUtility.IsIntParse(suuD))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.D].Text = (int.Parse(suuD) * -1).ToString();
							}
						}

                        //手配取消の色付け
                        ChangeBackColorMaisaiSpread(j);

						// ChangeValue runs after the quantities and colours are final, so it sees
						// the cancelled state of the row.
						ChangeValue(j);
					}
				}
			}
			catch (Exception ex)
			{
				// The handler is async void, so exceptions are reported here instead of being
				// passed back to the menu that raised it.
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}

		/// <summary>
		///         手配取消解除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void TehaiTorikeshiKaijo(object sender, EventArgs e)
		{
			try
			{

				FarPoint.Win.Spread.Model.CellRange[] selections = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

				foreach (FarPoint.Win.Spread.Model.CellRange range in selections)
				{
					for (int j = range.Row; j < range.Row + range.RowCount; j++)
					{
						// Only a flag of exactly "0" is skipped. A row whose flag text is blank or
						// "1" is set to "0" and has its quantities negated.
						if ("0".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text))
						{
							continue;
						}

						Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text = "0";
						// Negating again reverses TehaiTorikeshi; for example "-3" becomes "3". A
						// second run on the same row is prevented by the "0" check above.
						string suuA = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.A].Text;
						if (!string.IsNullOrEmpty(suuA))
						{
							if (NumberUtility.IsIntParse(suuA))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.A].Text = (int.Parse(suuA) * -1).ToString();
							}
						}
						string suuB = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.B].Text;
						if (!string.IsNullOrEmpty(suuB))
						{
							if (NumberUtility.IsIntParse(suuB))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.B].Text = (int.Parse(suuB) * -1).ToString();
							}
						}
						string suuC = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.C].Text;
						if (!string.IsNullOrEmpty(suuC))
						{
							if (NumberUtility.IsIntParse(suuC))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.C].Text = (int.Parse(suuC) * -1).ToString();
							}
						}
						string suuD = Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.D].Text;
						if (!string.IsNullOrEmpty(suuD))
						{
							if (NumberUtility.IsIntParse(suuD))
							{
								Spr_ShijishoMeisai.ActiveSheet.Cells[j, meisaiColumnIndex.D].Text = (int.Parse(suuD) * -1).ToString();
							}
						}

                        //手配取消の色付け
                        ChangeBackColorMaisaiSpread(j);

						ChangeValue(j);
					}
				}
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}

		/// <summary>
		///         再取得
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SaiShutoku(object sender, EventArgs e)
		{

			try
			{

				using (DmsWebRequest req = new DmsWebRequest(this))
				{
					// Only the active row is refreshed. Its attributes are reloaded with
					// isFileImport false, then maker and model are re-read and written over
					// ZAISHITSU and KATASHIKI.
					int rowIndex = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;
                    SetZubanZokuseiInfo(rowIndex, false);
                    SetMakerAndHacchuJouhou(rowIndex, true);

					// ChangeValue comes last so it sees the values that were just reloaded.
					ChangeValue(rowIndex);
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>
		///         部品展開
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TenkaiBuhin(object sender, EventArgs e)
		{

			try
			{

				using (DmsWebRequest req = new DmsWebRequest(this))
				{
					// The expansion request is keyed by the active row's RECORD_ID_MEISAI,
					// KAITEI_NO and SAGYO cells.
					int rowIndex = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;
					string recordId = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.RECORD_ID_MEISAI].Text;
					string kaiteiNo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.KAITEI_NO].Text;
					string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text;

					req.WebAPI = WebAPIDefine.DmsParking;
					req.ProcId = ProcDefine.SELECT;
					req.ProcName = DmsLanguage.GetText(LabelId.lbl_ShijishoBuhinTenkai);

					// PROC_TYPE.EXPAND_BUHINHYO selects the expansion operation on the DmsParking
					// SELECT API, and DataKbn is sent along with it.
					req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), PROC_TYPE.EXPAND_BUHINHYO.ToString());
					req.SetParams(ConstValueParking.ReqParams.RecordId.ToString(), recordId);
					req.SetParams(ConstValueParking.ReqParams.KaiteiNo.ToString(), kaiteiNo);
					req.SetParams(REQ_SHIJI.Sagyo.ToString(), sagyo);
					req.SetParams(REQ_SHIJI.DATA_KBN, this.DataKbn);

					// The post is waited on synchronously, so the form is blocked until the server
					// answers.
					var task = req.DoPostAsync();
					task.Wait();

					if (task.Result)
					{
						// A message id in the response means the server refused or had nothing to
						// expand; the message is shown and no rows are inserted.
						if (!string.IsNullOrWhiteSpace(req.ResMessageId))
						{
							DrawingManagementCommon.DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
							return;
						}

						// Each entry in TenkaiList must hold ZUBAN and SAGYOU keys. A missing key
						// throws, and the exception is shown by the catch below.
						List<Dictionary<string, string>> list = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.TenkaiList.ToString());

						// Rows are written below the active row in list order. For example, with
						// active row 5 and two items, the rows written are 6 and then 7.
						int nextRowIndex = rowIndex;
						foreach (var item in list)
						{
							// After InsertRow at nextRowIndex, the code fills nextRowIndex + 1,
							// which is the row beneath it.
							InsertRow(nextRowIndex, false);
							Spr_ShijishoMeisai.ActiveSheet.Cells[nextRowIndex + 1, meisaiColumnIndex.ZUBAN].Text = item[REQ_SHIJI.ZUBAN.ToString()];
							Spr_ShijishoMeisai.ActiveSheet.Cells[nextRowIndex + 1, meisaiColumnIndex.SAGYO].Text = item[REQ_SHIJI.SAGYOU.ToString()];
							// Every expanded part starts with a quantity of "1" in column A.
							Spr_ShijishoMeisai.ActiveSheet.Cells[nextRowIndex + 1, meisaiColumnIndex.A].Text = "1";
                            // Attributes are set before ChangeValue, and maker data is set after
                            // it, for each inserted row.
                            SetZubanZokuseiInfo(nextRowIndex + 1, false);
							ChangeValue(nextRowIndex + 1);
                            SetMakerAndHacchuJouhou(nextRowIndex + 1, true);

							nextRowIndex++;
						}

						//削除可能に
						EnableJudgeBtn_DelLastRow();
					}
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>
		///  作図指示書明細押下イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void Spr_ShijishoMeisai_ButtonClicked(object sender, EditorNotifyEventArgs e)
		{
			try
			{
				// Only button clicks in the ZU column do anything; clicks in other columns are
				// ignored.
				if (e.Column == meisaiColumnIndex.ZU)
				{
					int rowIndex = e.Row;
					// The file opens only when the row both has a file and passes the record
					// security check in fnc.
					if (fnc.HasFile(rowIndex) && fnc.HasRecordSecurity(rowIndex))
					{
						string recordIdMeisai = fnc.GetMeisaiRecordId(rowIndex);
						DrawingManagement.Common.DmsCommand.GetInstance().OpenRefFile(this, new string[] { recordIdMeisai });
					}
				}
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}

        private void Spr_ShijishoMeisai_Error(object sender, FarPoint.Win.Spread.ErrorEventArgs e)
        {
            try
            {
                //数値外検査
                if (e.EditError == FarPoint.Win.Spread.EditError.Reset)
                {
                    // Only EditError.Reset is cancelled; every other edit error falls through
                    // unchanged.
                    e.Cancel = true;
                }
            }
            catch(Exception ex)
            {
				ShowException(ex);
            }
        }

        // データシート変更イベント
        private void Spr_ShijishoDetailInfo_Change(object sender, ChangeEventArgs e)
		{
			try
			{
				// 図番は大文字に
				if (e.Column == meisaiColumnIndex.ZUBAN)
				{
					// ZUBAN is uppercased before the lookups below, so those lookups always
					// receive the uppercase form.
					Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Text = Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Text.ToUpper();
				}

                // ROW_ADD_FLG is set to "1" only when the edited cell is unlocked and lies in one
                // of the listed input columns. Edits elsewhere leave the flag as it was.
                if (Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Locked == false && (e.Column == meisaiColumnIndex.A || e.Column == meisaiColumnIndex.B
                        || e.Column == meisaiColumnIndex.C || e.Column == meisaiColumnIndex.D || e.Column == meisaiColumnIndex.ZUBAN
                        || e.Column == meisaiColumnIndex.SAGYO || e.Column == meisaiColumnIndex.HINMEI || e.Column == meisaiColumnIndex.ZAISHITSU
                        || e.Column == meisaiColumnIndex.KATASHIKI || e.Column == meisaiColumnIndex.BIKO))
                {
					Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.ROW_ADD_FLG].Text = "1";
				}
                if (e.Column == meisaiColumnIndex.ZUBAN)
                {
                    // A ZUBAN change reloads attributes with isFileImport false, then reloads
                    // maker data, which overwrites ZAISHITSU and KATASHIKI.
                    SetZubanZokuseiInfo(e.Row);
                    
                    SetMakerAndHacchuJouhou(e.Row, true);
                }
                if (e.Column == meisaiColumnIndex.SAGYO)
                {
                    SetMakerAndHacchuJouhou(e.Row, true);
                }
				if (e.Column == meisaiColumnIndex.A || e.Column == meisaiColumnIndex.B || e.Column == meisaiColumnIndex.C || e.Column == meisaiColumnIndex.D || e.Column == meisaiColumnIndex.SAGYO)
				{
					// Editing a quantity or SAGYO triggers the kumizu lookup, but only while SAGYO
					// is non-blank.
					if (!string.IsNullOrWhiteSpace(Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.SAGYO].Text))
					{
						SetKumizu(e.Row);
					}
                }
                //部品表と同じ色に
                if (e.Column == meisaiColumnIndex.HINMEI)
                {
                    // A manual edit of HINMEI, ZAISHITSU or KATASHIKI marks the cell in
                    // Aquamarine. SetMakerAndHacchuJouhou resets the colour of the last two when
                    // it writes them.
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.HINMEI].BackColor = Color.Aquamarine;
                }
                if (e.Column == meisaiColumnIndex.ZAISHITSU)
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.ZAISHITSU].BackColor = Color.Aquamarine;
                }
                if (e.Column == meisaiColumnIndex.KATASHIKI)
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.KATASHIKI].BackColor = Color.Aquamarine;
                }
		
                // The editable state of the row is recalculated from whether Btn_Regist is
                // disabled, after all of the row's values are settled.
                fnc.EnabledShijishoMaisaiSpread(e.Row, !Btn_Regist.Enabled);

                ChangeValue(e.Row);
			}
			catch (Exception ex)
			{
				// This handler is not async, so the report task is waited on directly.
				DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name).Wait();
			}
		}

		/// <summary>
		/// 図番属性情報セット
		/// </summary>
		/// <param name="rowIndex"></param>
		private void SetZubanZokuseiInfo(int rowIndex, bool isFileImport = false)
		{
            // This passes straight through to fnc, which keeps the attribute logic shared with
            // other callers.
            fnc.SetZubanZokuseiInfo(rowIndex, isFileImport);
        }

        /// <summary>
        /// 図番属性取得
        /// </summary>
        private Dictionary<string, string> SelectZokusei(string kataban, string sagyo, string suuA, string suuB, string suuC, string suuD,
                    string uchisu_A_Flg, string uchisu_B_Flg, string uchisu_C_Flg, string uchisu_D_Flg)
        {
			// SelectZokusei sends the zuban, SAGYO, the four quantities and the four uchisu flags,
			// and returns the first entry of ZUBAN_ZOKUSEI_LIST.
			using (DmsWebRequest req = new DmsWebRequest(this))
			{
				req.WebAPI = WebAPIDefine.DmsParking;
				req.ProcId = ProcDefine.SELECT;
				req.ProcName = DmsLanguage.GetText(LabelId.lbl_ShijishoZubanZokusei);
				req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), PROC_TYPE.GET_ZOKUSEI.ToString());
				req.SetParams(REQ_SHIJI.Zuban.ToString(), kataban);
				req.SetParams(REQ_SHIJI.Sagyo.ToString(), sagyo);
				req.SetParams(REQ_SHIJI.SuuA.ToString(), suuA);
				req.SetParams(REQ_SHIJI.SuuB.ToString(), suuB);
				req.SetParams(REQ_SHIJI.SuuC.ToString(), suuC);
				req.SetParams(REQ_SHIJI.SuuD.ToString(), suuD);
				req.SetParams(REQ_SHIJI.Uchisu_A_Flg.ToString(), uchisu_A_Flg);
				req.SetParams(REQ_SHIJI.Uchisu_B_Flg.ToString(), uchisu_B_Flg);
				req.SetParams(REQ_SHIJI.Uchisu_C_Flg.ToString(), uchisu_C_Flg);
				req.SetParams(REQ_SHIJI.Uchisu_D_Flg.ToString(), uchisu_D_Flg);
                req.SetParams(REQ_SHIJI.DATA_KBN, this.DataKbn);
				var task = req.DoPostAsync(true);
				task.Wait();

				if (task.Result)
				{
					// It returns null in three cases: the server returned a message id, the list
					// is empty, or the post failed.
					if (!string.IsNullOrWhiteSpace(req.ResMessageId))
					{
						return null;
					}

					List<Dictionary<string, string>> list = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.ZUBAN_ZOKUSEI_LIST.ToString());

					if (list.Count < 1)
					{
						return null;
					}

					Dictionary<string, string> zokusei = list[0];
					return zokusei;
				}
				else
				{
					return null;
				}
			}
        }

        /// <summary>
        /// メーカー、発注情報
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="isZaishitsuKatashikiUpdate"></param>
        private void SetMakerAndHacchuJouhou(int rowIndex, bool isZaishitsuKatashikiUpdate = true)
        {
            string shijishoNo = Lbl_ShijishoNo.Text;
            string kataban = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].Text;
            string recordId = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.RECORD_ID_MEISAI].Text;
            string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text;

			// Maker data is looked up by instruction number, zuban, record id and SAGYO.
			Dictionary<string, string> maker = SelectMakerAndHacchuJouhou(shijishoNo, kataban, recordId, sagyo);

			if (maker != null)
			{
				// The text in both cells is replaced only when ZUBAN is non-blank. Their colour is
				// reset whenever the flag is true, even when ZUBAN is blank.
				if (isZaishitsuKatashikiUpdate)
				{
					if (!string.IsNullOrWhiteSpace(kataban))
					{
						Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZAISHITSU].Text = maker[REQ_SHIJI.MAKER_NAME.ToString()];
					}
					//色解除
					Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZAISHITSU].ResetBackColor();
				}
				if (isZaishitsuKatashikiUpdate)
				{
					if (!string.IsNullOrWhiteSpace(kataban))
					{
						Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.KATASHIKI].Text = maker[REQ_SHIJI.MODEL_NUMBER.ToString()];
					}
					//色解除
					Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.KATASHIKI].ResetBackColor();
                }
			}
		}

		/// <summary>
        /// メーカー、発注情報取得
        /// </summary>
        /// <param name="shijishoNo"></param>
        /// <param name="kataban"></param>
        /// <param name="recordId"></param>
        /// <param name="sagyo"></param>
        /// <returns></returns>
        private Dictionary<string, string> SelectMakerAndHacchuJouhou(string shijishoNo, string kataban, string recordId, string sagyo)
        {
			// If the post fails, ret is returned empty; the caller then sees no null but also no
			// keys.
			Dictionary<string, string> ret = new Dictionary<string, string>();

			using (DmsWebRequest req = new DmsWebRequest(this))
			{
				req.WebAPI = WebAPIDefine.DmsParking;
				req.ProcId = ProcDefine.SELECT;
				req.ProcName = DmsLanguage.GetText(LabelId.lbl_ShijishoHacchumeisaiHacchu);
                req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), PROC_TYPE.GET_MAKER.ToString());
				req.SetParams(REQ_SHIJI.ShijishoNo.ToString(), shijishoNo);
				req.SetParams(REQ_SHIJI.Zuban.ToString(), kataban);
                req.SetParams(ConstValueParking.ReqParams.RecordId.ToString(), recordId);
				req.SetParams(REQ_SHIJI.Sagyo.ToString(), sagyo);
                req.SetParams(REQ_SHIJI.DATA_KBN, this.DataKbn);
				var task = req.DoPostAsync(true);
				task.Wait();

				if (task.Result)
				{
					if (!string.IsNullOrWhiteSpace(req.ResMessageId))
					{
						return null;
					}

					List<Dictionary<string, string>> list = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.MakerList.ToString());

					// Only the first row of MakerList is used.
					if (list != null && list.Count > 0)
					{
						ret.Add(REQ_SHIJI.MAKER_NAME.ToString(), list[0][REQ_SHIJI.MAKER_NAME.ToString()]);
						ret.Add(REQ_SHIJI.MODEL_NUMBER.ToString(), list[0][REQ_SHIJI.MODEL_NUMBER.ToString()]);
					}
					else
					{
						// When no maker is found, both keys map to empty strings, so the caller
						// clears ZAISHITSU and KATASHIKI instead of keeping stale values.
						ret.Add(REQ_SHIJI.MAKER_NAME.ToString(), string.Empty);
						ret.Add(REQ_SHIJI.MODEL_NUMBER.ToString(), string.Empty);
					}
				}
			}

			return ret;
        }

		/// <summary>
		/// ABCD数、枠外チェック、種類によって組図の図番、作業がセットされる
		/// </summary>
		/// <param name="rowIndex"></param>
		private void SetKumizu(int rowIndex)
		{
			string zuban = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].Text;
			string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text;
			// Each quantity is passed through InspectionNumberFormat before it is sent, and the
			// uchisu flags below are taken from the raw cell text.
			string suuA = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text, true);
			string suuB = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text, true);
			string suuC = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text, true);
			string suuD = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text, true);
			// Each uchisu flag is "1" when IsUchisuu accepts the cell text and "0" otherwise.
			string uchisu_A_Flg = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text) ? "1" : "0";
			string uchisu_B_Flg = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text) ? "1" : "0";
			string uchisu_C_Flg = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text) ? "1" : "0";
			string uchisu_D_Flg = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text) ? "1" : "0";

			Dictionary<string, string> kumizu = SelectKumizuJouhou(zuban, sagyo, suuA, suuB, suuC, suuD,
				uchisu_A_Flg, uchisu_B_Flg, uchisu_C_Flg, uchisu_D_Flg);

			if (kumizu != null)
			{
				string kumizuZuban = string.Empty;
				// A key missing from the response counts as an empty string.
				if (kumizu.ContainsKey(REQ_SHIJI.KUMIZU_ZUBAN.ToString()))
				{
                    kumizuZuban = kumizu[REQ_SHIJI.KUMIZU_ZUBAN.ToString()];
				}
				string kumizuSagyo = string.Empty;
				if (kumizu.ContainsKey(REQ_SHIJI.KUMIZU_SAGYO.ToString()))
				{
                    kumizuSagyo = kumizu[REQ_SHIJI.KUMIZU_SAGYO.ToString()];
				}

				// 枠外なら
				if (!string.IsNullOrEmpty(kumizuZuban) || !string.IsNullOrEmpty(kumizuSagyo))
				{
					// BIKO is overwritten with the zuban followed by the work value, joined with
					// no separator; for example "X1" and "Y" give "X1Y". When both are empty, BIKO
					// keeps its previous text.
					Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.BIKO].Text = kumizuZuban + kumizuSagyo;
				}
			}
		}
	}
}
