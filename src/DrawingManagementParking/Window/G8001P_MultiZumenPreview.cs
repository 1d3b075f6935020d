/*
 * Hosts one preview child window per downloaded reference file inside an MDI area, with a list of
 * the open children on the left. The constructor sets IsOpen by checking whether any given file
 * has at least one page. Load then either reports the unreadable files and closes, or passes the
 * files to addChildForm, which is public so more files can be added to an open form. The list box
 * and the active MDI child are kept in step in both directions, and delRecordListDisp drops a
 * child's entry when that child leaves. Closing clears IsOpen and removes the form from
 * StaticVariable.MultiPreviewList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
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
    /// 図面プレビュー（複数表示）：ダウンロードした参照ファイル（PDF / TIFF）を 1 ファイル 1 子画面で並べて表示する画面。
    /// 左に表示中の図面の一覧、右に子画面（図面プレビュー GP0004_TifPreview：ページ送り・回転・拡大/縮小・印刷。
    /// 子画面のメニュー「ウィンドウ」から別の図面プレビューへ送る・取り出す）。
    /// 開いている画面は StaticVariable.MultiPreviewList に並び（CommonAction.OpenG8001P が登録する）、
    /// 画面番号（GamenNo）で区別する。閉じると一覧から外れる（CommonAction.ReleaseG8001P と同じ）。
    /// </summary>
    public class G8001P_MultiZumenPreview : DmsBaseForm
    {
        /// <summary>
        /// Files given to the constructor, shown once by the Load handler.
        /// </summary>
        private readonly DmsRecordFile[] firstFiles;
        /// <summary>
        /// Holds only RecordListItem entries; delRecordListDisp and the MdiChildActivate handler
        /// cast every item to that type.
        /// </summary>
        private readonly ListBox Lst_Record;
        private readonly MdiClient mdiClient;

        /// <summary>一覧の 1 行：子画面とその表示名</summary>
        private class RecordListItem
        {
            /// <summary>
            /// Matched by reference, not by file, to find a child's entry.
            /// </summary>
            public Form Child;
            public string DispName;
            /// <summary>
            /// The list box shows ToString, so each entry keeps the caption the child had when it
            /// was added.
            /// </summary>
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
            // Must be set before the MdiClient lookup below, because setting it is what adds the
            // MdiClient control; First() would throw otherwise.
            this.IsMdiContainer = true;

            // 基底のパネルは左の一覧の置き場にして、残りを子画面の領域にする
            this.panel.Dock = DockStyle.Left;
            this.panel.Width = 220;
            this.Lst_Record = new ListBox { Name = "Lst_Record", Dock = DockStyle.Fill, IntegralHeight = false };
            this.Lst_Record.SelectedIndexChanged += new EventHandler(this.Lst_Record_SelectedIndexChanged);
            this.panel.Controls.Add(this.Lst_Record);
            this.mdiClient = this.Controls.OfType<MdiClient>().First();
            // Bringing the MDI client to the front makes it lay out after the left-docked panel,
            // so the children fill only the space to the panel's right.
            this.mdiClient.BringToFront();

            // 表示できる（ページのある）ファイルが 1 つでもあれば開ける
            this.IsOpen = this.firstFiles.Any(f => pageCount(pdfPath(f)) > 0);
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
                    // Close is queued with BeginInvoke so that it runs after the Load handler
                    // returns rather than inside it.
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
            // Files with no pages are collected for a single message and the rest are shown, e.g.
            // three files with one missing give two children and one message.
            var errors = new List<DmsRecordFile>();
            Form last = null;
            foreach (DmsRecordFile file in pdffiles ?? new DmsRecordFile[0])
            {
                string path = pdfPath(file);
                if (pageCount(path) == 0)
                {
                    errors.Add(file);
                    continue;
                }
                // 子画面が閉じる（取り出す・別の画面へ送る）ときは、子画面が delRecordListDisp を呼ぶ
                var child = new GP0004_TifPreview(file) { MdiParent = this, Text = DmsCommand.GetRecordDispName(file) };
                // The entry is added before Show, so when Show activates the child, the
                // MdiChildActivate handler already finds and selects it.
                this.Lst_Record.Items.Add(new RecordListItem { Child = child, DispName = child.Text });
                child.Show();
                last = child;
            }
            // Only the last child shown is activated, which leaves it in front and selected in the
            // list.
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
            // Loops over a copy because items are removed inside the loop; every entry pointing at
            // the child is removed, not just the first.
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
            // Skips disposed children and the child that is already active; the second check stops
            // Activate and MdiChildActivate from bouncing the selection back here.
            if (item != null && !item.Child.IsDisposed && this.ActiveMdiChild != item.Child)
            {
                item.Child.Activate();
            }
        }

        /// <summary>前に出た子画面を一覧でも選ぶ</summary>
        private void G8001P_MultiZumenPreview_MdiChildActivate(object sender, EventArgs e)
        {
            // When no entry matches the active child, or no child is active, the selection is left
            // as it is.
            for (int i = 0; i < this.Lst_Record.Items.Count; i++)
            {
                if (ReferenceEquals(((RecordListItem)this.Lst_Record.Items[i]).Child, this.ActiveMdiChild))
                {
                    // Setting SelectedIndex only when it differs avoids raising
                    // SelectedIndexChanged again for the same item.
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
            // Once removed from the shared list, this form is no longer offered by the preview
            // selection dialog.
            StaticVariable.MultiPreviewList.Remove(this);
        }

        private void showOpenError(IEnumerable<DmsRecordFile> files)
        {
            DMSMessageBox.ShowMessage(this, "E0003", DmsLanguage.GetText(LabelId.LBLPDF),
                string.Join(Environment.NewLine, files.Select(DmsCommand.GetRecordDispName)));
        }

        /// <summary>表示できるページの数（PDF はページ数、TIFF などの画像はフレーム数。読めなければ 0）</summary>
        private static int pageCount(string path)
        {
            // A null path or a missing file counts as 0 pages.
            if (path == null || !File.Exists(path))
            {
                return 0;
            }
            // PDFs are counted through PDFiumApi; other files are opened as images and counted by
            // page frames, e.g. a three-page TIFF gives 3.
            if (".pdf".Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase))
            {
                return PDFiumApi.GetMaxPage(path);
            }
            try
            {
                using (Image image = Image.FromFile(path))
                {
                    return image.GetFrameCount(FrameDimension.Page);
                }
            }
            catch (Exception ex) when (ex is OutOfMemoryException || ex is ArgumentException || ex is IOException)
            {
                return 0;
            }
        }

        private static string pdfPath(DmsRecordFile file)
        {
            // Returns null when the file or either part of its path is missing, and pageCount then
            // treats it as 0 pages.
            if (file == null || string.IsNullOrEmpty(file.Hidden_PdfPath) || string.IsNullOrEmpty(file.Hidden_PdfFileName))
            {
                return null;
            }
            return Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName);
        }
    }
}
