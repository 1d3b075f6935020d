using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 図面プレビュー（複数表示）：ダウンロードした参照 PDF を 1 ファイル 1 子画面で並べて表示する画面。
    /// 左に表示中の図面の一覧、右に子画面（ページの画像・ページ番号・前へ/次へ・拡大/縮小）。
    /// 開いている画面は StaticVariable.MultiPreviewList に並び（CommonAction.OpenG8001P が登録する）、
    /// 画面番号（GamenNo）で区別する。閉じると一覧から外れる（CommonAction.ReleaseG8001P と同じ）。
    /// </summary>
    public class G8001P_MultiZumenPreview : DmsBaseForm
    {
        private readonly DmsRecordFile[] firstFiles;
        private readonly ListBox Lst_Record;
        private readonly MdiClient mdiClient;

        /// <summary>一覧の 1 行：子画面とその表示名</summary>
        private class RecordListItem
        {
            public Form Child;
            public string DispName;
            public override string ToString() { return DispName; }
        }

        /// <summary>画面番号（開いた順の連番：CommonAction.GetMultiPreviewSaiban）</summary>
        public int GamenNo { get; private set; }

        /// <summary>表示できる図面があって、画面が開いているか</summary>
        public bool IsOpen { get; private set; }

        /// <param name="pdffiles">表示する参照 PDF（Hidden_PdfPath / Hidden_PdfFileName にダウンロード済み）</param>
        /// <param name="gamenNo">画面番号</param>
        public G8001P_MultiZumenPreview(DmsRecordFile[] pdffiles, int gamenNo)
        {
            this.firstFiles = pdffiles ?? new DmsRecordFile[0];
            this.GamenNo = gamenNo;

            this.Name = "G8001P_MultiZumenPreview";
            this.Text = DmsLanguage.GetText(LabelId.MultiZumenPreview) + " " + gamenNo;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(1000, 700);
            this.IsMdiContainer = true;

            // 基底のパネルは左の一覧の置き場にして、残りを子画面の領域にする
            this.panel.Dock = DockStyle.Left;
            this.panel.Width = 220;
            this.Lst_Record = new ListBox { Name = "Lst_Record", Dock = DockStyle.Fill, IntegralHeight = false };
            this.Lst_Record.SelectedIndexChanged += new EventHandler(this.Lst_Record_SelectedIndexChanged);
            this.panel.Controls.Add(this.Lst_Record);
            this.mdiClient = this.Controls.OfType<MdiClient>().First();
            this.mdiClient.BringToFront();

            // 表示できる（ページのある）PDF が 1 つでもあれば開ける
            this.IsOpen = this.firstFiles.Any(f => PDFiumApi.GetMaxPage(pdfPath(f)) > 0);
            this.Load += new EventHandler(this.G8001P_MultiZumenPreview_Load);
            this.MdiChildActivate += new EventHandler(this.G8001P_MultiZumenPreview_MdiChildActivate);
        }

        private void G8001P_MultiZumenPreview_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsOpen)
                {
                    showOpenError(this.firstFiles);
                    this.BeginInvoke(new Action(this.Close));
                    return;
                }
                this.addChildForm(this.firstFiles);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 図面を子画面として追加して表示する（表示できない PDF はメッセージに並べる）
        /// </summary>
        /// <param name="pdffiles">表示する参照 PDF</param>
        public void addChildForm(DmsRecordFile[] pdffiles)
        {
            var errors = new List<DmsRecordFile>();
            Form last = null;
            foreach (DmsRecordFile file in pdffiles ?? new DmsRecordFile[0])
            {
                string path = pdfPath(file);
                int maxPage = PDFiumApi.GetMaxPage(path);
                if (maxPage == 0)
                {
                    errors.Add(file);
                    continue;
                }
                var child = new ZumenPage(file, path, maxPage) { MdiParent = this };
                child.FormClosed += (s, e) => this.delRecordListDisp((Form)s);
                this.Lst_Record.Items.Add(new RecordListItem { Child = child, DispName = child.Text });
                child.Show();
                last = child;
            }
            if (last != null)
            {
                last.Activate();
            }
            if (errors.Count > 0)
            {
                showOpenError(errors);
            }
        }

        /// <summary>
        /// 閉じた（取り出した）子画面を図面の一覧から外す
        /// </summary>
        /// <param name="child">子画面</param>
        public void delRecordListDisp(Form child)
        {
            foreach (RecordListItem item in this.Lst_Record.Items.Cast<RecordListItem>().ToList())
            {
                if (ReferenceEquals(item.Child, child))
                {
                    this.Lst_Record.Items.Remove(item);
                }
            }
        }

        /// <summary>一覧で選んだ図面の子画面を前に出す</summary>
        private void Lst_Record_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = this.Lst_Record.SelectedItem as RecordListItem;
            if (item != null && !item.Child.IsDisposed && this.ActiveMdiChild != item.Child)
            {
                item.Child.Activate();
            }
        }

        /// <summary>前に出た子画面を一覧でも選ぶ</summary>
        private void G8001P_MultiZumenPreview_MdiChildActivate(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Lst_Record.Items.Count; i++)
            {
                if (ReferenceEquals(((RecordListItem)this.Lst_Record.Items[i]).Child, this.ActiveMdiChild))
                {
                    if (this.Lst_Record.SelectedIndex != i)
                    {
                        this.Lst_Record.SelectedIndex = i;
                    }
                    return;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // 開いている図面プレビューの一覧から外す（CommonAction.ReleaseG8001P）
            this.IsOpen = false;
            StaticVariable.MultiPreviewList.Remove(this);
        }

        private void showOpenError(IEnumerable<DmsRecordFile> files)
        {
            DMSMessageBox.ShowMessage(this, "E0003", DmsLanguage.GetText(LabelId.LBLPDF),
                string.Join(Environment.NewLine, files.Select(DmsCommand.GetRecordDispName)));
        }

        private static string pdfPath(DmsRecordFile file)
        {
            if (file == null || string.IsNullOrEmpty(file.Hidden_PdfPath) || string.IsNullOrEmpty(file.Hidden_PdfFileName))
            {
                return null;
            }
            return Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName);
        }

        /// <summary>
        /// 子画面：1 つの PDF のページを画像で表示する（ページ番号・前へ/次へ・拡大/縮小）
        /// </summary>
        private class ZumenPage : Form
        {
            private const int ZOOM_CHANGE = 25;
            private const int ZOOM_MINIMUM = 25;
            private const int ZOOM_MAXIMUM = 400;

            private readonly string path;
            private readonly int maxPage;
            private int curPage;
            private int zoomLevel = 100;

            private readonly Panel Pnl_Thumbnail;
            private readonly PictureBox Pic_Thumbnail;
            private readonly DmsButton Btn_BeforePrevPage;
            private readonly DmsButton Btn_NextPrevPage;
            private readonly Label Lbl_Page;
            private readonly DmsButton Btn_ZoomOut;
            private readonly DmsButton Btn_ZoomIn;
            private readonly Label Lbl_ZoomLevelDisp;

            public ZumenPage(DmsRecordFile file, string path, int maxPage)
            {
                this.path = path;
                this.maxPage = maxPage;
                this.Text = DmsCommand.GetRecordDispName(file);
                this.ClientSize = new Size(700, 550);

                var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, WrapContents = false };
                this.Btn_BeforePrevPage = new DmsButton { Name = "Btn_BeforePrevPage", Text = "前へ", Size = new Size(60, 26) };
                this.Lbl_Page = new Label { Name = "Lbl_Page", Size = new Size(80, 26), TextAlign = ContentAlignment.MiddleCenter };
                this.Btn_NextPrevPage = new DmsButton { Name = "Btn_NextPrevPage", Text = "次へ", Size = new Size(60, 26) };
                this.Btn_ZoomOut = new DmsButton { Name = "Btn_ZoomOut", Text = "縮小", Size = new Size(60, 26), Margin = new Padding(20, 3, 3, 3) };
                this.Lbl_ZoomLevelDisp = new Label { Name = "Lbl_ZoomLevelDisp", Size = new Size(60, 26), TextAlign = ContentAlignment.MiddleCenter };
                this.Btn_ZoomIn = new DmsButton { Name = "Btn_ZoomIn", Text = "拡大", Size = new Size(60, 26) };
                bar.Controls.AddRange(new Control[] { this.Btn_BeforePrevPage, this.Lbl_Page, this.Btn_NextPrevPage, this.Btn_ZoomOut, this.Lbl_ZoomLevelDisp, this.Btn_ZoomIn });

                this.Pnl_Thumbnail = new Panel { Name = "Pnl_Thumbnail", Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
                this.Pic_Thumbnail = new PictureBox { Name = "Pic_Thumbnail", SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(0, 0) };
                this.Pnl_Thumbnail.Controls.Add(this.Pic_Thumbnail);

                this.Controls.Add(this.Pnl_Thumbnail);
                this.Controls.Add(bar);

                this.Btn_BeforePrevPage.Click += (s, e) => this.showPage(this.curPage - 1);
                this.Btn_NextPrevPage.Click += (s, e) => this.showPage(this.curPage + 1);
                this.Btn_ZoomOut.Click += (s, e) => this.setZoomLevel(this.zoomLevel - ZOOM_CHANGE);
                this.Btn_ZoomIn.Click += (s, e) => this.setZoomLevel(this.zoomLevel + ZOOM_CHANGE);
                this.Load += (s, e) => this.showPage(0);
            }

            /// <summary>ページ（0 から）を今の倍率で表示する</summary>
            private void showPage(int page)
            {
                if (page < 0 || page >= this.maxPage)
                {
                    return;
                }
                this.curPage = page;
                Image old = this.Pic_Thumbnail.Image;
                this.Pic_Thumbnail.Image = PDFiumApi.GetPDFPageImage(this.path, page, this.zoomLevel / 100d);
                if (old != null)
                {
                    old.Dispose();
                }
                this.Lbl_Page.Text = string.Format("{0} / {1}", page + 1, this.maxPage);
                this.Lbl_ZoomLevelDisp.Text = this.zoomLevel + "%";
                this.Btn_BeforePrevPage.Enabled = page > 0;
                this.Btn_NextPrevPage.Enabled = page < this.maxPage - 1;
                this.Btn_ZoomOut.Enabled = this.zoomLevel > ZOOM_MINIMUM;
                this.Btn_ZoomIn.Enabled = this.zoomLevel < ZOOM_MAXIMUM;
            }

            private void setZoomLevel(int level)
            {
                this.zoomLevel = Math.Max(ZOOM_MINIMUM, Math.Min(ZOOM_MAXIMUM, level));
                this.showPage(this.curPage);
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                base.OnFormClosed(e);
                if (this.Pic_Thumbnail.Image != null)
                {
                    this.Pic_Thumbnail.Image.Dispose();
                    this.Pic_Thumbnail.Image = null;
                }
            }
        }
    }
}
