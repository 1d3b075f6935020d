/*
 * Gathers the instruction-sheet header inputs into a string dictionary, validates the call-up,
 * numbering and detail inputs, and handles several control events of the GP0002R_Shijisho form.
 * GetHeaderData reads the header controls and the form fields recordIdShijishoHeader, kaiteiNo and
 * tourokuStatusCD, and fills the rest with fixed values. The DataTable helpers act on detail rows:
 * GetMatchRowIndex and GetMaxValue can be limited to one GROUPING value, while
 * IncrementTargetIntValue and editUchisu rewrite column values in place. The add-row and
 * delete-row handlers edit the DataTable bound to Spr_ShijishoMeisai and then reset the delete
 * button. On closing, the form may ask for confirmation, refreshes a G0002P_Main owner after an
 * update, and empties the PDF conversion folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementParking.Const;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Validation;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Utility;
using System.Data.OleDb;
using System.Diagnostics.Eventing.Reader;
using Stec.Common.Exception;
using DrawingManagementParking.Common;
using NPOI.SS.Formula.Functions;

namespace DrawingManagementParking.Window
{
	/// <summary>
	/// 竣功図登録/指示書登録(以下登録画面という)
	/// </summary>
	public partial class GP0002R_Shijisho : DmsBaseForm
	{
		/// <summary>
		/// 指示書ヘッダーディクショナリ
		/// </summary>
		/// <returns></returns>
		private Dictionary<string, string> GetHeaderData()
		{
			// Keys are the enum member names as strings, so callers look values up by those names;
			// Add throws ArgumentException if a key is added twice, so each key may appear only
			// once.
			Dictionary<string, string> dict = new Dictionary<string, string>();

			// The record ID and revision number come from form fields rather than controls, so
			// they must already be set before this is called.
			dict.Add(TBW_SHIJISHO_HEADER.RECORD_ID.ToString(), recordIdShijishoHeader);				//レコードID
			dict.Add(TBW_SHIJISHO_HEADER.KAITEI_NO.ToString(), kaiteiNo);                           // 改訂番号
			dict.Add(TBW_SHIJISHO_HEADER.SHIJISHONO.ToString(), Lbl_ShijishoNo.Text);               //指示書番号
			dict.Add(TBW_SHIJISHO_HEADER.TOUROKU_KBN.ToString(), tourokuStatusCD);					//登録区分
			dict.Add(TBW_SHIJISHO_HEADER.KATASHIKI.ToString(), Txt_Katashiki.Text);					//型式
			dict.Add(TBW_SHIJISHO_HEADER.NONYUSAKI.ToString(), Txt_Nonyusaki.Text);					//納入先
			dict.Add(TBW_SHIJISHO_HEADER.SAKUBAN.ToString(), Txt_Sakuban.Text);						//作番
			dict.Add(TBW_SHIJISHO_HEADER.MAGOBAN.ToString(), Txt_Magoban.Text);						//間
			// The (string) cast yields null when the combo has no selection, so the value goes in
			// as null rather than throwing.
			dict.Add(TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString(), (string) Cmb_SeihinKbn.SelectedValue);			//製品区分
			// Display names are stored next to their codes under ShijishoCommonFunc keys, which
			// are not TBW_SHIJISHO_HEADER columns.
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.SEIHIN_KBN_NAME.ToString(), Cmb_SeihinKbn.Text);	//製品区分名
			dict.Add(TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString(), (string) Cmb_Bunsho.SelectedValue);				//文書コード
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.BUNSHO_SHURUI_NAME.ToString(), Cmb_Bunsho.Text);	//文章種類名
			// The issue date is always null here; no control supplies it.
			dict.Add(TBW_SHIJISHO_HEADER.HAKKO_DATE.ToString(), null);												//発行日
			dict.Add(TBW_SHIJISHO_HEADER.HAKKO_NAME.ToString(), Txt_HakkoName.Text);								//発行者氏名
			dict.Add(TBW_SHIJISHO_HEADER.HAKKO_RIYU.ToString(), Txt_HakkoRiyu.Text);								//発行理由
			dict.Add(TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_1.ToString(), Txt_KanrenShijishoNo1.Text);				//関連指示書番号１
			dict.Add(TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_2.ToString(), Txt_KanrenShijishoNo2.Text);				//関連指示書番号２
			dict.Add(TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_3.ToString(), Txt_KanrenShijishoNo3.Text);				//関連指示書番号３
			dict.Add(TBW_SHIJISHO_HEADER.JISSHI.ToString(), Txt_Jisshi.Text);										//実施
			dict.Add(TBW_SHIJISHO_HEADER.BAD_CODE.ToString(), Cmb_BadCode.Text);									//バッドコード
			// The parts-list number and the four drawing-correction flags below always get fixed
			// defaults: an empty string and "0".
			dict.Add(TBW_SHIJISHO_HEADER.BUHINHYO_NO.ToString(), string.Empty);										//部品表番号
			dict.Add(TBW_SHIJISHO_HEADER.GENZU_TEISEI_SUMI.ToString(), "0");	//原図訂正済
			dict.Add(TBW_SHIJISHO_HEADER.GENZU_TEISEI_MI.ToString(), "0");	//原図訂正未
			dict.Add(TBW_SHIJISHO_HEADER.GENZU_TEISEI_FUYO.ToString(), "0");	//原図訂正不要
			dict.Add(TBW_SHIJISHO_HEADER.GENZU_TEISEI_HIKAESUMI.ToString(), "0");	//原図訂正控済

			dict.Add(TBW_SHIJISHO_HEADER.TEHAISEQNO.ToString(), Txt_Tehaiseqno.Text);				//手配SEQNO
			dict.Add(TBW_SHIJISHO_HEADER.DAISU_D.ToString(), Txt_DaisuD.Text);						//台数D
			dict.Add(TBW_SHIJISHO_HEADER.DAISU_C.ToString(), Txt_DaisuC.Text);						//台数C
			dict.Add(TBW_SHIJISHO_HEADER.DAISU_B.ToString(), Txt_DaisuB.Text);						//台数B
			dict.Add(TBW_SHIJISHO_HEADER.DAISU_A.ToString(), Txt_DaisuA.Text);						//台数A
			dict.Add(TBW_SHIJISHO_HEADER.MAIL_GROUP_ID.ToString(), (string) Cmb_MailHaishinGroup.SelectedValue);	//メール配信グループID
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.MAILE_HAISHIN_GROUP_NAME.ToString(), Cmb_MailHaishinGroup.Text);	//メール配信グループ名
			dict.Add(TBW_SHIJISHO_HEADER.TOKKIJIKO.ToString(), Txt_Tokki.Text);										//特記事項
			// The checkbox state is stored as the number string returned by ConvertUtility.ToInt,
			// with 0 as its fallback.
			dict.Add(TBW_SHIJISHO_HEADER.TEHAI_SHIJIMAIL_FLG.ToString(), ConvertUtility.ToInt(Chk_MaileHaishin.Checked, 0).ToString());				//手配指示発行時メール配信フラグ
			dict.Add(TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString(), Date_KiboNoki.Text);					//希望納期
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_HIKAE.ToString(), Txt_HaifuHikae.Text);				//ﾃﾌﾟ巻物-配布ﾋｶｴ
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_2_NAME.ToString(), Txt_Haifu2Name.Text);				//配布-補1名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_2.ToString(), Txt_Haifu2.Text);						//配布-補1
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_3_NAME.ToString(), Txt_Haifu3Name.Text);				//配布-補2名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_3.ToString(), Txt_Haifu3.Text);						//配布-補2
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_4_NAME.ToString(), Txt_Haifu4Name.Text);				//配布-補3名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_4.ToString(), Txt_Haifu4.Text);						//配布-補3
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_5_NAME.ToString(), Txt_Haifu5Name.Text);				//配布-補4名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_5.ToString(), Txt_Haifu5.Text);						//配布-補4
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_6_NAME.ToString(), Txt_Haifu6Name.Text);				//配布-補5名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_6.ToString(), Txt_Haifu6.Text);						//配布-補5
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_7_NAME.ToString(), Txt_Haifu7Name.Text);				//配布-補6名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_7.ToString(), Txt_Haifu7.Text);						//配布-補6
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_8_NAME.ToString(), Txt_Haifu8Name.Text);				//配布-補7名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_8.ToString(), Txt_Haifu8.Text);						//配布-補7
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_9_NAME.ToString(), Txt_Haifu9Name.Text);				//配布-補8名称
			dict.Add(TBW_SHIJISHO_HEADER.HAIFU_9.ToString(), Txt_Haifu9.Text);						//配布-補8

			// All five local file paths start out as empty strings.
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH1.ToString(), string.Empty);
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH2.ToString(), string.Empty);
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH3.ToString(), string.Empty);
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH4.ToString(), string.Empty);
			dict.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH5.ToString(), string.Empty);

			// Each radio button is stored as "1" when checked and "0" otherwise.
			dict.Add(TBW_SHIJISHO_HEADER.TEHAI_HAKKO_KBN.ToString(), Rdb_TehaiShiziKanryo.Checked ? "1" : "0");					//手配-指示発行区分
			dict.Add(TBW_SHIJISHO_HEADER.HOSYU_FLG.ToString(), Rdb_HoshuYo.Checked ? "1" : "0");						//補修要フラグ
			dict.Add(TBW_SHIJISHO_HEADER.SUETSUKE_FLG.ToString(), Rdb_SuetsukeYo.Checked ? "1" : "0");                  //据付要フラグ
			// Unlike the (string) casts above, this line calls ToString on SelectedValue, so
			// Cmb_KanriCode must have a selection or the call throws; the same holds for
			// Cmb_AssyCode and Cmb_GenpinShori below.
			dict.Add(TBW_SHIJISHO_HEADER.KANRI_CODE.ToString(), Cmb_KanriCode.SelectedValue.ToString());                //管理コード
			dict.Add(TBW_SHIJISHO_HEADER.HYOMEN_SYORI.ToString(), Txt_HyomenShori.Text);                                //表面処理
			dict.Add(TBW_SHIJISHO_HEADER.ASSY_CODE.ToString(), Cmb_AssyCode.SelectedValue.ToString());                  //アッシーコード
			dict.Add(ShijishoCommonFunc.COLUMNS.ASSY_NAME.ToString(), Cmb_AssyCode.Text);   //アッシーコード名
			dict.Add(TBW_SHIJISHO_HEADER.GENPIN_SYORI.ToString(), Cmb_GenpinShori.SelectedValue.ToString());            //現品処理
			// The key is built by string interpolation, giving the enum name followed by "_NAME".
			dict.Add($"{TBW_SHIJISHO_HEADER.GENPIN_SYORI}_NAME", Cmb_GenpinShori.Text);
			// Each work row A to D supplies two values: the free text from its Goki box and its
			// management number from its Kanri box.
			dict.Add(TBW_SHIJISHO_HEADER.FREE_A.ToString(), Txt_SagyoA_Goki.Text);
			dict.Add(TBW_SHIJISHO_HEADER.KANRI_NO_A.ToString(), Txt_SagyoA_Kanri.Text);
			dict.Add(TBW_SHIJISHO_HEADER.FREE_B.ToString(), Txt_SagyoB_Goki.Text);
			dict.Add(TBW_SHIJISHO_HEADER.KANRI_NO_B.ToString(), Txt_SagyoB_Kanri.Text);
			dict.Add(TBW_SHIJISHO_HEADER.FREE_C.ToString(), Txt_SagyoC_Goki.Text);
			dict.Add(TBW_SHIJISHO_HEADER.KANRI_NO_C.ToString(), Txt_SagyoC_Kanri.Text);
			dict.Add(TBW_SHIJISHO_HEADER.FREE_D.ToString(), Txt_SagyoD_Goki.Text);
			dict.Add(TBW_SHIJISHO_HEADER.KANRI_NO_D.ToString(), Txt_SagyoD_Kanri.Text);



			return dict;
		}

		/// <summary>
		/// 指示書呼出項目(F9)のバリデートを実施する
		/// </summary>
		private void ValidateShijishoYobidashi()
		{
			//指示書呼出
			Validator.ValidateRequired(DmsLanguage.GetText(LabelId.LABELID_551), Txt_ShijishoNoYobidashi);
		}

		/// <summary>
		/// 採番項目のバリデートを実施する
		/// </summary>
		private void ValidateSaiban()
		{
			//製品区分
			Validator.ValidateRequiredSelected(DmsLanguage.GetText(LabelId.LABELID_455), Cmb_SeihinKbn);
			//文書種別
			Validator.ValidateRequiredSelected(DmsLanguage.GetText(LabelId.LABELID_137), Cmb_Bunsho);
			//作番
			Validator.ValidateRequired(DmsLanguage.GetText(LabelId.LABELID_456), Txt_Sakuban);
			// The checks on Sakuban run in this order: required, half-width alphanumeric or
			// symbol, then a length limit of 10.
			ValidateHalfsizeAlphanumericSymbol(DmsLanguage.GetText(LabelId.LABELID_456), Txt_Sakuban);
			Validator.ValidateLength(DmsLanguage.GetText(LabelId.LABELID_456), Txt_Sakuban, 10);
			//間
			Validator.ValidateRequired(DmsLanguage.GetText(LabelId.LABELID_599), Txt_Magoban);
			// Magoban must be present and an integer, with 6 as its length limit.
			Validator.ValidateInteger(DmsLanguage.GetText(LabelId.LABELID_599), Txt_Magoban);
			Validator.ValidateLength(DmsLanguage.GetText(LabelId.LABELID_599), Txt_Magoban, 6);
		}

		/// <summary>
		/// 添付物フレーム内の連絡書番号入力欄のバリデートを実施する
		/// </summary>
		private void ValidateSonaetsuke()
		{

			// If the detail sheet has no rows, LogicException E0001 is thrown, with the
			// LABELID_679 text as its message argument.
			if (Spr_ShijishoMeisai.ActiveSheet.RowCount == 0)
			{
				string msgId = "E0001";
				object[] args = new string[] { DmsLanguage.GetText(LabelId.LABELID_679) };
				throw new LogicException(msgId, args);
			}

			// Each row's ZUBAN cell is checked for a value and against a length limit of 256, with
			// the LABELID_562 text as the field label.
			for (int i = 0; i < Spr_ShijishoMeisai.ActiveSheet.RowCount; i++)
			{
				this.ValidateRequired(Spr_ShijishoMeisai, i, meisaiColumnIndex.ZUBAN, DmsLanguage.GetText(LabelId.LABELID_562));
				this.ValidateLength(Spr_ShijishoMeisai, i, meisaiColumnIndex.ZUBAN, 256, DmsLanguage.GetText(LabelId.LABELID_562), true);
			}
		}

		/// <summary>
		/// DataTableに対して指定した列の整数値をインクリメントする
		/// </summary>
		/// <param name="dataTable">データテーブル</param>
		/// <param name="columnName">列名</param>
		/// <param name="criteriaValue">基準値</param>
		private void IncrementTargetIntValue(DataTable dataTable, string columnName, int criteriaValue)
		{
			// Only rows whose value is at or above criteriaValue are changed; for example, with
			// criteriaValue 3, the values 1, 3 and 5 become 1, 4 and 6.
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				DataRow row = dataTable.Rows[i];

				// 基準値に満たない場合は対象外
				int value = ConvertUtility.ToInt(row[columnName], default(int));

				// ConvertUtility.ToInt falls back to 0 for a value it cannot convert; that 0 is
				// then compared like any other value.
				if (value < criteriaValue)
				{
					continue;
				}

				// The value is written back as an int, so a cell that held text becomes numeric.
				row[columnName] = value + 1;
			}
		}

		/// <summary>
		/// 指定したデータテーブルから一致する行を返す
		/// </summary>
		/// <param name="dataTable">データテーブル</param>
		/// <param name="columnName">列名</param>
		/// <param name="value">値</param>
		/// <returns></returns>
		private int GetMatchRowIndex(DataTable dataTable, string group, string columnName, string value)
		{
			// The index returned is the row's position in dataTable.Rows, not its position among
			// rows of the group.
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				DataRow row = dataTable.Rows[i];

				// A null group searches every row; otherwise rows whose GROUPING text differs from
				// group are skipped, using an exact case-sensitive comparison.
				if (group != null && !string.Equals(ConvertUtility.ToString(row[ShijishoCommonFunc.SHIJISHO_MEISAI.GROUPING.ToString()], ""), group))
				{
					continue;
				}

				// Values are compared as strings, and a null cell is read as "", so passing ""
				// matches empty cells.
				if (string.Equals(ConvertUtility.ToString(row[columnName], ""), value))
				{
					return i;
				}
			}

			// -1 means no row matched.
			return -1;
		}

		/// <summary>
		/// 指定したシートから一致する行を返す（常に-1を返す）
		/// </summary>
		/// <param name="sheetView">シート</param>
		/// <param name="columnIndex">列インデックス</param>
		/// <param name="value">値</param>
		/// <returns></returns>
		private int GetMatchRowIndex(SheetView sheetView, string group, int columnIndex, string value)
		{
			for (int i = 0; i < sheetView.Rows.Count; i++)
			{
				continue;
			}

			return -1;
		}

		/// <summary>
		/// 指定したデータテーブルからグループ内の最大値を返す
		/// </summary>
		/// <param name="dataTable">データテーブル</param>
		/// <param name="group">グループ</param>
		/// <param name="columnName">列名</param>
		/// <returns></returns>
		private int GetMaxValue(DataTable dataTable, string group, string columnName)
		{
			// The maximum starts at 0, so an empty table, an empty group or only negative values
			// all give 0.
			int max = 0;

			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				DataRow row = dataTable.Rows[i];

				// Same group filter as GetMatchRowIndex; for example, group "A" rows holding 2 and
				// 5 plus a group "B" row holding 9 give 5 for group "A".
				if (group != null && !string.Equals(ConvertUtility.ToString(row[ShijishoCommonFunc.SHIJISHO_MEISAI.GROUPING.ToString()], ""), group))
				{
					continue;
				}

				int val = ConvertUtility.ToInt(row[columnName], default(int));

				if (val > max)
				{
					max = val;
				}
			}

			return max;
		}

		#region タブページ フォームイベント
		/// <summary>
		/// フォーム終了(×ボタン押下）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GP0002_Shijisho_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// In the designer, the handler returns without doing anything.
				if (DesignMode) return;

				// 添付データの取得
				DataTable dtSource = Con_AddedFiles.AllRows;

				if (dtSource.Rows.Count > 0)
				{

					// ローカルパスが空でないものの数
					string selectString = ShijishoCommonFunc.COLUMNS.LOCAL_PATH.ToString() + " <> ''";
					// DataTable.Select applies the filter expression "LOCAL_PATH <> ''" and counts
					// the attachment rows whose local path text is non-empty.
					int length = dtSource.Select(selectString).Length;

					if (length > 0)
					{
						// When such rows exist, message QP0008 is shown; any answer other than Yes
						// cancels the close and skips the steps below.
						DialogResult result = DMSMessageBox.ShowMessage("QP0008");

						if (result != DialogResult.Yes)
						{
							e.Cancel = true;
							return;
						}
					}
				}
			
				// 登録された時
				if (isUpdated)
				{
					// Owner is used first and OwnerForm only when Owner is null; the cast throws
					// if Owner is a form that is not a DmsBaseForm.
					DmsBaseForm b = (DmsBaseForm)Owner ?? OwnerForm;

					if (b != null)
					{
						// Only a G0002P_Main owner is refreshed, for the F8_COMUCHECK_KIHYO_COPY
						// folder type; other owners are left untouched.
						if (b is G0002P_Main)
						{
							((G0002P_Main)b).Refresh(DmsCommonConstValue.FOLDER_TYPE.F8_COMUCHECK_KIHYO_COPY);
						}
					}
				}

				// The folder's contents are removed but the folder itself is kept.
				string path = fnc.GetPdfConvertFolder();

				// PDF添付する時のフォルダがあれば
				if (System.IO.Directory.Exists(path))
				{
					// 変換先フォルダの情報取得
					DirectoryInfo di = new DirectoryInfo(path);

					// 変換先フォルダにあるファイルの削除
					foreach (FileInfo f in di.GetFiles())
					{
						f.Delete();
					}

					// 変換先フォルダにあるフォルダの削除
					foreach (DirectoryInfo d in di.GetDirectories())
					{
						// The true argument deletes each subfolder together with everything inside
						// it.
						d.Delete(true);
					}
				}

				Dispose();
			}
			catch (Exception ex)
			{
				// Any failure in the steps above is shown through ShowException; when that
				// happens, Dispose is not reached.
				ShowException(ex);
			}
		}


		/// <summary>
		/// Handles clicks on the section toggle images by building the lists of controls to expand
		/// and collapse, then passing them to fnc.ToggleControlDisp.
		/// </summary>
		private async void OnToggleDispImageClick(object sender, EventArgs e)
		{
			try
			{
				var dispExpand = new List<Control>();
				var dispCollapse = new List<Control>();
				// The cast throws if the sender is not a PictureBox; that exception is reported by
				// the catch block.
				var target = (PictureBox)sender;
				if (target == Img_ShijishoHeader)
				{
					// Toggling the header group also passes the compact model label and text box
					// as the controls to collapse.
					dispExpand.Add(Grp_ShijishoHeader);
					dispCollapse.Add(Lbl_View_Katashiki);
					dispCollapse.Add(Txt_View_Katashiki);
				}
				else if (target == Img_SeisakuOrder)
				{
					dispExpand.Add(Grp_SeisakuOrder);
				}
				else if (target == Img_Tokki)
				{
					dispExpand.Add(Txt_Tokki);
				}
				else if (target == Img_Sagyo)
				{
					dispExpand.Add(Grp_Sagyo);
				}

				fnc.ToggleControlDisp(target, dispExpand, dispCollapse);
			}
			catch (Exception ex)
			{
				// Errors are reported through DmsSendException with the user ID and form name
				// instead of being rethrown, since an async void handler has no caller to receive
				// them.
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}
		#endregion

		#region Cmb_BadCode Leave イベント
		/// <summary>
		/// Cmb_BadCode Leave イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void Cmb_BadCode_Leave(object sender, EventArgs e)
		{
			try
			{
				// ToUpper uses the current culture, and GetHeaderData later reads this uppercased
				// text as the bad code.
				Cmb_BadCode.Text = Cmb_BadCode.Text.ToUpper();
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}
		#endregion

		#region Txt_Katashiki TextChangedイベント
		/// <summary>
		/// Txt_Katashiki TextChangedイベント
		/// 型式入力欄を入力するたびに表示欄を更新する。
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント</param>
		private void Txt_Katashiki_TextChanged(object sender, EventArgs e)
		{
			// 入力値を表示欄に反映（コントロール上で入力関係は実施できる対応）
			Txt_View_Katashiki.Text = Txt_Katashiki.Text;
		}

		/// <summary>
		/// Txt_View_Katashiki TextChangedイベント
		/// 型式表示欄を入力するたびに入力欄を更新する。
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">イベント</param>
		private void Txt_View_Katashiki_TextChanged(object sender, EventArgs e)
		{
			// 入力値を入力欄に反映（コントロール上で入力関係は実施できる対応）
			Txt_Katashiki.Text = Txt_View_Katashiki.Text;
		}
		#endregion

		#region Btn_AddRow_Click イベント
		/// <summary>
		/// Appends an empty detail row, rebinds the sheet, and updates the newly added last row.
		/// </summary>
		private async void Btn_AddRow_Click(object sender, EventArgs e)
		{
			// 明細の行追加 -------------------

			try
			{
				// The sheet's DataSource must be a DataTable, or this cast throws.
				DataTable dataTable = ((DataTable) Spr_ShijishoMeisai.DataSource);

				AddEmptyRowMeisaiTable(dataTable);
				
				// 親子セルのスタイルが付与されるため、再設定
				Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataTable);

				// The last sheet row is the row just added, and it is passed with false.
				fnc.EnabledShijishoMaisaiSpread(Spr_ShijishoMeisai.ActiveSheet.RowCount - 1, false);

				// 削除系のボタン制御
				EnableJudgeBtn_DelLastRow();
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}
		#endregion

		#region Btn_DelLastRow_Click イベント
		/// <summary>
		/// Removes the last row of the detail DataTable while keeping the sheet's active row
		/// position.
		/// </summary>
		private async void Btn_DelLastRow_Click(object sender, EventArgs e)
		{
			try
			{
				// 元々のactiveindexを記録する
				int activeCount = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;

				// 明細のデータテーブル取得
				DataTable dataTable = ((DataTable) Spr_ShijishoMeisai.DataSource);

				// 最後の行になったら、削除でrowindexが削除された後指定される可能性があるため、先に取得
				int rowIndex = Spr_ShijishoMeisai.ActiveSheet.RowCount;

				if (rowIndex >= 0)
				{
					// The last DataTable row is the one removed, taken as RowCount minus 1.
					int meisairowCount = rowIndex - 1;
					DataRow row = dataTable.Rows[meisairowCount];
					dataTable.Rows.RemoveAt(meisairowCount);

					// 行がなくなった場合は、そのままだと行を追加ができなくなるため、空行を追加する
					if (dataTable.Rows.Count == 0)
					{
						// Rebinding through SetKouban is done only in this case, after a
						// replacement empty row is added.
						AddEmptyRowMeisaiTable(dataTable);
						Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataTable);
					}
				}

				// The saved active row index is restored after the removal.
				Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex = activeCount;

				// 削除系のボタン制御
				EnableJudgeBtn_DelLastRow();
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}
		#endregion

		#region EnableJudgeBtn_DelLastRow
		/// <summary>
		/// EnableJudgeBtn_DelLastRow
		/// </summary>
		private void EnableJudgeBtn_DelLastRow()
		{
			// 行数に応じて削除ボタンの使用可否を切り替える
			int rowIndex = Spr_ShijishoMeisai.ActiveSheet.RowCount;


			// 行数が0以上であれば操作可能
			if (rowIndex >=0)
			{
				// The delete button's state is set from the sheet's row count each time rows are
				// added or removed.
				Btn_DelLastRow.Enabled = true;
			}

			// それ以外は使用不可
			else
			{
				Btn_DelLastRow.Enabled = false;
			}
		}
		#endregion

		/// <summary>
		/// 指示書呼出のLeaveイベント
		/// </summary>
		private async void Txt_ShijishoNoYobidashi_Leave(object sender, EventArgs e)
		{
			// The text is uppercased with the current culture when focus leaves the call-up box.
			try
			{
				//小文字を大文字に変換
				Txt_ShijishoNoYobidashi.Text = Txt_ShijishoNoYobidashi.Text.ToUpper();
			}
			catch (Exception ex)
			{
				await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
			}
		}

		/// <summary>
		/// 内数を編集する。
		/// </summary>
		/// <param name="shijishoMeisai"></param>
		private void editUchisu(DataTable shijishoMeisai)
		{
			// For each row, the D, C, B and A columns are handled the same way: the flag is set to
			// "1" and the value reformatted when IsUchisuu accepts it, and set to "0" otherwise.
			for (int j = 0; j < shijishoMeisai.Rows.Count; j++)
			{
				DataRow row = shijishoMeisai.Rows[j];

				// D内数の編集
				if (IsUchisuu(row[TBW_SHIJISHO_MEISAI.D.ToString()].ToString()))
				{
					// The flag is set before the value is reformatted, and IsUchisuu tests the
					// original text.
					row[TBW_SHIJISHO_MEISAI.UCHISU_D_FLG.ToString()] = "1";
					row[TBW_SHIJISHO_MEISAI.D.ToString()] = InspectionNumberFormat(row[TBW_SHIJISHO_MEISAI.D.ToString()].ToString(), true);
				}
				else
				{
					// Flags are overwritten on every call, so running it again resets rows whose
					// value no longer passes IsUchisuu.
					row[TBW_SHIJISHO_MEISAI.UCHISU_D_FLG.ToString()] = "0";
				}

				// C内数の編集
				if (IsUchisuu(row[TBW_SHIJISHO_MEISAI.C.ToString()].ToString()))
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_C_FLG.ToString()] = "1";
					row[TBW_SHIJISHO_MEISAI.C.ToString()] = InspectionNumberFormat(row[TBW_SHIJISHO_MEISAI.C.ToString()].ToString(), true);
				}
				else
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_C_FLG.ToString()] = "0";
				}

				// B内数の編集
				if (IsUchisuu(row[TBW_SHIJISHO_MEISAI.B.ToString()].ToString()))
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_B_FLG.ToString()] = "1";
					row[TBW_SHIJISHO_MEISAI.B.ToString()] = InspectionNumberFormat(row[TBW_SHIJISHO_MEISAI.B.ToString()].ToString(), true);
				}
				else
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_B_FLG.ToString()] = "0";
				}

				// A内数の編集
				if (IsUchisuu(row[TBW_SHIJISHO_MEISAI.A.ToString()].ToString()))
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_A_FLG.ToString()] = "1";
					row[TBW_SHIJISHO_MEISAI.A.ToString()] = InspectionNumberFormat(row[TBW_SHIJISHO_MEISAI.A.ToString()].ToString(), true);
				}
				else
				{
					row[TBW_SHIJISHO_MEISAI.UCHISU_A_FLG.ToString()] = "0";
				}
			}
		}

	}
}
