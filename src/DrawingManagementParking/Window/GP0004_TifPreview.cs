/*
 * Shows one drawing file from a DmsRecordFile in a preview window: a PDF has its pages rendered
 * one at a time to temporary TIFF files beside the source, and any other file is read as an Image
 * whose frames are the pages. Load calls getPDFThumbnail, which shows the first page and sets up
 * the page controls. The page buttons, the page box and the page shortcut keys all end in
 * showPreviewPage, which swaps the shown image and reapplies the current rotation. Zooming resizes
 * the PictureBox inside a scrolling panel: setScale snaps the step, calls setZoomLevel, then
 * places or scrolls the picture using the saved pan ratio. A Ctrl+drag frame feeds
 * ZoomToSelectedRegion, and a Window menu moves the form into or out of a multi-preview MDI
 * parent.
 */
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Print;
using DrawingManagementParking.Common;
using DrawingManagementParking.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// Preview form for one record file. The fields zoomLevel, rotate, tiffCurPage, scrollPoint,
    /// panX and panY are shared by the zoom, scroll, page and rotate handlers, so a change to one
    /// handler must keep the others' view of them consistent.
    /// </summary>
    public class GP0004_TifPreview : DmsBaseForm
    {
        /// <summary>
        /// Step in percent for one zoom-in or zoom-out click, one Ctrl+wheel notch or one shortcut;
        /// setScale snaps uneven levels to multiples of this.
        /// </summary>
        private readonly int ZOOM_CHANGE = 10;
        /// <summary>
        /// Upper zoom bound in percent; setZoomLevel clamps to it, and a Ctrl+click frame selection
        /// is refused once zoomLevel equals it.
        /// </summary>
        private readonly int ZOOM_MAXIMUM = 1000;
        /// <summary>
        /// Lower zoom bound in percent; zero or negative levels are never stored.
        /// </summary>
        private readonly int ZOOM_MINIMUM = 1;
        private string _recordId;
        private int _kaiteino;
        /// <summary>
        /// Set only when getPDFThumbnail actually got an image to show, so an empty value means
        /// nothing was loaded and both print paths do nothing.
        /// </summary>
        private string srcPath = String.Empty;
        /// <summary>
        /// Chooses between the two page sources: true renders pages through PDFiumApi, false
        /// selects frames of imgSrc.
        /// </summary>
        private bool isSrcPdf = false;
        /// <summary>
        /// Source image kept open for the non-PDF case so that showPreviewPage can select any
        /// frame; unused for PDFs.
        /// </summary>
        private Image imgSrc;
        /// <summary>
        /// Page count; 0 when nothing loaded, and a value of 1 or less hides every page-navigation
        /// control.
        /// </summary>
        private int maxPage = 0;
        /// <summary>
        /// Zero-based index of the shown page; Txt_JumpPage shows it plus one.
        /// </summary>
        private int tiffCurPage = 0;
        public DmsRecordFile pdffile;
        /// <summary>
        /// Zoom in percent relative to the panel size; 100 means the PictureBox fills the panel
        /// exactly.
        /// </summary>
        private int zoomLevel = 100;
        /// <summary>
        /// Rotation already applied to the shown image, always one of 0, 90, 180 or 270 degrees
        /// clockwise; a freshly loaded page is unrotated, so showPreviewPage reapplies it.
        /// </summary>
        private int rotate = 0;
        /// <summary>
        /// Half of the panel size scaled to the new zoom; setScale subtracts it from basePoint to
        /// centre a picture smaller than the panel.
        /// </summary>
        private Point resizePoint = Point.Empty;
        /// <summary>
        /// Centre of Pnl_Thumbnail, refreshed on every panel resize.
        /// </summary>
        private Point basePoint = Point.Empty;
        /// <summary>
        /// Last cursor position in form client coordinates during a pan drag; each MouseMove
        /// measures its delta from here.
        /// </summary>
        private Point currentPoint = Point.Empty;
        /// <summary>
        /// Last known scroll offset of Pnl_Thumbnail; GetPanningRatio turns it into panX and panY.
        /// </summary>
        private Point scrollPoint = Point.Empty;
        /// <summary>
        /// Horizontal scroll position as a fraction of the scrollable range, used to keep the same
        /// relative view when the zoom changes.
        /// </summary>
        private double panX = 0;
        private double panY = 0;
        /// <summary>
        /// Set in FormClosing so that focus and resize events raised while closing do not parse the
        /// page box or rescale.
        /// </summary>
        private bool isClosing = false;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Becomes true only after the public constructor assigned every record field; while false,
        /// Form_KeyDown ignores all keys.
        /// </summary>
        public bool isShow = false;
        private DmsCommandParking cmd = (DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance();
        /// <summary>
        /// Smallest width and height in pixels a selection frame must have before
        /// ZoomToSelectedRegion zooms into it.
        /// </summary>
        private readonly int MIN_RECT_SIZE = 20;
        /// <summary>
        /// True while a Ctrl+drag selection frame is being drawn; wheel, scroll and key handling
        /// are held back in that state.
        /// </summary>
        private bool isPartEnlargeStart = false;
        /// <summary>
        /// Frame corners in PictureBox coordinates; both stay null until the mouse has moved, and
        /// ResetZoomFrameEffect clears them.
        /// </summary>
        private Point? zoomFramePointStart = null;
        private Point? zoomFramePointEnd = null;
        /// <summary>
        /// Keys handled by this form itself; Form_KeyDown only tests membership here, and
        /// DoSingleFunc must have a matching case for each entry.
        /// </summary>
        private readonly List<Keys> btnShortCutList = new List<Keys>
        {
            Keys.W | Keys.Control, // Close
            Keys.LButton | Keys.Space | Keys.Control, // Backward
            Keys.LButton | Keys.Space | Keys.Shift | Keys.Control, // Beginning
            Keys.RButton | Keys.Space | Keys.Control, // Forward
            Keys.RButton | Keys.Space | Keys.Shift | Keys.Control, // End
            Keys.Add | Keys.Shift | Keys.Control, // RotateRight
            Keys.LButton | Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift | Keys.Control, // RotateRight
            Keys.Subtract | Keys.Shift | Keys.Control, // RotateLeft
            Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift | Keys.Control, // RotateLeft
        };

        /// <summary>
        /// Builds the designer controls; if that throws, the error is logged and isShow stays
        /// false, so the form ignores its shortcut keys.
        /// </summary>
        protected GP0004_TifPreview()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                isShow = false;
                Stec.Common.Log.StecLogger.Fatal(e.Message);
            }
        }
        /// <summary>
        /// Stores the record; if KAITEI_NO has no value, Value throws, the catch logs it and isShow
        /// stays false even though pdffile was already assigned.
        /// </summary>
        public GP0004_TifPreview(DmsRecordFile file) : this()
        {
            try
            {
                pdffile = file;
                _recordId = file.RECORD_ID;
                _kaiteino = file.KAITEI_NO.Value;
                isShow = true;
            }
            catch (Exception e)
            {
                isShow = false;
                Stec.Common.Log.StecLogger.Fatal(e.Message);
            }
        }
        public string RecordId { get => _recordId; }
        public int KaiteiNo { get => _kaiteino; }
        /// <summary>
        /// Falls back to RECORD_NAME only when FILE_NAME is null; an empty file name is returned as
        /// it is.
        /// </summary>
        public string DispName { get => pdffile.FILE_NAME ?? pdffile.RECORD_NAME; }

        /// <summary>
        /// Loads the first page and the localised texts; Shown is attached here, and because Shown
        /// follows Load, the handler is in place before the form is first shown.
        /// </summary>
        private async void GP0004_TifPreview_Load(object sender, EventArgs e)
        {
            try
            {
                if (DesignMode)
                {
                    return;
                }
                initControl(false);
                Shown += GP0004_TifPreview_Shown;
                InitContext();
            }
            catch (Exception ex)
            {
                // Load errors are reported with the current user id and the form name instead of
                // being shown in a dialog.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        /// <summary>
        /// When the form is not an MDI child, hands it to CommonAction.SetParentToMain, except when
        /// its owner is a G0007P_Shinsei that is shown modally.
        /// </summary>
        private void GP0004_TifPreview_Shown(object sender, EventArgs e)
        {
            try
            {
                if (IsMdiChild)
                {
                    return;
                }
                if (Owner is G0007P_Shinsei)
                {
                    if (Owner.Modal == false)
                    {
                        CommonAction.SetParentToMain(this);
                    }
                }
                else
                {
                    CommonAction.SetParentToMain(this);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Times the first-page load and writes the elapsed minutes, seconds and milliseconds to
        /// the info log.
        /// </summary>
        private void initControl(bool isInitDone = true)
        {
            // ストップウォッチ処理
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            getPDFThumbnail();

            stopwatch.Stop();

            TimeSpan elapsedTime = stopwatch.Elapsed;
            Stec.Common.Log.StecLogger.Info($"画面初期表示 : {elapsedTime.Minutes}分 {elapsedTime.Seconds}秒 {elapsedTime.Milliseconds}ミリ秒");
        }

        //===== Method =====
        /**
          * 
          * 画面処理
          * 
          */
        public void InitContext()
        {

            // Menu and tooltip texts come from DmsLanguage at run time; the send-to item's text
            // depends on whether the form is an MDI child when this runs.
            menuWindow.Text = DmsLanguage.GetText(LabelId.Id0906);//ウィンドウ
            menuSendToMultiPreview.Text = DmsLanguage.GetText(IsMdiChild ? LabelId.Id1147 : LabelId.Id1146);
            menuTakeOutFromMultiPreview.Text = DmsLanguage.GetText(LabelId.Id1148);//図面ビュワーから取り出す

            // Handlers are attached here rather than in the designer, so this method must run once
            // per form or each click would be handled twice.
            menuWindow.DropDownOpening += MenuWindow_DropDownOpening;
            menuSendToMultiPreview.Click += MenuSendToMultiPreview_Click;
            menuTakeOutFromMultiPreview.Click += MenuTakeOutFromMultiPreview_Click;

            toolTip.SetToolTip(Btn_ToFirst, DmsLanguage.GetText(LabelId.Id1162));
            toolTip.SetToolTip(Btn_BeforePrevPage, DmsLanguage.GetText(LabelId.Id1163));
            toolTip.SetToolTip(Btn_ToLast, DmsLanguage.GetText(LabelId.Id1164));
            toolTip.SetToolTip(Btn_NextPrevPage, DmsLanguage.GetText(LabelId.Id1165));
            toolTip.SetToolTip(Btn_LeftRotate, DmsLanguage.GetText(LabelId.Id1166));
            toolTip.SetToolTip(Btn_RightRotate, DmsLanguage.GetText(LabelId.Id1167));
            toolTip.SetToolTip(Img_ZoomOut, DmsLanguage.GetText(LabelId.Id1168));
            toolTip.SetToolTip(Img_ZoomIn, DmsLanguage.GetText(LabelId.Id1169));
            toolTip.SetToolTip(Img_ZoomDefault, DmsLanguage.GetText(LabelId.Id1170));
            toolTip.SetToolTip(Btn_Print, DmsLanguage.GetText(LabelId.Id1171));
        }
        /// <summary>
        /// Rebuilds the Window menu each time it opens: every item is disabled first and re-enabled
        /// only when no modal form other than G0002P_Main is the parent.
        /// </summary>
        private void MenuWindow_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                var parentForm = DmsCommand.GetInstance().GetParentForm(this);
                foreach (ToolStripMenuItem item in menuWindow.DropDownItems)
                {
                    item.Enabled = false;
                }
                if (parentForm != null && !(parentForm is G0002P_Main) && parentForm.Modal)
                {
                    //モーダルウィンドウがある場合は、図面ビュワーに送らない
                    return;
                }
                // The text is recomputed because the form may have moved into or out of an MDI
                // parent since InitContext set it.
                menuSendToMultiPreview.Text = DmsLanguage.GetText(IsMdiChild ? LabelId.Id1147 : LabelId.Id1146);//図面ビュワーへ送る
                menuSendToMultiPreview.Enabled = true;
                // Taking out of the multi-preview is offered only to a form that is currently an
                // MDI child.
                menuTakeOutFromMultiPreview.Enabled = menuTakeOutFromMultiPreview.Visible = IsMdiChild;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// Hands this record to the current multi-preview and closes this window only if that
        /// hand-over reports success; on false the window stays as it is.
        /// </summary>
        private void MenuSendToMultiPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (CommonAction.ChangeCurrentMultiPreview(this, new DmsRecordFile[] { pdffile }))
                {
                    Icon = null;
                    Hide();//Closeすると、Formで管理する「Tif変換の為の一時フォルダ」が削除される為、Hideしておく
                    Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// Does nothing outside an MDI parent; otherwise opens a fresh GP0004 for the same record
        /// through the command object, then hides and closes this one.
        /// </summary>
        private void MenuTakeOutFromMultiPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsMdiChild)
                {
                    return;
                }
                // This local cmd hides the field of the same name inside this method.
                var cmd = CommonAction.GetCommand();
                cmd.OpenGP0004(this, new List<DmsRecordFile> { pdffile }, false);
                Icon = null;
                Hide();//Closeすると、Formで管理する「Tif変換の為の一時フォルダ」が削除される為、Hideしておく
                Close();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// PDF画像の取得
        /// </summary>
        private void getPDFThumbnail()
        {
            // Hiding the PictureBox while loading keeps it from painting a half-set state; Dock
            // Fill makes 100 percent zoom equal to the panel size.
            Pic_Thumbnail.Hide();
            Pic_Thumbnail.Image = null;
            Pic_Thumbnail.Dock = DockStyle.Fill; //子パネルをオーナーパネルに合わせる

            // The print button follows the user's print permission; the Ctrl+P path checks the
            // same permission separately.
            Btn_Print.Enabled = cmd.IsUserCanPrint();

            // Full source path built from the record's folder and file name; the same expression
            // is repeated by GetPageFilePath and both print paths.
            string path = $"{pdffile.Hidden_PdfPath}{Path.DirectorySeparatorChar}{pdffile.Hidden_PdfFileName}";
            isSrcPdf = ".pdf".Equals(Path.GetExtension(path));
            var dispName = DrawingManagement.Common.DmsCommand.GetRecordDispName(pdffile);

            var maxPageCount = 0;
            if (isSrcPdf)
            {
                // For a PDF, the page count comes from PDFiumApi; a count of 0 or less sends the
                // path straight to the PictureBox instead of rendering a page.
                maxPageCount = PDFiumApi.GetMaxPage(path);
                // tiffCurPage is 0 on the first call, so a PDF with at least one page renders page
                // index 0 to a temporary TIFF and shows that file.
                if (maxPageCount > 0 && tiffCurPage >= 0 && tiffCurPage <= (maxPageCount - 1))
                {
                    if (Pic_Thumbnail.Image != null && Pic_Thumbnail.Image != Pic_Thumbnail.ErrorImage)
                    {
                        Pic_Thumbnail.Image.Dispose();
                        Pic_Thumbnail.Image = null;
                    }
                    var newpath = GetPageFilePath(tiffCurPage);
                    // Image.FromFile keeps the TIFF file open until the image is disposed, which
                    // is why each page change and FormClosed dispose the previous image.
                    Pic_Thumbnail.Image = Image.FromFile(newpath);
                }
                else
                {
                    Pic_Thumbnail.LoadAsync(path);
                }
            }
            else
            {
                // With WaitOnLoad set in InitializeComponent, this load finishes before the next
                // line, so the Image check below sees the loaded picture; a second copy is opened
                // into imgSrc for frame selection.
                Pic_Thumbnail.LoadAsync(path);
                imgSrc = Image.FromFile(path);
            }
            Pic_Thumbnail.Show();

            Lbl_FileName.Text = pdffile.Hidden_PdfFileName.ToString();
            Lbl_ZoomLevelDisp.Text = "100%";

            // 複数頁だったら
            tiffCurPage = 0;

            // maxPage stays 0 unless an image is actually shown, which also hides the page
            // controls and leaves srcPath empty.
            maxPage = 0;
            if (Pic_Thumbnail.Visible && Pic_Thumbnail.Image != null)
            {
                maxPage = isSrcPdf ? maxPageCount : imgSrc.GetFrameCount(FrameDimension.Page);
                srcPath = path;
            }
            Lbl_MaxPage.Text = "/ " + maxPage.ToString();
            // For a single page, the six navigation columns of the toolbar table are collapsed to
            // zero width so that the file name column takes the space.
            if (maxPage <= 1)
            {
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Btn_ToFirst).Column].Width = 0;
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Btn_BeforePrevPage).Column].Width = 0;
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Btn_NextPrevPage).Column].Width = 0;
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Btn_ToLast).Column].Width = 0;
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Txt_JumpPage).Column].Width = 0;
                Pnl_Preview.ColumnStyles[Pnl_Preview.GetPositionFromControl(Lbl_MaxPage).Column].Width = 0;
            }

            setPreviewButtonControl(maxPage);

            // 画像の中心座標
            basePoint.X = Pnl_Thumbnail.Size.Width / 2;
            basePoint.Y = Pnl_Thumbnail.Size.Height / 2;
        }

        /// <summary>
        /// ページファイル保存
        /// </summary>
        /// <param name="page"></param>
        private string GetPageFilePath(int page)
        {
            string path = $"{pdffile.Hidden_PdfPath}{Path.DirectorySeparatorChar}{pdffile.Hidden_PdfFileName}";

            var fileName = Path.GetFileNameWithoutExtension(path);
            var img = PDFiumApi.GetPDFPageImage(path, page);
            var newpath = System.IO.Path.Combine(pdffile.Hidden_PdfPath, $"{fileName}_{page}_{this.GetHashCode()}.tif");
            try
            {
                img.Save(newpath, ImageFormat.Tiff);
            }
            catch (Exception ex)
            {
                Stec.Common.Log.StecLogger.Fatal("ページファイルの保存失敗", ex);
            }
            img.Dispose();
            return newpath;
        }

        /// <summary>
        /// Next-page click; showPreviewPage(bool) stops at the last page, so an extra click just
        /// redraws that page.
        /// </summary>
        private void Btn_NextPrevPage_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                //次へのボタン
                showPreviewPage(true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        private void Btn_BeforePrevPage_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                //前へのボタン
                showPreviewPage(false);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// Jumps to index 0 and redraws, which also refreshes the enabled state of the navigation
        /// buttons.
        /// </summary>
        private void Btn_ToFirst_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                tiffCurPage = 0;
                showPreviewPage(tiffCurPage);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// Jumps to maxPage - 1; the button is enabled only when there is more than one page and
        /// the last page is not shown, so the index is at least 0 here.
        /// </summary>
        private void Btn_ToLast_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                tiffCurPage = maxPage - 1;
                showPreviewPage(tiffCurPage);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Applies the typed page when the box loses focus: the one-based text is made zero-based
        /// and clamped. For example, with maxPage 5, typing 9 gives 8, clamped to 4 (page 5), and
        /// typing 0 gives -1, clamped to 0. Text that is not a number makes int.Parse throw, which
        /// ShowException reports.
        /// </summary>
        private void Txt_JumpPage_Leave(object sender, EventArgs e)
        {
            try
            {
                // Focus leaves the box while the form closes, so this guard stops a page render
                // during shutdown.
                if (isClosing)
                {
                    return;
                }
                var newpage = int.Parse(Txt_JumpPage.Text) - 1;

                if (newpage > maxPage - 1)
                {// 上の限界値
                    newpage = maxPage - 1;
                }
                else if (newpage < 0)
                { // 下の限界値
                    newpage = 0;
                }
                tiffCurPage = newpage;

                showPreviewPage(tiffCurPage);
                setPreviewButtonControl(maxPage);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Enter moves focus to the previous control, which raises Leave on the page box and so
        /// applies the typed page.
        /// </summary>
        private void Txt_JumpPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    ProcessTabKey(false);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ページのプレビュー表示(ページを進める場合)
        /// </summary>
        /// <param name="isNext"></param>
        private void showPreviewPage(bool isNext)
        {
            if (isNext) { // 次へ
                if (tiffCurPage < maxPage - 1)
                {
                    tiffCurPage++;
                }
            }
            else
            { // 戻る
                if (tiffCurPage > 0)
                {
                    tiffCurPage--;
                }
            }
            showPreviewPage(tiffCurPage);
        }

        /// <summary>
        /// ページのプレビュー表示
        /// </summary>
        /// <param name="pageIdx"></param>
        private void showPreviewPage(int pageIdx)
        {
            if (isSrcPdf)
            {
                if (Pic_Thumbnail.Image != null && Pic_Thumbnail.Image != Pic_Thumbnail.ErrorImage)
                {
                    Pic_Thumbnail.Image.Dispose();
                    Pic_Thumbnail.Image = null;
                }
                var path = GetPageFilePath(pageIdx);
                Pic_Thumbnail.Image = Image.FromFile(path);
            }
            else
            {
                // Mono (libgdiplus): RotateFlip on a Clone of a multi-page TIFF frees the shared frame twice and aborts; show a copy of the frame
                imgSrc.SelectActiveFrame(new FrameDimension(imgSrc.FrameDimensionsList[0]), pageIdx);
                var prevImage = Pic_Thumbnail.Image;
                Pic_Thumbnail.Image = new Bitmap(imgSrc);
                if (prevImage != null && prevImage != Pic_Thumbnail.ErrorImage)
                {
                    prevImage.Dispose();
                }
            }
            if (rotate != 0)
            {
                Pic_Thumbnail.Image.RotateFlip(getNowRotate());
            }
            Pic_Thumbnail.Refresh();
            setPreviewButtonControl(maxPage);
            Txt_JumpPage.Text = (pageIdx + 1).ToString();
        }

        /// <summary>
        /// プレビューボタンの活性非活性
        /// </summary>
        /// <param name="maxPage"></param>
        private void setPreviewButtonControl(int maxPage)
        {
            //切り替えボタンの制御
            Btn_ToFirst.Visible
            = Btn_ToLast.Visible
            = Txt_JumpPage.Visible
            = Lbl_MaxPage.Visible
            = Btn_BeforePrevPage.Visible
            = Btn_NextPrevPage.Visible
            = Pic_Thumbnail.Visible && maxPage > 1;

            Btn_ToLast.Enabled
            = Btn_NextPrevPage.Enabled
            = Btn_NextPrevPage.Visible && tiffCurPage < maxPage - 1;

            Btn_ToFirst.Enabled
            = Btn_BeforePrevPage.Enabled
            = Btn_BeforePrevPage.Visible && tiffCurPage > 0;
        }

        /// <summary>
        /// 縮小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Img_ZoomOut_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                setScale(-ZOOM_CHANGE);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 拡大
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Img_ZoomIn_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                setScale(ZOOM_CHANGE);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 規定値
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Img_ZoomDefault_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                scrollPoint = new Point(Pnl_Thumbnail.HorizontalScroll.Value, Pnl_Thumbnail.VerticalScroll.Value);
                setDefaultScale();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ズームレベル設定
        /// </summary>
        /// <param name="level"></param>
        /// <param name="isBarControl"></param>
        private void setZoomLevel(int level, bool isBarControl = false, bool isInit = false)
        {
            int lowerBound = ZOOM_MINIMUM;
            int upperBound = ZOOM_MAXIMUM;

            if (level < lowerBound)
                level = lowerBound;
            if (level > upperBound)
                level = upperBound;

            zoomLevel = level;

            if (Pic_Thumbnail.Visible == true)
            {
                /* PictureBoxのサイズ変更を行う場合、Dockプロパティを一度Noneにしてから行わないと
                 * 位置プロパティが反映されなかった為、その為の処理を追加
                 */

                if (!isInit)
                {
                    double rate = level / 100.0;

                    // The PictureBox is hidden during the resize and shown again afterwards, so
                    // the new size is applied in one step.
                    Pic_Thumbnail.Dock = DockStyle.None;
                    Pic_Thumbnail.Visible = false;
                    Pic_Thumbnail.Size = new Size((int)(Pnl_Thumbnail.Width * rate), (int)(Pnl_Thumbnail.Height * rate));

                    Pic_Thumbnail.Visible = true;
                }
            }

            Img_ZoomIn.Visible = level < upperBound;
            Img_ZoomOut.Visible = level > lowerBound;   // 1
            Lbl_ZoomLevelDisp.Text = level + "%";
            Pnl_Thumbnail.AutoScroll = level > 100;
        }

        /// <summary>
        /// 印刷ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Print_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                string path = $"{pdffile.Hidden_PdfPath}{Path.DirectorySeparatorChar}{pdffile.Hidden_PdfFileName}";
                if (!String.IsNullOrWhiteSpace(srcPath))
                {
                    List<DmsPrintItem> items = new List<DmsPrintItem>();
                    var item = new DmsPrintItem();
                    item.RECORD_ID = _recordId;
                    item.KAITEI_NO = _kaiteino;
                    item.FilePath = path;
                    items.Add(item);
                    DmsPrint.PrintPdf(items);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// パネルのサイズ変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pnl_Thumbnail_SizeChanged(object sender, EventArgs e)
        {
            // Skips minimised states, where the panel size does not reflect the window, and
            // recomputes the centre used to place pictures smaller than the panel.
            try
            {
                if (IsMinimized())
                    return;

                // 画像の中心座標
                basePoint.X = Pnl_Thumbnail.Size.Width / 2;
                basePoint.Y = Pnl_Thumbnail.Size.Height / 2;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 最後に表示した時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GP0004_TifPreview_LoadVisibleAfter(object sender, DmsGenericEventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
        }

        /// <summary>
        /// マウスホイールイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pnl_Thumbnail_MouseWheel(object sender, MouseEventArgs e)
        {
            if (isPartEnlargeStart)
            {
                // ストップしたいイベント
                if (zoomLevel > 100)
                {
                    Pnl_Thumbnail.VerticalScroll.Value = scrollPoint.Y;
                }
                return;
            }
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (e.Delta > 0)
                    {   // 拡大
                        setScale(ZOOM_CHANGE);
                    }
                    else
                    {   // 縮小
                        setScale(-ZOOM_CHANGE);
                    }
                }
                else
                {
                    scrollPoint = new Point(Pnl_Thumbnail.HorizontalScroll.Value, Pnl_Thumbnail.VerticalScroll.Value);
                    GetPanningRatio();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// スクロールイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pnl_Thumbnail_Scroll(object sender, ScrollEventArgs e)
        {
            if (isPartEnlargeStart)
            {
                // ストップしたいイベント
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    Pnl_Thumbnail.VerticalScroll.Value = e.OldValue;
                    return;
                }
            }
            try
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll || e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    DrawingManagement.Common.DmsCommand.ActivateForm(this);
                    scrollPoint = new Point(Pnl_Thumbnail.HorizontalScroll.Value, Pnl_Thumbnail.VerticalScroll.Value);
                    GetPanningRatio();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 左回転
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_LeftRotate_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                // 左に90度回転
                Pic_Thumbnail.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                Pic_Thumbnail.Refresh();

                // Keeps rotate in 0..270 so that getNowRotate can rebuild the same turn on the
                // next page.
                rotate = rotate != 0 ? (rotate -= 90) : 270;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 右回転
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_RightRotate_Click(object sender, EventArgs e)
        {
            DrawingManagement.Common.DmsCommand.ActivateForm(this);
            try
            {
                // 右に90度回転
                Pic_Thumbnail.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                Pic_Thumbnail.Refresh();

                // Steps 0 to 90, 90 to 180, 180 to 270, and wraps 270 back to 0.
                rotate = rotate != 270 ? (rotate += 90) : 0;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 拡張/縮小
        /// </summary>
        /// <param name="scaleChange">+-の変更値</param>
        /// <param name="isPartZoom"></param>
        private async void setScale(int scaleChange, bool isPartZoom = false)
        {
            if (!isPartZoom)
            {
                await Task.Yield();
            }
            // At the minimum level, a change of 1 or less, including 0 and any decrease, does
            // nothing.
            if (zoomLevel <= ZOOM_MINIMUM && scaleChange <= ZOOM_MINIMUM)
            {
                return;
            }
            // Remembers whether the zoom was exactly 100 before this change, for the centring
            // branch below.
            bool tobai = zoomLevel == 100;
            if (!isPartZoom)
            {
                // Snapping examples: 10 with -10 becomes -9, giving 1 rather than 0; 5 with +10
                // becomes +5, giving 10; 35 with +10 becomes +5, giving 40; 35 with -10 becomes
                // -5, giving 30; and 35 with 0, as sent by a window resize, becomes -5.
                if (zoomLevel <= -scaleChange)
                {
                    // マイナス値になってしまう場合は最小値1にする
                    scaleChange = (-zoomLevel) + ZOOM_MINIMUM;
                }
                else if (zoomLevel < ZOOM_CHANGE && scaleChange > 0)
                {
                    scaleChange = ZOOM_CHANGE - zoomLevel;
                }
                else
                {
                    int amari = zoomLevel % ZOOM_CHANGE;
                    if (amari > 0)
                        scaleChange = scaleChange < 0 ? (amari * -1) : scaleChange - amari;
                }
            }
            double rate = (Convert.ToDouble(zoomLevel) + scaleChange) / 100;

            // Half the panel scaled to the new level; for a 792x504 panel at 50 percent, this is
            // (198, 126).
            resizePoint.X = (int)(Pnl_Thumbnail.Size.Width / 2 * rate);
            resizePoint.Y = (int)(Pnl_Thumbnail.Size.Height / 2 * rate);

            bool isNotZoomInBefore = zoomLevel <= 100;

            setZoomLevel(zoomLevel + scaleChange);

            if (zoomLevel < 100)
            {
                // Below 100 percent the picture is centred: with the centre (396, 252) and
                // half-size (198, 126), it is placed at (198, 126).
                Pic_Thumbnail.Location = new Point(basePoint.X - resizePoint.X, basePoint.Y - resizePoint.Y);
            }
            else if (zoomLevel == 100)
            {
                Pic_Thumbnail.Location = new Point(0, 0);
            }
            else if (zoomLevel == 110 & tobai || isNotZoomInBefore & isPartZoom)   // 90から100に変えたとき,または100から部分拡大で100以上になるとき
            {
                if(isNotZoomInBefore & isPartZoom)
                {
                    Pic_Thumbnail.Location = new Point(0, 0);
                }
                // Maximum - LargeChange + 1 is the largest Value a scroll bar can reach by user
                // scrolling, used here as the scrollable range.
                int maxAfterY = Pnl_Thumbnail.VerticalScroll.Maximum - Pnl_Thumbnail.VerticalScroll.LargeChange + 1;
                int maxAfterX = Pnl_Thumbnail.HorizontalScroll.Maximum - Pnl_Thumbnail.HorizontalScroll.LargeChange + 1;
                Pnl_Thumbnail.AutoScrollPosition = new Point(maxAfterX / 2, maxAfterY / 2);
            }
            else
            {
                // For every other zoom above 100, the view keeps the same relative position: the
                // old pan fractions are applied to the new scroll range.
                int maxAfterY = Pnl_Thumbnail.VerticalScroll.Maximum - Pnl_Thumbnail.VerticalScroll.LargeChange + 1;
                int maxAfterX = Pnl_Thumbnail.HorizontalScroll.Maximum - Pnl_Thumbnail.HorizontalScroll.LargeChange + 1;
                double dy = maxAfterY * panY;
                int newY = (int)dy;
                double dx = maxAfterX * panX;
                int newX = (int)dx;
                Pnl_Thumbnail.AutoScrollPosition = new Point(newX, newY);
            }
            // The actual offset is read back after the scroll change, because the panel may have
            // adjusted the requested position.
            scrollPoint = new Point(Pnl_Thumbnail.HorizontalScroll.Value, Pnl_Thumbnail.VerticalScroll.Value);
            GetPanningRatio();
        }

        /// <summary>
        /// スクロールしたポイントから割合を取得する
        /// </summary>
        private void GetPanningRatio()
        {
            int maxX = Pnl_Thumbnail.HorizontalScroll.Maximum - Pnl_Thumbnail.HorizontalScroll.LargeChange + 1;
            int maxY = Pnl_Thumbnail.VerticalScroll.Maximum - Pnl_Thumbnail.VerticalScroll.LargeChange + 1;
            panX = (double)scrollPoint.X / maxX;
            panY = (double)scrollPoint.Y / maxY;
        }

        /// <summary>
        /// リサイズした画像を規定サイズに
        /// </summary>
        private async void setDefaultScale()
        {
            // 規定値にしたいから
            setZoomLevel(100);
            await Task.Yield();
            Pic_Thumbnail.Location = new Point(0, 0);
        }

        /// <summary>
        /// 今の回転率から
        /// </summary>
        /// <returns></returns>
        private RotateFlipType getNowRotate()
        {
            switch (rotate)
            {
                case 0:
                default:
                    return RotateFlipType.RotateNoneFlipNone;
                case 90:
                    return RotateFlipType.Rotate90FlipNone;
                case 180:
                    return RotateFlipType.Rotate180FlipNone;
                case 270:
                    return RotateFlipType.Rotate270FlipNone;
            }
        }

        /// <summary>
        /// 画面 KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (isShow == false)
                {
                    return;
                }
                if (isPartEnlargeStart)
                {
                    return;
                }
                var IsThisFormKeyFunc = false;
                if (btnShortCutList.Contains(e.KeyData))
                {
                    // 単体ショートカット
                    IsThisFormKeyFunc = true;
                }
                // 押された(ボタンに割り振っている又は、このファイルで制御しているキーの)キーのファンクションを一つずつ処理する
                if (IsThisFormKeyFunc)
                {
                    DoSingleFunc(e.KeyData);
                    return;
                }
                if (IsThisFormKeyFunc || Owner is G0007P_Shinsei) return;
                // ShortcutKeyの実行
                SetShortcutKeys.ShortcutKeyOpen(e);
                // Same print path as Btn_Print_Click, with the permission checked here because no
                // disabled button blocks the key.
                if (e.KeyData == (Keys.P | Keys.Control))
                {
                    // 印刷権限がなかったなら
                    if (cmd.IsUserCanPrint() == false)
                    {
                        // 操作を抜ける
                        return;
                    }
                    string path = $"{pdffile.Hidden_PdfPath}{Path.DirectorySeparatorChar}{pdffile.Hidden_PdfFileName}";
                    if (!String.IsNullOrWhiteSpace(srcPath))
                    {
                        List<DmsPrintItem> items = new List<DmsPrintItem>();
                        var item = new DmsPrintItem();
                        item.RECORD_ID = _recordId;
                        item.KAITEI_NO = _kaiteino;
                        item.FilePath = path;
                        items.Add(item);
                        DmsPrint.PrintPdf(items);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Ctrl+W closes at once. Every other listed key is mapped to its toolbar button and
        /// clicked only if that button is enabled, so page keys on the first or last page do
        /// nothing. Focusing the button first makes a focused page box raise Leave, so a typed page
        /// is applied before the click.
        /// </summary>
        private void DoSingleFunc(Keys keys)
        {
            Console.WriteLine($"Input Key Info : {keys}");
            if (keys == (Keys.W | Keys.Control))
            {
                Close();
                return;
            }
            DmsButton targetButton = null;
            switch (keys)
            {
                case Keys.LButton | Keys.Space | Keys.Control:
                    targetButton = Btn_BeforePrevPage;
                    break;
                case Keys.LButton | Keys.Space | Keys.Shift | Keys.Control:
                    targetButton = Btn_ToFirst;
                    break;
                case Keys.RButton | Keys.Space | Keys.Control:
                    targetButton = Btn_NextPrevPage;
                    break;
                case Keys.RButton | Keys.Space | Keys.Shift | Keys.Control:
                    targetButton = Btn_ToLast;
                    break;
                case Keys.Add | Keys.Shift | Keys.Control:
                case Keys.LButton | Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift | Keys.Control:
                    targetButton = Btn_RightRotate;
                    break;
                case Keys.Subtract | Keys.Shift | Keys.Control:
                case Keys.LButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Shift | Keys.Control:
                    targetButton = Btn_LeftRotate;
                    break;
            }
            if (targetButton != null && targetButton.Enabled)
            {
                targetButton.Focus();
                targetButton.PerformClick();
            }
        }

        /// <summary>
        /// ドラッグ開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pic_Thumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press with Ctrl held starts a selection frame at the press point, or shows
            // message EP0054 when already at maximum zoom. Without Ctrl, it stores the start of a
            // pan drag in form coordinates, the same space MouseMove measures in.
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    var IsStartZoomFrameEffect = ModifierKeys == Keys.Control;
                    if (IsStartZoomFrameEffect)
                    {
                        if (zoomLevel == ZOOM_MAXIMUM)
                        {
                            DMSMessageBox.ShowMessage("EP0054");
                            ResetZoomFrameEffect();
                            return;
                        }
                        zoomFramePointStart = e.Location;
                        SetZoomFrameEffect();
                    }
                    else
                    {
                        // Store the starting position for the drag/panning.
                        currentPoint = base.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ドラッグ中（移動中）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pic_Thumbnail_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                //【マウス移動時処理】
                if (e.Button == MouseButtons.Left)
                {
                    if (isPartEnlargeStart)
                    {
                        zoomFramePointEnd = e.Location;
                        Pic_Thumbnail.Invalidate();
                        return;
                    }

                    // 拡大率が100以上のとき
                    if (zoomLevel > 100)
                    {
                        Cursor.Current = Cursors.Cross;

                        //マウスの移動量（差分）を求める
                        Point formPoint = base.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
                        Size sz = Pic_Thumbnail.Size;
                        int difx = formPoint.X - currentPoint.X;
                        int dify = formPoint.Y - currentPoint.Y;

                        //PictureBox1の位置を移動させる
                        int x = Pic_Thumbnail.Location.X + difx;
                        int y = Pic_Thumbnail.Location.Y + dify;

                        //X座標が範囲外になればそれ以上移動させない
                        if (x > Pnl_Thumbnail.HorizontalScroll.Minimum)
                        {
                            x = Pnl_Thumbnail.HorizontalScroll.Minimum;
                        }
                        else if (x < -(sz.Width - 1) + Pnl_Thumbnail.Width - SystemInformation.VerticalScrollBarWidth)
                        {
                            x = -(sz.Width - 1) + Pnl_Thumbnail.Width - SystemInformation.VerticalScrollBarWidth;
                        }
                        //Y座標が範囲外になればそれ以上移動させない
                        if (y > Pnl_Thumbnail.VerticalScroll.Minimum)
                        {
                            y = Pnl_Thumbnail.VerticalScroll.Minimum;
                        }
                        else if (y < -(sz.Height - 1) + Pnl_Thumbnail.Height - SystemInformation.HorizontalScrollBarHeight)
                        {
                            y = -(sz.Height - 1) + Pnl_Thumbnail.Height - SystemInformation.HorizontalScrollBarHeight;
                        }

                        // Scroll values are the negated location, so dragging the image right
                        // lowers the horizontal scroll value.
                        Pnl_Thumbnail.VerticalScroll.Value = -y;
                        Pnl_Thumbnail.HorizontalScroll.Value = -x;
                        scrollPoint = new Point(-x, -y);

                        // Each move measures from the previous position, so the delta does not
                        // build up across events.
                        currentPoint = formPoint;

                        GetPanningRatio();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 図面プレビュー画面を閉じる前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GP0004_TifPreview_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Marks the form as closing before anything else, so that Leave and SizeChanged raised
            // during the close do nothing. An MDI child is removed from its parent's list when the
            // parent's type name matches G8001P_MultiZumenPreview.
            try
            {
                isClosing = true;
                if (IsMdiChild && MdiParent.GetType().Name.Equals(nameof(G8001P_MultiZumenPreview)))
                {
                    ((G8001P_MultiZumenPreview)MdiParent).delRecordListDisp(this);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// A resize re-applies the current zoom to the new panel size with a zero step, unless the
        /// form is closing or minimised; a level that is not a multiple of 10 is snapped down by
        /// setScale.
        /// </summary>
        private void GP0004_TifPreview_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (!isClosing)
                {
                    if (IsMinimized())
                        return;
                    setScale(0);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// An MDI child counts as minimised when its parent is, since its own WindowState can stay
        /// normal then.
        /// </summary>
        private bool IsMinimized()
        {
            if (WindowState == FormWindowState.Minimized)
                return true;
            else if (this.IsMdiChild)
            {
                return MdiParent.WindowState == FormWindowState.Minimized;
            }
            return false;
        }

        /// <summary>
        /// 閉じた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GP0004_TifPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the shown image, which releases the file opened with Image.FromFile; the
            // ErrorImage placeholder is left alone because the PictureBox owns it.
            try
            {
                if (Pic_Thumbnail.Image != null && Pic_Thumbnail.Image != Pic_Thumbnail.ErrorImage)
                {
                    Pic_Thumbnail.Image.Dispose();
                    Pic_Thumbnail.Image = null;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 部分拡大のイベント開始
        /// </summary>
        private void SetZoomFrameEffect()
        {
            isPartEnlargeStart = true;
            Pic_Thumbnail.Paint += Pic_Thumbnail_Paint;
            Pic_Thumbnail.MouseUp += Pic_Thumbnail_MouseUp;
        }

        /// <summary>
        /// Ends a selection: detaches the handlers, restores AutoScroll for the current zoom,
        /// clears both corners and repaints to erase the frame.
        /// </summary>
        private void ResetZoomFrameEffect()
        {
            isPartEnlargeStart = false;
            Pic_Thumbnail.Paint -= Pic_Thumbnail_Paint;
            Pic_Thumbnail.MouseUp -= Pic_Thumbnail_MouseUp;

            Pnl_Thumbnail.AutoScroll = zoomLevel > 100;

            zoomFramePointStart = null;
            zoomFramePointEnd = null;

            Pic_Thumbnail.Invalidate();
        }

        /// <summary>
        /// The frame rectangle is read before ResetZoomFrameEffect, because the reset clears the
        /// corner points it is built from. A press without movement leaves the end null and does
        /// nothing; errors are only logged here.
        /// </summary>
        private void Pic_Thumbnail_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (isPartEnlargeStart && e.Button == MouseButtons.Left)
                {
                    Rectangle? displayRect = GetImageDisplayRect(zoomFramePointStart, zoomFramePointEnd);
                    ResetZoomFrameEffect();

                    // intersectRectがnullの場合は処理を終了
                    if (displayRect == null)
                        return;

                    // ズーム処理を実行
                    ZoomToSelectedRegion(displayRect.Value);
                }
            }
            catch (Exception ex)
            {
                Stec.Common.Log.StecLogger.Fatal(ex);
            }
        }

        /// <summary>
        /// Zooms so that the selected frame fills the panel, then scrolls so its centre sits in the
        /// middle. For example, at 100 percent on a 792x504 panel, a 198x126 frame gives width and
        /// height ratios of 4, so the new level is 400. Frames smaller than 20 px on either side
        /// are ignored, levels above 1000 are clamped after message IP0007, and a result that would
        /// not zoom in does nothing.
        /// </summary>
        private void ZoomToSelectedRegion(Rectangle rect)
        {
            // 画像がnullの場合は処理を終了
            if (Pic_Thumbnail.Image == null || Pic_Thumbnail.Image == Pic_Thumbnail.ErrorImage)
                return;

            if (rect.Width < MIN_RECT_SIZE || rect.Height < MIN_RECT_SIZE)
            {
                return;
            }

            // 実際の画像データと表示サイズを取得
            int imageWidth = Pic_Thumbnail.Image.Width;
            int imageHeight = Pic_Thumbnail.Image.Height;
            int panelWidth = Pnl_Thumbnail.ClientSize.Width;
            int panelHeight = Pnl_Thumbnail.ClientSize.Height;

            // 現在のズーム率を取得
            double currentZoom = zoomLevel / 100.0;

            // 操作座標を画像上の正しい座標に変換（ズーム前の座標系）
            double originalRectX = rect.X / currentZoom;
            double originalRectY = rect.Y / currentZoom;
            double originalRectWidth = rect.Width / currentZoom;
            double originalRectHeight = rect.Height / currentZoom;

            // 幅と高さの比率を計算し、小さい方に合わせて等比率化
            double widthRatio = panelWidth / originalRectWidth;
            double heightRatio = panelHeight / originalRectHeight;
            // The smaller ratio keeps the whole frame visible along both axes.
            double aspectRatio = Math.Min(widthRatio, heightRatio);

            // 新しいズームレベルを計算
            int newZoomLevel = (int)(aspectRatio * 100);

            if (newZoomLevel > ZOOM_MAXIMUM)
            {
                // PC性能がしょぼかった場合、メモリ不足になる可能性が出てくる
                DMSMessageBox.ShowMessage("IP0007", (ZOOM_MAXIMUM).ToString());
                newZoomLevel = ZOOM_MAXIMUM; // ズームレベルをZOOM_MAXIMUMに設定
            }

            // ズーム処理を実行
            int scaleChange = newZoomLevel - zoomLevel;
            if (scaleChange <= 0)
            {
                return;
            }

            // ズームを適用
            setScale(scaleChange, true);


            // ---------------------------------------------------------------------------------
            // 選択した範囲を現在の表示領域の中央に配置するよう、スクロール位置を調整する
            // （ズーム処理の後、スクロール位置を再設定して振る舞いの安定化を図る）

            // ズーム後に必要な値を計算（新しいズーム率）
            double newZoom = newZoomLevel / 100.0;
            // 画像のズーム後のサイズ
            int zoomedImageWidth = (int)(imageWidth * newZoom);
            int zoomedImageHeight = (int)(imageHeight * newZoom);

            // ズーム後の選択領域をズーム後の座標系で計算（元のスケールで計算）
            int zoomedRectX = (int)(originalRectX * newZoom);
            int zoomedRectY = (int)(originalRectY * newZoom);
            int zoomedRectWidth = (int)(originalRectWidth * newZoom);
            int zoomedRectHeight = (int)(originalRectHeight * newZoom);

            // そして、選択領域の中心点をパネルの中央に寄せるためのスクロール値を計算する
            // 【ズーム後選択領域の中央座標】
            int zoomedRectCenterX = zoomedRectX + zoomedRectWidth / 2;
            int zoomedRectCenterY = zoomedRectY + zoomedRectHeight / 2;

            // これをパネルの中心に持ってくるには、
            // パネルの中央座標から選択領域の中心座標を引いた値をスクロール位置として設定する必要がある
            // ただし、0未満にならないよう調整
            int targetScrollX = zoomedRectCenterX - panelWidth / 2;
            int targetScrollY = zoomedRectCenterY - panelHeight / 2;

            // 【システム制限対策】
            // スクロールの指定値が最大値と最小値の範囲内になるよう補正する
            targetScrollX = Math.Max(0, Math.Min(targetScrollX, zoomedImageWidth - panelWidth));
            targetScrollY = Math.Max(0, Math.Min(targetScrollY, zoomedImageHeight - panelHeight));

            // スクロール位置を更新して、選択領域をパネルの中央に表示されるようにする
            Pnl_Thumbnail.AutoScrollPosition = new Point(targetScrollX, targetScrollY);

            // Saving the offset and ratio lets later zoom steps keep this view.
            scrollPoint = new Point(targetScrollX, targetScrollY);
            GetPanningRatio();

            // ---------------------------------------------------------------------------------
        }

        /// <summary>
        /// 範囲の四角を取得する
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private Rectangle? GetImageDisplayRect(Point? start, Point? end)
        {
            if (start == null || end == null)
                return null;

            Point constrainedStart = GetConstrainedPoint(start.Value);
            Point constrainedEnd = GetConstrainedPoint(end.Value);

            int intersectLeft = Math.Min(constrainedStart.X, constrainedEnd.X);
            int intersectTop = Math.Min(constrainedStart.Y, constrainedEnd.Y);
            int intersectWidth = Math.Abs(constrainedStart.X - constrainedEnd.X);
            int intersectHeight = Math.Abs(constrainedStart.Y - constrainedEnd.Y);

            if (intersectWidth == 0 || intersectHeight == 0)
                return null;

            return new Rectangle(intersectLeft, intersectTop, intersectWidth, intersectHeight);
        }

        /// <summary>
        /// 枠の表示描写
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pic_Thumbnail_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (isPartEnlargeStart)
                {
                    // 四角を描写
                    Rectangle? displayRect = GetImageDisplayRect(zoomFramePointStart, zoomFramePointEnd);

                    if (displayRect == null)
                        return;

                    using (Pen p = new Pen(Color.Red, 2))
                    {
                        e.Graphics.DrawRectangle(p, displayRect.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
                ResetZoomFrameEffect();
            }
        }

        /// <summary>
        /// Clamps a point into the part of the image that is both drawn and visible in the panel;
        /// when the two do not overlap, the whole drawn image area is used. Right and Bottom are
        /// allowed, so a point can land one pixel past the last column or row.
        /// </summary>
        private Point GetConstrainedPoint(Point point)
        {
            Rectangle displayRect = GetImageDisplayRect();
            Rectangle Display = GetPictureBoxDisplayRect();

            Rectangle intersectRect = Rectangle.Intersect(displayRect, Display);
            if (intersectRect.IsEmpty)
                intersectRect = displayRect;

            int x = Math.Max(intersectRect.Left, Math.Min(point.X, intersectRect.Right));
            int y = Math.Max(intersectRect.Top, Math.Min(point.Y, intersectRect.Bottom));

            return new Point(x, y);
        }

        // 表示されている実際の画像エリア (PictureBox内部座標)
        private Rectangle GetImageDisplayRect()
        {
            if (Pic_Thumbnail.Image == null)
                return new Rectangle(0, 0, Pic_Thumbnail.Width, Pic_Thumbnail.Height);

            float imageAspect = (float)Pic_Thumbnail.Image.Width / Pic_Thumbnail.Image.Height;
            float pictureBoxAspect = (float)Pic_Thumbnail.Width / Pic_Thumbnail.Height;

            Rectangle displayRect = new Rectangle(0, 0, Pic_Thumbnail.Width, Pic_Thumbnail.Height);

            if (imageAspect > pictureBoxAspect) // 横長 → 上下にマージン
            {
                displayRect.Height = (int)(Pic_Thumbnail.Width / imageAspect);
                displayRect.Y = (Pic_Thumbnail.Height - displayRect.Height) / 2;
            }
            else // 縦長 → 左右にマージン
            {
                displayRect.Width = (int)(Pic_Thumbnail.Height * imageAspect);
                displayRect.X = (Pic_Thumbnail.Width - displayRect.Width) / 2;
            }

            return displayRect;
        }

        // 表示エリア (PictureBoxのクライアント座標)
        private Rectangle GetPictureBoxDisplayRect()
        {
            int x = Math.Max(0, -Pic_Thumbnail.Left);
            int y = Math.Max(0, -Pic_Thumbnail.Top);

            int width = Math.Min(Pic_Thumbnail.Width - x, Pnl_Thumbnail.Width - Math.Max(0, Pic_Thumbnail.Left));
            int height = Math.Min(Pic_Thumbnail.Height - y, Pnl_Thumbnail.Height - Math.Max(0, Pic_Thumbnail.Top));

            return new Rectangle(x, y, width, height);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 14-column toolbar row above a panel that spans all columns and holds
        /// the PictureBox. getPDFThumbnail collapses columns by index, so reordering the toolbar
        /// controls changes which columns are hidden for single-page files.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Pnl_Preview = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_FileName = new System.Windows.Forms.Label();
            this.Btn_ToFirst = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_BeforePrevPage = new DrawingManagementCommon.FormControl.DmsButton();
            this.Txt_JumpPage = new DrawingManagementCommon.FormControl.DmsNumber();
            this.Lbl_MaxPage = new System.Windows.Forms.Label();
            this.Btn_NextPrevPage = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_ToLast = new DrawingManagementCommon.FormControl.DmsButton();
            this.Img_ZoomOut = new System.Windows.Forms.PictureBox();
            this.Img_ZoomDefault = new System.Windows.Forms.PictureBox();
            this.Img_ZoomIn = new System.Windows.Forms.PictureBox();
            this.Lbl_ZoomLevelDisp = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Btn_LeftRotate = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_RightRotate = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Print = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_Thumbnail = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Pic_Thumbnail = new System.Windows.Forms.PictureBox();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.menuWindow = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            this.menuSendToMultiPreview = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            this.menuTakeOutFromMultiPreview = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel.SuspendLayout();
            this.Pnl_Preview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomDefault)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomIn)).BeginInit();
            this.Pnl_Thumbnail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pic_Thumbnail)).BeginInit();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Pnl_Preview);
            this.panel.Location = new System.Drawing.Point(0, 24);
            this.panel.Size = new Size(800, 551);
            //
            // Pnl_Preview
            // 
            this.Pnl_Preview.ColumnCount = 14;
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.Pnl_Preview.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.Pnl_Preview.Controls.Add(this.Lbl_FileName, 0, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_ToFirst, 1, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_BeforePrevPage, 2, 0);
            this.Pnl_Preview.Controls.Add(this.Txt_JumpPage, 3, 0);
            this.Pnl_Preview.Controls.Add(this.Lbl_MaxPage, 4, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_NextPrevPage, 5, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_ToLast, 6, 0);
            this.Pnl_Preview.Controls.Add(this.Img_ZoomOut, 7, 0);
            this.Pnl_Preview.Controls.Add(this.Img_ZoomDefault, 8, 0);
            this.Pnl_Preview.Controls.Add(this.Img_ZoomIn, 9, 0);
            this.Pnl_Preview.Controls.Add(this.Lbl_ZoomLevelDisp, 10, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_LeftRotate, 11, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_RightRotate, 12, 0);
            this.Pnl_Preview.Controls.Add(this.Btn_Print, 13, 0);
            this.Pnl_Preview.Controls.Add(this.Pnl_Thumbnail, 0, 1);
            this.Pnl_Preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pnl_Preview.Location = new System.Drawing.Point(0, 0);
            this.Pnl_Preview.Margin = new System.Windows.Forms.Padding(4);
            this.Pnl_Preview.Name = "Pnl_Preview";
            this.Pnl_Preview.RowCount = 2;
            this.Pnl_Preview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.Pnl_Preview.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Pnl_Preview.Size = new System.Drawing.Size(800, 551);
            this.Pnl_Preview.TabIndex = 0;
            // 
            // Lbl_FileName
            // 
            this.Lbl_FileName.AutoEllipsis = true;
            this.Lbl_FileName.AutoSize = true;
            this.Lbl_FileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Lbl_FileName.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Lbl_FileName.Location = new System.Drawing.Point(3, 0);
            this.Lbl_FileName.Name = "Lbl_FileName";
            this.Lbl_FileName.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.Lbl_FileName.Size = new System.Drawing.Size(220, 39);
            this.Lbl_FileName.TabIndex = 0;
            this.Lbl_FileName.Text = "lbl_fileName";
            // 
            // Btn_ToFirst
            // 
            this.Btn_ToFirst.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Btn_ToFirst.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0164;
            this.Btn_ToFirst.Location = new System.Drawing.Point(227, 0);
            this.Btn_ToFirst.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_ToFirst.Name = "Btn_ToFirst";
            this.Btn_ToFirst.Size = new System.Drawing.Size(33, 33);
            this.Btn_ToFirst.TabIndex = 1;
            this.Btn_ToFirst.Click += new System.EventHandler(this.Btn_ToFirst_Click);
            // 
            // Btn_BeforePrevPage
            // 
            this.Btn_BeforePrevPage.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Btn_BeforePrevPage.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0162;
            this.Btn_BeforePrevPage.Location = new System.Drawing.Point(262, 0);
            this.Btn_BeforePrevPage.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_BeforePrevPage.Name = "Btn_BeforePrevPage";
            this.Btn_BeforePrevPage.Size = new System.Drawing.Size(33, 33);
            this.Btn_BeforePrevPage.TabIndex = 2;
            this.Btn_BeforePrevPage.Click += new System.EventHandler(this.Btn_BeforePrevPage_Click);
            // 
            // Txt_JumpPage
            // 
            this.Txt_JumpPage.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.Txt_JumpPage.Font = new System.Drawing.Font("メイリオ", 11F);
            this.Txt_JumpPage.Location = new System.Drawing.Point(297, 1);
            this.Txt_JumpPage.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.Txt_JumpPage.MaxLength = 4;
            this.Txt_JumpPage.Name = "Txt_JumpPage";
            this.Txt_JumpPage.Size = new System.Drawing.Size(39, 30);
            this.Txt_JumpPage.TabIndex = 3;
            this.Txt_JumpPage.Text = "1";
            this.Txt_JumpPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Txt_JumpPage_KeyPress);
            this.Txt_JumpPage.Leave += new System.EventHandler(this.Txt_JumpPage_Leave);
            // 
            // Lbl_MaxPage
            // 
            this.Lbl_MaxPage.AutoSize = true;
            this.Lbl_MaxPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Lbl_MaxPage.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Lbl_MaxPage.Location = new System.Drawing.Point(339, 0);
            this.Lbl_MaxPage.Name = "Lbl_MaxPage";
            this.Lbl_MaxPage.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.Lbl_MaxPage.Size = new System.Drawing.Size(44, 39);
            this.Lbl_MaxPage.TabIndex = 4;
            this.Lbl_MaxPage.Text = "/ 999";
            // 
            // Btn_NextPrevPage
            // 
            this.Btn_NextPrevPage.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Btn_NextPrevPage.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0163;
            this.Btn_NextPrevPage.Location = new System.Drawing.Point(387, 0);
            this.Btn_NextPrevPage.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_NextPrevPage.Name = "Btn_NextPrevPage";
            this.Btn_NextPrevPage.Size = new System.Drawing.Size(33, 33);
            this.Btn_NextPrevPage.TabIndex = 5;
            this.Btn_NextPrevPage.Click += new System.EventHandler(this.Btn_NextPrevPage_Click);
            // 
            // Btn_ToLast
            // 
            this.Btn_ToLast.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Btn_ToLast.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0165;
            this.Btn_ToLast.Location = new System.Drawing.Point(422, 0);
            this.Btn_ToLast.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_ToLast.Name = "Btn_ToLast";
            this.Btn_ToLast.Size = new System.Drawing.Size(33, 33);
            this.Btn_ToLast.TabIndex = 6;
            this.Btn_ToLast.Click += new System.EventHandler(this.Btn_ToLast_Click);
            // 
            // Img_ZoomOut
            // 
            this.Img_ZoomOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_ZoomOut.Image = global::DrawingManagementParking.Properties.Resources.zoom_out_big;
            this.Img_ZoomOut.Location = new System.Drawing.Point(457, 1);
            this.Img_ZoomOut.Margin = new System.Windows.Forms.Padding(1);
            this.Img_ZoomOut.Name = "Img_ZoomOut";
            this.Img_ZoomOut.Size = new System.Drawing.Size(30, 30);
            this.Img_ZoomOut.TabIndex = 4;
            this.Img_ZoomOut.TabStop = false;
            this.Img_ZoomOut.Click += new System.EventHandler(this.Img_ZoomOut_Click);
            // 
            // Img_ZoomDefault
            // 
            this.Img_ZoomDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_ZoomDefault.Image = global::DrawingManagementParking.Properties.Resources.zoom_default_big;
            this.Img_ZoomDefault.Location = new System.Drawing.Point(489, 1);
            this.Img_ZoomDefault.Margin = new System.Windows.Forms.Padding(1);
            this.Img_ZoomDefault.Name = "Img_ZoomDefault";
            this.Img_ZoomDefault.Size = new System.Drawing.Size(30, 30);
            this.Img_ZoomDefault.TabIndex = 13;
            this.Img_ZoomDefault.TabStop = false;
            this.Img_ZoomDefault.Click += new System.EventHandler(this.Img_ZoomDefault_Click);
            // 
            // Img_ZoomIn
            // 
            this.Img_ZoomIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_ZoomIn.Image = global::DrawingManagementParking.Properties.Resources.zoom_in_big;
            this.Img_ZoomIn.Location = new System.Drawing.Point(521, 1);
            this.Img_ZoomIn.Margin = new System.Windows.Forms.Padding(1);
            this.Img_ZoomIn.Name = "Img_ZoomIn";
            this.Img_ZoomIn.Size = new System.Drawing.Size(30, 30);
            this.Img_ZoomIn.TabIndex = 5;
            this.Img_ZoomIn.TabStop = false;
            this.Img_ZoomIn.Click += new System.EventHandler(this.Img_ZoomIn_Click);
            // 
            // Lbl_ZoomLevelDisp
            // 
            this.Lbl_ZoomLevelDisp.AutoSize = true;
            this.Lbl_ZoomLevelDisp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Lbl_ZoomLevelDisp.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Lbl_ZoomLevelDisp.Location = new System.Drawing.Point(553, 0);
            this.Lbl_ZoomLevelDisp.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Lbl_ZoomLevelDisp.MinimumSize = new System.Drawing.Size(70, 23);
            this.Lbl_ZoomLevelDisp.Name = "Lbl_ZoomLevelDisp";
            this.Lbl_ZoomLevelDisp.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.Lbl_ZoomLevelDisp.Size = new System.Drawing.Size(76, 38);
            this.Lbl_ZoomLevelDisp.TabIndex = 7;
            this.Lbl_ZoomLevelDisp.Text = "100%";
            this.Lbl_ZoomLevelDisp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Btn_LeftRotate
            // 
            this.Btn_LeftRotate.BackgroundImage = global::DrawingManagementParking.Properties.Resources.rotateLeft;
            this.Btn_LeftRotate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Btn_LeftRotate.Location = new System.Drawing.Point(631, 0);
            this.Btn_LeftRotate.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_LeftRotate.Name = "Btn_LeftRotate";
            this.Btn_LeftRotate.Size = new System.Drawing.Size(33, 33);
            this.Btn_LeftRotate.TabIndex = 8;
            this.Btn_LeftRotate.Click += new System.EventHandler(this.Btn_LeftRotate_Click);
            // 
            // Btn_RightRotate
            // 
            this.Btn_RightRotate.BackgroundImage = global::DrawingManagementParking.Properties.Resources.rotateRight;
            this.Btn_RightRotate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Btn_RightRotate.Location = new System.Drawing.Point(666, 0);
            this.Btn_RightRotate.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_RightRotate.Name = "Btn_RightRotate";
            this.Btn_RightRotate.Size = new System.Drawing.Size(33, 33);
            this.Btn_RightRotate.TabIndex = 9;
            this.Btn_RightRotate.Click += new System.EventHandler(this.Btn_RightRotate_Click);
            // 
            // Btn_Print
            // 
            this.Btn_Print.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Btn_Print.Font = new System.Drawing.Font("メイリオ", 11F);
            this.Btn_Print.Image = global::DrawingManagementParking.Properties.Resources.print_big;
            this.Btn_Print.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Btn_Print.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0187;
            this.Btn_Print.Location = new System.Drawing.Point(701, 0);
            this.Btn_Print.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.Btn_Print.Name = "Btn_Print";
            this.Btn_Print.Size = new System.Drawing.Size(95, 33);
            this.Btn_Print.TabIndex = 10;
            this.Btn_Print.Click += new System.EventHandler(this.Btn_Print_Click);
            // 
            // Pnl_Thumbnail
            // 
            this.Pnl_Preview.SetColumnSpan(this.Pnl_Thumbnail, 14);
            this.Pnl_Thumbnail.Controls.Add(this.Pic_Thumbnail);
            this.Pnl_Thumbnail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pnl_Thumbnail.Location = new System.Drawing.Point(4, 43);
            this.Pnl_Thumbnail.Margin = new System.Windows.Forms.Padding(4);
            this.Pnl_Thumbnail.Name = "Pnl_Thumbnail";
            this.Pnl_Thumbnail.Size = new System.Drawing.Size(792, 504);
            this.Pnl_Thumbnail.TabIndex = 11;
            this.Pnl_Thumbnail.Scroll += new System.Windows.Forms.ScrollEventHandler(this.Pnl_Thumbnail_Scroll);
            this.Pnl_Thumbnail.SizeChanged += new System.EventHandler(this.Pnl_Thumbnail_SizeChanged);
            this.Pnl_Thumbnail.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Pnl_Thumbnail_MouseWheel);
            // 
            // Pic_Thumbnail
            // 
            this.Pic_Thumbnail.Location = new System.Drawing.Point(0, 0);
            this.Pic_Thumbnail.Margin = new System.Windows.Forms.Padding(4);
            this.Pic_Thumbnail.Name = "Pic_Thumbnail";
            this.Pic_Thumbnail.Size = new System.Drawing.Size(792, 528);
            this.Pic_Thumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Pic_Thumbnail.WaitOnLoad = true; // Mono: LoadAsync leaves Image null until loaded (Windows shows InitialImage), so the page count read next was 0
            this.Pic_Thumbnail.TabIndex = 3;
            this.Pic_Thumbnail.TabStop = false;
            this.Pic_Thumbnail.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Pic_Thumbnail_MouseDown);
            this.Pic_Thumbnail.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Pic_Thumbnail_MouseMove);
            // 
            // menu
            // 
            this.menu.AllowMerge = false;
            this.menu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuWindow});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(800, 24);
            this.menu.TabIndex = 0;
            this.menu.Text = "menuStrip1";
            // 
            // menuWindow
            // 
            this.menuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSendToMultiPreview,
            this.menuTakeOutFromMultiPreview});
            this.menuWindow.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id0906;
            this.menuWindow.Name = "menuWindow";
            this.menuWindow.Size = new System.Drawing.Size(61, 20);
            this.menuWindow.Text = "ウィンドウ";
            // 
            // menuSendToMultiPreview
            // 
            this.menuSendToMultiPreview.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id1146;
            this.menuSendToMultiPreview.Name = "menuSendToMultiPreview";
            this.menuSendToMultiPreview.Size = new System.Drawing.Size(191, 22);
            this.menuSendToMultiPreview.Text = "図面ビュワーへ送る";
            // 
            // menuTakeOutFromMultiPreview
            // 
            this.menuTakeOutFromMultiPreview.LabelTypeId = DrawingManagementCommon.Lang.LabelId.Id1148;
            this.menuTakeOutFromMultiPreview.Name = "menuTakeOutFromMultiPreview";
            this.menuTakeOutFromMultiPreview.Size = new System.Drawing.Size(191, 22);
            this.menuTakeOutFromMultiPreview.Text = "図面ビュワーから取り出す";
            // 
            // GP0004_TifPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.menu);
            this.GamenId = DrawingManagementCommon.Const.DmsCommonConstValue.FormId.GP0004;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menu;
            this.Name = "GP0004_TifPreview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.LoadVisibleAfter += new DrawingManagementCommon.FormControl.DmsBaseForm.LoadVisibleAfterHandler(this.GP0004_TifPreview_LoadVisibleAfter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GP0004_TifPreview_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GP0004_TifPreview_FormClosed);
            this.Load += new System.EventHandler(this.GP0004_TifPreview_Load);
            this.SizeChanged += new System.EventHandler(this.GP0004_TifPreview_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.Controls.SetChildIndex(this.menu, 0);
            this.Controls.SetChildIndex(this.panel, 0);
            this.panel.ResumeLayout(false);
            this.Pnl_Preview.ResumeLayout(false);
            this.Pnl_Preview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Img_ZoomIn)).EndInit();
            this.Pnl_Thumbnail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Pic_Thumbnail)).EndInit();
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Toolbar table whose navigation column widths are set to zero for single-page files.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel Pnl_Preview;
        /// <summary>
        /// Scrolling container whose size defines 100 percent zoom and whose scroll values drive
        /// panning.
        /// </summary>
        private DrawingManagementCommon.FormControl.DmsPanel Pnl_Thumbnail;
        /// <summary>
        /// Shows the current page in Zoom size mode; its Size is the zoomed size and its Location
        /// places it when smaller than the panel.
        /// </summary>
        private System.Windows.Forms.PictureBox Pic_Thumbnail;
        private System.Windows.Forms.PictureBox Img_ZoomIn;
        private System.Windows.Forms.PictureBox Img_ZoomOut;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Print;
        private DrawingManagementCommon.FormControl.DmsButton Btn_BeforePrevPage;
        private DrawingManagementCommon.FormControl.DmsButton Btn_NextPrevPage;
        private System.Windows.Forms.Label Lbl_FileName;
        private DrawingManagementCommon.FormControl.DmsButton Btn_RightRotate;
        private DrawingManagementCommon.FormControl.DmsButton Btn_LeftRotate;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_ZoomLevelDisp;
        private System.Windows.Forms.PictureBox Img_ZoomDefault;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ToLast;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ToFirst;
        /// <summary>
        /// One-based page number box, applied on Leave and limited to four characters.
        /// </summary>
        private DrawingManagementCommon.FormControl.DmsNumber Txt_JumpPage;
        private System.Windows.Forms.Label Lbl_MaxPage;
        private System.Windows.Forms.MenuStrip menu;
        private DrawingManagementCommon.FormControl.DmsToolStripMenuItem menuWindow;
        private DrawingManagementCommon.FormControl.DmsToolStripMenuItem menuSendToMultiPreview;
        private DrawingManagementCommon.FormControl.DmsToolStripMenuItem menuTakeOutFromMultiPreview;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
