/*
 * Base form for the client's screens. The constructor builds a fill-docked panel and a bottom
 * status strip. ShowForm and ShowDialogForm link the form to the form that opened it through
 * OwnerForm and ChildWindows, and OnFormClosed undoes that link. The class also builds titles,
 * checks write permission for GamenId and tests whether the server is reachable. It switches input
 * controls on and off in bulk. OnLoad raises Load on nested DmsUserControl instances before the
 * form's own Load. LoadVisibleAfter fires once after the first show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Lang;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面の基底クラス。画面の入力項目を載せるパネル（panel）、画面 ID（GamenId：権限の判定に使う）、
    /// 画面から開いた子画面（ChildWindows）、開いた元の画面（OwnerForm）、
    /// 下部のステータス表示（StatusMessage）と例外の表示を持つ。
    /// </summary>
    public partial class DmsBaseForm : Form
    {
        private readonly StatusStrip statusStrip;
        private readonly ToolStripStatusLabel statusLabel;

        /// <summary>表示後の通知を済ませたか</summary>
        private bool isLoadVisibleAfterRaised;

        /// <summary>
        /// 表示し終えた後の通知の型
        /// </summary>
        public delegate void LoadVisibleAfterHandler(object sender, DmsGenericEventArgs e);

        /// <summary>画面を初めて表示し終えた後に通知する（引数の Data は画面自身）</summary>
        public event LoadVisibleAfterHandler LoadVisibleAfter;

        public DmsBaseForm()
        {
            // The status strip is added first and the panel is then brought to the front. The
            // fill-docked panel is therefore laid out after the bottom-docked strip and does not
            // cover it.
            this.panel = new DmsPanel { Name = "panel", Dock = DockStyle.Fill, AutoScroll = true };
            this.statusLabel = new ToolStripStatusLabel { Name = "Lbl_Status", Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.statusStrip = new StatusStrip { Name = "Sts_Status", SizingGrip = false };
            this.statusStrip.Items.Add(this.statusLabel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panel);
            this.panel.BringToFront();
            // The form keeps its default icon unless a client icon is configured.
            if (SystemVariable.ClientIcon != null)
            {
                this.Icon = SystemVariable.ClientIcon;
            }
        }

        /// <summary>画面の入力項目を載せるパネル（画面全体）</summary>
        public DmsPanel panel;

        /// <summary>画面 ID（権限は画面 ID ごと）</summary>
        public DmsCommonConstValue.FormId GamenId { get; set; }

        /// <summary>この画面から開いている子画面</summary>
        public List<DmsBaseForm> ChildWindows { get; } = new List<DmsBaseForm>();

        /// <summary>この画面を開いた画面</summary>
        public DmsBaseForm OwnerForm { get; set; }

        /// <summary>画面下部のステータス表示</summary>
        public string StatusMessage
        {
            get { return this.statusLabel.Text; }
            set { this.statusLabel.Text = value; }
        }

        /// <summary>
        /// 画面をモーダルで開く（開いている間は owner の子画面）
        /// </summary>
        public DialogResult ShowDialogForm(DmsBaseForm owner)
        {
            // OwnerForm stays set after the dialog closes. The ChildWindows entry is removed in
            // finally, even when ShowDialog throws.
            this.OwnerForm = owner;
            owner.ChildWindows.Add(this);
            try
            {
                return this.ShowDialog(owner);
            }
            finally
            {
                owner.ChildWindows.Remove(this);
            }
        }

        /// <summary>
        /// 画面をモードレスで開く。開いた元の画面（owner、null ならメイン画面）の子画面になり、閉じると外れる。
        /// </summary>
        /// <param name="owner">開いた元の画面（null ならメイン画面）</param>
        /// <param name="isSetOwner">true なら元の画面を Owner にもする（元の画面より前に出て、一緒に最小化される）</param>
        public void ShowForm(DmsBaseForm owner, bool isSetOwner = true)
        {
            // With no owner, the main form is used. If none is found, or the parent would be the
            // form itself, the form is shown with no links.
            DmsBaseForm parent = owner ?? findMainForm();
            if (parent != null && parent != this)
            {
                this.OwnerForm = parent;
                // Showing the same form again does not add it to ChildWindows twice.
                if (!parent.ChildWindows.Contains(this))
                {
                    parent.ChildWindows.Add(this);
                }
                if (isSetOwner)
                {
                    // Setting the WinForms Owner makes the form stay above the parent and minimize
                    // with it.
                    this.Owner = parent;
                }
            }
            this.Show();
        }

        /// <summary>
        /// 開いた元の画面との親子関係を解く
        /// </summary>
        /// <param name="isRemoveOwner">true なら Owner（前面の関係）も解く</param>
        public void RemoveFromOwnerForm(bool isRemoveOwner)
        {
            if (this.OwnerForm != null)
            {
                this.OwnerForm.ChildWindows.Remove(this);
                // Owner is cleared only when it is the same form as OwnerForm, so an Owner set
                // elsewhere is kept.
                if (isRemoveOwner && this.Owner == this.OwnerForm)
                {
                    this.Owner = null;
                }
                this.OwnerForm = null;
            }
        }

        /// <summary>
        /// 例外を記録して表示する
        /// </summary>
        public void ShowException(Exception ex)
        {
            // Sends the exception asynchronously, with the user ID and the form's Name.
            DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
        }

        /// <summary>
        /// 画面タイトルを設定する
        /// </summary>
        /// <param name="title">画面の名前</param>
        /// <param name="isShowSystemTitle">前にシステム名（設定の SystemTitle）を付けるか</param>
        /// <param name="isShowUserName">後ろにログインユーザー名を付けるか</param>
        public void SetCustomTitle(string title, bool isShowSystemTitle, bool isShowUserName)
        {
            // Parts that are not wanted are passed as null, and BuildTitle leaves them out.
            this.Text = BuildTitle(title, isShowSystemTitle ? DrawingManagementCommon.Properties.Settings.Default.SystemTitle : null,
                isShowUserName ? UserInfo.GetInstance().UserName : null);
        }

        /// <summary>
        /// 画面タイトルを画面 ID の文言（ラベルマスタ）にする（前にシステム名を付ける）
        /// </summary>
        public void SetFormTitle(DmsCommonConstValue.FormId formId)
        {
            this.SetCustomTitle(DmsLanguage.GetText(formId.ToString()), true, false);
        }

        /// <summary>
        /// 画面タイトルの文字列：「システム名 - 画面名 [ユーザー名]」（空の部分は付けない）
        /// </summary>
        public static string BuildTitle(string title, string systemTitle, string userName)
        {
            string text = title ?? string.Empty;
            if (!string.IsNullOrEmpty(systemTitle))
            {
                // Example: title "List", system "DMS" and user "user1" give "DMS - List [user1]".
                // An empty title gives "DMS [user1]".
                text = string.IsNullOrEmpty(text) ? systemTitle : systemTitle + " - " + text;
            }
            if (!string.IsNullOrEmpty(userName))
            {
                text += " [" + userName + "]";
            }
            return text;
        }

        /// <summary>
        /// ログインユーザーのこの画面（GamenId）の権限が参照のみか（更新の権限が無い）
        /// </summary>
        public bool isAccessReadOnly()
        {
            // Read-only means checkAccessLevelOver returns false for WRITE on this form's GamenId.
            return !UserInfo.GetInstance().checkAccessLevelOver(this.GamenId, DmsCommonConstValue.SECURITY.WRITE);
        }

        /// <summary>
        /// ログインユーザーがこの画面（GamenId）を更新できるか（isAccessReadOnly の逆）
        /// </summary>
        public bool isAccessWritable()
        {
            return !this.isAccessReadOnly();
        }

        /// <summary>
        /// サーバーに接続できるか（設定の WebAPI のアドレスに TCP でつながるか）
        /// </summary>
        public bool isAvailable()
        {
            Uri uri;
            // A missing or non-absolute URL returns false without trying to connect.
            if (string.IsNullOrEmpty(SystemVariable.APIUrl) || !Uri.TryCreate(SystemVariable.APIUrl, UriKind.Absolute, out uri))
            {
                return false;
            }
            try
            {
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(uri.Host, uri.Port);
                    // Waits at most 3000 ms. A timeout returns false. A refused connection
                    // surfaces from Wait as an exception, which the catch turns into false.
                    return connect.Wait(3000) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 画面の部品（入力項目・ボタン・一覧）の使用可否をまとめて切り替える
        /// </summary>
        /// <param name="isEnabled">使えるようにするか</param>
        /// <param name="isReadOnly">テキストを読み取り専用にするか</param>
        public void SetEnabled(bool isEnabled, bool isReadOnly)
        {
            setEnabled(this, isEnabled, isReadOnly);
        }

        private static void setEnabled(Control parent, bool isEnabled, bool isReadOnly)
        {
            foreach (Control c in parent.Controls)
            {
                // Text boxes get ReadOnly here, and Enabled as well in the branch below.
                if (c is TextBoxBase textBox)
                {
                    textBox.ReadOnly = isReadOnly;
                }
                // Spreads are checked before the general branch, so their child controls are never
                // recursed into.
                if (c is DmsSpread spread)
                {
                    // 共通の活性制御から外したスプレッドはそのまま
                    if (spread.DisplayControled)
                    {
                        spread.Enabled = isEnabled;
                    }
                }
                else if (c is ButtonBase || c is TextBoxBase || c is ListControl || c is DateTimePicker
                    || c is NumericUpDown || c is TreeView)
                {
                    // Only the listed control types are switched. Their own child controls are not
                    // visited.
                    c.Enabled = isEnabled;
                }
                else if (c.HasChildren)
                {
                    // Only containers that are not one of the listed types are searched deeper.
                    setEnabled(c, isEnabled, isReadOnly);
                }
            }
        }

        /// <summary>埋め込んだ部品（DmsUserControl）の Load を画面の Load より先に起こす（Windows の順。Mono は画面の Load が先）</summary>
        protected override void OnLoad(EventArgs e)
        {
            // Mono: 所有者から外した画面のウィンドウの作り直しでは Load を繰り返さない
            if (this.isRecreatingTopLevel)
            {
                return;
            }
            // Walks every nested control depth-first and raises each DmsUserControl's Load once,
            // before base.OnLoad raises the form's Load.
            var pending = new Stack<Control>(this.Controls.Cast<Control>());
            while (pending.Count > 0)
            {
                Control c = pending.Pop();
                (c as DmsUserControl)?.RaiseLoadOnce();
                foreach (Control child in c.Controls) pending.Push(child);
            }
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // 読み込みで閉じた画面（ハンドルが無い）には通知しない
            if (!this.isLoadVisibleAfterRaised && this.IsHandleCreated && !this.IsDisposed)
            {
                // The flag is set before the handler is queued, so showing the form again never
                // raises the event a second time. BeginInvoke runs the handler later from the
                // message loop.
                this.isLoadVisibleAfterRaised = true;
                // 表示を描き終えてから通知する
                this.BeginInvoke(new Action(() => this.LoadVisibleAfter?.Invoke(this, new DmsGenericEventArgs(this))));
            }
        }

        /// <summary>Mono: 所有者から外した画面のウィンドウを作り直している間（Load を繰り返さない）</summary>
        private bool isRecreatingTopLevel;

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Mono: 表示中の画面を所有者から外す（RemoveOwnedForm / Owner = null）と、画面が非表示の親ウィンドウの下に移るため、作り直して画面に戻す
            if (this.Parent == null && this.TopLevel && this.IsHandleCreated && this.Visible && !this.IsDisposed && !this.Disposing && !this.isRecreatingTopLevel)
            {
                // While the flag is set, OnLoad returns early and this method does not start the
                // recreation again.
                this.isRecreatingTopLevel = true;
                try
                {
                    this.RecreateHandle();
                    // 作り直しで開いている画面の一覧（Application.OpenForms）から外れるため、表示し直して戻す
                    this.SetVisibleCore(true);
                }
                finally
                {
                    this.isRecreatingTopLevel = false;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // base runs first, so FormClosed handlers such as the lock release still run while the
            // form is linked to its owner.
            base.OnFormClosed(e);
            // 閉じた画面は開いた元の画面の子画面から外す
            if (this.OwnerForm != null)
            {
                this.OwnerForm.ChildWindows.Remove(this);
            }
        }

        /// <summary>
        /// メイン画面：開いている画面のうち、開いた元の画面を持たない最初の画面（ログイン後に開くメイン画面）
        /// </summary>
        private DmsBaseForm findMainForm()
        {
            // Open forms are searched in order. The first non-modal DmsBaseForm with no OwnerForm,
            // other than this form, is taken as the main form.
            foreach (Form f in Application.OpenForms)
            {
                if (f is DmsBaseForm form && form != this && form.OwnerForm == null && !form.IsDisposed && !form.Modal)
                {
                    return form;
                }
            }
            return null;
        }
    }
}
