/*
 * Builds the main window in code. The constructor sets the title, creates the File, Search,
 * Registration, Tool and Master menus, and wires each item to a handler in this class or its other
 * part. Keyboard shortcuts reach the form because KeyPreview is on. When the form is first shown,
 * it closes splash screens and sets menu visibility and availability from the logged-in user. It
 * also writes that user to the status bar and prepares the CAD-to-PDF files.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Popup;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// メイン画面：メニューから各画面を開く。開いた画面は ChildWindows に入る。
    /// </summary>
    public partial class G0002P_Main : DmsBaseForm
    {
        /// <summary>
        /// Readonly: every menu item is created once, in the constructor.
        /// </summary>
        private readonly MenuStrip Mnu_Main;
        private readonly ToolStripMenuItem Mnu_File;
        private readonly ToolStripMenuItem Mnu_UserEdit;
        private readonly ToolStripMenuItem Mnu_Exit;
        private readonly ToolStripMenuItem Mnu_Master;
        private readonly ToolStripMenuItem Mnu_UserMaster;
        private readonly ToolStripMenuItem Mnu_Search;
        private readonly ToolStripMenuItem Mnu_SearchOnly;
        private readonly ToolStripMenuItem Mnu_DirectSearch;
        private readonly ToolStripMenuItem Mnu_Regist;
        private readonly ToolStripMenuItem Mnu_Saiban;
        private readonly ToolStripMenuItem Mnu_New;
        private readonly ToolStripMenuItem Mnu_NewBuhinhyoA;
        private readonly ToolStripMenuItem Mnu_NewBuhinhyoR;
        private readonly ToolStripMenuItem Mnu_NewShijishoA;
        private readonly ToolStripMenuItem Mnu_NewShijishoR;
        private readonly ToolStripMenuItem Mnu_NewMokuroku;
        private readonly ToolStripMenuItem Mnu_Tool;
        private readonly ToolStripMenuItem Mnu_ZumenMerge;
        private readonly ToolStripMenuItem Mnu_MikanryoCadUpload;
        private readonly ToolStripMenuItem Mnu_ExcelAddin;

        public G0002P_Main()
        {
            this.Name = "G0002P_Main";
            string title = DrawingManagementCommon.Properties.Settings.Default.SystemTitle;
            // A null or empty SystemTitle setting falls back to the built-in title.
            this.Text = string.IsNullOrEmpty(title) ? "SYNCHRO-P" : title;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(800, 500);

            this.Mnu_File = new ToolStripMenuItem { Name = "Mnu_File", Text = "ファイル(&F)" };
            this.Mnu_UserEdit = new ToolStripMenuItem { Name = "Mnu_UserEdit", Text = "ユーザー情報・パスワード変更(&U)" };
            this.Mnu_Exit = new ToolStripMenuItem { Name = "Mnu_Exit", Text = "終了(&X)" };
            this.Mnu_File.DropDownItems.Add(this.Mnu_UserEdit);
            this.Mnu_File.DropDownItems.Add(new ToolStripSeparator());
            this.Mnu_File.DropDownItems.Add(this.Mnu_Exit);
            this.Mnu_Main = new MenuStrip { Name = "Mnu_Main" };
            this.Mnu_Main.Items.Add(this.Mnu_File);
            // 検索：Ctrl+F / Ctrl+O は画面の KeyDown（SetShortcutKeys）が受ける
            this.Mnu_Search = new ToolStripMenuItem { Name = "Mnu_Search", Text = "検索(&S)" };
            // ShortcutKeyDisplayString only shows the text; no key is registered on the menu item.
            // The keystroke itself is handled by the form's KeyDown.
            this.Mnu_SearchOnly = new ToolStripMenuItem { Name = "Mnu_SearchOnly", Text = "検索(&F)", ShortcutKeyDisplayString = "Ctrl+F" };
            this.Mnu_DirectSearch = new ToolStripMenuItem { Name = "Mnu_DirectSearch", Text = "直接検索(&O)", ShortcutKeyDisplayString = "Ctrl+O" };
            this.Mnu_Search.DropDownItems.Add(this.Mnu_SearchOnly);
            this.Mnu_Search.DropDownItems.Add(this.Mnu_DirectSearch);
            this.Mnu_Main.Items.Add(this.Mnu_Search);
            // 登録：採番登録と、帳票の新規作成（レコードIDは空）
            this.Mnu_Regist = new ToolStripMenuItem { Name = "Mnu_Regist", Text = "登録(&R)" };
            this.Mnu_Saiban = new ToolStripMenuItem { Name = "Mnu_Saiban", Text = "採番登録(&S)" };
            this.Mnu_New = new ToolStripMenuItem { Name = "Mnu_New", Text = "新規作成(&N)" };
            this.Mnu_NewBuhinhyoA = new ToolStripMenuItem { Name = "Mnu_NewBuhinhyoA", Text = "資材補給依頼書（変更）(&1)" };
            this.Mnu_NewBuhinhyoR = new ToolStripMenuItem { Name = "Mnu_NewBuhinhyoR", Text = "資材補給依頼書（発生）(&2)" };
            this.Mnu_NewShijishoA = new ToolStripMenuItem { Name = "Mnu_NewShijishoA", Text = "製図依頼書（変更）(&3)" };
            this.Mnu_NewShijishoR = new ToolStripMenuItem { Name = "Mnu_NewShijishoR", Text = "製図依頼書（発生）(&4)" };
            this.Mnu_NewMokuroku = new ToolStripMenuItem { Name = "Mnu_NewMokuroku", Text = "図面目録(&5)" };
            // Five items are added here. The two copy request items added later in the constructor
            // follow them, giving &1 to &7 in order.
            this.Mnu_New.DropDownItems.AddRange(new ToolStripItem[] { this.Mnu_NewBuhinhyoA, this.Mnu_NewBuhinhyoR, this.Mnu_NewShijishoA, this.Mnu_NewShijishoR, this.Mnu_NewMokuroku });
            this.Mnu_Regist.DropDownItems.Add(this.Mnu_Saiban);
            this.Mnu_Regist.DropDownItems.Add(this.Mnu_New);
            this.Mnu_Main.Items.Add(this.Mnu_Regist);
            // ツール
            this.Mnu_Tool = new ToolStripMenuItem { Name = "Mnu_Tool", Text = "ツール(&T)" };
            this.Mnu_ZumenMerge = new ToolStripMenuItem { Name = "Mnu_ZumenMerge", Text = "図面マージ(&M)" };
            this.Mnu_MikanryoCadUpload = new ToolStripMenuItem { Name = "Mnu_MikanryoCadUpload", Text = "未完了CADアップロード(&U)" };
            this.Mnu_ExcelAddin = new ToolStripMenuItem { Name = "Mnu_ExcelAddin", Text = "Excelアドイン(&E)" };
            this.Mnu_Tool.DropDownItems.AddRange(new ToolStripItem[] { this.Mnu_ZumenMerge, this.Mnu_MikanryoCadUpload, this.Mnu_ExcelAddin });
            this.Mnu_Main.Items.Add(this.Mnu_Tool);
            this.Mnu_Master = new ToolStripMenuItem { Name = "Mnu_Master", Text = "マスタ(&M)" };
            this.Mnu_UserMaster = new ToolStripMenuItem { Name = "Mnu_UserMaster", Text = "ユーザーマスタ(&U)" };
            this.Mnu_Master.DropDownItems.Add(this.Mnu_UserMaster);
            this.Mnu_Main.Items.Add(this.Mnu_Master);
            this.Mnu_UserMaster.Click += new EventHandler(this.Mnu_UserMaster_Click);
            this.Controls.Add(this.Mnu_Main);
            this.MainMenuStrip = this.Mnu_Main;

            this.Mnu_UserEdit.Click += new EventHandler(this.Mnu_UserEdit_Click);
            // Closing the main form is all that Exit does here.
            this.Mnu_Exit.Click += (s, e) => this.Close();
            // Sends the same key combination that the shortcut uses, so permission checks and
            // reuse of open screens are identical.
            this.Mnu_SearchOnly.Click += (s, e) => this.OpenByShortcutKey(Keys.Control | Keys.F);
            this.Mnu_DirectSearch.Click += (s, e) => this.OpenByShortcutKey(Keys.Control | Keys.O);
            this.Mnu_Saiban.Click += new EventHandler(this.Mnu_Saiban_Click);
            // An empty record ID opens the form as a new record.
            this.Mnu_NewBuhinhyoA.Click += (s, e) => this.OpenNewRecord(() => new GP0001A_Buhinhyo(string.Empty));
            this.Mnu_NewBuhinhyoR.Click += (s, e) => this.OpenNewRecord(() => new GP0001R_Buhinhyo(string.Empty));
            this.Mnu_NewShijishoA.Click += (s, e) => this.OpenNewRecord(() => new GP0002A_Shijisho(string.Empty));
            this.Mnu_NewShijishoR.Click += (s, e) => this.OpenNewRecord(() => new GP0002R_Shijisho(string.Empty));
            this.Mnu_NewMokuroku.Click += (s, e) => this.OpenNewRecord(() => new G8008P_Mokuroku(null)); // 新規の目録は null（採番ボタンを出す）
            // These two items are created inline with no field, so no other code can hide or
            // disable them later.
            this.Mnu_New.DropDownItems.Add(new ToolStripMenuItem("コピー依頼書（変更）(&6)", null, (s, e) => this.OpenNewRecord(() => new G8002PA_CopyRequest_N(string.Empty))));
            this.Mnu_New.DropDownItems.Add(new ToolStripMenuItem("コピー依頼書（発生）(&7)", null, (s, e) => this.OpenNewRecord(() => new G8002PR_CopyRequest_N(string.Empty))));
            this.Mnu_ZumenMerge.Click += new EventHandler(this.Mnu_ZumenMerge_Click);
            this.Mnu_MikanryoCadUpload.Click += new EventHandler(this.Mnu_MikanryoCadUpload_Click);
            this.Mnu_ExcelAddin.Click += new EventHandler(this.Mnu_ExcelAddin_Click);
            // Lets the form see KeyDown before the focused control does, so Ctrl+F and Ctrl+O work
            // wherever focus is.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(this.G0002P_Main_KeyDown);
            // Shown fires only on the first display, so the user-based settings in the handler are
            // applied once.
            this.Shown += new EventHandler(this.G0002P_Main_Shown);
        }

        private void G0002P_Main_Shown(object sender, EventArgs e)
        {
            // 起動中画面を閉じる
            foreach (P0006_SplashScreen splash in Application.OpenForms.OfType<P0006_SplashScreen>().ToList())
            {
                splash.Close();
            }

            // The Search visibility line casts this object to UserInfoParking, so the singleton
            // must be of that type.
            UserInfo user = UserInfo.GetInstance();
            // ユーザーマスタは管理者だけ
            this.Mnu_Master.Visible = user.AdminFlg;
            // 社外ユーザーは検索・直接検索を使えない（SetShortcutKeys と同じ）
            this.Mnu_Search.Visible = !((DrawingManagementParking.Data.UserInfoParking)user).IsExternalUser();
            // 採番登録権限が無ければ採番登録を不可能にする
            this.Mnu_Saiban.Enabled = DrawingManagement.Common.DmsCommand.GetInstance().HasSaibanAuth(this);
            // Example text: "ログインユーザー: name（id）", with the external-user marker appended when
            // SystemVariable.IsExternalUser is true.
            this.StatusMessage = string.Format("ログインユーザー: {0}（{1}）{2}", user.UserName, user.UserId,
                DrawingManagementParking.Data.SystemVariable.IsExternalUser ? "　外部ユーザー" : string.Empty);
            // CAD→PDF 変換（チェックイン時）のスクリプトと印刷設定ファイルを用意する（AutoCAD が無ければ何もしない）
            var cadToPdf = new DrawingManagementParking.Common.CadToPdf();
            // GetInitFile runs only when GetPdfConvertScript returns true.
            if (cadToPdf.GetPdfConvertScript())
            {
                cadToPdf.GetInitFile();
            }
        }

        /// <summary>
        /// ユーザーマスタ（管理者のみ）
        /// </summary>
        private void Mnu_UserMaster_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked again at click time, in addition to hiding the Master menu for
                // non-administrators.
                if (!UserInfo.GetInstance().AdminFlg)
                {
                    return;
                }
                // The dialog is modal and is disposed when it closes.
                using (var frm = new M0004P_User())
                {
                    frm.ShowDialogForm(this);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// ユーザー情報・パスワード変更（ログインユーザー自身）
        /// </summary>
        private void Mnu_UserEdit_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frm = new M0004P_Dialog())
                {
                    // Set before ShowDialogForm, so the value is in place when the dialog starts.
                    frm.LoginUserEdit = true;
                    frm.ShowDialogForm(this);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
    }
}
