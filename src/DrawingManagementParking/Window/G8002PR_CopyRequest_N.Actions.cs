/*
 * Wires the copy request screen's buttons, option clicks and close handling, and holds the actions
 * they run. Each button handler goes through run, which clears error colours on the detail sheet,
 * shows any exception and rebinds the sheet to meisai, so an action only has to change header or
 * meisai. readSettings copies the on-screen print options into header and is called before header
 * is saved or sent. callSetting, saveSetting and regist post to the server with DataKbn "R" and
 * block on the result. After a successful post regist sets isUpdated and closes the form, and the
 * closing handler then refreshes the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Lock;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PR_CopyRequest_N（立駐のコピー依頼）：ボタンと画面の表示の処理。
    /// 部品照合（データチェック）・登録・行の追加と削除・設定（雛形）の呼出・保存・削除。
    /// 設定の呼出と削除は TransCallSetting、登録と設定の保存は G8002PA と同じ SinseiTourokuParking（いずれも DataKbn=R）。
    /// </summary>
    public partial class G8002PR_CopyRequest_N
    {
        /// <summary>ボタン・画面のイベントをつなぐ（initForm から呼ぶ）</summary>
        private void initEvents()
        {
            // isShow is set true only at the end of a successful initForm, so a screen whose load
            // failed closes as soon as it is shown.
            this.Shown += (s, e) => { if (!isShow) Close(); };
            this.FormClosing += (s, e) =>
            {
                // The main window is refreshed only after a successful regist has set isUpdated,
                // and only when the owner (or OwnerForm when Owner is null) is a G0002P_Main.
                if (isUpdated && (this.Owner ?? OwnerForm) is G0002P_Main main)
                {
                    main.Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                }
            };
            Btn_Check.Click += (s, e) => run(() => getBuhinCheckInfo(true));
            Btn_Regist.Click += (s, e) => run(regist);
            Btn_AddRow.Click += (s, e) => run(() => meisai.Add(new CopyRequestMeisaiInfo()));
            Btn_DelLastRow.Click += (s, e) => run(() =>
            {
                // Removes the last row, then adds a blank one if the list became empty, so the
                // sheet always keeps at least one row; with a single row, a click replaces it with
                // a blank row.
                if (meisai.Count > 0) meisai.RemoveAt(meisai.Count - 1);
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
            });
            Btn_DelSameSonae.Click += (s, e) => run(deleteSameSonae);
            Btn_ReflectSetting.Click += (s, e) => run(() =>
            {
                // The missing-name message names the reflect action; callSetting then reads the id
                // from the selection findSetting has just made.
                if (!findSetting(LabelId.LABEL_9991012)) return;
                callSetting();
            });
            Btn_SaveSetting.Click += (s, e) => run(() =>
            {
                // A blank name is rejected here, but a name not yet in the list is allowed and is
                // saved as a new setting.
                if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
                {
                    // テンプレートを入力してください
                    DMSMessageBox.ShowMessage("E0001", DmsLanguage.GetText(LabelId.LABEL_9991012));
                    return;
                }
                saveSetting();
            });
            Btn_DeleteSetting.Click += (s, e) => run(() =>
            {
                if (!findSetting(LabelId.LABEL_9400019)) return;
                delTmplate();
            });
            Cmb_CallSetting.SelectedIndexChanged += (s, e) =>
                Chk_AutomaticallyCall.Checked = mainId != "" && mainId == (Cmb_CallSetting.SelectedValue ?? "").ToString();
            // 依頼区分・入出庫カード：選んだものをヘッダーに入れ、それを読む画面の制御をやり直す（G8002PA の依頼内容・入出庫カードのクリックと同じ）
            foreach (DmsRadioButton rad in new[] { Rad_IraiCopy, Rad_IraiSagyo, Chk_NyushukkoFuyo, Chk_Nyuko, Chk_Syukko })
            {
                // readSettings must run first: setControls reads header.NYUSHUKKO to decide
                // whether the detail sheet is enabled, so the clicked choice has to be in header
                // before the controls are reset.
                rad.Click += (s, e) => { readSettings(); setControls(); setSettingsDisp(); };
            }
            // 印刷用紙サイズは元のサイズごとに一つ：チェックしたものが同じ元のサイズのほかのチェックに代わる（G8002PA と同じ）
            foreach (DmsCheckbox chk in Pnl_PrintPaperSize.Controls.OfType<DmsCheckbox>())
            {
                chk.Click += (s, e) =>
                {
                    foreach (DmsCheckbox other in Pnl_PrintPaperSize.Controls.OfType<DmsCheckbox>())
                    {
                        // Only checking a box clears the others in its panel row; unchecking
                        // leaves the row as it is. For example, checking A1→A3 clears A1→A1 in the
                        // same row but not A2→A1 in the next row.
                        if (chk.Checked && other != chk && Pnl_PrintPaperSize.GetRow(other) == Pnl_PrintPaperSize.GetRow(chk)) other.Checked = false;
                    }
                };
            }
            // 印刷設定の表示はクリックした設定に合わせる（G8002PA の印刷設定のクリックと同じ）
            foreach (Control c in Pnl_Settings.Controls.Cast<Control>().SelectMany(p => p.Controls.Cast<Control>().Append(p)))
            {
                c.Click += (s, e) => setSettingsDisp();
            }
        }

        /// <summary>ボタンの処理を行い、誤りは画面に出す</summary>
        private void run(Action action)
        {
            try
            {
                // Error colours from an earlier check are cleared before every action, so only
                // errors from this run stay marked.
                fnc.resetErrorColor(Spr_Detail.ActiveSheet, colIdxList);
                action();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Runs even when the action threw, so rows added or removed before a failure still
                // show in the sheet.
                Spr_Detail.ActiveSheet.DataSource = meisai;
            }
        }

        /// <summary>設定名がコンボボックスにあればそれを選ぶ。空・無ければメッセージを出して false。</summary>
        private bool findSetting(LabelId missingLabel)
        {
            if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
            {
                DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText(LabelId.LABEL_9991012));
                return false;
            }
            // FindStringExact returns -1 when no item matches the whole text.
            int index = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text);
            if (index < 0)
            {
                DMSMessageBox.ShowMessage("E0112", DmsLanguage.GetText(missingLabel), DmsLanguage.GetText(LabelId.LABEL_9991012));
                return false;
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which updates the automatic call
            // check box for this setting.
            Cmb_CallSetting.SelectedIndex = index;
            return true;
        }

        /// <summary>選んだ設定（雛形）の印刷設定を呼び出してヘッダーに入れる。部品照合の結果は消える。</summary>
        private void callSetting()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.TransCallSetting;
                req.ProcName = DmsLanguage.GetText(LabelId.I1149);
                req.ProcId = ProcDefine.Index_3;
                req.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE.ToString());
                req.SetParams(JSON_REQ.Id, Cmb_CallSetting.SelectedValue.ToString());
                req.SetParams(JSON_REQ.DataKbn, "R");
                // Blocks on the post; a failed post or any returned message id ends the call and
                // leaves header unchanged.
                if (!req.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                CopyRequestHeaderInfo template = req.DeserializeObject<CopyRequestHeaderInfo>(JSON_RES.CopyRequestHeaderInfo.ToString());
                // 設定は印刷設定だけを変える：画面に入っている作番・負担コード・製品区分・配付先は残す（setHeaderBasic がヘッダーから表示し直す）
                header.SAKUBAN = Txt_Sakuban.Text;
                header.FUTAN_CODE = Txt_HutanCode.Text;
                header.PRODUCT_KBN_VALUE = Cmb_ProductKbn.Text;
                template.HAIFUSAKI = Txt_Tel.Text;
                setHeaderTemplate(template);
                fnc.resetBuhinCheckInfo(header, meisai, false);
            }
        }

        /// <summary>画面で選んだ印刷設定をヘッダーに入れる（setSettings の逆。保存・登録の前に呼ぶ）</summary>
        private void readSettings()
        {
            // pick returns the value of the first ticked item in argument order, or "" when none
            // is ticked; one turns a check into "1" or "0".
            string pick(params (bool on, string value)[] items) => items.Where(i => i.on).Select(i => i.value).FirstOrDefault() ?? "";
            string one(bool on) => on ? "1" : "0";
            // The kind is stored as the display text itself, not as a code.
            header.REQUEST_KBN = Rad_IraiSagyo.Checked ? "作業依頼" : "コピー依頼";
            header.BIKOU = Txt_Bikou.Text;
            // The boxes are tested in order, so the first ticked one wins: file gives "2", normal
            // gives "4", and neither gives "1".
            header.ORI_KBN = Chk_OriFile.Checked ? "2" : Chk_OriNormal.Checked ? "4" : "1";
            header.SHIAGE_FUYO = one(Chk_ShiageFuyo.Checked);
            header.SHIAGE_HODOME = one(Chk_Hodome.Checked);
            header.SHIAGE_ANAAKE = one(Chk_AnaAke.Checked);
            header.DAISHI = Chk_Daishi.Checked ? "1" : Chk_Vinyl.Checked ? "2" : Chk_DaishiFile.Checked ? "3" : "0";
            header.DAISHI_COLOR = Txt_DaishiColor.Text;
            header.OUTPUT_TARGET_ALL = one(Chk_Unspecified.Checked);
            header.OUTPUT_TARGET_HONTAI = one(Chk_Hontai.Checked);
            header.OUTPUT_TARGET_KOJI = one(Chk_Koji.Checked);
            header.OUTPUT_TARGET_HOSYU = one(Chk_Hosyu.Checked);
            header.HYOJYUNZU = one(Chk_HyojunzuYo.Checked);
            header.NYUSHUKKO = Chk_Nyuko.Checked ? "1" : Chk_Syukko.Checked ? "2" : "0";
            header.HENKYAKU = one(Chk_HenkyakuYo.Checked);
            header.SAME_ZUMEN_OUTPUT = Chk_NoPrintSameBOM.Checked ? "1" : Chk_DoPrintSame.Checked ? "2" : "0";
            header.SUETSUKE = one(Chk_Suetsuke.Checked);
            header.SEIHON = one(Chk_Seihon.Checked);
            // For example, if both the back-binding and manual boxes are ticked, SEIHON_SHURUI
            // becomes "1" because that box comes first in the list.
            header.SEIHON_SHURUI = pick((Chk_CrossSeihon.Checked, "0"), (Chk_SebariSeihon.Checked, "1"), (Chk_Manual.Checked, "2"));
            header.SEIHON_SIZE = pick((Chk_SeihonSizeA1.Checked, "1"), (Chk_SeihonSizeA2.Checked, "2"), (Chk_SeihonSizeA3.Checked, "3"));
            header.IN_HIDUKE = one(Chk_StampDate.Checked);
            header.IN_SONAE = one(Chk_StampSonae.Checked);
            header.IN_TEIKOU = one(Chk_StampCorrection.Checked);
            header.IN_SANKOU = one(Chk_StampReference.Checked);
            header.IN_EIBUN = one(Chk_StampEibun.Checked);
            header.SIZE_A1 = pick((Chk_PrintPaperSizeA1toA1.Checked, "1"), (Chk_PrintPaperSizeA1toA2.Checked, "2"), (Chk_PrintPaperSizeA1toA3.Checked, "3"), (Chk_PrintPaperSizeA1toA4.Checked, "4"));
            header.SIZE_A2 = pick((Chk_PrintPaperSizeA2toA1.Checked, "1"), (Chk_PrintPaperSizeA2toA2.Checked, "2"), (Chk_PrintPaperSizeA2toA3.Checked, "3"), (Chk_PrintPaperSizeA2toA4.Checked, "4"));
            header.SIZE_A3 = pick((Chk_PrintPaperSizeA3toA1.Checked, "1"), (Chk_PrintPaperSizeA3toA2.Checked, "2"), (Chk_PrintPaperSizeA3toA3.Checked, "3"), (Chk_PrintPaperSizeA3toA4.Checked, "4"));
            header.SIZE_A4 = pick((Chk_PrintPaperSizeA4toA1.Checked, "1"), (Chk_PrintPaperSizeA4toA2.Checked, "2"), (Chk_PrintPaperSizeA4toA3.Checked, "3"), (Chk_PrintPaperSizeA4toA4.Checked, "4"));
        }

        /// <summary>今の印刷設定を設定（雛形）として保存する（同じ名前は上書き）。自動呼出のチェックで新規のときに呼び出す設定になる。</summary>
        private void saveSetting()
        {
            // An existing name gives the update label and any other name the register label; the
            // same label is used in the confirmation, as the process name and in the done message.
            LabelId labelId = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text) > 0 ? LabelId.Lbl_Koshin : LabelId.Lbl_Toroku;
            if (DMSMessageBox.ShowMessage("Q0002", Cmb_CallSetting.Text, DmsLanguage.GetText(labelId)) != DialogResult.Yes) return;
            // The screen's options are read into header before it is sent, so the setting holds
            // what is shown now.
            readSettings();
            string name = Cmb_CallSetting.Text;
            int index = Cmb_CallSetting.FindStringExact(name);
            if (index > 0) Cmb_CallSetting.SelectedIndex = index;
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.SinseiTourokuParking;
                req.ProcName = DmsLanguage.GetText(labelId);
                req.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                req.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE.ToString());
                req.SetParams(JSON_REQ.CopyRequestHeaderInfo, header);
                // An empty Id asks the server to create a new setting; otherwise the selected
                // setting's Id is updated.
                req.SetParams(JSON_REQ.Id, index > 0 ? Cmb_CallSetting.SelectedValue.ToString() : string.Empty);
                req.SetParams(JSON_REQ.Name, name);
                req.SetParams(JSON_REQ.MainFlg, Chk_AutomaticallyCall.Checked ? "1" : "0");
                req.SetParams(JSON_REQ.DataKbn, "R");
                if (!req.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                List<DmsRecordFile> errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                // Per-record errors from the server are shown together, and the list and combo box
                // are left as they were.
                if (errors.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errors);
                    return;
                }
                // The list, the main id and the combo box are reloaded from the reply, and the
                // combo box then selects the id the server returns for the saved setting.
                settingList = req.DeserializeObject<System.Data.DataTable>(JSON_RES.SettingList.ToString());
                mainId = req.DeserializeObject<string>(JSON_RES.MainId.ToString()) ?? string.Empty;
                header.SETTING_LIST = settingList;
                Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
                Cmb_CallSetting.SelectedValue = req.DeserializeObject<string>(JSON_RES.SetId.ToString());
                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(labelId));
            }
        }

        /// <summary>
        /// 登録：空行を除き、データチェック（図番・作業・作番か負担コード・部数・部品照合済み）のうえ、依頼を登録・更新して閉じる。
        /// </summary>
        private void regist()
        {
            // The page warning applies only while the request is being entered (status "0"), and a
            // negative warningPageNum turns it off. Example: A1–A4 counts of 10, 5, 0 and 0 give
            // 15 pages; with a limit of 15 the user is asked to confirm, and No stops the
            // registration.
            if (header.IRAI_STATUS == "0" && warningPageNum >= 0)
            {
                int pages = header.COPY_NUM_A1 + header.COPY_NUM_A2 + header.COPY_NUM_A3 + header.COPY_NUM_A4;
                if (pages >= warningPageNum && DMSMessageBox.ShowMessage("QP0015", pages.ToString()) != DialogResult.Yes) return;
            }
            readSettings();
            // Blank rows and indent rows are removed before checking and sending; the finally
            // block below gives back a usable sheet whatever happens.
            fnc.deleteBlankZubanRows(meisai);
            fnc.delIndentZubanAllRow(meisai);
            try
            {
                // Only a request still being entered takes the issuer from the current user and
                // the delivery, charge code and work number from the screen.
                if (header.IRAI_STATUS == "0")
                {
                    header.HAKKO_NAME = DrawingManagementCommon.Data.UserInfo.GetInstance().UserName;
                    header.HAIFUSAKI = Txt_Tel.Text;
                    header.FUTAN_CODE = Txt_HutanCode.Text;
                    header.SAKUBAN = Txt_Sakuban.Text;
                }
                // Any exception from here on goes up to run, which shows it, and no post is made
                // in that case.
                fnc.checkInput(Spr_Detail.ActiveSheet, colIdxList, meisai, futanCodeList, header);
                header.PRODUCT_KBN_ID = Cmb_ProductKbn.SelectedValue.ToString();
                header.PRODUCT_KBN_VALUE = Cmb_ProductKbn.Text;

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.SinseiTourokuParking;
                    req.ProcName = DmsLanguage.GetText(LabelId.Lbl_Toroku);
                    req.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                    req.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), header);
                    req.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), meisai);
                    // No record id means the request is new and is registered; otherwise the
                    // existing request is updated.
                    req.SetParams(JSON_REQ.ProcType.ToString(), (_recordId_CopyRequest.Length == 0 ? REQUEST_PROC_TYPE.REGIST : REQUEST_PROC_TYPE.UPDATE).ToString());
                    req.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), _recordId_CopyRequest);
                    req.SetParams(JSON_REQ.GroupIdList.ToString(), fnc.groupIdList);
                    req.SetParams(JSON_REQ.KomokuIdList.ToString(), fnc.komokuIdList);
                    req.SetParams(JSON_REQ.DataKbn.ToString(), "R");
                    if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                    List<DmsRecordFile> errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (errors.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errors);
                        return;
                    }
                    DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_Toroku));
                    // A new request keeps the id the server returns. An existing one could only be
                    // in UPDATE mode after setGamenMode took its lock, so that lock is released
                    // now.
                    if (_recordId_CopyRequest.Length == 0)
                    {
                        _recordId_CopyRequest = req.DeserializeObject<string>("CopyIraiRecordId");
                    }
                    else
                    {
                        HaitaRelese(HAITA.COPY_REQUEST, new string[] { _recordId_CopyRequest }, false);
                    }
                    isUpdated = true;
                    Close();
                }
            }
            finally
            {
                // Leaves one blank row when every row was removed; otherwise puts the indent rows
                // back through fnc.addIndentZubanAllRow.
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
                else fnc.addIndentZubanAllRow(meisai);
            }
        }
    }
}
