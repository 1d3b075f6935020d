using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 図面管理のスプレッド。FpSpread に、画面共通の初期化・列の追加・見出しの高さ合わせを加えたもの。
    /// </summary>
    public class DmsSpread : FpSpread
    {
        /// <summary>画面の制御対象か（共通の活性制御から外すとき false）。</summary>
        public bool DisplayControled { get; set; } = true;

        /// <summary>並べ替えしない列の位置。</summary>
        public int[] NoSortColumnIndex { get; set; } = new int[0];

        /// <summary>列幅などの保存に使う識別子。</summary>
        public string PerpetuationSerialId { get; set; }

        public bool UseClipboardCopy { get; set; }

        public bool UseFrozen { get; set; }

        public bool UseOutputCsv { get; set; }

        public bool UseOutputExcel { get; set; }

        public bool UsePreviewKeyDown { get; set; }

        public bool UseSort { get; set; }

        /// <summary>
        /// スプレッドを初期状態にする（シートがなければ作り、アクティブシートの連結・行・列・選択を消す）。
        /// </summary>
        public void InitializeSpread()
        {
            if (Sheets.Count == 0)
            {
                Sheets.Add(new SheetView());
            }
            SheetView sheet = ActiveSheet;
            sheet.DataSource = null;
            sheet.RowCount = 0;
            sheet.ColumnCount = 0;
            sheet.ColumnHeader.RowCount = 1;
            sheet.ClearSelection();
            sheet.SetActiveCell(0, 0);
        }

        /// <summary>アクティブシートの末尾に行を加える。</summary>
        /// <param name="count">行数</param>
        public void AddRows(int count)
        {
            SheetView sheet = ActiveSheet;
            sheet.AddRows(sheet.RowCount, count);
        }

        /// <summary>データソースの項目 field に結び付けた非表示の列を位置 index に作る。</summary>
        /// <param name="index">列の位置</param>
        /// <param name="field">項目名</param>
        public void addHiddenColumn(int index, string field)
        {
            SheetView sheet = ActiveSheet;
            if (sheet.ColumnCount <= index)
            {
                sheet.ColumnCount = index + 1;
            }
            sheet.ColumnHeader.Cells[sheet.ColumnHeader.RowCount - 1, index].Text = field;
            sheet.BindDataColumn(index, field);
            sheet.Columns[index].Visible = false;
        }

        /// <summary>列見出しの高さを、見出しの文字（改行を含む）が収まる高さに合わせる。</summary>
        public void SetHeaderHeightFit()
        {
            SheetView sheet = ActiveSheet;
            int lineHeight = Font.Height;
            for (int r = 0; r < sheet.ColumnHeader.RowCount; r++)
            {
                int lines = 1;
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    if (!sheet.Columns[c].Visible)
                    {
                        continue;
                    }
                    string text = sheet.ColumnHeader.Cells[r, c].Text ?? string.Empty;
                    int width = Math.Max(1, (int)sheet.Columns[c].Width - 6);
                    int wrapped = text.Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling(TextRenderer.MeasureText(line, Font).Width / (double)width)));
                    lines = Math.Max(lines, wrapped);
                }
                sheet.ColumnHeader.Rows[r].Height = lines * lineHeight + 6;
            }
        }
    }
}
