/*
 * Main-screen handlers and helpers used by other screens. Menu clicks open tool, registration and
 * new-record screens, each inside a try/catch that hands any exception to ShowException. The
 * Ctrl+F and Ctrl+O menu items reuse the key-down path by building a KeyEventArgs. OpenG0004 and
 * CheckPropertiesDuplications keep a record from opening in a second property screen.
 * isContainsParking forwards to DmsCommandParking, and both Refresh overloads only redraw the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;
using DrawingManagement.Window.Mikanryo;
using DrawingManagement.Window.ZumenMerge;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// メイン画面：他の画面から呼ばれる、プロパティ画面の開き方・重複の確認・パーキングデータの判定・表示の更新
    /// </summary>
    public partial class G0002P_Main
    {
        /// <summary>
        /// 画面のキーダウンイベント：ショートカットキーで各画面をオープン（Ctrl+O / Ctrl+F）
        /// </summary>
        private void G0002P_Main_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Any exception from the shortcut handling is shown instead of escaping the
                // KeyDown event.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// メニューから、ショートカットキーと同じ処理（権限チェック・開いている画面の再利用）で画面を開く
        /// </summary>
        /// <param name="keyData">Ctrl+F（検索）/ Ctrl+O（直接検索）</param>
        private void OpenByShortcutKey(Keys keyData)
        {
            // Example: Keys.Control | Keys.F goes through exactly the same checks as pressing
            // Ctrl+F.
            this.G0002P_Main_KeyDown(this, new KeyEventArgs(keyData));
        }

        /// <summary>
        /// 採番登録
        /// </summary>
        private void Mnu_Saiban_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked again at click time, because the Enabled state set in G0002P_Main_Shown
                // is computed only once.
                if (!DmsCommand.GetInstance().HasSaibanAuth(this))
                {
                    return;
                }
                // The dialog is modal and is disposed when it closes.
                using (var window = new G0005P_SaibanToroku())
                {
                    window.prmZokuseiGroupId = string.Empty;
                    window.ShowDialogForm(this);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 帳票の新規作成：レコードIDが空の画面を、CommonAction.OpenCustomUpdateGamen と同じく開く
        /// </summary>
        /// <param name="create">画面を作る（コンストラクタにレコードID 空を渡す）</param>
        private void OpenNewRecord(Func<DmsBaseForm> create)
        {
            try
            {
                // The wait cursor is restored in finally, even when the constructor or ShowForm
                // throws.
                Cursor.Current = Cursors.WaitCursor;
                DmsBaseForm openFrm = create();
                openFrm.ShowForm(this, false);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 図面マージ（フォルダ未選択・ファイル一覧は空で開く）
        /// </summary>
        private void Mnu_ZumenMerge_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens with an empty DataTable and null as the second argument.
                new G0008P_ZUMEN_MERGE(new DataTable(), null).ShowForm(this);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 未完了CADアップロード（プロパティは空で開く）
        /// </summary>
        private void Mnu_MikanryoCadUpload_Click(object sender, EventArgs e)
        {
            try
            {
                new G0006P_MIKANRYO_CAD_UPLOAD(new DataTable()).ShowForm(this);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// Excelアドイン：シートの管理番号を取得する
        /// </summary>
        private void Mnu_ExcelAddin_Click(object sender, EventArgs e)
        {
            try
            {
                // 隠れて Excel からの管理No を待つ窓（Txt_zuban に書かれると図面を開く）は一つだけ
                if (!Application.OpenForms.OfType<G8010P_ExcelAddin>().Any())
                {
                    new G8010P_ExcelAddin().ShowForm(this);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// プロパティ画面（インスタンス）を開く（正展開・逆展開の画面から）
        /// </summary>
        /// <param name="frm">開くプロパティ画面</param>
        public void OpenG0004(G0004P_Property frm)
        {
            // A null record list is treated as empty, which leads to the early return below.
            string[] recordIds = this.CheckPropertiesDuplications(frm._recordIdList ?? new string[0]);
            if (recordIds.Length == 0)
            {
                // すべて開いているプロパティ画面にある（その画面を前に出した）
                frm.Dispose();
                return;
            }
            // Example: when frm asks for ["A","B"] and A is already open elsewhere, frm is opened
            // with ["B"] only.
            frm._recordIdList = recordIds;
            CommonAction.OpenG0004(frm);
        }

        /// <summary>
        /// 既にプロパティ画面で開いているレコードを除く。開いている画面は前に出す。
        /// </summary>
        /// <param name="recordIds">開こうとするレコードID</param>
        /// <returns>まだどのプロパティ画面でも開いていないレコードID</returns>
        public string[] CheckPropertiesDuplications(string[] recordIds)
        {
            var rest = new List<string>(recordIds);
            // Iterates over a copy of the matching child windows. Disposed children and children
            // without an ID list are skipped.
            foreach (var child in this.ChildWindows.OfType<G0004_Property>().ToList())
            {
                if (child.IsDisposed || child._recordIdList == null)
                {
                    continue;
                }
                // Every requested ID that this child holds is removed at once. The child is
                // brought forward once if it held at least one of them.
                if (rest.RemoveAll(id => child._recordIdList.Contains(id)) > 0)
                {
                    DmsCommand.ActivateForm(child);
                }
            }
            return rest.ToArray();
        }

        /// <summary>
        /// パーキングのデータ（データ区分 K / R）が含まれるか
        /// </summary>
        /// <param name="recordIds">対象レコードID</param>
        /// <returns>true:含まれる</returns>
        public bool isContainsParking(string[] recordIds)
        {
            // The shared DmsCommand instance must be a DmsCommandParking; any other type makes
            // this cast throw InvalidCastException.
            return ((DmsCommandParking)DmsCommand.GetInstance()).GetContainsParkingData(this, recordIds);
        }

        /// <summary>
        /// フォルダの表示を更新する（他の画面で登録した後）
        /// </summary>
        /// <param name="folderType">更新するフォルダの種類</param>
        public void Refresh(DmsCommonConstValue.FOLDER_TYPE folderType)
        {
            // Wraps the single type in a list and takes the list overload.
            this.Refresh(new List<DmsCommonConstValue.FOLDER_TYPE> { folderType });
        }

        /// <summary>
        /// フォルダの表示を更新する（空の一覧はすべてのフォルダ）。
        /// このメイン画面はフォルダの一覧を持たないため、画面を描き直す。
        /// </summary>
        /// <param name="folderTypes">更新するフォルダの種類</param>
        public void Refresh(List<DmsCommonConstValue.FOLDER_TYPE> folderTypes)
        {
            // Control.Refresh invalidates the form and its children and redraws them immediately.
            // The folder types are not read.
            base.Refresh();
        }
    }
}
