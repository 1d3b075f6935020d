/*
 * Opens preview windows and the publish-send dialog on behalf of a form. OpenGP0004 walks the file
 * list and either brings an existing preview to the front or creates a new one, tracking each
 * shown preview in the form's ChildWindows until it closes. OpenSendToPublish shows its dialog
 * modally and disposes it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Window;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// 画面共通の操作（パーキング版）のうち、画面（GP0004_TifPreview, G0002P_DialogSendPublish）を開くもの。
    /// </summary>
    public partial class DmsCommandParking
    {
        /// <summary>
        /// 図面（参照ファイル）を 1 つずつプレビュー画面（GP0004_TifPreview）で開く
        /// </summary>
        /// <param name="isReuse">true: 同じレコード・改訂のプレビューが開いていればそれを前面に出す。false: 常に新しく開く</param>
        public void OpenGP0004(DmsBaseForm form, List<DmsRecordFile> files, bool isReuse = true)
        {
            foreach (DmsRecordFile file in files)
            {
                // A preview is reused only if it is not disposed and matches both RECORD_ID and
                // KAITEI_NO; with isReuse false, every file gets a new window.
                GP0004_TifPreview opened = isReuse
                    ? form.ChildWindows.OfType<GP0004_TifPreview>().FirstOrDefault(p => !p.IsDisposed && p.RecordId == file.RECORD_ID && p.KaiteiNo == file.KAITEI_NO)
                    : null;
                if (opened != null)
                {
                    ActivateForm(opened);
                    continue;
                }
                var preview = new GP0004_TifPreview(file);
                // A preview whose isShow is false after construction is disposed and never
                // registered.
                if (!preview.isShow)
                {
                    preview.Dispose();
                    continue;
                }
                preview.OwnerForm = form;
                form.ChildWindows.Add(preview);
                // Removing the preview on close keeps the reuse lookup from matching closed
                // windows.
                preview.FormClosed += (s, e) => form.ChildWindows.Remove(preview);
                preview.Show();
            }
        }

        /// <summary>
        /// 公開フォルダへの送付画面（G0002P_DialogSendPublish）を開く
        /// </summary>
        /// <param name="folderId">移動元のフォルダID（無ければ空）</param>
        /// <param name="sendType">送付種別</param>
        public void OpenSendToPublish(DmsBaseForm form, string[] recordIds, string folderId, string sendType)
        {
            // A null or empty folderId is passed to the dialog as null.
            using (var dialog = new G0002P_DialogSendPublish(form, recordIds.ToList(), string.IsNullOrEmpty(folderId) ? null : folderId) { SendType = sendType })
            {
                if (dialog.IsShow)
                {
                    dialog.ShowDialogForm(form);
                }
            }
        }
    }
}
