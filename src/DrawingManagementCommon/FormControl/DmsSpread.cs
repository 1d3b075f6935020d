/*
 * Spread control with screen-wide setup: InitializeSpread empties the active sheet,
 * addHiddenColumn and addZokuseiColumn build bound columns, and SetHeaderHeightFit sizes the
 * header rows. A right-click on a cell builds a new context menu from the UseClipboardCopy,
 * UseOutputCsv and UseOutputExcel flags. All three outputs go through GetVisibleTable, so
 * clipboard text, CSV and Excel files hold only the visible columns and rows of the active sheet,
 * with the last header row as the first line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Zokusei;
using FarPoint.Win.Spread;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 図面管理のスプレッド。FpSpread に、画面共通の初期化・列の追加・見出しの高さ合わせを加えたもの。
    /// </summary>
    public class DmsSpread : FpSpread
    {
        public DmsSpread()
        {
            // The handler is attached once per instance, and the menu is rebuilt on each click, so
            // flag changes take effect at the next right-click.
            CellClick += DmsSpread_CellClick;
        }

        /// <summary>画面の制御対象か（共通の活性制御から外すとき false）。</summary>
        public bool DisplayControled { get; set; } = true;

        /// <summary>並べ替えしない列の位置。</summary>
        public int[] NoSortColumnIndex { get; set; } = new int[0];

        /// <summary>列幅などの保存に使う識別子。</summary>
        public string PerpetuationSerialId { get; set; }

        /// <summary>右クリックのメニューに「コピー」（一覧をクリップボードへ）を出すか。</summary>
        public bool UseClipboardCopy { get; set; }

        /// <summary>列の固定をメニューから使うか（画面はすべて false にする。値を持つだけ）。</summary>
        public bool UseFrozen { get; set; }

        /// <summary>右クリックのメニューに「CSV出力」を出すか。</summary>
        public bool UseOutputCsv { get; set; }

        /// <summary>右クリックのメニューに「Excel出力」を出すか。</summary>
        public bool UseOutputExcel { get; set; }

        /// <summary>キーの先読みを使うか（画面はすべて false にする。値を持つだけ）。</summary>
        public bool UsePreviewKeyDown { get; set; }

        /// <summary>見出しのクリックで並べ替えるか（画面はすべて false にし、並べ替えは画面が自分で行う。値を持つだけ）。</summary>
        public bool UseSort { get; set; }

        /// <summary>
        /// スプレッドを初期状態にする（シートがなければ作り、アクティブシートの連結・行・列・選択を消す）。
        /// </summary>
        public void InitializeSpread()
        {
            // ActiveSheet is read next, so a control with no sheets gets one first.
            if (Sheets.Count == 0)
            {
                Sheets.Add(new SheetView());
            }
            SheetView sheet = ActiveSheet;
            // Clearing the data source, rows and columns removes the previous binding and layout.
            // One header row is kept so that the column builders can write captions at
            // ColumnHeader.RowCount - 1.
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
            // Rows are appended after the current last row; with RowCount 3 and count 2, the new
            // rows are 3 and 4.
            sheet.AddRows(sheet.RowCount, count);
        }

        /// <summary>データソースの項目 field に結び付けた非表示の列を位置 index に作る。</summary>
        /// <param name="index">列の位置</param>
        /// <param name="field">項目名</param>
        public void addHiddenColumn(int index, string field)
        {
            SheetView sheet = ActiveSheet;
            // The column count grows only when index is past the end. With 2 columns and index 5
            // the sheet gets 6 columns, and the new columns 2 to 4 are left untouched.
            if (sheet.ColumnCount <= index)
            {
                sheet.ColumnCount = index + 1;
            }
            // The caption is the field name itself. GetVisibleTable skips this column because
            // Visible is false.
            sheet.ColumnHeader.Cells[sheet.ColumnHeader.RowCount - 1, index].Text = field;
            sheet.BindDataColumn(index, field);
            sheet.Columns[index].Visible = false;
        }

        /// <summary>
        /// 属性項目ごとに列を末尾に加える：見出しは項目名、データソースの列は BindColumnName()、幅は WIDTH（0 なら既定）。
        /// </summary>
        /// <param name="komokuList">属性項目（並び順のまま）</param>
        public void addZokuseiColumn(List<ZokuseiKomoku> komokuList)
        {
            SheetView sheet = ActiveSheet;
            // 列は属性項目で決める（データソースの項目から列を作り直さない）
            sheet.AutoGenerateColumns = false;
            // Captions go to the last header row, which is the same row GetVisibleTable reads as
            // the header line.
            int headerRow = sheet.ColumnHeader.RowCount - 1;
            foreach (ZokuseiKomoku komoku in komokuList)
            {
                // Each item appends one column, so items keep their list order after any existing
                // columns. An empty list adds nothing.
                int index = sheet.ColumnCount;
                sheet.ColumnCount = index + 1;
                sheet.ColumnHeader.Cells[headerRow, index].Text = komoku.ColumnHeaderName();
                sheet.BindDataColumn(index, komoku.BindColumnName());
                // A WIDTH of zero or less keeps the spread's default width.
                if (komoku.WIDTH > 0)
                {
                    sheet.Columns[index].Width = komoku.WIDTH;
                }
            }
        }

        /// <summary>
        /// 入力エラーの色（DmsConstColor.ERROR_BACK_COLOR）にしたセルを元の色に戻す（全シート）
        /// </summary>
        public void ResetErrorColor()
        {
            // Every cell of every sheet is visited, but only cells whose back colour equals the
            // error colour exactly are reset to Color.Empty. Colours set for other reasons stay.
            for (int i = 0; i < Sheets.Count; i++)
            {
                SheetView sheet = Sheets[i];
                for (int r = 0; r < sheet.RowCount; r++)
                {
                    for (int c = 0; c < sheet.ColumnCount; c++)
                    {
                        if (sheet.Cells[r, c].BackColor == DmsConstColor.ERROR_BACK_COLOR)
                        {
                            sheet.Cells[r, c].BackColor = Color.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>列見出しの高さを、見出しの文字（改行を含む）が収まる高さに合わせる。</summary>
        public void SetHeaderHeightFit()
        {
            SheetView sheet = ActiveSheet;
            // One text line is taken as the font height. A header row's height is the line count
            // times this height, plus 6 pixels.
            int lineHeight = Font.Height;
            for (int r = 0; r < sheet.ColumnHeader.RowCount; r++)
            {
                int lines = 1;
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    // Hidden columns do not count toward the needed height.
                    if (!sheet.Columns[c].Visible)
                    {
                        continue;
                    }
                    string text = sheet.ColumnHeader.Cells[r, c].Text ?? string.Empty;
                    // 6 pixels are left for cell margins. The minimum of 1 avoids division by zero
                    // for very narrow columns.
                    int width = Math.Max(1, (int)sheet.Columns[c].Width - 6);
                    // Each explicit line wraps into ceil(text width / usable width) lines, with at
                    // least one. Example: a 200-pixel line in a column 86 wide (80 usable) needs 3
                    // lines; adding a second short line makes the header need 4.
                    int wrapped = text.Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling(TextRenderer.MeasureText(line, Font).Width / (double)width)));
                    // The tallest column in a header row sets that row's height.
                    lines = Math.Max(lines, wrapped);
                }
                sheet.ColumnHeader.Rows[r].Height = lines * lineHeight + 6;
            }
        }
            /// <summary>右クリックで、使う設定の出力メニューを出す。</summary>
        private void DmsSpread_CellClick(object sender, CellClickEventArgs e)
        {
            // The menu opens only for a right-click when there is an active sheet and at least one
            // output option is enabled.
            if (e.Button != MouseButtons.Right || ActiveSheet == null || !(UseClipboardCopy || UseOutputCsv || UseOutputExcel))
            {
                return;
            }
            var menu = new ContextMenuStrip();
            if (UseClipboardCopy)
            {
                menu.Items.Add("コピー", null, (s, a) => CopyAllToClipboard());
            }
            if (UseOutputCsv)
            {
                menu.Items.Add("CSV出力", null, (s, a) => SaveAs("CSV (*.csv)|*.csv", WriteCsv));
            }
            if (UseOutputExcel)
            {
                menu.Items.Add("Excel出力", null, (s, a) => SaveAs("Excel (*.xlsx)|*.xlsx", WriteExcel));
            }
            // The menu appears at the click position, in the control's coordinates.
            menu.Show(this, e.X, e.Y);
        }

        /// <summary>表示している列の見出しと、全行の文字（表示している行・列だけ）。</summary>
        internal List<string[]> GetVisibleTable()
        {
            SheetView sheet = ActiveSheet;
            // The visible column indices are fixed once, so the header line and every data line
            // have the same length and order.
            int[] cols = Enumerable.Range(0, sheet.ColumnCount).Where(c => sheet.Columns[c].Visible).ToArray();
            var table = new List<string[]>();
            int headerRow = sheet.ColumnHeader.RowCount - 1;
            // With no header rows, headerRow is -1 and the column's Label is used instead.
            table.Add(cols.Select(c => headerRow >= 0 ? sheet.ColumnHeader.Cells[headerRow, c].Text : sheet.Columns[c].Label).ToArray());
            for (int r = 0; r < sheet.RowCount; r++)
            {
                // Hidden rows are left out. The header line is the first entry of the table.
                if (sheet.Rows[r].Visible)
                {
                    table.Add(cols.Select(c => sheet.Cells[r, c].Text).ToArray());
                }
            }
            return table;
        }

        private void CopyAllToClipboard()
        {
            var sb = new StringBuilder();
            foreach (string[] line in GetVisibleTable())
            {
                // Tabs and line breaks inside values become spaces, so each row stays one
                // tab-separated line when pasted. A null value becomes empty.
                sb.Append(string.Join("\t", line.Select(v => (v ?? string.Empty).Replace("\t", " ").Replace("\r\n", " ").Replace("\n", " "))));
                sb.Append("\r\n");
            }
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// The writer runs only when the user confirms a file name; Cancel does nothing. The dialog
        /// asks before overwriting an existing file.
        /// </summary>
        private void SaveAs(string filter, Action<string> write)
        {
            using (var dialog = new SaveFileDialog { Filter = filter, OverwritePrompt = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    write(dialog.FileName);
                }
            }
        }

        /// <summary>一覧を CSV（UTF-8、値はすべて二重引用符で囲む）に書く。</summary>
        internal void WriteCsv(string path)
        {
            var sb = new StringBuilder();
            foreach (string[] line in GetVisibleTable())
            {
                // Every value is quoted and inner quotes are doubled, so commas and line breaks
                // stay inside one field. For example, a"b becomes "a""b".
                sb.Append(string.Join(",", line.Select(v => "\"" + (v ?? string.Empty).Replace("\"", "\"\"") + "\"")));
                sb.Append("\r\n");
            }
            // UTF8Encoding(true) writes a byte order mark at the start of the file.
            System.IO.File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>一覧を Excel ブック（1 シート、1 行目が見出し）に書く。</summary>
        internal void WriteExcel(string path)
        {
            var book = new XSSFWorkbook();
            // The Excel sheet takes the spread sheet's name, or Sheet1 when that name is empty.
            ISheet sheet = book.CreateSheet(string.IsNullOrEmpty(ActiveSheet.SheetName) ? "Sheet1" : ActiveSheet.SheetName);
            List<string[]> table = GetVisibleTable();
            for (int r = 0; r < table.Count; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < table[r].Length; c++)
                {
                    // Every value is written as a text cell, so numeric text is not stored as a
                    // number.
                    row.CreateCell(c).SetCellValue(table[r][c] ?? string.Empty);
                }
            }
            // FileMode.Create replaces an existing file. The workbook is built in memory first and
            // written in one call.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }
    }
}
