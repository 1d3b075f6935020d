/*
 * Opens screens for drawing records, and when a matching screen for the same record is already
 * open it brings that one forward instead of opening another. Screens covered are the PDF
 * multi-preview windows, the editing screen for a record's form type, the property screen and two
 * expansion screens. Open multi-preview windows are kept in the shared
 * StaticVariable.MultiPreviewList. A new window is added to that list only once it is open,
 * ReleaseG8001P removes it, and GetMultiPreviewSaiban numbers the next one from the last entry.
 * The two-argument OpenG8001P turns user settings into flags for the four-argument overload. Also
 * holds helpers that strip trailing line breaks.
 */
using System;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagement.Common;
using System.Collections.Generic;
using DrawingManagementParking.Window;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using DrawingManagementParking.Data;


using static DrawingManagement.Common.DmsCommand;
using static DrawingManagementCommon.Const.DmsCommonConstValue;
using static DrawingManagementCommon.Lang.DmsLanguage;
using DrawingManagementCommon.Data;
using DrawingManagement.Window;

namespace DrawingManagementParking.Common
{
    public class CommonAction
    {
        /// <summary>
        /// 指定した図番・改訂を開く
        /// </summary>
        /// <param name="callforms"></param>
        /// <param name="recordId"></param>
        /// <param name="kaiteiNo"></param>
        /// <returns></returns>
        public static bool OpenZumenViewer(DmsBaseForm callforms, string recordId, int kaiteiNo)
        {
            var ret = false;
            // Builds a file that carries only the record ID and revision number, used as the
            // lookup key for GetDisplayableRefFile; once the download succeeds, its array slot is
            // replaced by the file that lookup returned.
            var file = new DmsRecordFile() {
                RECORD_ID = recordId,
                KAITEI_NO = kaiteiNo
            };
            var newPreviewFiles = new DmsRecordFile[] { file };

            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            var orgFile = cmd.GetDisplayableRefFile(callforms, GetText(LabelId.LBLPDF), file, true);
            // Short-circuit order matters: DownloadPdf runs only when a file was found, and the
            // result is true only if both the download and the viewer opening succeed.
            if (orgFile != null && orgFile.DownloadPdf(callforms, true, false, false))
            {
                newPreviewFiles[0] = orgFile;
                if (OpenG8001P(callforms, newPreviewFiles)) ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 指定されたPDFをプレビュー表示(複数表示可)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pdffiles"></param>
        /// <param name="isOpenOrigin">複数画面じゃないときに強制的に元画面の方に開く(false:確認するか確認時の設定に依存)</param>
        /// <param name="isForceOpenNew">強制的に新画面で開く</param>
        /// <returns></returns>
        public static bool OpenG8001P(DmsBaseForm sender, DmsRecordFile[] pdffiles, bool isOpenOrigin, bool isForceOpenNew)
        {
            // A null or empty file array opens nothing and returns false.
            if (pdffiles == null || pdffiles.Length == 0) return false;

            // The number of listed windows picks the path: none opens a new window numbered 1;
            // exactly one with isOpenOrigin reuses that window; otherwise the selection dialog is
            // shown, unless isForceOpenNew skips straight to a new window.
            var previewList = StaticVariable.MultiPreviewList;

            // If user have not opened Multi Display before
            if (0 == previewList.Count)
            {
                // Number 1 is the same value GetMultiPreviewSaiban gives for an empty list. The
                // window joins the shared list only if IsOpen is true after ShowForm.
                var newframe = new G8001P_MultiZumenPreview(pdffiles, 1);
                newframe.ShowForm(null, true);
                if (newframe.IsOpen) previewList.Add(newframe);
                return true;
            }
            // If user have only one frame originally
            if (1 == previewList.Count && isOpenOrigin)
            {
                // Brings the only existing window to the front, then adds the PDFs to it as child
                // forms.
                DmsCommand.ActivateForm(previewList[0]);
                previewList[0].addChildForm(pdffiles);
                return true;
            }

            // Items of selecting currentframe
            if (!isForceOpenNew)
            {
                // The using block disposes the selection dialog on every path. If the dialog could
                // not initialise, its ErrorMessage is shown with message E0003 and nothing opens.
                using (var selectForm = new G8001P_SelectZumenPreview())
                {
                    if (!selectForm.IsOpen)
                    {
                        DMSMessageBox.ShowMessage(sender, "E0003", GetText(LabelId.LBLPDF) , selectForm.ErrorMessage);
                        return false;
                    }

                    // Cancelling opens nothing. Choosing a new window sets isForceOpenNew and
                    // falls through to the branch below. Otherwise TargetIndex indexes straight
                    // into MultiPreviewList, so it must follow that list's order.
                    if (DialogResult.OK != selectForm.ShowDialog()) return false;
                    if (selectForm.IsOpenNew)
                    {
                        isForceOpenNew = true;
                    }
                    else
                    {
                        var active = StaticVariable.MultiPreviewList[selectForm.TargetIndex];
                        DmsCommand.ActivateForm(active);
                        active.addChildForm(pdffiles);
                        return true;
                    }
                }
            }

            // New visual
            if (isForceOpenNew)
            {
                // The new window is numbered one above the GamenNo of the last listed window (a
                // last GamenNo of 3 gives 4), and it joins the list only if it actually opened.
                var num = GetMultiPreviewSaiban();
                var newScr = new G8001P_MultiZumenPreview(pdffiles, num);
                newScr.ShowForm(null, true);
                if (newScr.IsOpen)
                {
                    previewList.Add(newScr);
                    return true;
                }
            }

            // Reached when the new window did not open.
            return false;
        }

        /// <summary>
        /// 指定されたPDFをプレビュー表示(複数表示可)
        /// ※ 画面一覧、表示中の設定を参照して動作する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pdffiles"></param>
        /// <returns></returns>
        public static bool OpenG8001P(DmsBaseForm sender, DmsRecordFile[] pdffiles)
        {
            // Settings map to flags as follows. Check-every-time shows the dialog whenever at
            // least one window exists. Always-new skips the dialog and opens a new window.
            // Otherwise a single existing window is reused and the dialog appears only when two or
            // more exist. With no windows, every setting opens window number 1.
            if (CustomSettingsFunc.IsCheckEveryTimeZumenViewer())
            {
                return OpenG8001P(sender, pdffiles, false, false);
            }
            else if (CustomSettingsFunc.IsNewAlwaysZumenViewer())
            {
                return OpenG8001P(sender, pdffiles, false, true);
            }
            else
            {
                return OpenG8001P(sender, pdffiles, true, false);
            }
        }

        /// <summary>
        /// 表示中の設定から、GP0004 → G8001Pに切り替えて、指定されたPDFをプレビュー表示する
        /// (フォーカス・位置・サイズ・閉じるボタンなど、制御が結構違うので専用)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pdffiles"></param>
        /// <returns></returns>
        public static bool ChangeCurrentMultiPreview(DmsBaseForm sender, DmsRecordFile[] pdffiles)
        {
            if (pdffiles == null || pdffiles.Length == 0) return false;
            // Only GP0004_TifPreview and G8001P_MultiZumenPreview senders are handled; any other
            // sender returns false.
            if (!(sender is GP0004_TifPreview) && !(sender is G8001P_MultiZumenPreview))
            {
                return false;
            }
            bool isSingle = sender is GP0004_TifPreview;

            // A GP0004 that is not an MDI child is not hosted in a multi-preview window, so the
            // settings-driven OpenG8001P path is used instead.
            if (isSingle == true && !sender.IsMdiChild)
            {
                // GP0004から他画面経由で開いた → 複数フォーム選択を動的に切替
                return OpenG8001P(sender, pdffiles);
            }

            var previewList = StaticVariable.MultiPreviewList;
            // nowShown is the multi-preview window hosting the sender: the MDI parent for a GP0004
            // child, or the sender itself. It is null if a GP0004's MdiParent is not a
            // G8001P_MultiZumenPreview.
            var nowShown = isSingle ? (((GP0004_TifPreview)sender).MdiParent as G8001P_MultiZumenPreview) : sender as G8001P_MultiZumenPreview;
            bool isForceOpenNew = false;

            // Unlike OpenG8001P, user settings are ignored here. When any window exists, the
            // selection dialog is always shown.
            if (previewList.Count == 0)
            {
                // If User has opened Multi Display Function for the first time
                isForceOpenNew = true;
            }
            else
            {
                using (var selectForm = new G8001P_SelectZumenPreview())
                {
                    if (!selectForm.IsOpen)
                    {
                        DMSMessageBox.ShowMessage(sender, "E0003", GetText(LabelId.LBLPDF), selectForm.ErrorMessage);
                        return false;
                    }

                    if (DialogResult.OK != selectForm.ShowDialog()) return false;
                    if (selectForm.IsOpenNew)
                    {
                        isForceOpenNew = true;
                    }
                    else
                    {
                        var active = StaticVariable.MultiPreviewList[selectForm.TargetIndex];

                        // Choosing the window that already shows the sender returns false without
                        // adding the PDFs to it again.
                        if (ReferenceEquals(nowShown, active)) return false;
                        
                        DmsCommand.ActivateForm(active);
                        active.addChildForm(pdffiles);
                        return true;
                    }
                }
            }

            // Open in a new window
            if (isForceOpenNew)
            {
                // Same numbering and list registration as the new-window branch of OpenG8001P.
                var num = GetMultiPreviewSaiban();
                var newScr = new G8001P_MultiZumenPreview(pdffiles, num);

                newScr.ShowForm(null, true);
                
                if (newScr.IsOpen)
                {
                    previewList.Add(newScr);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 選択されている帳票改訂の状態を見て、対応する画面を開く
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="recordId"></param>
        /// <param name="gamenKbn"></param>
        /// <returns></returns>
        public static async Task OpenCustomUpdateGamen(DmsBaseForm frm, string recordId, string gamenKbn)
        {
            // Yielding hands a task back to the caller before the lookups run. The finally block
            // resets the cursor on every exit, including each early return below.
            await Task.Yield();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (string.IsNullOrWhiteSpace(recordId)) return;
                if (string.IsNullOrWhiteSpace(gamenKbn)) return;

                var cmd = GetCommand();
                var dataKbn = cmd.checkDataKbn(frm, recordId, gamenKbn);
                // A blank data value from checkDataKbn ends the method without opening anything.
                if (string.IsNullOrWhiteSpace(dataKbn)) return;

                FormId chkId;
                // GetCheckSrc maps the screen value and data value to a form ID; unsupported pairs
                // end the method.
                if (!GetCheckSrc(gamenKbn, dataKbn, out chkId)) return;

                // すでに該当する画面が開いているか、をチェック
                var mainFrm = (G0002P_Main)cmd.GetMainForm();
                var isOpened = false;
                // Scans the main form's child windows for a live one with the same form ID and
                // record. The first match is brought to the front and the method returns, so no
                // duplicate screen opens.
                foreach (var child in mainFrm.ChildWindows)
                {
                    if (child.IsDisposed) continue;

                    if (child.GamenId != chkId) continue;
                    if (IsSameRecordId(child, recordId))
                    {
                        // 同一レコードが開いているため、そちらを表示して処理を終了する
                        ActivateForm(child);
                        isOpened = true;
                        return;
                    }
                }

                if (!isOpened)
                {
                    // ここで画面を開く
                    DmsBaseForm openFrm = null;
                    // There is one case for each FormId that GetCheckSrc can return. The default
                    // leaves openFrm null, so nothing opens.
                    switch (chkId)
                    {
                        case FormId.GP0001A_BUHINHYO_EDIT: // 資材補給依頼書（変更）
                            openFrm = new GP0001A_Buhinhyo(recordId);
                            break;
                        case FormId.GP0001R_BUHINHYO_EDIT_R: // 資材補給依頼書（発生）
                            openFrm = new GP0001R_Buhinhyo(recordId);
                            break;
                        case FormId.GP0002A_SHIJISHO_EDIT: // 製図依頼書（変更）
                            openFrm = new GP0002A_Shijisho(recordId);
                            break;
                        case FormId.GP0002R_SHIJISHO_EDIT_R: // 製図依頼書（発生）
                            openFrm = new GP0002R_Shijisho(recordId);
                            break;
                        case FormId.GP0003_COPYREQUEST_EDIT: // コピー依頼書（OLD）
                            openFrm = new GP0003_CopyRequest(recordId);
                            break;
                        case FormId.G8002PA_COPYREQUEST_N_E: // コピー依頼書（新）（変更）
                            openFrm = new G8002PA_CopyRequest_N(recordId);
                            break;
                        case FormId.G8002PR_COPYREQUEST_N_R: // コピー依頼書（新）（発生）
                            openFrm = new G8002PR_CopyRequest_N(recordId);
                            break;
                        case FormId.G8008P_MOKUROKU_E: // 図面目録変更登録
                            openFrm = new G8008P_Mokuroku(recordId);
                            break;
                        default:
                            break;
                    }

                    if (openFrm != null)
                    {
                        // The calling form is passed to ShowForm, unlike the other open methods
                        // here, which pass null.
                        openFrm.ShowForm(frm, false);
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 開いている画面が、指定されたレコードか
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="recordId"></param>
        /// <returns></returns>
        public static bool IsSameRecordId(DmsBaseForm frm, string recordId)
        {
            // Each branch needs both the GamenId and the concrete form type to match before
            // PARAM_ID is compared with recordId by ordinal string equality. A type mismatch or
            // any other GamenId gives false. The branches cover the same form IDs that
            // OpenCustomUpdateGamen can open, so a screen added there needs a branch here too.
            if (frm.GamenId == FormId.GP0001A_BUHINHYO_EDIT)
            {
                if (!(frm is GP0001A_Buhinhyo)) return false;
                return ((GP0001A_Buhinhyo)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.GP0001R_BUHINHYO_EDIT_R)
            {
                // → FormId.GP0001R_BUHINHYO_EDIT_R
                if (!(frm is GP0001R_Buhinhyo)) return false;
                return ((GP0001R_Buhinhyo)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.GP0002A_SHIJISHO_EDIT)
            {
                // → FormId.GP0002A_SHIJISHO_EDIT
                if (!(frm is GP0002A_Shijisho)) return false;
                return ((GP0002A_Shijisho)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.GP0002R_SHIJISHO_EDIT_R)
            {
                // → FormId.GP0002R_SHIJISHO_EDIT_R
                if (!(frm is GP0002R_Shijisho)) return false;
                return ((GP0002R_Shijisho)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.GP0003_COPYREQUEST_EDIT)
            {
                // → FormId.GP0003_COPYREQUEST_EDIT
                if (!(frm is GP0003_CopyRequest)) return false;
                return ((GP0003_CopyRequest)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.G8002PA_COPYREQUEST_N_E)
            {
                // → FormId.G8002PA_COPYREQUEST_N_E
                if (!(frm is G8002PA_CopyRequest_N)) return false;
                return ((G8002PA_CopyRequest_N)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.G8002PR_COPYREQUEST_N_R)
            {
                // → FormId.G8002PR_COPYREQUEST_N_R
                if (!(frm is G8002PR_CopyRequest_N)) return false;
                return ((G8002PR_CopyRequest_N)frm).PARAM_ID == recordId;
            }
            else if (frm.GamenId == FormId.G8008P_MOKUROKU_E)
            {
                // → FormId.G8008P_MOKUROKU_E
                if (!(frm is G8008P_Mokuroku)) return false;
                return ((G8008P_Mokuroku)frm).PARAM_ID == recordId;
            }

            return false;

        }

        /// <summary>
        /// 帳票ごとの処理区分から、表示する画面を決める
        /// </summary>
        /// <param name="gamenKbn"></param>
        /// <param name="dataKbn"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool GetCheckSrc(string gamenKbn, string dataKbn, out FormId id)
        {
            // id gets the default FormId so callers have a defined value when false is returned.
            id = default(FormId);
            if (string.IsNullOrWhiteSpace(gamenKbn)) return false;
            if (string.IsNullOrWhiteSpace(dataKbn)) return false;

            // Comparisons are case-sensitive. "K" selects the first form of each pair and "R" the
            // second; for example "2" with "R" gives GP0002R_SHIJISHO_EDIT_R.
            var isKeikaku = "K" == dataKbn;

            switch(gamenKbn)
            {
                case "1": // 1:資材補給依頼書
                    if ("K" != dataKbn
                        && "R" != dataKbn) return false;
                    id = isKeikaku ? FormId.GP0001A_BUHINHYO_EDIT : FormId.GP0001R_BUHINHYO_EDIT_R;
                    return true;
                case "2": // 2:製図依頼書
                    if ("K" != dataKbn
                        && "R" != dataKbn) return false;
                    id = isKeikaku ? FormId.GP0002A_SHIJISHO_EDIT : FormId.GP0002R_SHIJISHO_EDIT_R;
                    return true;
                case "3": // 3:コピー依頼書
                    if ("K" != dataKbn
                        && "R" != dataKbn
                        && "OLD" != dataKbn) return false;
                    // "OLD" is accepted only for value "3", and it maps to GP0003_COPYREQUEST_EDIT
                    // whatever isKeikaku holds.
                    if ("OLD" == dataKbn)
                    {
                        id = FormId.GP0003_COPYREQUEST_EDIT;
                    }
                    else
                    {
                        id = isKeikaku ? FormId.G8002PA_COPYREQUEST_N_E : FormId.G8002PR_COPYREQUEST_N_R;
                    }
                    
                    return true;
                case "4": // 4:図面目録
                    // Value "4" accepts only "R"; "K" returns false.
                    if ("R" != dataKbn) return false;
                    id = FormId.G8008P_MOKUROKU_E;
                    return true;
            }

            // Any other screen value, such as "5", returns false.
            return false;
        }

        /// <summary>
        /// プロパティ（図面情報）を開く
        /// </summary>
        /// <param name="recordIds"></param>
        /// <param name="isAsync"></param>
        /// <returns></returns>
        public static async Task OpenProperty(string[] recordIds, bool isAsync = true)
        {
            try
            {
                // With isAsync false, nothing is awaited, so everything up to showing the window
                // runs synchronously in the caller.
                if (isAsync) await Task.Yield();

                Cursor.Current = Cursors.WaitCursor;

                // Duplicates and blanks are removed first, then CheckPropertiesDuplications on the
                // main form filters the IDs further. If either step leaves nothing, no window
                // opens.
                recordIds = DelDupOrBlank(recordIds);
                if (recordIds.Length == 0) return;

                var cmd = GetCommand();
                var mainFrm = (G0002P_Main)cmd.GetMainForm();
                recordIds = mainFrm.CheckPropertiesDuplications(recordIds);

                if (recordIds.Length == 0) return;

                var frm = new G0004P_Property(recordIds);
                OpenG0004(frm);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// プロパティ（図面情報）のインスタンスを渡して、開く
        /// </summary>
        /// <param name="frm"></param>
        public static async void OpenG0004(G0004P_Property frm)
        {
            // If IsErrorAdobeReader is set, message E0108 is shown and the form is disposed
            // without being shown.
            if (frm.IsErrorAdobeReader)
            {
                DMSMessageBox.ShowMessage("E0108");
                frm.Dispose();
                return;
            }

            // RequestLoadData runs only after PreCheckFile passes.
            if (frm.PreCheckFile())
            {
                frm.RequestLoadData();
            }

            // isShow decides the outcome. Either the form is shown, or any PreErrorList entries
            // are reported in one bulk message and the form is disposed.
            if (frm.isShow)
            {
                frm.ShowForm(null, false);
            }
            else
            {
                if (frm.PreErrorList != null)
                {
                    if (frm.PreErrorList.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(GetText(LabelId.LBLPDF), frm.PreErrorList);
                    }
                }

                frm.Dispose();
            }
        }

        /// <summary>
        /// 正展開処理画面を開く
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="isAsync"></param>
        public static async Task OpenG0009(string recordId, bool isAsync = true)
        {
            try
            {
                if (isAsync) await Task.Yield();

                Cursor.Current = Cursors.WaitCursor;

                // A blank record ID ends the method; the finally block still resets the cursor.
                if (string.IsNullOrWhiteSpace(recordId)) return;
                var cmd = GetCommand();
                var mainFrm = (G0002P_Main)cmd.GetMainForm();

                // すでに該当する画面が開いているか、をチェック
                var isOpen = false;
                // A live G0009_SeiTenkai child whose pRecordId equals recordId is brought forward
                // instead of opening another; the loop stops at the first match.
                foreach (var child in mainFrm.ChildWindows)
                {
                    if (child.IsDisposed) continue;

                    if (child is G0009_SeiTenkai)
                    {
                        if (((G0009_SeiTenkai)child).pRecordId == recordId)
                        {
                            ActivateForm(child);
                            isOpen = true;
                            break;
                        }
                    }
                }

                if (!isOpen)
                {
                    // ここで画面を開く
                    var frm = new G0009P_SeiTenkai()
                    {
                        pRecordId = recordId
                    };

                    // pRecordId is set in the initializer, before ShowForm runs.
                    frm.ShowForm(null, true);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 逆展開処理画面を開く
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="isAsync"></param>
        public static async Task OpenG0010(string recordId, bool isAsync = true)
        {
            try
            {
                if (isAsync) await Task.Yield();

                Cursor.Current = Cursors.WaitCursor;

                if (string.IsNullOrWhiteSpace(recordId)) return;
                var cmd = GetCommand();
                var mainFrm = (G0002P_Main)cmd.GetMainForm();

                // すでに該当する画面が開いているか、をチェック
                var isOpen = false;
                // Same reuse-or-open check as OpenG0009, keyed on G0010_GyakuTenkai and its
                // pRecordId.
                foreach (var child in mainFrm.ChildWindows)
                {
                    if (child.IsDisposed) continue;

                    if (child is G0010_GyakuTenkai)
                    {
                        if (((G0010_GyakuTenkai)child).pRecordId == recordId)
                        {
                            ActivateForm(child);
                            isOpen = true;
                            break;
                        }
                    }
                }

                if (!isOpen)
                {
                    // ここで画面を開く
                    var frm = new G0010P_GyakuTenkai()
                    {
                        pRecordId = recordId
                    };

                    frm.ShowForm(null, true);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// チェック画面の所属先をメイン画面にする
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="isSetOwner"></param>
        public static void SetParentToMain(DmsBaseForm frm, bool isSetOwner = false)
        {
            // When the form has a current parent, its WinForms Owner link is always cut. Its
            // OwnerForm link is removed only when that parent is not the main form.
            var masterFrm = DmsCommand.GetInstance().GetParentForm(frm);
            if (masterFrm != null)
            {
                // 既存の親子関係を解除
                if (frm.Owner != null) frm.Owner.RemoveOwnedForm(frm);
                if (frm.OwnerForm != null && !(masterFrm is G0002P_Main)) frm.RemoveFromOwnerForm(true);
                System.Console.WriteLine($"親関係の解除完了 : {masterFrm}");
            }

            // 機能画面の管理側の親フォーム関連付け情報
            var mainFrm = (G0002P_Main)GetCommand().GetMainForm();
            // OwnerForm is always set to the main form. The WinForms Owner is set to the main form
            // only when isSetOwner is true, so without it a form whose Owner was cut above stays
            // unowned.
            frm.OwnerForm = mainFrm;

            // このフレーム画面の親をGP0001R等からメイン画面側に変更
            if (!(masterFrm is G0002P_Main))
            {
                // The form is added to ChildWindows unless its parent was already the main form; a
                // null parent also leads to adding it. This makes it visible to the already-open
                // scans that walk ChildWindows.
                mainFrm.ChildWindows.Add(frm);
            }

            if (isSetOwner)
            {
                // 画面の親フォームをメイン画面側に設定
                frm.Owner = mainFrm;
            }
        }

        /// <summary>
        /// Returns a command
        /// </summary>
        /// <returns></returns>
        public static DmsCommandParking GetCommand()
        {
            // The cast throws InvalidCastException if the shared instance is not a
            // DmsCommandParking.
            return (DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance();
        }

        /// <summary>
        /// 改行等の文言を外した文字列を返却
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveLastLineBreak(string text)
        {
            if (text == null) return null;

            // Removes at most one trailing break. CRLF is checked first, so "a\r\n" becomes "a"
            // rather than "a\r".
            if (text.EndsWith("\r\n"))
            {
                return text.Substring(0, text.Length - 2);
            }
            else if (text.EndsWith("\n"))
            {
                return text.Substring(0, text.Length - 1);
            }
            else if (text.EndsWith("\r"))
            {
                return text.Substring(0, text.Length - 1);
            }
            // Empty text, and text without a trailing break, are returned unchanged.
            return text;
        }

        /// <summary>
        /// 改行等の文言を外した文字列を返却 (末尾の改行をすべて外す)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveLastLineBreakAll(string text)
        {
            if (text == null) return null;

            var ret = RemoveLastLineBreak(text);
            // Recurses until a pass removes nothing; for example "a\n\r\n" becomes "a\n" and then
            // "a".
            if (text.Equals(ret))
            {
                return text;
            }
            else
            {
                return RemoveLastLineBreakAll(ret);
            }
        }

        /// <summary>
        /// 開くPDF Viewer のリソースのインデックスを返却する
        /// </summary>
        /// <returns></returns>
        public static int GetMultiPreviewSaiban()
        {
            var previewList = StaticVariable.MultiPreviewList;
            // An empty list gives 1; otherwise the result is the last entry's GamenNo plus one, so
            // numbers 1, 2, 5 give 6. Only the last entry is read, so numbers freed earlier in the
            // list are not reused.
            if (previewList.Count == 0) return 1;

            return previewList[previewList.Count - 1].GamenNo + 1;
        }

        /// <summary>
        /// PDF Viewer のリソースを開放する
        /// </summary>
        /// <param name="src"></param>
        public static void ReleaseG8001P(G8001P_MultiZumenPreview src)
        {
            // Shrinks the shared list, which changes the counts and the TargetIndex positions that
            // the open methods rely on.
            StaticVariable.MultiPreviewList.Remove(src);
        }
    }
}
