/*
 * Collects the header input controls into a column-keyed dictionary, validates the call-up number,
 * numbering fields and detail grid, and handles the form's closing, pane toggling and detail-row
 * editing. GetHeaderData turns control state into strings keyed by header column names. The
 * Validate methods check control and grid values, and ValidateSonaetsuke throws LogicException
 * when the detail grid is empty. The DataTable helpers and the row buttons work on the DataTable
 * bound to Spr_ShijishoMeisai, which is also the grid the Validate methods read.
 * EnableJudgeBtn_DelLastRow is run again after each row add or delete so the delete button matches
 * the row count.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread;
using Microsoft.Win32;
using Stec.Common.Exception;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        // ヘッダエリアの内容取得
        // Key = TBW_SHIJISHO_HEADER.COLUMNS and 名称の項目を持つものは元のCmbの名称が入る
        private Dictionary<string, string> GetHeaderData()
        {
            // Keys are enum member names. Dictionary.Add throws on a duplicate key, so each column
            // is added exactly once, and a new header column needs one new Add here. Each combo
            // box is stored twice: its SelectedValue cast to string under the column key, and its
            // display text under a separate name key.
            Dictionary<string, string> retValue = new Dictionary<string, string>();
            // Record id, revision number and registration status come from form fields, not from
            // controls.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.RECORD_ID.ToString(), this.recordIdShijishoHeader);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KAITEI_NO.ToString(), this.kaiteiNo);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SHIJISHONO.ToString(), this.Lbl_ShijishoNo.Text);

            retValue.Add(Const.TBW_SHIJISHO_HEADER.TOUROKU_KBN.ToString(), this.tourokuStatusCD);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KATASHIKI.ToString(), this.Txt_Katashiki.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.NONYUSAKI.ToString(), this.Txt_Nonyusaki.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SAKUBAN.ToString(), this.Txt_Sakuban.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.MAGOBAN.ToString(), this.Txt_Magoban.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString(), (string)this.Cmb_SeihinKbn.SelectedValue);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.SEIHIN_KBN_NAME.ToString(), this.Cmb_SeihinKbn.Text);

            retValue.Add(Const.TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString(), (string)this.Cmb_Bunsho.SelectedValue);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.BUNSHO_SHURUI_NAME.ToString(), this.Cmb_Bunsho.Text);

            // The issue date is always stored as null here, so anything reading this dictionary
            // must accept a null value for this key.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAKKO_DATE.ToString(), null);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAKKO_NAME.ToString(), this.Txt_HakkoName.Text);

            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAKKO_RIYU.ToString(), this.Txt_HakkoRiyu.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_1.ToString(), this.Txt_KanrenShijishoNo1.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_2.ToString(), this.Txt_KanrenShijishoNo2.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_3.ToString(), this.Txt_KanrenShijishoNo3.Text);

            retValue.Add(Const.TBW_SHIJISHO_HEADER.JISSHI.ToString(), this.Txt_Jisshi.Text);
            // The defect code uses the combo's Text, not SelectedValue, so typed text is stored.
            // Cmb_BadCode_Leave upper-cases that text.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.BAD_CODE.ToString(), this.Cmb_BadCode.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.BUHINHYO_NO.ToString(), this.Txt_BuhinhyoNo.Text);
            // Each checkbox state is turned into integer text through ConvertUtility.ToInt, with 0
            // as the fallback.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.GENZU_TEISEI_SUMI.ToString(), ConvertUtility.ToInt(this.Chk_GenzuTeiseiSumi.Checked, 0).ToString());
            retValue.Add(Const.TBW_SHIJISHO_HEADER.GENZU_TEISEI_MI.ToString(), ConvertUtility.ToInt(this.Chk_GenzuTeiseiMi.Checked, 0).ToString());
            retValue.Add(Const.TBW_SHIJISHO_HEADER.GENZU_TEISEI_FUYO.ToString(), ConvertUtility.ToInt(this.Chk_GenzuTeiseiFuyo.Checked, 0).ToString());
            retValue.Add(Const.TBW_SHIJISHO_HEADER.GENZU_TEISEI_HIKAESUMI.ToString(), ConvertUtility.ToInt(this.Chk_GenzuTeiseiHikaeSumi.Checked, 0).ToString());
            retValue.Add(Const.TBW_SHIJISHO_HEADER.TEHAISEQNO.ToString(), this.Txt_Tehaiseqno.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.BIKO.ToString(), this.Txt_Biko.Text);

            retValue.Add(Const.TBW_SHIJISHO_HEADER.DAISU_D.ToString(), this.Txt_DaisuD.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.DAISU_C.ToString(), this.Txt_DaisuC.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.DAISU_B.ToString(), this.Txt_DaisuB.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.DAISU_A.ToString(), this.Txt_DaisuA.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.MAIL_GROUP_ID.ToString(), (string)this.Cmb_MailHaishinGroup.SelectedValue);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.MAILE_HAISHIN_GROUP_NAME.ToString(), this.Cmb_MailHaishinGroup.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.TOKKIJIKO.ToString(), this.Txt_Tokki.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.TEHAI_SHIJIMAIL_FLG.ToString(), ConvertUtility.ToInt(this.Chk_MaileHaishin.Checked, 0).ToString());

            // The desired delivery date is the control's displayed text, so its format follows
            // that control's display.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString(), this.Date_KiboNoki.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_HIKAE.ToString(), this.Txt_HaifuHikae.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_2_NAME.ToString(), this.Txt_Haifu2Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_2.ToString(), this.Txt_Haifu2.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_3_NAME.ToString(), this.Txt_Haifu3Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_3.ToString(), this.Txt_Haifu3.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_4_NAME.ToString(), this.Txt_Haifu4Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_4.ToString(), this.Txt_Haifu4.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_5_NAME.ToString(), this.Txt_Haifu5Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_5.ToString(), this.Txt_Haifu5.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_6_NAME.ToString(), this.Txt_Haifu6Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_6.ToString(), this.Txt_Haifu6.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_7_NAME.ToString(), this.Txt_Haifu7Name.Text);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_7.ToString(), this.Txt_Haifu7.Text);
            // Distribution slots 8 and 9 have no controls on this form and are always sent empty.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_8_NAME.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_8.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_9_NAME.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HAIFU_9.ToString(), string.Empty);

            // All five local file path entries start empty in the returned dictionary.
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH1.ToString(), string.Empty);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH2.ToString(), string.Empty);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH3.ToString(), string.Empty);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH4.ToString(), string.Empty);
            retValue.Add(ShijishoCommonFunc.SHIJISHO_HEADER.LOCAL_FILE_PATH5.ToString(), string.Empty);

            // 自動登録時の値の登録
            retValue.Add(Const.TBW_SHIJISHO_HEADER.TEHAI_HAKKO_KBN.ToString(), "1");
            // Fixed values for automatic registration: the issue type is "1" and both flags are
            // "0". The columns after them are always sent empty.
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HOSYU_FLG.ToString(), "0");
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SUETSUKE_FLG.ToString(), "0");
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANRI_CODE.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.HYOMEN_SYORI.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.ASSY_CODE.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.GENPIN_SYORI.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.FREE_A.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SAKUBAN_A.ToString(), string.Empty);            
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANRI_NO_A.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.FREE_B.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SAKUBAN_B.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANRI_NO_B.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.FREE_C.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SAKUBAN_C.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.KANRI_NO_C.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.FREE_D.ToString(), string.Empty);
            retValue.Add(Const.TBW_SHIJISHO_HEADER.SAKUBAN_D.ToString(), string.Empty);

            return retValue;
        }

        /// <summary>
        /// 指図書呼び出しNoに対するチェック
        /// </summary>
        private void ValidateShijishoYobidashi()
        {
            // 必須チェック
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label_551), this.Txt_ShijishoNoYobidashi);
        }

        /// <summary>
        /// 採番の項目に対するチェック
        /// </summary>
        private void ValidateSaiban()
        {
            // 必須チェック
            Validator.ValidateRequiredSelected(DmsLanguage.GetText(LabelId.Label_455), this.Cmb_SeihinKbn);
            // Both combo boxes must have a selection. The work number must be present, pass this
            // form's half-width alphanumeric and symbol check, and fit the length limit of 10.
            Validator.ValidateRequiredSelected(DmsLanguage.GetText(LabelId.Label_137), this.Cmb_Bunsho);
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label_456), this.Txt_Sakuban);
            ValidateHalfsizeAlphanumericSymbol(DmsLanguage.GetText(LabelId.Label_456), this.Txt_Sakuban);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label_456), this.Txt_Sakuban, 10);

            // The sub-number must be present, be an integer and fit the length limit of 6.
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label_599), this.Txt_Magoban);
            Validator.ValidateInteger(DmsLanguage.GetText(LabelId.Label_599), this.Txt_Magoban);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label_599), this.Txt_Magoban, 6);
        }

        /// <summary>
        /// 帳票用データ作成で利用するチェック関数
        /// </summary>
        private void ValidateSonaetsuke()
        {
            // 必須チェック
            if (this.Spr_ShijishoMeisai.ActiveSheet.RowCount == 0)
            {
                // メッセージ未入力
                string errId = "E0001";
                // With no detail rows, the error E0001 is raised with the label text as its
                // message argument, and no row checks run.
                var list = new string[] { DmsLanguage.GetText(LabelId.Label_679) };
                throw new LogicException(errId, list);
            }
            else
            {
                for (int rowIndex = 0; rowIndex < this.Spr_ShijishoMeisai.ActiveSheet.RowCount; rowIndex++)
                {
                    // Every row's drawing number must be filled and fit within 256. The trailing
                    // true is passed on to this form's grid ValidateLength overload.
                    this.ValidateRequired(this.Spr_ShijishoMeisai, rowIndex, meisaiColumnIndex.ZUBAN, DmsLanguage.GetText(LabelId.Label_562));
                    this.ValidateLength(this.Spr_ShijishoMeisai, rowIndex, meisaiColumnIndex.ZUBAN, 256, DmsLanguage.GetText(LabelId.Label_562), true);
                }
            }
        }

        /// <summary>
        /// Renumbers upward to open a slot. Every row whose value is greater than or equal to
        /// criteriaValue gets one added, and the result is written back as an int. Example: values
        /// 1, 2, 3 with criteria 2 become 1, 3, 4, which leaves 2 free. Non-numeric values count as
        /// 0, so they change only when criteriaValue is 0 or less.
        /// </summary>
        private void IncrementTargetIntValue(DataTable dataTable, string columnName, int criteriaValue)
        {
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                DataRow dr = dataTable.Rows[row];

                // 工程Noが数字以外ならスルー
                int targetValue = ConvertUtility.ToInt(dr[columnName], 0);

                // 最大工程Noより大きい又は同じは+１する
                if (targetValue >= criteriaValue)
                {
                    dr[columnName] = targetValue + 1;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first row whose column text equals value, using string.Equals,
        /// which is case-sensitive. When group is not null, only rows whose GROUPING text equals
        /// group are tested. Cell values are read through ConvertUtility.ToString with an
        /// empty-string fallback. Returns -1 when no row matches or the table is empty.
        /// </summary>
        private int GetMatchRowIndex(DataTable dataTable,string group,string columnName, string value)
        {
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                DataRow dr = dataTable.Rows[row];
                if (group == null 
                    || string.Equals(ConvertUtility.ToString(dr[ShijishoCommonFunc.SHIJISHO_MEISAI.GROUPING.ToString()], ""), group)) 
                {
                    if (string.Equals(ConvertUtility.ToString(dr[columnName], ""),value))
                    {
                        return row;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// The maximum starts at 0, so an empty table, a group with no rows, or only non-numeric or
        /// negative values all return 0. Example: values "3", "x", "7" give 7. Rows outside the
        /// group are ignored unless group is null.
        /// </summary>
        private int GetMaxValue(DataTable dataTable, string group, string columnName)
        {
            int maxValue = 0;
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                DataRow dr = dataTable.Rows[row];
                if (group == null
                    || string.Equals(ConvertUtility.ToString(dr[ShijishoCommonFunc.SHIJISHO_MEISAI.GROUPING.ToString()], ""), group))
                {
                    int value = ConvertUtility.ToInt(dr[columnName], 0);
                    if (value > maxValue)
                    {
                        maxValue = value;
                    }
                }
            }
            return maxValue;
        }
        /// <summary>
        /// Runs when the form closes. Any exception is shown with ShowException. Because e.Cancel
        /// is then left unset, the close goes ahead.
        /// </summary>
        private void GP0002A_Shijisho_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Skips all of the closing work in the designer.
                if (this.DesignMode) { return; }

                // 添付ファイルにて、
                // ローカルに反映されていないファイルが存在する場合は
                // 確認メッセージを表示し、現在の編集内容を反映して
                // 終了にしますか？
                DataTable dt = this.Con_AddedFiles.AllRows;
                // Only attachment rows with a non-empty local path are counted. If there are any,
                // message QP0008 is shown, and any answer other than Yes cancels the close and
                // skips the steps below.
                if (dt.Rows.Count > 0)
                {
                    string path = ShijishoCommonFunc.COLUMNS.LOCAL_PATH.ToString();
                    int cnt = dt.Select(path + " <> ''").Length;
                    if (cnt > 0)
                    {
                        DialogResult result = DMSMessageBox.ShowMessage("QP0008");
                        if (result != DialogResult.Yes)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // 更新があった場合は呼び出し元画面を更新する
                if (isUpdated)
                {
                    // Owner is used first and OwnerForm only when Owner is null. The caller's list
                    // is refreshed only when isUpdated is set and the owner is the main window.
                    DmsBaseForm ownerWindow = (DmsBaseForm)this.Owner ?? this.OwnerForm;
                    if (ownerWindow is G0002P_Main mainWindow)
                    {
                        mainWindow.Refresh(DmsCommonConstValue.FOLDER_TYPE.Parking_G0002p);
                    }
                }

                // 添付ファイルにて、
                // PDFを集計した場合で作った画像を削除する
                string imageRoot = fnc.GetPdfConvertRoot();
                // Empties the PDF conversion folder but keeps the folder itself: files are deleted
                // first, then each subfolder with everything inside it.
                if (Directory.Exists(imageRoot))
                {
                    // ディレクトリ情報を取得
                    DirectoryInfo directoryInfo = new DirectoryInfo(imageRoot);

                    // ファイルの削除
                    foreach (var file in directoryInfo.GetFiles())
                    {
                        file.Delete();
                    }

                    // ディレクトリの削除
                    foreach (var directory in directoryInfo.GetDirectories())
                    {
                        directory.Delete(true); // 再アクセスはtrue
                    }
                }

                // The form is disposed after the cleanup, inside its own closing handler.
                this.Dispose();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }      

        /// <summary>
        /// Chooses which controls to expand and which to collapse from the picture box that was
        /// clicked, then lets fnc.ToggleControlDisp switch them. An image not listed here passes
        /// two empty lists. Errors are sent through DmsSendException together with the user id and
        /// form name.
        /// </summary>
        private async void OnToggleDispImageClick(object sender, EventArgs e)
        {
            try
            {
                List<System.Windows.Forms.Control> dispExpand = new List<System.Windows.Forms.Control>();
                List<System.Windows.Forms.Control> dispCollapse = new List<System.Windows.Forms.Control>();

                PictureBox target = (PictureBox)sender;
                if (target == this.Img_ShijishoHeader)
                {//指図書ヘッダ情報
                    dispExpand.Add(this.Grp_ShijishoHeader);

                    // When the header group collapses, the model label and its copy text box are
                    // the controls on the other side of the toggle.
                    dispCollapse.Add(this.Lbl_View_Katashiki);
                    dispCollapse.Add(this.Txt_View_Katashiki);
                }
                else if (target == this.Img_SeisakuOrder)
                {//製作オーダー
                    dispExpand.Add(this.Grp_SeisakuOrder);
                }
                else if (target == this.Img_Tokki)
                {//特記
                    dispExpand.Add(this.Txt_Tokki);
                }
                fnc.ToggleControlDisp(target, dispExpand, dispCollapse);
            }
            catch(Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        private async void Cmb_BadCode_Leave(object sender, EventArgs e)
        {
            try
            {
                // Upper-cases the defect code when focus leaves the box, so GetHeaderData reads
                // the upper-case text.
                this.Cmb_BadCode.Text = this.Cmb_BadCode.Text.ToUpper();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }

        }

        // 型式の連動
        private void Txt_Katashiki_TextChanged(object sender, EventArgs e)
        {
            // Keeps the copy of the model field in the collapsed view the same as the header
            // field.
            this.Txt_View_Katashiki.Text = this.Txt_Katashiki.Text;
        }
        private void Txt_View_Katashiki_TextChanged(object sender, EventArgs e)
        {
            // Passes edits in the collapsed view back to the header field, which is the one
            // GetHeaderData reads.
            this.Txt_Katashiki.Text = this.Txt_View_Katashiki.Text;
        }

        // 行を追加ボタンクリック
        private async void Btn_AddRow_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid's DataSource is taken as the detail DataTable. After the empty row is
                // added, the table is bound again through fnc.SetKouban.
                DataTable dataTable = (DataTable)this.Spr_ShijishoMeisai.DataSource;

                this.AddEmptyRowMeisaiTable(dataTable);
                this.Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataTable);

                // 新規行は編集可能にしておく
                fnc.EnabledShijishoMaisaiSpread(this.Spr_ShijishoMeisai.ActiveSheet.RowCount - 1, false);

                SheetView wkSheet = this.Spr_ShijishoMeisai.ActiveSheet;
                // Keeps the current column but moves the active cell to the new last row, then
                // scrolls that cell to the top of the view.
                int colIdx = wkSheet.ActiveCell.Column.Index;
                wkSheet.SetActiveCell(wkSheet.Rows.Count - 1, colIdx);
                this.Spr_ShijishoMeisai.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Center);
                EnableJudgeBtn_DelLastRow();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        //非表示の工程を含めて、最終行を削除
        private async void Btn_DelLastRow_Click(object sender, EventArgs e)
        {
            try
            {
                // The active row is saved first and restored after the removal.
                int nowActiveRowIndex = this.Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;
                DataTable dataTable = (DataTable)this.Spr_ShijishoMeisai.DataSource;
                int rowIndex = this.Spr_ShijishoMeisai.ActiveSheet.RowCount;
                if (rowIndex > 0)
                {
                    // The sheet's row count is used as the table index, so this depends on the
                    // sheet and the bound table having the same number of rows. Hidden process
                    // rows are removed as well.
                    int meisairowCount = rowIndex - 1;
                    DataRow dataRow = dataTable.Rows[meisairowCount];

                    dataTable.Rows.RemoveAt(meisairowCount);
                    // When the delete leaves the table empty, an empty row is added and the table
                    // is bound again, so the grid never stays empty after this button.
                    if (dataTable.Rows.Count == 0)
                    {
                        this.AddEmptyRowMeisaiTable(dataTable);
                        this.Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataTable);
                    }
                }
                this.Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex = nowActiveRowIndex;

                EnableJudgeBtn_DelLastRow();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        //画面ロード時・行追加・行削除 時に実行
        private void EnableJudgeBtn_DelLastRow()
        {
            //グリッド行数が1以上のときは一行削除可
            int rowIndex = this.Spr_ShijishoMeisai.ActiveSheet.RowCount;
            // The delete button is enabled only while the grid has at least one row.
            if (rowIndex > 0)
            {
                this.Btn_DelLastRow.Enabled = true;
            }
            //グリッドが空のときは１行削除不可
            else
            {
                this.Btn_DelLastRow.Enabled = false;
            }
        }

        // 指図書呼び出しNoにテキスト変更を加える
        private async void Txt_ShijishoNoYobidashi_Leave(object sender, EventArgs e)
        {
            try
            {
                // Upper-cases the call-up number when focus leaves the box.
                // ValidateShijishoYobidashi only checks that it is filled.
                this.Txt_ShijishoNoYobidashi.Text = this.Txt_ShijishoNoYobidashi.Text.ToUpper();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 指摘事項箇所の内数を修正(数字の内数連結)(工程も使い回し)
        /// </summary>
        private void editUchisu(DataTable shijishoMeisai)
        {
            // For each row, the D, C, B and A columns are each tested with IsUchisuu. A match sets
            // the matching UCHISU flag to "1" and rewrites the value through
            // InspectionNumberFormat with true. Anything else sets the flag to "0". Every flag is
            // rewritten on each call, so running it again leaves flags that match the current
            // values. A DBNull cell becomes an empty string through ToString.
            for (int rowIndex = 0; rowIndex < shijishoMeisai.Rows.Count; rowIndex++)
            {
                DataRow dr = shijishoMeisai.Rows[rowIndex];

                if (IsUchisuu(dr[Const.TBW_SHIJISHO_MEISAI.D.ToString()].ToString()))
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_D_FLG.ToString()] = "1";
                    dr[Const.TBW_SHIJISHO_MEISAI.D.ToString()] = InspectionNumberFormat(dr[Const.TBW_SHIJISHO_MEISAI.D.ToString()].ToString(), true);
                }
                else
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_D_FLG.ToString()] = "0";
                }

                if (IsUchisuu(dr[Const.TBW_SHIJISHO_MEISAI.C.ToString()].ToString()))
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_C_FLG.ToString()] = "1";
                    dr[Const.TBW_SHIJISHO_MEISAI.C.ToString()] = InspectionNumberFormat(dr[Const.TBW_SHIJISHO_MEISAI.C.ToString()].ToString(), true);
                }
                else
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_C_FLG.ToString()] = "0";
                }

                if (IsUchisuu(dr[Const.TBW_SHIJISHO_MEISAI.B.ToString()].ToString()))
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_B_FLG.ToString()] = "1";
                    dr[Const.TBW_SHIJISHO_MEISAI.B.ToString()] = InspectionNumberFormat(dr[Const.TBW_SHIJISHO_MEISAI.B.ToString()].ToString(), true);
                }
                else
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_B_FLG.ToString()] = "0";
                }

                if (IsUchisuu(dr[Const.TBW_SHIJISHO_MEISAI.A.ToString()].ToString()))
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_A_FLG.ToString()] = "1";
                    dr[Const.TBW_SHIJISHO_MEISAI.A.ToString()] = InspectionNumberFormat(dr[Const.TBW_SHIJISHO_MEISAI.A.ToString()].ToString(), true);
                }
                else
                {
                    dr[Const.TBW_SHIJISHO_MEISAI.UCHISU_A_FLG.ToString()] = "0";
                }
            }
        }
    }
}
