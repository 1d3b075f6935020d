/*
 * Shows a property table in a grid where only the select column can be edited, manages the footer
 * (status text, whether the print button shows, whether the buttons can be used) and prints the
 * grid as one scaled page. initControl binds propertyDataTable as it stands, so the table must be
 * assigned before initControl is called. setGamenMode re-enables the footer that initFooterButton
 * can leave disabled. Printing draws the grid's current on-screen image, so only what the grid
 * shows at that size reaches the page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;

namespace DrawingManagement.Window.Mikanryo
{
    /// <summary>
    /// 未完了 CAD アップロード画面：受け取ったプロパティ（1 行 1 ファイル）を一覧に出し、印刷・閉じるのフッターを持つ。
    /// 一覧を探す・アップロードするのは G0006P_MIKANRYO_CAD_UPLOAD.Upload.cs
    /// </summary>
    public partial class G0006P_MIKANRYO_CAD_UPLOAD : DmsBaseForm
    {
        /// <summary>画面モード</summary>
        private enum GAMEN
        {
            /// <summary>未完了一覧の表示</summary>
            MHS0,
        }

        /// <summary>フッターの印刷モード：1 = 印刷可（印刷ボタンを出す）、それ以外 = 印刷不可</summary>
        private const int PRINT_MODE_PRINTABLE = 1;

        /// <summary>一覧に出すプロパティ</summary>
        private DataTable propertyDataTable;

        /// <summary>
        /// フッターのボタンを初期化する
        /// </summary>
        /// <param name="message">画面下部のステータスに出す文言</param>
        /// <param name="printMode">1: 印刷可（印刷ボタンを出す）、2: 印刷不可</param>
        /// <param name="isEnabled">ボタンをすぐ使えるようにするか（false なら setGamenMode で使えるようになる）</param>
        private void initFooterButton(string message, int printMode, bool isEnabled)
        {
            StatusMessage = message;
            // The print button is shown only when printMode is exactly 1; 2 and every other value
            // hide it.
            Btn_Print.Visible = printMode == PRINT_MODE_PRINTABLE;
            Pnl_Footer.Enabled = isEnabled;
        }

        /// <summary>
        /// 一覧にプロパティを出す（参照のみ）
        /// </summary>
        private void initControl()
        {
            // Starting in read-only mode means a null table, or one without the select column,
            // stays fully uneditable.
            Spr_Property.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
            Spr_Property.ActiveSheet.DataSource = propertyDataTable;
            // 選択欄（未完了の一覧の列 SELECT）だけは入力できる
            if (propertyDataTable != null && propertyDataTable.Columns.Contains(COL_SELECT))
            {
                // Normal mode makes every cell editable, so the loop locks each column except the
                // select column. This relies on sheet column i being table column i, which the
                // binding just above gives.
                Spr_Property.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
                for (int i = 0; i < propertyDataTable.Columns.Count; i++)
                {
                    Spr_Property.ActiveSheet.Columns[i].Locked = propertyDataTable.Columns[i].ColumnName != COL_SELECT;
                }
            }
        }

        /// <summary>
        /// 画面モードを切り替える
        /// </summary>
        private void setGamenMode(GAMEN mode)
        {
            // GAMEN has a single member; any other value would fall through and leave the footer
            // unchanged.
            switch (mode)
            {
                case GAMEN.MHS0:
                    // 一覧の表示：フッターのボタンを使えるようにする
                    Pnl_Footer.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        private void Btn_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 画面（一覧）を 1 ページに縮めて印刷する
        /// </summary>
        private void Btn_Print_Click(object sender, EventArgs e)
        {
            try
            {
                // The bitmap takes the grid's current pixel size, so rows scrolled out of view are
                // not captured.
                using (var image = new Bitmap(Spr_Property.Width, Spr_Property.Height))
                using (var document = new PrintDocument())
                {
                    Spr_Property.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
                    document.DocumentName = Text;
                    document.PrintPage += (s, args) =>
                    {
                        Rectangle bounds = args.MarginBounds;
                        // The scale is capped at 1 so a small capture is never enlarged. Example:
                        // a 650x900 margin area and an 800x500 image give min(1, min(0.8125, 1.8))
                        // = 0.8125, drawn at 650x406.
                        float scale = Math.Min(1F, Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height));
                        args.Graphics.DrawImage(image, bounds.Left, bounds.Top, image.Width * scale, image.Height * scale);
                    };
                    using (var dialog = new PrintDialog { Document = document, UseEXDialog = true })
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // Print runs inside the using blocks, so the handler draws the bitmap
                            // before it is disposed.
                            document.Print();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while capturing or printing are shown to the user instead of leaving
                // the handler.
                ShowException(ex);
            }
        }
    }
}
