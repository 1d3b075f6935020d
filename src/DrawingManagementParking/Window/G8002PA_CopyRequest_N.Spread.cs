/*
 * Works out which mode the copy request form runs in, then sets the state of its panels, buttons
 * and detail grid to match. The mode comes from the loaded header's request status and the user's
 * rights. setGamenMod must run before setControls and setSpread, because both read gamenMode.
 * setControls also reads isBtnCompBookBindingEnabled, which setGamenMod sets. The detail grid is
 * bound to the meisai list: the row buttons change that list, and the edit-mode handlers pass the
 * sheet, colIdxList and meisai to fnc helpers before and after each cell edit. On closing, when
 * isUpdated is set, the owning main screen is refreshed.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading.Tasks;
using DrawingManagementParking.Data;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 複写依頼※2回目以降入力専用
    /// </summary>
    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// 画面のモード取得処理
        /// </summary>
        private void setGamenMod()
        {
            // A blank or whitespace request number means a new request. Without write access,
            // gamenMode is not assigned here and keeps whatever value it already held.
            if (string.IsNullOrWhiteSpace(header.COPY_REQUEST_NO))
            {
                //新規入力
                if (this.isAccessWritable())
                {
                    gamenMode = CopyRequestCommonFunc.MODE.NEW;
                }
            }
            else
            {
                //既存データ
                string iraiStatus = header.IRAI_STATUS;

                // isHaita says whether this user should take the record lock and edit. mode holds
                // the mode the status would grant, and it is used only if the lock is obtained.
                bool isHaita = false;
                CopyRequestCommonFunc.MODE mode = CopyRequestCommonFunc.MODE.READ_ONLY;

                // Reset for every existing record; only status "3" can set it to true again, so
                // the completion button stays off for all other statuses.
                isBtnCompBookBindingEnabled = false; //[冊子製本完了ボタン]制御用のboolean値    
                // A status other than "0", "2", "3" or "4" matches no case, so isHaita stays false
                // and mode stays READ_ONLY, which leads to read-only mode with no message.
                switch (iraiStatus)
                {
                    case "0": //入力
                        // Status "0" needs only write access and a launch that is not read-only;
                        // unlike the later statuses, isGenzukoUser is not required.
                        if (this.isAccessWritable() && !isReadOnlyMode)
                        {
                            isHaita = true;
                        }
                        mode = CopyRequestCommonFunc.MODE.UPDATE;
                        break;

                    case "2": //納入
                        // Status "2" adds the isGenzukoUser requirement on top of write access and
                        // a non-read-only launch.
                        if (this.isAccessWritable() && isGenzukoUser && !isReadOnlyMode)
                        {
                            isHaita = true;
                        }
                        mode = CopyRequestCommonFunc.MODE.NYUKO_REGIST;
                        break;

                    case "3": //出力
                        // Status "3" also needs isTalrabexPC to take the lock. The completion
                        // button below ignores isTalrabexPC, so a writable isGenzukoUser on
                        // another PC gets read-only mode but still has that button enabled.
                        if (this.isAccessWritable() && isGenzukoUser && !isReadOnlyMode && isTalrabexPC)
                        {
                            isHaita = true;
                        }
                        isBtnCompBookBindingEnabled = this.isAccessWritable() && isGenzukoUser && !isReadOnlyMode;
                        mode = CopyRequestCommonFunc.MODE.OUTPUT_REGIST;
                        break;

                    case "4": //完了
                        // Status "4" uses the same conditions as status "3", so COMPLETED is only
                        // reached by an isGenzukoUser on an isTalrabexPC.
                        if (this.isAccessWritable() && isGenzukoUser && !isReadOnlyMode && isTalrabexPC)
                        {
                            isHaita = true;
                        }
                        mode = CopyRequestCommonFunc.MODE.COMPLETED;
                        break;
                }

                // The lock is requested only when the user qualifies. isHaitaEditable, checked
                // after HaitaLock, decides whether the granted mode is actually applied.
                if (isHaita)
                {
                    //配他ロック
                    this.HaitaLock(DrawingManagementCommon.Lock.HAITA.COPY_REQUEST, new string[] { _recordId_CopyRequest }, true);
                    // When the lock cannot be held, the form falls back to READ_ONLY and shows
                    // E0011 with the copy request label text.
                    if (this.isHaitaEditable())
                    {
                        //画面モードを更新
                        gamenMode = mode;
                    }
                    else
                    {
                        //参照権限にも関わらず更新権限が使用中のため、配他エラーで参照なしのメッセージを表示します
                        gamenMode = CopyRequestCommonFunc.MODE.READ_ONLY;

                        DMSMessageBox.ShowMessage("E0011", new string[] { DmsLanguage.GetText(LabelId.CopyRequestLabel) });
                    }
                }
                else
                {
                    //元締め、専用PCによるアクセス制限による、更新・元締めボタン利用不可
                    if (mode != CopyRequestCommonFunc.MODE.READ_ONLY)
                    {
                        //参照モードで起動しているかどうか
                        if (isReadOnlyMode)
                        {
                            //参照モードで画面起動している場合
                            switch (mode)
                            {
                                case CopyRequestCommonFunc.MODE.NYUKO_REGIST:
                                    //「納入[元建]」、参照モード起動
                                    DMSMessageBox.ShowMessage("E0073", new string[] { DmsLanguage.GetText(LabelId.CopyRequestLabel) });
                                    break;

                                case CopyRequestCommonFunc.MODE.OUTPUT_REGIST:
                                    //「出力完了[元建]」、参照モード起動
                                    DMSMessageBox.ShowMessage("E0073", new string[] { DmsLanguage.GetText(LabelId.CopyRequestLabel) });
                                    break;

                                case CopyRequestCommonFunc.MODE.COMPLETED:
                                    //「完了[元建]」、参照モード起動
                                    DMSMessageBox.ShowMessage("E0073", new string[] { DmsLanguage.GetText(LabelId.CopyRequestLabel) });
                                    break;

                                // For an UPDATE-status record opened read-only, E0014 is shown
                                // only when coUserId is not blank; otherwise there is no message.
                                case CopyRequestCommonFunc.MODE.UPDATE:
                                    //「CO入力[追加]」、参照モード起動
                                    if (!string.IsNullOrWhiteSpace(coUserId))
                                    {
                                        DMSMessageBox.ShowMessage("E0014", new string[] { DmsLanguage.GetText(LabelId.CopyRequestLabel) });
                                    }

                                    break;
                            }
                        }
                    }

                    // Every path that did not take the lock ends in READ_ONLY, whatever mode the
                    // status granted.
                    mode = CopyRequestCommonFunc.MODE.READ_ONLY;
                    gamenMode = mode;
                }
            }

        }

        /// <summary>
        /// Enabledの制御
        /// </summary>
        private void setControls()
        {
            // COMPLETED starts out locked down like READ_ONLY; the block at the end of this branch
            // then re-exposes the output controls for COMPLETED.
            if (gamenMode == CopyRequestCommonFunc.MODE.READ_ONLY || gamenMode == CopyRequestCommonFunc.MODE.COMPLETED)
            {
                //参照モード、完了済みの場合
                Pnl_BasicInfo.Enabled = false;
                Pnl_BtnBase.Enabled = false;
                Pnl_Settings.Enabled = false;
                Pnl_BusuInfo.Enabled = false;
                Spr_Detail.Enabled = true;
                Chk_AllSelect.Enabled = false;

                // The print button is made visible for every status except "0". In this branch it
                // is never hidden, so a "0" record keeps its existing visibility.
                if (header.IRAI_STATUS != "0")
                {
                    Btn_Print.Visible = true;
                }
                Btn_AddRow.Enabled = false;
                Btn_DelLastRow.Enabled = false;

                // Every control in the registration panel is disabled except Btn_Ryuyou. That
                // button keeps its current state when the user has write access and is disabled
                // only without it.
                foreach (Control ctl in Pnl_BtnRegist.Controls)
                {
                    if (ctl != Btn_Ryuyou)
                    {
                        ctl.Enabled = false;
                    }
                    else
                    {
                        if (!this.isAccessWritable())
                        {
                            ctl.Enabled = false;
                        }
                    }
                }

                // In COMPLETED, the output buttons, the print count box and the completed and
                // remaining count fields become visible so output can continue.
                if (gamenMode == CopyRequestCommonFunc.MODE.COMPLETED && isGenzukoUser && isTalrabexPC)
                {
                    //『元締めユーザ』、『専用PC』に表示切り替え
                    Btn_Output1.Enabled = Btn_Output1.Visible = true;
                    Btn_Output2.Enabled = Btn_Output2.Visible = true;
                    Txt_PrintBusu.Enabled = Txt_PrintBusu.Visible = true;
                    Lbl_PrintBusu.Visible = true;
                    Lbl_CompletePrintBusu.Visible = true;
                    Txt_CompletePrintBusu.Visible = true;
                    Lbl_RemainBusu.Visible = true;
                    Txt_RemainBusu.Visible = true;
                }
            }
            else if (gamenMode == CopyRequestCommonFunc.MODE.NEW || gamenMode == CopyRequestCommonFunc.MODE.UPDATE)
            {
                //新規登録、CO入力状態で編集可能の場合

                if (gamenMode == CopyRequestCommonFunc.MODE.NEW && isGenzukoUser)
                {
                    //CO入力登録[元]ボタンを[編集可]に変更
                    Btn_NyukoRegist.Visible = true;
                    Btn_NyukoRegist.Enabled = true;
                }

                // Each settings control is first enabled, then the checked request type disables
                // everything outside its own allow list. With Rad_IraiCopy checked, no radio check
                // matches, so all controls stay enabled.
                foreach (Control ctl in Pnl_Settings.Controls)
                {
                    ctl.Enabled = true;

                    //登録依頼の場合 返却予定日、明細数をEnabled制御
                    if (Rad_IraiRegist.Checked)
                    {
                        if (ctl != Lbl_DeliveryDate && ctl != Txt_DeliveryTime && ctl != Lbl_Bikou && ctl != Txt_Bikou)
                        {
                            ctl.Enabled = false;
                        }
                    }
                    if (Rad_IraiSagyo.Checked)
                    {
                        if (ctl != Lbl_Nyushukko && ctl != Pnl_Nyushukko && ctl != Chk_NyushukkoFuyo && ctl !=  Chk_Nyuko && ctl != Chk_Syukko && 
                            ctl != Pnl_Henkyaku && ctl != Lbl_Henkyaku && ctl != Chk_HenkyakuYo && ctl != Lbl_HenkyakuMessage && ctl != Lbl_DeliveryDate && ctl != Txt_DeliveryTime && ctl != Lbl_Bikou && ctl != Txt_Bikou)
                        {
                            ctl.Enabled = false;
                        }
                    }
                }

                if (Rad_IraiCopy.Checked)
                {
                    // The colour text is only editable while Chk_DaishiFile is checked, for
                    // example unchecked gives a disabled colour box.
                    Txt_DaishiColor.Enabled = Chk_DaishiFile.Checked;
                }

                Pnl_BusuInfo.Enabled = Rad_IraiCopy.Checked;
                // For a Sagyo request whose NYUSHUKKO is "0" the grid is disabled; every other
                // case in NEW/UPDATE leaves it enabled.
                if (Rad_IraiSagyo.Checked && header.NYUSHUKKO == "0")
                {
                    Spr_Detail.Enabled = false;
                }
                else
                {
                    Spr_Detail.Enabled = true;
                }
                // Adding and deleting rows is only offered for copy and registration requests.
                Btn_AddRow.Enabled =  Rad_IraiCopy.Checked || Rad_IraiRegist.Checked;
                Btn_DelLastRow.Enabled = Rad_IraiCopy.Checked || Rad_IraiRegist.Checked;

                // These three fields are never editable in NEW or UPDATE, whatever request type is
                // checked.
                Txt_HakkoDate.Enabled = false;
                Txt_HakkoUserName.Enabled = false;
                Txt_FeeEtc.Enabled = false;
            }
            else if (gamenMode == CopyRequestCommonFunc.MODE.NYUKO_REGIST || gamenMode == CopyRequestCommonFunc.MODE.OUTPUT_REGIST)
            {
                //納入もしくは、出力登録の場合

                //Pnl_BasicInfoを[編集不可]に変更

                foreach (Control ctl in Pnl_BasicInfo.Controls)
                {
                    // Every control in the basic info panel becomes read-only during delivery or
                    // output registration.
                    ctl.Enabled = false;
                }

                //Pnl_SettingsをEnable制御する、例外中の例外Controls
                Control[] exClist = new Control[] { Lbl_Ori, Lbl_Shiage, Lbl_Daishi, Lbl_Stamp, Lbl_FeeEtc, 
                                                    Pnl_Ori, Pnl_Shiage, Pnl_Daishi, Pnl_Stamp, Txt_FeeEtc};

                //Pnl_Settingsの編集不可制御
                foreach (Control ctl in Pnl_Settings.Controls)
                {
                    // For copy requests, the controls listed in exClist keep their current Enabled
                    // state and all others are disabled. For other request types, only Txt_FeeEtc
                    // and its label keep their state.
                    if (Rad_IraiCopy.Checked)
                    {
                        //複写の場合
                        if (exClist.Contains(ctl)) //編集可
                        {
                            //代紙版種を編集不可にする場合、カラーのEnabledはOFFにする
                            if (ctl == Pnl_Daishi)
                            {
                                // When Pnl_Daishi is kept, the colour text again follows
                                // Chk_DaishiFile, so it is disabled whenever the checkbox is
                                // unchecked.
                                Txt_DaishiColor.Enabled = Chk_DaishiFile.Checked;
                            }
                        }
                        else //編集不可
                        {
                            ctl.Enabled = false;
                        }
                    }
                    else
                    {
                        //返却依頼の場合
                        if (ctl == Txt_FeeEtc || ctl == Lbl_FeeEtc)
                        {
                            //料金確認済み事由のみ編集可
                        }
                        else
                        {
                            ctl.Enabled = false;
                        }
                    }
                }

                Btn_Print.Visible = true;

                //登録ボタンを無効
                Btn_Regist.Enabled = false;
                // Btn_Regist and Btn_Ryuyou are disabled here in both modes. In OUTPUT_REGIST,
                // Btn_Regist can be re-enabled further down.
                Btn_Ryuyou.Enabled = false;

                // Delivery registration freezes the counts and the grid and shows the two delivery
                // buttons. Output buttons are hidden and only Btn_Check stays usable.
                if (gamenMode == CopyRequestCommonFunc.MODE.NYUKO_REGIST)
                {
                    Pnl_BusuInfo.Enabled = false;
                    Btn_NyukoConfirm.Visible = true;
                    Btn_NyukoRegist.Visible = true;
                    Btn_Output1.Enabled = Btn_Output1.Visible = false;
                    Btn_Output2.Enabled = Btn_Output2.Visible = false;
                    Btn_Check.Enabled = true;
                    Btn_AddRow.Enabled = false;
                    Btn_DelLastRow.Enabled = false;
                    Spr_Detail.Enabled = false;
                }
                else if (gamenMode == CopyRequestCommonFunc.MODE.OUTPUT_REGIST)
                {

                    // Output registration shows the print count and the completed and remaining
                    // count fields. The quantity boxes become read-only and the row and check
                    // buttons are disabled.
                    Btn_DelSameSonae.Enabled = false;
                    Lbl_PrintBusu.Enabled = Lbl_PrintBusu.Visible = true;
                    Txt_PrintBusu.Enabled = Txt_PrintBusu.Visible = true;
                    Txt_BusuAll.ReadOnly = true;
                    Txt_BusuShijisho.ReadOnly = true;
                    Txt_BusuBuhinhyoAndShijisho.ReadOnly = true;
                    Lbl_GenzukoKomoku.Enabled = Lbl_GenzukoKomoku.Visible = true;
                    Lbl_CompletePrintBusu.Enabled = Lbl_CompletePrintBusu.Visible = true;
                    // The chained assignment sets ReadOnly, Visible and Enabled all to true for
                    // this text box; the same holds for Txt_RemainBusu below.
                    Txt_CompletePrintBusu.Enabled = Txt_CompletePrintBusu.Visible = Txt_CompletePrintBusu.ReadOnly = true;
                    Lbl_RemainBusu.Enabled = Lbl_RemainBusu.Visible = true;
                    Txt_RemainBusu.Enabled = Txt_RemainBusu.Visible = Txt_RemainBusu.ReadOnly = true;
                    Btn_Check.Enabled = false;
                    Btn_AddRow.Enabled = false;
                    Btn_DelLastRow.Enabled = false;

                    if (isGenzukoUser && isTalrabexPC)
                    {
                        Btn_Output1.Enabled = Btn_Output1.Visible = true;
                        Btn_Output2.Enabled = Btn_Output2.Visible = true;
                    }

                    // Registration is enabled only when the remaining count text is exactly "0";
                    // for example "" or " 0" leaves it disabled.
                    if (isGenzukoUser && Txt_RemainBusu.Text == "0")
                    {
                        Btn_Regist.Enabled = true;
                    }
                }
            }

            // Runs after every mode branch, so it overrides them. If the registration panel was
            // disabled, it is re-enabled with the two delivery buttons disabled; children disabled
            // earlier keep their own Enabled values.
            if (isBtnCompBookBindingEnabled)
            {
                if (!Pnl_BtnRegist.Enabled)
                {
                    Pnl_BtnRegist.Enabled = true;
                    Btn_NyukoConfirm.Enabled = false;
                    Btn_NyukoRegist.Enabled = false;
                }

                Btn_CompBookBinding.Enabled = Btn_CompBookBinding.Visible = true;
            }
        }

        /// <summary>
        /// スプレッド制御
        /// </summary>
        private void setSpread()
        {
            //編集モードのみNormal
            SheetView sheetview = Spr_Detail.ActiveSheet;
            // The sheet uses Normal operation in NEW, UPDATE, NYUKO_REGIST, OUTPUT_REGIST and
            // COMPLETED. READ_ONLY and any other value get ExtendedSelect.
            sheetview.OperationMode = (gamenMode == CopyRequestCommonFunc.MODE.NEW || gamenMode == CopyRequestCommonFunc.MODE.UPDATE
                || gamenMode == CopyRequestCommonFunc.MODE.NYUKO_REGIST || gamenMode == CopyRequestCommonFunc.MODE.OUTPUT_REGIST
                || gamenMode == CopyRequestCommonFunc.MODE.COMPLETED) ? OperationMode.Normal : OperationMode.ExtendedSelect;

            // When SUETSUKE is "1", every row's PAPER_SIZE is overwritten with "-" before binding,
            // so the grid shows "-" in that column for all rows.
            if ("1" == header.SUETSUKE)
            {
                if (meisai.Count != 0)
                {
                    for (int i = 0; i < meisai.Count; i++)
                    {
                        CopyRequestMeisaiInfo meisai_data = meisai[i];
                        meisai_data.PAPER_SIZE = "-";
                    }
                }
            }

            // The grid is bound to meisai, so later handlers treat grid row N and meisai[N] as the
            // same record.
            sheetview.DataSource = meisai;
            DefaultSheetDataModel model = (DefaultSheetDataModel)sheetview.Models.Data;

            model.UnionedChangeCellRange = false;
            // Each call adds another subscription, so setSpread should run once per load or
            // datamodel_Changed will fire more than once per change.
            model.Changed += datamodel_Changed;
        }

        /// <summary>
        /// スプレッドの値が変更された場合に発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datamodel_Changed(object sender, SheetDataModelEventArgs e)
        {
            // Only cell updates are handled, and the handler only writes to the console; it
            // changes neither the grid nor meisai.
            if (e.Type == SheetDataModelEventType.CellsUpdated)
            {
                if (e.Row != -1 && e.Column != -1)
                    Console.WriteLine("Row={0} Column={1} Value={2} Type={3}", e.Row, e.Column, Spr_Detail.ActiveSheet.GetValue(e.Row,e.Column), e.Type);
                if (e.Row != -1)
                {
                    // Indexes meisai with the grid row, relying on the one-to-one row mapping set
                    // up by the binding in setSpread.
                    CopyRequestMeisaiInfo meisai_data = meisai[e.Row];
                    Console.WriteLine("Row {0} : ID - {1} / ZUBAN - {2} / SAGYO - {3} / STATUS - {4} / TYPE - {5}", e.Row, meisai_data.RECORD_ID, meisai_data.ZUBAN, meisai_data.SAGYO, meisai_data.STATUS, meisai_data.DOCUMENT_TYPE);
                }
            }
        }

        /// <summary>
        /// スプレッドの編集モードがON
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spd_Detail_EditModeOn(object sender, EventArgs e)
        {
            try
            {
                SheetView sheetview = Spr_Detail.ActiveSheet;
                // Records the row data before the user edits. AutoClipboard is switched on for the
                // edit and switched off again in Spd_Detail_EditModeOff.
                fnc.getOriginData(sheetview, colIdxList, meisai);
                Spr_Detail.AutoClipboard = true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 編集モードが開始された直後のイベント EditModeStarting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spr_Detail_EditModeStarting(object sender, EditModeStartingEventArgs e)
        {
            try
            {
                SheetView sheetview = Spr_Detail.ActiveSheet;
                // Removes the indentation from the number column before the editor opens, so the
                // user edits the raw value; Spd_Detail_EditModeOff adds it back.
                fnc.delIndentZuban(sheetview, colIdxList, meisai);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// スプレッドの編集モードがOFF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spd_Detail_EditModeOff(object sender, EventArgs e)
        {
            try
            {
                Spr_Detail.AutoClipboard = false;
                SheetView sheetview = Spr_Detail.ActiveSheet;
                // The order matters: input is checked and document info is fetched first, and the
                // indentation is added last. The earlier helpers therefore see the value as typed.
                fnc.checkSpreadInput(sheetview, colIdxList, meisai);
                fnc.getDocumentInfo(this, sheetview, colIdxList, header, meisai, isGenzukoUser, false );

                //番号欄にインデントをつける処理
                fnc.addIndentZuban(sheetview, colIdxList, meisai);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 設定アイコンのクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Img_Config_Click(object sender, EventArgs e)
        {
            try
            {
                // All the work is passed to the fnc helper; this handler only reports any
                // exception.
                fnc.Img_Config_Clic();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 行追加ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_AddRow_Click(object sender, EventArgs e)
        {
            try
            {
                // Appends a blank detail object to the bound list, which becomes the new last grid
                // row.
                meisai.Add(new CopyRequestMeisaiInfo());
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 行削除ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_DelLastRow_Click(object sender, EventArgs e)
        {
            try
            {
                //明細(最終行)の処理区分が「出力する」場合は、印刷範囲をクリアは行う処理を追加
                if (meisai.Count > 0)
                {
                    // The last row is always the one removed, for example with 3 rows index 2 is
                    // deleted. Its SHORI_KBN is read first so the check below can still use it.
                    int delIndex = meisai.Count - 1;
                    string lastKbn = meisai[delIndex].SHORI_KBN;
                    meisai.RemoveAt(delIndex);
                    Spr_Detail.ActiveSheet.ClearSelection();

                    // Only when the removed row was "出力する" are the check details recomputed from
                    // the remaining rows.
                    if ("出力する".Equals(lastKbn))
                    {
                        fnc.resetBuhinCheckInfo(header, meisai, false);
                    }
                }
                // The list never stays empty: deleting the only row leaves a new blank row in its
                // place.
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
            }
            catch (Exception ex)
            {
                base.ShowException(ex);
            }
        }

        /// <summary>
        /// フォームが開かれる前に発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G8002PA_CopyRequest_N_Shown(object sender, EventArgs e)
        {
            try
            {
                if (this.DesignMode) return;

                // When isShow is false the form closes as soon as it appears, and none of the
                // layout steps below run.
                if (!isShow)
                {
                    this.Close();
                    return;
                }

                // The current size is set as the minimum, auto-sizing is turned off, then the
                // minimum is cleared. The form keeps its auto-sized layout but can afterwards be
                // resized smaller.
                this.MinimumSize = this.Size;
                this.panel.MinimumSize = this.panel.Size;
                this.AutoSize = false;
                this.panel.AutoSize = false;
                this.MinimumSize = new System.Drawing.Size(0, 0);
                this.panel.MinimumSize = new System.Drawing.Size(0, 0);

                CommonAction.SetParentToMain(this, false);
            }
            catch (Exception ex)
            {
                base.ShowException(ex);
            }
        }

        /// <summary>
        /// 複写依頼画面の閉じる際、メイン画面のデータ更新を行う処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G8002PA_CopyRequest_N_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Refreshes the main screen only when isUpdated is set; closing without changes
            // triggers no refresh.
            if (isUpdated)
            {
                // Owner is preferred, and OwnerForm is used only when Owner is null.
                Form form = this.Owner != null ? this.Owner : OwnerForm;
                if (form is G0002P_Main)
                {
                    ((G0002P_Main)form).Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                }
                else
                {
                    // 大図課一覧の場合を考慮
                    DmsBaseForm mainForm = fnc.getMainForm((DmsBaseForm)form);
                    // When the owner is not the main screen, fnc.getMainForm looks it up from the
                    // owner; a null result skips the refresh.
                    if (mainForm != null)
                    {
                        ((G0002P_Main)mainForm).Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                    }
                }
            }
        }

        /// <summary>
        /// スプレッド編集状態でKeyDownされたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spr_Detail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.Control)
                {
                    // Ctrl+V is passed to fnc.spreadPaste only in NEW or UPDATE mode while the
                    // grid is enabled; other modes ignore it.
                    if (e.KeyCode == Keys.V)//文字貼り付け
                    {
                        SheetView sv = Spr_Detail.ActiveSheet;
                        CellRange[] crs = sv.GetSelections();

                        if ((gamenMode == CopyRequestCommonFunc.MODE.NEW || gamenMode == CopyRequestCommonFunc.MODE.UPDATE)
                             && Spr_Detail.Enabled)
                            fnc.spreadPaste(this, header, meisai, sv, colIdxList, isGenzukoUser);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        // 2025.09.04 返却機能改修 >>>>
        /// <summary>
        /// 引用ボタンクリック
        /// </summary>
        /// <returns></returns>
        private bool getTemplate()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                // Posts a TEMPLATE request whose Id is the value selected in Cmb_CallSetting.
                req.WebAPI = WebAPIDefine.PARKING_COPYREQUEST;
                req.ProcName = DmsLanguage.GetText(LabelId.CopyRequestToRegist);
                req.ProcId = ProcDefine.SHINKI;
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.ProcType.ToString(), CopyRequestCommonFunc.REQUEST_PROC_TYPE.TEMPLATE.ToString());
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.Id.ToString(), Cmb_CallSetting.SelectedValue.ToString());

                // Result blocks the UI thread until the POST completes.
                Task<bool> res = req.DoPostAsync(true, "");

                if (res.Result)
                {
                    // A blank ResMessageId means success. The returned header is applied through
                    // setHeaderTemplate, then the check details are recomputed against it.
                    if (string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        CopyRequestHeaderInfo headerInfo = req.DeserializeObject<CopyRequestHeaderInfo>(CopyRequestCommonFunc.JSON_RES.CopyRequestHeaderInfo.ToString());
                        setHeaderTemplate(headerInfo);
                        fnc.resetBuhinCheckInfo(header, meisai, false);
                    }
                }
            }
            return false;
        }
        // 2025.09.04 返却機能改修 <<<<

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not during finalization, before
            // the base form disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
