/*
 * Handles two keyboard shortcuts, for internal users only. Ctrl+O brings forward or opens the
 * G8004P_DirectSearch window, and Ctrl+F does the same for G8005P_SearchOnly. Each shortcut first
 * passes an access-level check, then scans Application.OpenForms for a live window of that type. A
 * new window opens only if none was found.
 */
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using System.Windows.Forms;

using static DrawingManagementCommon.Const.DmsCommonConstValue;

namespace DrawingManagementParking.Common
{
    public class SetShortcutKeys
    {
        /// <summary>
        /// ショートカットキー押下時の処理（開く）
        /// </summary>
        public static void ShortcutKeyOpen(KeyEventArgs e)
        {
            // This one flag serves both shortcuts, which is fine because each branch returns
            // before the other is checked.
            bool isOpen = false;

            // 社外ユーザの場合は、以下の処理を行わないようにする
            if (((UserInfoParking)UserInfo.GetInstance()).IsExternalUser())
            {
                // External users return before any key is looked at.
                return;
            }

            // ctrl + o == [開く]画面立ち上げ
            if (e.KeyData == (Keys.Control | Keys.O))
            {
                // 画面使用権限チェック
                if (!UserInfo.GetInstance().checkAccessLevelOver(FormId.G0006, SECURITY.SECURITY_2))
                {
                    return;
                }

                // 以前に開いた図面検索画面があれば利用する
                foreach (DmsBaseForm openForm in Application.OpenForms)
                {
                    // KeyData must equal exactly Ctrl+O, so added modifiers such as Shift do not
                    // match. Every matching live window gets setFocusCustom and is activated.
                    if (openForm.GamenId == FormId.F_046 && !openForm.IsDisposed)
                    {
                        if (openForm is G8004P_DirectSearch)
                        {
                            isOpen = true;
                            ((G8004P_DirectSearch)openForm).setFocusCustom();
                            DmsCommand.ActivateForm(openForm);
                        }
                    }
                }

                if (!isOpen)
                {
                    G8004P_DirectSearch frm = new G8004P_DirectSearch();
                    frm.ShowForm(null, true);
                }
                return;
            }

            // ctrl + f == [検索]画面立ち上げ
            if (e.KeyData == (Keys.Control | Keys.F))
            {
                // 画面使用権限チェック
                if (!UserInfo.GetInstance().checkAccessLevelOver(FormId.G8009, SECURITY.SECURITY_2))
                {
                    return;
                }

                // 以前に開いた図面検索画面があれば利用する
                foreach (DmsBaseForm openForm in Application.OpenForms)
                {
                    // Same reuse-or-open pattern as Ctrl+O, keyed on FormId.G8005P, but without
                    // setFocusCustom.
                    if (openForm.GamenId == FormId.G8005P && !openForm.IsDisposed)
                    {
                        if (openForm is G8005P_SearchOnly)
                        {
                            isOpen = true;
                            DmsCommand.ActivateForm(openForm);
                        }
                    }
                }

                if (!isOpen)
                {
                    G8005P_SearchOnly frm = new G8005P_SearchOnly();
                    frm.ShowForm(null, true);
                }
                return;
            }
        }
    }
}
