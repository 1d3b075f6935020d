// FarPoint Spread の代替（スタンドイン）: シート（セル・行・列・見出し・選択・データ連結）。
// Stands in for FarPoint Spread for Windows Forms: SheetView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>シート。セルの値と書式、行と列、見出し、アクティブセルと選択、データソースとの連結を持つ。</summary>
    public class SheetView : ISupportInitialize
    {
        private int initializing;
        private readonly List<Row> rows = new List<Row>();
        private readonly List<Column> columns = new List<Column>();
        private readonly Dictionary<object, Row> boundRows = new Dictionary<object, Row>(ReferenceComparer.Instance);
        private readonly List<CellRange> selections = new List<CellRange>();
        private object dataSource;
        private DataBinding binding;
        private bool rowsStale;
        private int activeRow;
        private int activeColumn;
        private OperationMode operationMode = OperationMode.Normal;
        private int frozenColumnCount;

        public SheetView()
        {
            Rows = new Rows(this, null);
            Columns = new Columns(this, false);
            Cells = new Cells(this, RowAt);
            ColumnHeader = new ColumnHeader(this);
            RowHeader = new RowHeader(this);
            ColumnFooter = new ColumnFooter(this);
            Models = new SheetModels(this);
            InitDefaultSize();
        }

        /// <summary>新しいシートの大きさ（500 行 × 500 列）。</summary>
        private void InitDefaultSize()
        {
            for (int i = 0; i < DefaultRowCount; i++)
            {
                rows.Add(new Row(this, false));
            }
            for (int i = 0; i < DefaultColumnCount; i++)
            {
                columns.Add(new Column(this));
            }
        }

        private const int DefaultRowCount = 500;

        private const int DefaultColumnCount = 500;

        /// <summary>設定の間、スプレッドへの変更の知らせを止める（デザイナーが呼ぶ）。</summary>
        public void BeginInit()
        {
            initializing++;
        }

        /// <summary>設定が終わったらスプレッドに知らせる。</summary>
        public void EndInit()
        {
            if (initializing > 0 && --initializing == 0)
            {
                NotifyFormatChanged();
            }
        }

        /// <summary>このシートを持つスプレッド。</summary>
        public FpSpread FpSpread { get; internal set; }

        public string SheetName { get; set; } = "Sheet1";

        public Cells Cells { get; }

        public Rows Rows { get; }

        public Columns Columns { get; }

        public ColumnHeader ColumnHeader { get; }

        public RowHeader RowHeader { get; }

        public ColumnFooter ColumnFooter { get; }

        public FilterBar FilterBar { get; } = new FilterBar();

        public SheetModels Models { get; }

        public StyleInfo DefaultStyle { get; set; } = new StyleInfo();

        public StyleInfo SheetCornerStyle { get; set; } = new StyleInfo();

        public StyleInfo ColumnFooterSheetCornerStyle { get; set; } = new StyleInfo();

        public StyleInfo FilterBarHeaderStyle { get; set; } = new StyleInfo();

        public ReferenceStyle ReferenceStyle { get; set; } = ReferenceStyle.A1;

        /// <summary>ロックされたセルの背景色（列の LockBackColor がなければ）。</summary>
        public Color LockBackColor { get; set; } = Color.Empty;

        /// <summary>列を作るとき（AutoGenerateColumns）、項目の型からセル型を決めるか。</summary>
        public bool DataAutoCellTypes { get; set; } = true;

        /// <summary>列を作るとき（AutoGenerateColumns）、列幅を内容に合わせるか。</summary>
        public bool DataAutoSizeColumns { get; set; } = true;

        /// <summary>連結時にデータソースの項目から列を作るか。</summary>
        public bool AutoGenerateColumns { get; set; } = true;

        public OperationMode OperationMode
        {
            get => operationMode;
            set
            {
                operationMode = value;
                selections.Clear();
                NotifyFormatChanged();
            }
        }

        /// <summary>左に固定する列の数。</summary>
        public int FrozenColumnCount
        {
            get => frozenColumnCount;
            set
            {
                frozenColumnCount = Math.Max(0, value);
                NotifyFormatChanged();
            }
        }

        #region 行と列の数

        public int RowCount
        {
            get
            {
                EnsureRows();
                return rows.Count;
            }
            set
            {
                int count = RowCount;
                if (value > count)
                {
                    AddRows(count, value - count);
                }
                else if (value < count)
                {
                    RemoveRows(value, count - value);
                }
            }
        }

        public int ColumnCount
        {
            get => columns.Count;
            set
            {
                int count = columns.Count;
                if (value > count)
                {
                    AddColumns(count, value - count);
                }
                else if (value < count)
                {
                    RemoveColumns(value, count - value);
                }
            }
        }

        /// <summary>位置 row に count 行を入れる（連結時はデータソースに新しい行を入れる）。</summary>
        public void AddRows(int row, int count)
        {
            EnsureRows();
            row = Math.Max(0, Math.Min(row, rows.Count));
            if (binding != null)
            {
                for (int i = 0; i < count; i++)
                {
                    binding.InsertNew(row + i);
                }
                EnsureRows();
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    rows.Insert(row + i, new Row(this, false));
                }
            }
            ShiftActiveRowAfterInsert(row, count);
            OnRowsChanged();
        }

        /// <summary>位置 row から count 行を除く（連結時はデータソースから除く）。</summary>
        public void RemoveRows(int row, int count)
        {
            EnsureRows();
            if (row < 0 || count <= 0 || row >= rows.Count)
            {
                return;
            }
            count = Math.Min(count, rows.Count - row);
            List<Row> removed = rows.GetRange(row, count);
            if (binding != null)
            {
                foreach (Row r in removed)
                {
                    boundRows.Remove(r.Item);
                    binding.Remove(r.Item);
                }
                EnsureRows();
            }
            else
            {
                rows.RemoveRange(row, count);
            }
            if (activeRow >= row + count)
            {
                activeRow -= count;
            }
            else if (activeRow >= row)
            {
                activeRow = Math.Min(row, Math.Max(0, rows.Count - 1));
            }
            selections.Clear();
            OnRowsChanged();
        }

        /// <summary>位置 column に count 列を入れる。</summary>
        public void AddColumns(int column, int count)
        {
            column = Math.Max(0, Math.Min(column, columns.Count));
            for (int i = 0; i < count; i++)
            {
                columns.Insert(column + i, new Column(this));
            }
            if (activeColumn >= column && columns.Count > count)
            {
                activeColumn += count;
            }
            NotifyFormatChanged();
        }

        /// <summary>位置 column から count 列を除く。</summary>
        internal void RemoveColumns(int column, int count)
        {
            // Spread exposes RemoveColumns publicly. Here it is internal, so outside code can
            // remove columns only by lowering ColumnCount, which calls this method with the tail
            // range.
            if (column < 0 || count <= 0 || column >= columns.Count)
            {
                return;
            }
            count = Math.Min(count, columns.Count - column);
            List<Column> removed = columns.GetRange(column, count);
            columns.RemoveRange(column, count);
            foreach (Row r in rows.Concat(ColumnHeader.HeaderRows))
            {
                foreach (Column c in removed)
                {
                    r.CellMap.Remove(c);
                }
            }
            activeColumn = Math.Min(activeColumn, Math.Max(0, columns.Count - 1));
            NotifyFormatChanged();
        }

        public void SetColumnWidth(int column, int width)
        {
            ColumnAt(column).Width = width;
            NotifyFormatChanged();
        }

        #endregion

        #region データ連結

        /// <summary>表示するデータ（DataTable・DataView・リスト）。null で連結を解く。</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                // 同じデータソースを付け直しても、行（セル個別の型・書式）はデータの行に付いたまま残す（展開で行を足すたびに付け直す画面がある）
                if (value != null && ReferenceEquals(value, dataSource))
                {
                    rowsStale = true;
                    EnsureRows();
                    Models.Data.RaiseRowsChanged();
                    NotifyFormatChanged();
                    return;
                }
                binding?.Dispose();
                binding = null;
                boundRows.Clear();
                dataSource = value;
                rows.Clear();
                selections.Clear();
                if (value != null)
                {
                    binding = DataBinding.Create(value);
                    binding.RowsChanged += (s, e) => { rowsStale = true; OnRowsChanged(); };
                    binding.ValuesChanged += (s, e) => NotifyValuesChanged();
                    if (AutoGenerateColumns)
                    {
                        GenerateColumns();
                    }
                }
                rowsStale = true;
                EnsureRows();
                activeRow = 0;
                activeColumn = Math.Min(activeColumn, Math.Max(0, columns.Count - 1));
                Models.Data.RaiseRowsChanged();
                NotifyFormatChanged();
            }
        }

        /// <summary>列 column をデータソースの項目 field に結び付ける。</summary>
        public void BindDataColumn(int column, string field)
        {
            ColumnAt(column).DataField = field;
            NotifyValuesChanged();
        }

        private void GenerateColumns()
        {
            IList<string> fields = binding.FieldNames;
            ColumnCount = fields.Count;
            for (int i = 0; i < fields.Count; i++)
            {
                columns[i].DataField = fields[i];
                ColumnHeader.Cells[ColumnHeader.RowCount - 1, i].Value = fields[i];
                if (DataAutoCellTypes)
                {
                    columns[i].CellType = CellTypeFor(binding.FieldType(fields[i]));
                }
                if (DataAutoSizeColumns)
                {
                    // 見出しと値の文字数から幅を見積もる（全角は 2 文字分）
                    int chars = binding.Items.Take(200).Select(item => Convert.ToString(binding.GetValue(item, fields[i])) ?? string.Empty)
                        .Append(fields[i]).Max(t => t.Sum(ch => ch < 0x100 ? 1 : 2));
                    columns[i].Width = Math.Max(30, Math.Min(400, chars * 7 + 10));
                }
            }
        }

        /// <summary>項目の型に合うセル型（bool はチェックボックス、数は数値、日付は日付、ほかは汎用）。</summary>
        private static ICellType CellTypeFor(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
            {
                return new CheckBoxCellType();
            }
            if (type == typeof(DateTime))
            {
                return new DateTimeCellType();
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
            {
                return new NumberCellType { DecimalPlaces = type == typeof(decimal) || type == typeof(double) || type == typeof(float) ? 2 : 0 };
            }
            return new GeneralCellType();
        }

        /// <summary>連結時、データソースの項目の並びに行を合わせる（行の書式は項目ごとに保つ）。</summary>
        private void EnsureRows()
        {
            if (binding == null || !rowsStale)
            {
                return;
            }
            rowsStale = false;
            IList<object> items = binding.Items;
            var live = new HashSet<object>(items, ReferenceComparer.Instance);
            foreach (object gone in boundRows.Keys.Where(k => !live.Contains(k)).ToList())
            {
                boundRows.Remove(gone);
            }
            rows.Clear();
            foreach (object item in items)
            {
                if (!boundRows.TryGetValue(item, out Row r))
                {
                    r = new Row(this, false) { Item = item };
                    boundRows.Add(item, r);
                }
                rows.Add(r);
            }
            if (activeRow >= rows.Count)
            {
                activeRow = Math.Max(0, rows.Count - 1);
            }
        }

        #endregion

        #region セルの値

        public object GetValue(int row, int column) => Cells[row, column].Value;

        public void SetText(int row, int column, string text) => Cells[row, column].Text = text;

        /// <summary>セル (row, column) の実際のセル型（セル → 行 → 列 → 既定）。</summary>
        public ICellType GetCellType(int row, int column) => Cells[row, column].CellType;

        /// <summary>範囲の値（dataOnly でなければ書式も）を消す。連結セルの値はデータソースのものなので残す。</summary>
        public void ClearRange(int row, int column, int rowCount, int columnCount, bool dataOnly)
        {
            EnsureRows();
            for (int r = Math.Max(0, row); r < Math.Min(rows.Count, row + rowCount); r++)
            {
                for (int c = Math.Max(0, column); c < Math.Min(columns.Count, column + columnCount); c++)
                {
                    if (!rows[r].CellMap.TryGetValue(columns[c], out Cell cell))
                    {
                        continue;
                    }
                    cell.OwnValue = null;
                    if (!dataOnly)
                    {
                        rows[r].CellMap.Remove(columns[c]);
                    }
                }
            }
            Models.Data.RaiseRangeChanged(row, column, rowCount, columnCount);
            NotifyFormatChanged();
        }

        /// <summary>シートを初期状態に戻す。</summary>
        public void Reset()
        {
            DataSource = null;
            rows.Clear();
            columns.Clear();
            InitDefaultSize();
            ColumnHeader.RowCount = 0;
            ColumnHeader.RowCount = 1;
            selections.Clear();
            activeRow = 0;
            activeColumn = 0;
            frozenColumnCount = 0;
            operationMode = OperationMode.Normal;
            AutoGenerateColumns = true;
            NotifyFormatChanged();
        }

        internal Row RowAt(int index)
        {
            EnsureRows();
            return index >= 0 && index < rows.Count ? rows[index] : null;
        }

        internal Column ColumnAt(int index)
        {
            if (index < 0 || index >= columns.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "column index out of range");
            }
            return columns[index];
        }

        internal int IndexOfRow(Row row)
        {
            EnsureRows();
            return rows.IndexOf(row);
        }

        internal int IndexOfColumn(Column column) => columns.IndexOf(column);

        /// <summary>セルを取る（範囲外なら何も持たないセル）。</summary>
        internal Cell GetCell(Row row, int column)
        {
            if (row == null || column < 0 || column >= columns.Count)
            {
                return new Cell(this, null, null);
            }
            Column col = columns[column];
            if (!row.CellMap.TryGetValue(col, out Cell cell))
            {
                cell = new Cell(this, row, col);
                row.CellMap.Add(col, cell);
            }
            return cell;
        }

        private bool IsBound(Cell cell) =>
            binding != null && !cell.OwnerRow.IsHeader && cell.OwnerRow.Item != null && binding.HasField(cell.OwnerColumn.DataField);

        internal object RawValue(Cell cell)
        {
            if (cell.OwnerRow == null)
            {
                return null;
            }
            return IsBound(cell) ? binding.GetValue(cell.OwnerRow.Item, cell.OwnerColumn.DataField) : cell.OwnValue;
        }

        internal object ReadValue(Cell cell)
        {
            object raw = RawValue(cell);
            return cell.OwnerRow != null && !cell.OwnerRow.IsHeader && cell.CellType is BaseCellType type ? type.ReadValue(raw) : raw;
        }

        internal void WriteValue(Cell cell, object value)
        {
            if (cell.OwnerRow == null)
            {
                return;
            }
            if (value is DBNull)
            {
                value = null;
            }
            if (IsBound(cell))
            {
                binding.SetValue(cell.OwnerRow.Item, cell.OwnerColumn.DataField, value);
            }
            else
            {
                cell.OwnValue = value;
            }
            if (!cell.OwnerRow.IsHeader)
            {
                Models.Data.RaiseCellChanged(IndexOfRow(cell.OwnerRow), IndexOfColumn(cell.OwnerColumn));
            }
            NotifyValuesChanged();
        }

        internal string ReadText(Cell cell)
        {
            object raw = RawValue(cell);
            if (cell.OwnerRow == null || cell.OwnerRow.IsHeader)
            {
                return raw == null ? string.Empty : raw.ToString();
            }
            return ((BaseCellType)cell.CellType).Format(raw);
        }

        internal void WriteText(Cell cell, string text)
        {
            if (cell.OwnerRow == null)
            {
                return;
            }
            if (cell.OwnerRow.IsHeader)
            {
                WriteValue(cell, text);
                return;
            }
            // コードからの設定: 変換できない文字はそのまま持つ
            WriteValue(cell, ((BaseCellType)cell.CellType).TryParse(text, out object value, out _) ? value : text);
        }

        /// <summary>ユーザーの入力を値にする。変換できなければ誤りの種類を返し、値は変えない。</summary>
        internal EditError? ApplyUserText(int row, int column, string text)
        {
            Cell cell = Cells[row, column];
            if (!((BaseCellType)cell.CellType).TryParse(text, out object value, out EditError error))
            {
                return error;
            }
            cell.Value = value;
            return null;
        }

        internal ICellType InheritedCellType(Cell cell)
        {
            if (cell.OwnerRow == null || cell.OwnerRow.IsHeader)
            {
                return new GeneralCellType();
            }
            return cell.OwnerColumn.CellType ?? Columns.Default.CellType ?? DefaultCellType;
        }

        private static readonly GeneralCellType DefaultCellType = new GeneralCellType();

        internal bool IsLocked(Cell cell)
        {
            if (cell.OwnerRow == null)
            {
                return true;
            }
            return cell.OwnLocked ?? (cell.OwnerColumn.Locked || DefaultStyle.Locked);
        }

        /// <summary>ロックされたセルの背景色（なければ Empty）。</summary>
        internal Color LockedBackColor(Column column) => column.LockBackColor != Color.Empty ? column.LockBackColor : LockBackColor;

        #endregion

        #region アクティブセルと選択

        public int ActiveRowIndex
        {
            get => activeRow;
            set => SetActiveCell(value, activeColumn);
        }

        public int ActiveColumnIndex
        {
            get => activeColumn;
            set => SetActiveCell(activeRow, value);
        }

        /// <summary>アクティブセル（行も列もなければ null）。</summary>
        public Cell ActiveCell
        {
            get
            {
                EnsureRows();
                if (activeRow < 0 || activeRow >= rows.Count || activeColumn < 0 || activeColumn >= columns.Count)
                {
                    return null;
                }
                return Cells[activeRow, activeColumn];
            }
        }

        public void SetActiveCell(int row, int column)
        {
            activeRow = Math.Max(0, row);
            activeColumn = Math.Max(0, column);
            FpSpread?.OnActiveCellMoved(this);
        }

        public int SelectionCount => selections.Count;

        public CellRange[] GetSelections() => selections.ToArray();

        /// <summary>index 番目の選択範囲（なければ null）。</summary>
        public CellRange GetSelection(int index) => index >= 0 && index < selections.Count ? selections[index] : null;

        public void AddSelection(int row, int column, int rowCount, int columnCount)
        {
            selections.Add(IsRowSelectMode
                ? new CellRange(row, -1, rowCount, -1)
                : new CellRange(row, column, rowCount, columnCount));
            FpSpread?.OnSelectionChangedByCode(this);
        }

        public void ClearSelection()
        {
            selections.Clear();
            FpSpread?.OnSelectionChangedByCode(this);
        }

        public bool IsSelected(int row, int column) => selections.Any(s => s.Contains(row, column));

        /// <summary>行単位で選択するモードか。</summary>
        internal bool IsRowSelectMode =>
            operationMode == OperationMode.RowMode || operationMode == OperationMode.SingleSelect
            || operationMode == OperationMode.MultiSelect || operationMode == OperationMode.ExtendedSelect;

        /// <summary>ユーザーが編集できるモードか。</summary>
        internal bool IsEditableMode => operationMode == OperationMode.Normal || operationMode == OperationMode.RowMode;

        /// <summary>画面での選択をシートの選択にする。</summary>
        internal void SetSelectionsFromView(IEnumerable<CellRange> ranges)
        {
            selections.Clear();
            selections.AddRange(ranges);
        }

        private void ShiftActiveRowAfterInsert(int row, int count)
        {
            if (activeRow >= row && rows.Count > count)
            {
                activeRow += count;
            }
        }

        #endregion

        #region 変更の知らせ

        private void OnRowsChanged()
        {
            Models.Data.RaiseRowsChanged();
            NotifyFormatChanged();
        }

        internal void NotifyFormatChanged()
        {
            if (initializing == 0)
            {
                FpSpread?.OnSheetChanged(this, true);
            }
        }

        internal void NotifyValuesChanged()
        {
            if (initializing == 0)
            {
                FpSpread?.OnSheetChanged(this, false);
            }
        }

        #endregion
    }
}
