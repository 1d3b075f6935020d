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
        private readonly MenuStrip Mnu_Main;
        private readonly ToolStripMenuItem Mnu_File;
        private readonly ToolStripMenuItem Mnu_UserEdit;
        private readonly ToolStripMenuItem Mnu_Exit;
        private readonly ToolStripMenuItem Mnu_Master;
        private readonly ToolStripMenuItem Mnu_UserMaster;

        public G0002P_Main()
        {
            this.Name = "G0002P_Main";
            string title = DrawingManagementCommon.Properties.Settings.Default.SystemTitle;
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
            this.Mnu_Master = new ToolStripMenuItem { Name = "Mnu_Master", Text = "マスタ(&M)" };
            this.Mnu_UserMaster = new ToolStripMenuItem { Name = "Mnu_UserMaster", Text = "ユーザーマスタ(&U)" };
            this.Mnu_Master.DropDownItems.Add(this.Mnu_UserMaster);
            this.Mnu_Main.Items.Add(this.Mnu_Master);
            this.Mnu_UserMaster.Click += new EventHandler(this.Mnu_UserMaster_Click);
            this.Controls.Add(this.Mnu_Main);
            this.MainMenuStrip = this.Mnu_Main;

            this.Mnu_UserEdit.Click += new EventHandler(this.Mnu_UserEdit_Click);
            this.Mnu_Exit.Click += (s, e) => this.Close();
            this.Shown += new EventHandler(this.G0002P_Main_Shown);
        }

        private void G0002P_Main_Shown(object sender, EventArgs e)
        {
            // 起動中画面を閉じる
            foreach (P0006_SplashScreen splash in Application.OpenForms.OfType<P0006_SplashScreen>().ToList())
            {
                splash.Close();
            }

            UserInfo user = UserInfo.GetInstance();
            // ユーザーマスタは管理者だけ
            this.Mnu_Master.Visible = user.AdminFlg;
            this.StatusMessage = string.Format("ログインユーザー: {0}（{1}）{2}", user.UserName, user.UserId,
                DrawingManagementParking.Data.SystemVariable.IsExternalUser ? "　外部ユーザー" : string.Empty);
        }

        /// <summary>
        /// ユーザーマスタ（管理者のみ）
        /// </summary>
        private void Mnu_UserMaster_Click(object sender, EventArgs e)
        {
            try
            {
                if (!UserInfo.GetInstance().AdminFlg)
                {
                    return;
                }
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
