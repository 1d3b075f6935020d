// FarPoint Spread の代替（スタンドイン）: セル・行・列とその一覧。
// Stands in for FarPoint Spread for Windows Forms: cells, rows, columns.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread
{
    /// <summary>セルの余白（ツリー表現の字下げなど）。</summary>
    public class CellPadding
    {
        public int Left { get; set; }
    }

    /// <summary>行。書式とセルを持つ。連結シートでは項目（DataRow など）に結び付く。</summary>
    public class Row
    {
        internal Row(SheetView sheet, bool header)
        {
            Sheet = sheet;
            IsHeader = header;
        }

        internal SheetView Sheet { get; }

        internal bool IsHeader { get; }

        /// <summary>連結シートでこの行が表すデータソースの項目。</summary>
        internal object Item { get; set; }

        internal Dictionary<Column, Cell> CellMap { get; } = new Dictionary<Column, Cell>();

        public int Index => IsHeader ? Sheet.ColumnHeader.HeaderRows.IndexOf(this) : Sheet.IndexOfRow(this);

        /// <summary>
        /// Row in this stub holds only these settings. Spread's Row also has settings such as
        /// Locked, CellType, Font and Label.
        /// </summary>
        public bool Visible { get; set; } = true;

        public object Tag { get; set; }

        public float Height { get; set; } = 20F;

        public bool Resizable { get; set; } = true;

        public Color BackColor { get; set; } = Color.Empty;

        public Color ForeColor { get; set; } = Color.Empty;

        public FarPoint.Win.VisualStyles VisualStyles { get; set; } = FarPoint.Win.VisualStyles.Auto;

        public void ResetBackColor() => BackColor = Color.Empty;

        public void ResetForeColor() => ForeColor = Color.Empty;

        /// <summary>この行をシートから除く。</summary>
        public void Remove()
        {
            int index = Index;
            if (!IsHeader && index >= 0)
            {
                Sheet.RemoveRows(index, 1);
            }
        }
    }

    /// <summary>列。書式・セル型・連結先の項目名を持つ。</summary>
    public class Column
    {
        private string label;

        internal Column(SheetView sheet)
        {
            Sheet = sheet;
        }

        internal SheetView Sheet { get; }

        internal bool IsRowHeaderColumn { get; set; }

        public int Index => IsRowHeaderColumn ? Sheet.RowHeader.HeaderColumns.IndexOf(this) : Sheet.IndexOfColumn(this);

        public float Width { get; set; } = 60F;

        private bool visible = true;

        /// <summary>列の表示。変えるとすぐ表の列を出し入れする（セルの編集中も。Spread は設定したときに列を出し入れする）。</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value)
                {
                    return;
                }
                visible = value;
                if (IsRowHeaderColumn || Sheet.FpSpread == null || !Sheet.FpSpread.ShowColumn(Sheet, Index, value))
                {
                    Sheet.NotifyFormatChanged();
                }
            }
        }

        public bool Resizable { get; set; } = true;

        public bool Locked { get; set; }

        public ICellType CellType { get; set; }

        /// <summary>
        /// Column in this stub has horizontal alignment but no Font, VerticalAlignment or Tag.
        /// Spread's Column has all three.
        /// </summary>
        public CellHorizontalAlignment HorizontalAlignment { get; set; } = CellHorizontalAlignment.General;

        public ImeMode ImeMode { get; set; } = ImeMode.NoControl;

        /// <summary>連結するデータソースの項目名。</summary>
        public string DataField { get; set; }

        /// <summary>見出しの文字（列見出しの最下行のセルの文字）。</summary>
        public string Label
        {
            get
            {
                int last = Sheet.ColumnHeader.RowCount - 1;
                if (last >= 0 && Index >= 0)
                {
                    string text = Sheet.ColumnHeader.Cells[last, Index].Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }
                return label ?? string.Empty;
            }
            set
            {
                label = value;
                int last = Sheet.ColumnHeader.RowCount - 1;
                if (last >= 0 && Index >= 0)
                {
                    Sheet.ColumnHeader.Cells[last, Index].Value = value;
                }
            }
        }

        /// <summary>ロックされたセルの文字色。</summary>
        public Color LockForeColor { get; set; } = Color.Empty;

        /// <summary>ロックされたセルの背景色。</summary>
        public Color LockBackColor { get; set; } = Color.Empty;

        public SortIndicator SortIndicator { get; set; } = SortIndicator.None;

        /// <summary>見出しのクリックで並べ替えるか。</summary>
        public bool AllowAutoSort { get; set; }

        public FarPoint.Win.VisualStyles VisualStyles { get; set; } = FarPoint.Win.VisualStyles.Auto;
    }

    /// <summary>セル。値・文字・セル型・書式。範囲のセル（Cells[r, c, r2, c2]）では、設定は範囲のすべてのセルに、読み取りは左上のセルから。</summary>
    public class Cell
    {
        private readonly Cell[] range;
        private ICellType cellType;
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private CellHorizontalAlignment horizontalAlignment = CellHorizontalAlignment.General;
        private CellPadding cellPadding = new CellPadding();
        private int columnSpan = 1;

        internal Cell(SheetView sheet, Row row, Column column)
        {
            Sheet = sheet;
            OwnerRow = row;
            OwnerColumn = column;
        }

        internal Cell(SheetView sheet, Cell[] range)
            : this(sheet, range.Length > 0 ? range[0].OwnerRow : null, range.Length > 0 ? range[0].OwnerColumn : null)
        {
            this.range = range;
        }

        internal SheetView Sheet { get; }

        internal Row OwnerRow { get; }

        internal Column OwnerColumn { get; }

        /// <summary>連結していないときの値。</summary>
        internal object OwnValue { get; set; }

        internal bool? OwnLocked { get; set; }

        /// <summary>このセル自身にセル型があるか。</summary>
        internal bool HasOwnCellType => cellType != null;

        public Row Row => OwnerRow;

        public Column Column => OwnerColumn;

        private Cell First => range == null ? this : range.Length > 0 ? range[0] : null;

        private void Each(Action<Cell> set)
        {
            if (range == null)
            {
                set(this);
                return;
            }
            foreach (Cell c in range)
            {
                set(c);
            }
        }

        /// <summary>値。チェックボックスセルなら true / false。</summary>
        public object Value
        {
            get => First == null ? null : Sheet.ReadValue(First);
            set => Each(c => Sheet.WriteValue(c, value));
        }

        /// <summary>セル型で書式化した文字。設定するとセル型で値に変換する。</summary>
        public string Text
        {
            get => First == null ? string.Empty : Sheet.ReadText(First);
            set => Each(c => Sheet.WriteText(c, value));
        }

        /// <summary>このセルのセル型（未設定なら列から継承したもの）。</summary>
        public ICellType CellType
        {
            get => First == null ? null : First.cellType ?? Sheet.InheritedCellType(First);
            set
            {
                Each(c => c.cellType = value);
                Sheet.NotifyFormatChanged();
            }
        }

        public bool Locked
        {
            get => First == null || Sheet.IsLocked(First);
            set
            {
                Each(c => c.OwnLocked = value);
                Sheet.NotifyFormatChanged();
            }
        }

        public Color BackColor
        {
            get => First?.backColor ?? Color.Empty;
            set
            {
                Each(c => c.backColor = value);
                Sheet.NotifyFormatChanged();
            }
        }

        public Color ForeColor
        {
            get => First?.foreColor ?? Color.Empty;
            set
            {
                Each(c => c.foreColor = value);
                Sheet.NotifyFormatChanged();
            }
        }

        /// <summary>
        /// Cell in this stub keeps only horizontal alignment among its text settings. Spread's Cell
        /// also has VerticalAlignment, Font and Note.
        /// </summary>
        public CellHorizontalAlignment HorizontalAlignment
        {
            get => First?.horizontalAlignment ?? CellHorizontalAlignment.General;
            set
            {
                Each(c => c.horizontalAlignment = value);
                Sheet.NotifyFormatChanged();
            }
        }

        public CellPadding CellPadding
        {
            get => First?.cellPadding ?? new CellPadding();
            set
            {
                Each(c => c.cellPadding = value ?? new CellPadding());
                Sheet.NotifyFormatChanged();
            }
        }

        /// <summary>結合する列の数（見出しのセルで使う）。</summary>
        public int ColumnSpan
        {
            get => First?.columnSpan ?? 1;
            set
            {
                Each(c => c.columnSpan = Math.Max(1, value));
                Sheet.NotifyFormatChanged();
            }
        }

        public void ResetBackColor() => BackColor = Color.Empty;

        public void ResetForeColor() => ForeColor = Color.Empty;

        public void ResetValue() => Value = null;
    }

    /// <summary>セルの一覧（[行, 列]）。</summary>
    public class Cells
    {
        private readonly SheetView sheet;
        private readonly Func<int, Row> rowAt;

        internal Cells(SheetView sheet, Func<int, Row> rowAt)
        {
            this.sheet = sheet;
            this.rowAt = rowAt;
        }

        public Cell this[int row, int column] => Get(row, column);

        /// <summary>(row, column) から (row2, column2) までの範囲のセル。</summary>
        public Cell this[int row, int column, int row2, int column2]
        {
            get
            {
                var cells = new List<Cell>();
                for (int r = Math.Min(row, row2); r <= Math.Max(row, row2); r++)
                {
                    for (int c = Math.Min(column, column2); c <= Math.Max(column, column2); c++)
                    {
                        Cell cell = Get(r, c);
                        if (cell.Row != null)
                        {
                            cells.Add(cell);
                        }
                    }
                }
                return new Cell(sheet, cells.ToArray());
            }
        }

        public Cell Get(int row, int column) => sheet.GetCell(rowAt(row), column);
    }

    /// <summary>行の一覧（シートの行、または見出し・フッターの行）。</summary>
    public class Rows
    {
        private readonly SheetView sheet;
        private readonly List<Row> areaRows;

        internal Rows(SheetView sheet, List<Row> areaRows)
        {
            this.sheet = sheet;
            this.areaRows = areaRows;
            Default = new Row(sheet, areaRows != null);
        }

        /// <summary>行の既定の書式。</summary>
        public Row Default { get; }

        public int Count
        {
            get => areaRows?.Count ?? sheet.RowCount;
            set
            {
                if (areaRows != null)
                {
                    while (areaRows.Count < value)
                    {
                        areaRows.Add(new Row(sheet, true));
                    }
                    if (areaRows.Count > value)
                    {
                        areaRows.RemoveRange(value, areaRows.Count - value);
                    }
                    sheet.NotifyFormatChanged();
                }
                else
                {
                    sheet.RowCount = value;
                }
            }
        }

        public Row this[int index] => Get(index);

        /// <summary>位置 row に count 行を入れる。</summary>
        public void Add(int row, int count) => sheet.AddRows(row, count);

        /// <summary>位置 row から count 行を除く。</summary>
        public void Remove(int row, int count) => sheet.RemoveRows(row, count);

        internal Row Get(int index) => areaRows != null ? areaRows[index] : sheet.RowAt(index);

        /// <summary>すべての行を除く。</summary>
        public void Clear()
        {
            if (areaRows != null)
            {
                areaRows.Clear();
                sheet.NotifyFormatChanged();
            }
            else
            {
                sheet.RemoveRows(0, sheet.RowCount);
            }
        }
    }

    /// <summary>列の一覧。</summary>
    public class Columns
    {
        private readonly SheetView sheet;
        private readonly bool rowHeader;

        internal Columns(SheetView sheet, bool rowHeader)
        {
            this.sheet = sheet;
            this.rowHeader = rowHeader;
            Default = new Column(sheet) { IsRowHeaderColumn = rowHeader };
        }

        /// <summary>列の既定の書式。</summary>
        public Column Default { get; }

        public int Count
        {
            get => rowHeader ? sheet.RowHeader.HeaderColumns.Count : sheet.ColumnCount;
            set
            {
                if (!rowHeader)
                {
                    sheet.ColumnCount = value;
                    return;
                }
                List<Column> list = sheet.RowHeader.HeaderColumns;
                while (list.Count < value)
                {
                    list.Add(new Column(sheet) { IsRowHeaderColumn = true, Width = 40F });
                }
                if (list.Count > value)
                {
                    list.RemoveRange(value, list.Count - value);
                }
                sheet.NotifyFormatChanged();
            }
        }

        public Column this[int index] => Get(index);

        public Column Get(int index) => rowHeader ? sheet.RowHeader.HeaderColumns[index] : sheet.ColumnAt(index);
    }

    /// <summary>列見出し。</summary>
    public class ColumnHeader
    {
        private readonly SheetView sheet;

        internal ColumnHeader(SheetView sheet)
        {
            this.sheet = sheet;
            HeaderRows.Add(new Row(sheet, true));
            Cells = new Cells(sheet, i => HeaderRows[i]);
            Rows = new Rows(sheet, HeaderRows);
        }

        internal List<Row> HeaderRows { get; } = new List<Row>();

        public bool Visible { get; set; } = true;

        public int RowCount
        {
            get => HeaderRows.Count;
            set
            {
                while (HeaderRows.Count < value)
                {
                    HeaderRows.Add(new Row(sheet, true));
                }
                if (HeaderRows.Count > value)
                {
                    HeaderRows.RemoveRange(value, HeaderRows.Count - value);
                }
                sheet.NotifyFormatChanged();
            }
        }

        public Cells Cells { get; }

        public Rows Rows { get; }

        /// <summary>シートの列（幅や表示はシートの列と同じもの）。</summary>
        public Columns Columns => sheet.Columns;

        public StyleInfo DefaultStyle { get; set; } = new StyleInfo();
    }

    /// <summary>行見出し。</summary>
    public class RowHeader
    {
        internal RowHeader(SheetView sheet)
        {
            HeaderColumns.Add(new Column(sheet) { IsRowHeaderColumn = true, Width = 40F });
            Columns = new Columns(sheet, true);
            Rows = sheet.Rows;
        }

        internal List<Column> HeaderColumns { get; } = new List<Column>();

        public bool Visible { get; set; } = true;

        /// <summary>行見出しの列（既定で 1 列）。</summary>
        public Columns Columns { get; }

        /// <summary>シートの行。</summary>
        public Rows Rows { get; }

        public StyleInfo DefaultStyle { get; set; } = new StyleInfo();
    }

    /// <summary>列フッター（既定で非表示）。</summary>
    public class ColumnFooter
    {
        internal ColumnFooter(SheetView sheet)
        {
            Columns = sheet.Columns;
            Rows = new Rows(sheet, new List<Row>());
        }

        public bool Visible { get; set; }

        public Columns Columns { get; }

        public Rows Rows { get; }

        public StyleInfo DefaultStyle { get; set; } = new StyleInfo();
    }

    /// <summary>フィルタバー（既定で非表示）。</summary>
    public class FilterBar
    {
        public StyleInfo DefaultStyle { get; set; } = new StyleInfo();
    }
}
