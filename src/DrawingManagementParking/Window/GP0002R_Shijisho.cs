/*
 * Fills and edits an instruction-sheet form from a web response: its header fields, its detail
 * grid and its attached files, plus the form's first-time setup and the insert and delete of
 * detail rows. SetHeaderInfo runs in one of two modes. On initial load it copies every header
 * field and the record's status. On import it copies only the fields whose key appears in
 * importTargetList. SetMeisaiInfo and SetSubFileInfo follow the same split. The methods share form
 * fields: recordIdShijishoHeader, kaiteiNo and isCheckOut feed the file control and new detail
 * rows, isAssyCodeSelectedChanged brackets programmatic ASSY code changes, and dataSource holds
 * the grid table after an insert.
 */
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    public partial class GP0002R_Shijisho : DmsBaseForm
    {
        /// <summary>
        /// ヘッダ情報の取得結果・図面登録・エクセルファイルを取り込んだ時の画面表示設定
        /// </summary>
        public void SetHeaderInfo(DrawingManagementCommon.Trans.DmsWebRequest req, bool isInitLoad, HashSet<Enum> importTargetList)
        {
            // The header arrives as one JSON object keyed by column name, and every field below
            // reads from it by that key.
            var shijishoHeaderData = req.ResJson[ShijishoCommonFunc.REQ_SHIJI.ShijishoHeader.ToString()];

            // On initial load importTargetList is never read, because each later check puts
            // isInitLoad first in a short-circuit `||`, so it may be null in that mode.
            if (isInitLoad)
            {
                this.assyCodeList = req.DeserializeObject<DataTable>(ShijishoCommonFunc.REQ_SHIJI.AssyCodeList);
                // Record-level values such as revision number, approval status and checkout state
                // are loaded only on initial load and kept in fields for the file control and new
                // detail rows.
                var dicRecodeInfo = this.fnc.GetRecordInfo(req);
                this.kaiteiNo = dicRecodeInfo[DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO];
                this.shoninStatusCD = dicRecodeInfo[DrawingManagementCommon.Const.TBW_RECORD.STATUS_CD];
                this.Lbl_ShoninStatusName.Text = dicRecodeInfo[ShijishoCommonFunc.COLUMNS.STATUS_NAME];
                this.Lbl_ShoninDate.Text = dicRecodeInfo[DrawingManagementCommon.Const.TBW_RECORD.EVENT_DATETIME];
                // Only the exact text "1" counts as checked out; any other value, including a
                // missing one, is stored as "0".
                this.isCheckOut = "1".Equals(dicRecodeInfo[ShijishoCommonFunc.REQ_SHIJI.CHECK_OUT]) ? "1" : "0";
                // The null-conditional gives a null status code when the key's value is null,
                // where the plain ToString calls below would throw.
                this.tourokuStatusCD = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.TOUROKU_KBN.ToString()]?.ToString();
                this.Lbl_TourokuStatusName.Text = shijishoHeaderData[ShijishoCommonFunc.COLUMNS.TOROKU_NAME.ToString()]?.ToString();

                // Called before the SelectedValue assignments below, which pick entries from the
                // combo boxes' lists.
                this.fnc.SetInitComboBox(req);

                this.Lbl_ShijishoNo.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.SHIJISHONO.ToString()].ToString();
                this.Cmb_SeihinKbn.SelectedValue = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString()].ToString();
                this.Cmb_Bunsho.SelectedValue = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString()].ToString();
                this.Txt_Sakuban.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.SAKUBAN.ToString()].ToString();
                this.Txt_Magoban.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.MAGOBAN.ToString()].ToString();
                this.Txt_HakkoName.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.HAKKO_NAME.ToString()].ToString();
                this.Txt_KanrenShijishoNo1.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_1.ToString()].ToString();
                this.Txt_KanrenShijishoNo2.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_2.ToString()].ToString();
                this.Txt_KanrenShijishoNo3.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_3.ToString()].ToString();

                string katashiki = ConvertUtility.ToString(shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KATASHIKI.ToString()], "");
                string nonyusaki = ConvertUtility.ToString(shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.NONYUSAKI.ToString()], "");

                // A value that comes through as the literal text "null" is shown as an empty box
                // instead of that word.
                this.Txt_Katashiki.Text = "null".Equals(katashiki) ? string.Empty : katashiki;
                this.Txt_Nonyusaki.Text = "null".Equals(nonyusaki) ? string.Empty : nonyusaki;
            }
            else
            {
                // Import mode: each block copies one header field only when its enum key was
                // chosen for import, so fields not chosen keep what the user already has on
                // screen.
                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.SEIHIN_KBN))
                {
                    this.Cmb_SeihinKbn.SelectedValue = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString()].ToString();
                }

                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.BUNSHO_CODE))
                {
                    this.Cmb_Bunsho.SelectedValue = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString()].ToString();
                }

                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.HAKKO_NAME))
                {
                    // Unlike on initial load, a null issuer name here becomes an empty string
                    // instead of throwing.
                    this.Txt_HakkoName.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.HAKKO_NAME.ToString()]?.ToString() ?? string.Empty;
                }

                // Importing related numbers does not copy them from the source: the first is set
                // to the number typed in the call-up box and the other two are cleared. This must
                // run before the call-up box is cleared at the end of this method.
                if (importTargetList.Contains(Const.ConstValueParking.SHIJISHO_IMPORT_TARGET.KANREN_SHIJISHONO))
                {
                    this.Txt_KanrenShijishoNo1.Text = this.Txt_ShijishoNoYobidashi.Text;
                    this.Txt_KanrenShijishoNo2.Text = "";
                    this.Txt_KanrenShijishoNo3.Text = "";
                }

                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.KATASHIKI))
                {
                    string katashiki = ConvertUtility.ToString(shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KATASHIKI.ToString()], "");
                    this.Txt_Katashiki.Text = "null".Equals(katashiki) ? string.Empty : katashiki;
                }

                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.NONYUSAKI))
                {
                    string nonyusaki = ConvertUtility.ToString(shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.NONYUSAKI.ToString()], "");
                    this.Txt_Nonyusaki.Text = "null".Equals(nonyusaki) ? string.Empty : nonyusaki;
                }
            }

            // From here each field is set on initial load or when its key is in the import list;
            // several import keys (DAISU, SAGYO, HAIFU, MEISAI) control a group of fields at once.
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.MAIL_GROUP_ID)) this.Cmb_MailHaishinGroup.SelectedValue = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.MAIL_GROUP_ID.ToString()].ToString();
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.HAKKO_RIYU)) this.Txt_HakkoRiyu.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.HAKKO_RIYU.ToString()].ToString();
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.JISSHI)) this.Txt_Jisshi.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.JISSHI.ToString()].ToString();
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.BAD_CODE)) this.Cmb_BadCode.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.BAD_CODE.ToString()].ToString();
            // One DAISU import key fills all four quantity boxes (D, C, B, A) together.
            if (isInitLoad || importTargetList.Contains(Const.ConstValueParking.SHIJISHO_IMPORT_TARGET.DAISU))
            {
                this.Txt_DaisuD.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.DAISU_D.ToString()].ToString();
                this.Txt_DaisuC.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.DAISU_C.ToString()].ToString();
                this.Txt_DaisuB.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.DAISU_B.ToString()].ToString();
                this.Txt_DaisuA.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.DAISU_A.ToString()].ToString();
            }
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.TOKKIJIKO)) this.Txt_Tokki.Text = shijishoHeaderData["TOKKIJIKO"].ToString();
            // The arrangement sequence number is loaded on initial load. On import it is cleared
            // only when the details are imported, because it belongs to the old detail set.
            if (isInitLoad)
            {
                this.Txt_Tehaiseqno.Text = shijishoHeaderData["TEHAISEQNO"].ToString();
            }
            else
            {
                if (importTargetList.Contains(Const.ConstValueParking.SHIJISHO_IMPORT_TARGET.MEISAI))
                {
                    this.Txt_Tehaiseqno.Text = string.Empty;
                }
            }
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.TEHAI_SHIJIMAIL_FLG)) this.Chk_MaileHaishin.Checked = "1".Equals(shijishoHeaderData["TEHAI_SHIJIMAIL_FLG"].ToString());
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.KIBO_NOKI))
            {
                // The desired delivery date is parsed with the format "yyyy/MM/dd". If parsing
                // gives null, the raw text is put into the date control's Text; otherwise the
                // parsed value goes into Value.
                DateTime? datetime = this.fnc.InspectionDateTimeFormat(shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString()].ToString(), "yyyy/MM/dd");
                if (datetime == null)
                {
                    this.Date_KiboNoki.Text = shijishoHeaderData[Const.TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString()].ToString();
                }
                else
                {
                    this.Date_KiboNoki.Value = (DateTime)datetime;
                }
            }

            if (!isInitLoad)
            {
                // On import the ASSY code change is bracketed by clearing and then setting
                // isAssyCodeSelectedChanged, so code that checks the flag can tell this selection
                // came from import rather than from the user.
                if (importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.ASSY_CODE))
                {
                    this.isAssyCodeSelectedChanged = false;
                    this.Cmb_AssyCode.SelectedValue = shijishoHeaderData["ASSY_CODE"].ToString();
                    this.isAssyCodeSelectedChanged = true;
                }
            }
            else
            {
                // On initial load the flag is not cleared here; it is set to true only at the end
                // of this method.
                this.Cmb_AssyCode.SelectedValue = shijishoHeaderData["ASSY_CODE"].ToString();
            }

            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.GENPIN_SYORI)) this.Cmb_GenpinShori.SelectedValue = shijishoHeaderData["GENPIN_SYORI"].ToString();
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.KANRI_CODE)) this.Cmb_KanriCode.SelectedValue = shijishoHeaderData["KANRI_CODE"].ToString();
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.SUETSUKE_FLG))
            {
                // Each Yo/Hi radio pair is driven from one flag: exactly "1" checks the Yo button
                // and any other value checks the Hi button, so one of the two is always checked.
                bool isYo = "1".Equals(shijishoHeaderData["SUETSUKE_FLG"].ToString());
                this.Rdb_SuetsukeYo.Checked = isYo;
                this.Rdb_SuetsukeHi.Checked = !isYo;
            }
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.HOSYU_FLG))
            {
                bool isYo = "1".Equals(shijishoHeaderData["HOSYU_FLG"].ToString());
                this.Rdb_HoshuYo.Checked = isYo;
                this.Rdb_HoshuHi.Checked = !isYo;
            }
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.TEHAI_HAKKO_KBN))
            {
                bool isYo = "1".Equals(shijishoHeaderData["TEHAI_HAKKO_KBN"].ToString());
                this.Rdb_TehaiShiziKanryo.Checked = isYo;
                this.Rdb_TehaiShiziTotyu.Checked = !isYo;
            }
            if (isInitLoad || importTargetList.Contains(Const.TBW_SHIJISHO_HEADER.HYOMEN_SYORI)) this.Txt_HyomenShori.Text = shijishoHeaderData["HYOMEN_SYORI"].ToString();
            // One SAGYO import key fills all four work rows, A to D, each with a free-text box and
            // a management-number box.
            if (isInitLoad || importTargetList.Contains(Const.ConstValueParking.SHIJISHO_IMPORT_TARGET.SAGYO))
            {
                this.Txt_SagyoA_Goki.Text = shijishoHeaderData["FREE_A"].ToString();
                this.Txt_SagyoA_Kanri.Text = shijishoHeaderData["KANRI_NO_A"].ToString();
                this.Txt_SagyoB_Goki.Text = shijishoHeaderData["FREE_B"].ToString();
                this.Txt_SagyoB_Kanri.Text = shijishoHeaderData["KANRI_NO_B"].ToString();
                this.Txt_SagyoC_Goki.Text = shijishoHeaderData["FREE_C"].ToString();
                this.Txt_SagyoC_Kanri.Text = shijishoHeaderData["KANRI_NO_C"].ToString();
                this.Txt_SagyoD_Goki.Text = shijishoHeaderData["FREE_D"].ToString();
                this.Txt_SagyoD_Kanri.Text = shijishoHeaderData["KANRI_NO_D"].ToString();
            }
            if (isInitLoad || importTargetList.Contains(Const.ConstValueParking.SHIJISHO_IMPORT_TARGET.HAIFU))
            {
                // Distribution destinations are filled by the helper from the whole header object,
                // not from a single field.
                this.fnc.SetHaifuSaki(shijishoHeaderData);
            }

            if (isInitLoad)
            {
                this.isAssyCodeSelectedChanged = true;
            }
            else
            {
                // The call-up box has already been copied into the first related number when that
                // was imported, so it is cleared only after that point.
                this.Txt_ShijishoNoYobidashi.Text = "";
            }
        }
        /// <summary>
        /// Loads the detail grid from the response. If deserialization gives no table, the grid is
        /// left as it was.
        /// </summary>
        private void SetMeisaiInfo(DrawingManagementCommon.Trans.DmsWebRequest req, bool isInitLoad)
        {
            var shijishoMeisai = req.DeserializeObject<DataTable>(ShijishoCommonFunc.REQ_SHIJI.ShijishoMeisai.ToString());
            if (shijishoMeisai != null)
            {
                // The table is completed by ComplementMeisaiTable before the loop writes
                // SORT_NO_GAMEN and RECORD_ID values.
                this.ComplementMeisaiTable(shijishoMeisai);
                for (int i = 0; i < shijishoMeisai.Rows.Count; i++)
                {
                    var dataRow = shijishoMeisai.Rows[i];
                    // Screen sort numbers start at 100000 and follow row order, e.g. the third row
                    // gets 100002; InsertRow later reads and shifts these numbers.
                    dataRow[ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = i + 100000;
                    if (!isInitLoad)
                    {
                        // Imported rows come from another sheet, so each one is reassigned to the
                        // current header's record id.
                        dataRow[Const.TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
                    }
                }

                // An empty table gets one blank row, so the grid always has a row for the insert
                // commands to use as their position.
                if (shijishoMeisai.Rows.Count == 0)
                {
                    this.AddEmptyRowMeisaiTable(shijishoMeisai);
                }
                this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(shijishoMeisai);
            }
        }

        /// <summary>
        /// On initial load the file control shows the stored files of the current record and
        /// revision, editable only when the record is checked out. On import the source sheet's
        /// files are downloaded to a folder the user chooses and added as new files.
        /// </summary>
        private void SetSubFileInfo(DrawingManagementCommon.Trans.DmsWebRequest req, bool isInitLoad)
        {
            if (isInitLoad)
            {
                this.Con_AddedFiles.DispRecordId(this.recordIdShijishoHeader);
                this.Con_AddedFiles.DispKaiteiNo(this.kaiteiNo);
                this.Con_AddedFiles.DispEditable("1".Equals(this.isCheckOut));
                this.Con_AddedFiles.SetRecordId();
            }
            else
            {
                DataTable shijishoAddedFiles = req.DeserializeObject<DataTable>(ShijishoCommonFunc.REQ_SHIJI.ShijishoAddedFiles.ToString());
                shijishoAddedFiles = this.fnc.ComplementFileDataTable(shijishoAddedFiles);

                DataTable dataTable = (DataTable)this.Con_AddedFiles.Spd_FileRelated.ActiveSheet.DataSource;
                // Existing rows are cleared before the checks below, so after an import the file
                // list is empty even when the source has no files or the user cancels the folder
                // dialog.
                dataTable.Rows.Clear();

                if (shijishoAddedFiles.Rows.Count == 0)
                {
                    return;
                }

                // The message is shown before the folder dialog opens, and cancelling the dialog
                // ends the import with no files added.
                DrawingManagementCommon.DMSMessageBox.ShowMessage("IP0006");
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "フォルダを指定してください。";
                folderBrowserDialog.SelectedPath = "";
                folderBrowserDialog.ShowNewFolderButton = true;
                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string folderPath = folderBrowserDialog.SelectedPath;

                List<string> tmpList = new List<string>();
                foreach (DataRow dr in shijishoAddedFiles.Rows)
                {
                    DrawingManagementCommon.Files.DmsRecordFile recordFile = new DrawingManagementCommon.Files.DmsRecordFile
                    {
                        RECORD_ID = dr["RECORD_ID"].ToString(),
                        KAITEI_NO = int.Parse(dr["KAITEI_NO"].ToString()),
                        RECORD_NAME = this.Lbl_ShijishoNo.Text,
                        FILE_ID = dr["FILE_ID"].ToString(),
                        FILE_NAME = dr["FILE_NAME"].ToString(),
                        DOC_KIND_KBN = dr["DOC_KIND_KBN"].ToString()
                    };
                    // Each file is downloaded into the chosen folder. Only files whose download
                    // returns true are collected, by their Hidden_FileName path, so a failed file
                    // is skipped without stopping the rest.
                    recordFile.SetHiddenPath(false);
                    if (recordFile.DownloadSaveAt(this, folderPath, true, true))
                    {
                        string localPath = Path.Combine(folderPath, recordFile.Hidden_FileName);
                        tmpList.Add(localPath);
                    }
                }
                // Collected files are passed to the control in one call, and only when at least
                // one download succeeded.
                if (tmpList.Count > 0)
                {
                    this.Con_AddedFiles.addKanrenFile(tmpList.ToArray());
                }
            }
        }
        #region 初期化
        /// <summary>
        /// Sets up the file control as read-only with multi-select, using the helper's filter list
        /// and a dialog filter for Excel and PDF files, and then sets icons, labels and the grid.
        /// </summary>
        private void InitForm()
        {
            this.Con_AddedFiles.DispEditable(false);
            this.Con_AddedFiles.DispForm(this);
            this.Con_AddedFiles.SetRecordId();
            this.Con_AddedFiles.isMulti(true);
            this.Con_AddedFiles.filter(this.fnc.FilterList);
            this.Con_AddedFiles.filterDialog("Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx|PDF(*.pdf)|*.pdf");

            this.SetIcon();
            this.SetLabel();
            this.InitSpread();
        }

        /// <summary>
        /// The header, order and special-notes sections start expanded (minus icon). The work
        /// section starts collapsed (plus icon), with its group hidden.
        /// </summary>
        private void SetIcon()
        {
            this.Img_ShijishoHeader.Image = this.fnc.ImgMinus;
            this.Lbl_View_Katashiki.Visible = false;
            this.Txt_View_Katashiki.Visible = false;

            this.Img_SeisakuOrder.Image = this.fnc.ImgMinus;
            this.Img_Tokki.Image = this.fnc.ImgMinus;

            this.Img_Sagyo.Image = this.fnc.ImgPlus;
            this.Grp_Sagyo.Visible = false;
        }

        private void SetLabel()
        {
            // Both Yo/Hi radio pairs use the same two label IDs, L0985 and L0468, so they always
            // show the same wording.
            this.Rdb_SuetsukeYo.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L0985.ToString());
            this.Rdb_SuetsukeHi.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L0468.ToString());
            this.Rdb_HoshuYo.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L0985.ToString());
            this.Rdb_HoshuHi.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L0468.ToString());

            this.Rdb_TehaiShiziKanryo.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L0085.ToString());
            this.Rdb_TehaiShiziTotyu.Text = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.L1061.ToString());
        }
        /// <summary>
        /// The handlers are added with +=, so each extra call adds another subscription and the
        /// handlers would then run more than once per event.
        /// </summary>
        private void InitSpread()
        {
            this.fnc.InitSpread(this.listConfAry);
            this.Spr_ShijishoMeisai.Change += Spr_ShijishoDetailInfo_Change;
            this.Spr_ShijishoMeisai.CellClick += Spr_ShijishoDetailInfo_CellClick;
        }
        #endregion

        #region 明細行の追加（↑挿入）
        /// <summary>
        /// Button handler that inserts a new row above the active row. As an async void handler it
        /// cannot pass an exception to its caller, so any exception is sent with the user id and
        /// form name instead.
        /// </summary>
        private async void InsertRow(object sender, EventArgs e)
        {
            try
            {
                int rowIndex = this.Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;
                this.InsertRow(rowIndex, true);
                this.EnableJudgeBtn_DelLastRow();
            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// Inserts a blank detail row next to rowIndex, above it when insertUp is true and below it
        /// otherwise. The new row gets the next detail number and a screen sort number taken from
        /// the neighbouring row.
        /// </summary>
        private void InsertRow(int rowIndex, bool insertUp)
        {
            // Reads the screen sort number of the row used as the position. A blank or non-numeric
            // cell makes int.Parse throw.
            int sortNo = int.Parse(this.Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, this.meisaiColumnIndex.SORT_NO_GAMEN].Text);
            // Stores the grid table in the dataSource field, not in a local variable, so the table
            // stays on the form after this call.
            dataSource = (DataTable)this.Spr_ShijishoMeisai.ActiveSheet.DataSource;
            DataRow dataRow = dataSource.NewRow();

            // The new detail number is one above what GetMaxValue returns for the MEISAI_NO
            // column.
            dataRow[Const.TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = this.GetMaxValue(dataSource, null, Const.TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()) + 1;
            dataRow[Const.TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
            dataRow[Const.TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            dataRow[Const.TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
            dataRow[ShijishoCommonFunc.SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";
            dataRow[Const.TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = this.recordIdShijishoHeader;
            dataRow[Const.TBW_SHIJISHO_MEISAI.SHIJISHO_KAITEI_NO.ToString()] = this.kaiteiNo;
            // IncrementTargetIntValue gets the same sort number the new row then takes: inserting
            // above a row numbered 100002 gives the new row 100002, and inserting below gives
            // 100003.
            this.IncrementTargetIntValue(dataSource, ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString(), insertUp ? sortNo : sortNo + 1);
            dataRow[ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = insertUp ? sortNo : sortNo + 1;
            dataRow[Const.TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] = "1";
            dataRow[Const.TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()] = "0";

            // The insert position matches the sort number: rowIndex when inserting above, rowIndex
            // + 1 when inserting below.
            dataSource.Rows.InsertAt(dataRow, insertUp ? rowIndex : rowIndex + 1);
            // SetKouban runs again after the insert, and its result becomes the grid's data
            // source.
            this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(dataSource);
            this.Spr_ShijishoMeisai.ActiveSheet.SetActiveCell(insertUp ? rowIndex : rowIndex + 1, 0);

            // The new row is made active, has its cells enabled or disabled, has its values
            // processed and has its back colour set, all at the insert position.
            this.fnc.EnabledShijishoMaisaiSpread(insertUp ? rowIndex : rowIndex + 1, false);
            this.ChangeValue(insertUp ? rowIndex : rowIndex + 1);
            this.ChangeBackColorMaisaiSpread(insertUp ? rowIndex : rowIndex + 1);
        }
        #endregion

        #region 明細行の削除
        /// <summary>
        /// 明細行の削除
        /// </summary>
        private async void DeleteRow(object sender, EventArgs e)
        {
            try
            {
                var selectRanges = Spr_ShijishoMeisai.ActiveSheet.GetSelections();
                foreach (var range in selectRanges)
                {
                    // Selections may be several ranges, and each row in every range is marked.
                    for (int rowIndex = range.Row; rowIndex < range.Row + range.RowCount; rowIndex++)
                    {
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, this.meisaiColumnIndex.DALETE_MARK].Text = "1";
                    }
                }

                // The removal pass checks every row, so a row still marked from an earlier pass is
                // also removed.
                for (int rowIndex = 0; rowIndex < Spr_ShijishoMeisai.ActiveSheet.Rows.Count; rowIndex++)
                {
                    if ("1".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, this.meisaiColumnIndex.DALETE_MARK].Text))
                    {
                        Spr_ShijishoMeisai.ActiveSheet.Rows.Remove(rowIndex, 1);
                        // Removing a row moves the next row up into the same index, so the index
                        // is stepped back to check that row too. For example, with rows 2 and 3
                        // marked, removing row 2 moves old row 3 to index 2, which is then checked
                        // again.
                        rowIndex--;
                    }
                }

                // This local dataSource hides the form field of the same name that InsertRow sets.
                DataTable dataSource = (DataTable)this.Spr_ShijishoMeisai.DataSource;

                // AcceptChanges commits the removals in the table before SetKouban recalculates
                // item numbers.
                dataSource.AcceptChanges();
                dataSource = (DataTable)this.Spr_ShijishoMeisai.DataSource;

                this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(dataSource);

                // When every row was deleted, one blank row is added back and the grid is
                // disabled, so the grid keeps a row for the insert commands to use.
                if (this.Spr_ShijishoMeisai.ActiveSheet.Rows.Count == 0)
                {
                    DataTable dataTable = (DataTable)this.Spr_ShijishoMeisai.DataSource;
                    AddEmptyRowMeisaiTable(dataTable);
                    this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(dataTable);
                    this.EnabledShijishoMaisaiSpread(false);
                }

                // Runs after every delete, including the case where a blank row was added back.
                this.EnableJudgeBtn_DelLastRow();

            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex,
                    DrawingManagementCommon.Data.UserInfo.GetInstance().UserId,
                    this.Name);
            }
        }
        #endregion
    }
}
