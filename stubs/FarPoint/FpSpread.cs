// FarPoint Spread の代替（スタンドイン）: FpSpread（シートを表示し、選択・編集させるコントロール）。
// 表示と入力は中の DataGridView が受け持ち、値と書式はシート（SheetView）が持つ。
// Stands in for FarPoint Spread for Windows Forms: the FpSpread control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>シートの一覧。</summary>
    public class SheetViewCollection
    {
        private readonly FpSpread owner;
        private readonly List<SheetView> list = new List<SheetView>();

        internal SheetViewCollection(FpSpread owner)
        {
            this.owner = owner;
        }

        public int Count => list.Count;

        public SheetView this[int index] => list[index];

        public void Add(SheetView sheet)
        {
            sheet.FpSpread = owner;
            list.Add(sheet);
            owner.OnSheetsChanged();
        }

        public void AddRange(SheetView[] sheets)
        {
            foreach (SheetView s in sheets)
            {
                s.FpSpread = owner;
                list.Add(s);
            }
            owner.OnSheetsChanged();
        }

        public void Remove(SheetView sheet)
        {
            if (list.Remove(sheet))
            {
                sheet.FpSpread = null;
                owner.OnSheetsChanged();
            }
        }

        internal int IndexOf(SheetView sheet) => list.IndexOf(sheet);
    }

    /// <summary>スプレッド。アクティブシートを表示し、セルの選択と編集、イベントの発生を受け持つ。</summary>
    public class FpSpread : Control, ISupportInitialize
    {
        private int initializing;

        private readonly SpreadGrid grid;
        private readonly ToolStrip tabStrip;
        private readonly SpreadView rootView;
        private readonly Dictionary<(InputMapMode, OperationMode), InputMap> inputMaps = new Dictionary<(InputMapMode, OperationMode), InputMap>();
        private int activeSheetIndex;
        private bool updating;
        private bool refreshPosted;
        private bool viewStale = true;
        private int dragFromRow = -1;
        private (int, int) readOnlyNotified = (-1, -1);
        private readonly Dictionary<(int, int), string> cellErrors = new Dictionary<(int, int), string>();

        protected override Size DefaultSize => new Size(200, 100);

        public FpSpread()
        {
            rootView = new SpreadView(this);
            Sheets = new SheetViewCollection(this);
            grid = new SpreadGrid(this) { Dock = DockStyle.Fill, Visible = false };
            tabStrip = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
            Controls.Add(grid);
            Controls.Add(tabStrip);
            HookGrid();
        }

        /// <summary>設定の間、画面への反映を止める（デザイナーが呼ぶ）。</summary>
        public void BeginInit()
        {
            initializing++;
        }

        /// <summary>設定が終わったら画面に反映する。</summary>
        public void EndInit()
        {
            if (initializing > 0 && --initializing == 0)
            {
                MarkStale();
            }
        }

        #region シート

        public SheetViewCollection Sheets { get; }

        public int ActiveSheetIndex
        {
            get => Sheets.Count == 0 ? -1 : Math.Min(activeSheetIndex, Sheets.Count - 1);
            set
            {
                if (value < 0 || value >= Sheets.Count || value == activeSheetIndex)
                {
                    activeSheetIndex = Math.Max(0, value);
                    return;
                }
                activeSheetIndex = value;
                MarkStale();
                ActiveSheetChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SheetView ActiveSheet => ActiveSheetIndex < 0 ? null : Sheets[ActiveSheetIndex];

        /// <summary>アクティブシートのデータソース。</summary>
        public object DataSource
        {
            get => ActiveSheet?.DataSource;
            set
            {
                if (ActiveSheet == null)
                {
                    Sheets.Add(new SheetView());
                }
                ActiveSheet.DataSource = value;
            }
        }

        /// <summary>スプレッド全体のビュー（イベント引数に渡すもの）。</summary>
        public SpreadView GetRootWorkbook() => rootView;

        internal void OnSheetsChanged()
        {
            if (activeSheetIndex >= Sheets.Count)
            {
                activeSheetIndex = Math.Max(0, Sheets.Count - 1);
            }
            RebuildTabs();
            MarkStale();
        }

        #endregion

        #region イベント

        public event EventHandler ActiveSheetChanged;

        public event CellClickEventHandler CellClick;

        public event CellClickEventHandler CellDoubleClick;

        public event ChangeEventHandler Change;

        public event EditorNotifyEventHandler ButtonClicked;

        public event EditorNotifyEventHandler ComboSelChange;

        public event ErrorEventHandler Error;

        public event DragMoveCompletedEventHandler RowDragMoveCompleted;

        public event EditModeStartingEventHandler EditModeStarting;

        public event EventHandler EditModeOn;

        public event EventHandler EditModeOff;

        #endregion

        #region 設定（外観）

        /// <summary>
        /// Stored only: this stub has no zoom, unlike the library, where the user can zoom the
        /// sheet when this is true.
        /// </summary>
        public bool AllowUserZoom { get; set; } = true;

        /// <summary>行見出しのドラッグで行を移動できるか。</summary>
        public bool AllowRowMove { get; set; }

        /// <summary>選択した複数行をまとめて移動できるか。</summary>
        public bool AllowRowMoveMultiple { get; set; }

        /// <summary>
        /// Stored only: the Undo and Redo actions do nothing in this stub, whatever this is set to,
        /// unlike the library, which undoes and redoes edits when this is true.
        /// </summary>
        public bool AllowUndo { get; set; } = true;

        /// <summary>Ctrl+C / Ctrl+V などでクリップボードを使うか。</summary>
        public bool AutoClipboard { get; set; } = true;

        public ClipboardOptions ClipboardOptions { get; set; } = ClipboardOptions.NoHeaders;

        /// <summary>貼り付ける文字が 1 つのとき、選択範囲全体に貼るか。</summary>
        public bool ClipboardPasteToFill { get; set; }

        /// <summary>
        /// Both split box policies are stored only, so this stub never shows split boxes, unlike
        /// the library, which can split the view into panes.
        /// </summary>
        public SplitBoxPolicy ColumnSplitBoxPolicy { get; set; } = SplitBoxPolicy.AsNeeded;

        public SplitBoxPolicy RowSplitBoxPolicy { get; set; } = SplitBoxPolicy.AsNeeded;

        /// <summary>編集開始時に文字を置き換えるか（false なら末尾に続ける）。</summary>
        public bool EditModeReplace { get; set; }

        /// <summary>
        /// Stored only: the grid draws its own current-cell focus, so a focus renderer set here
        /// changes nothing in this stub.
        /// </summary>
        public object FocusRenderer { get; set; }

        /// <summary>
        /// Both scroll bar settings (buttons, renderer, name) are stored only; the grid's standard
        /// scroll bars are always shown, unlike the library, which builds its scroll bars from
        /// them.
        /// </summary>
        public SpreadScrollBar HorizontalScrollBar { get; } = new SpreadScrollBar();

        public SpreadScrollBar VerticalScrollBar { get; } = new SpreadScrollBar();

        /// <summary>
        /// Named styles are kept in this list but never applied to cells or headers in this stub,
        /// unlike the library, where cells take their look from the named style they refer to.
        /// </summary>
        public NamedStyleCollection NamedStyles { get; } = new NamedStyleCollection();

        /// <summary>
        /// This and PaintSelectionHeader are stored only: in this stub the grid paints the active
        /// cell and the headers of the selection its own way, whatever these are set to.
        /// </summary>
        public bool PaintActiveCellInSelection { get; set; }

        /// <summary>選択した行・列の見出しを強調するか。</summary>
        public bool PaintSelectionHeader { get; set; } = true;

        /// <summary>
        /// Stored only: selection follows the grid's own cell or full-row mode, so the blocks the
        /// library would allow or refuse here make no difference in this stub.
        /// </summary>
        public SelectionBlockOptions SelectionBlockOptions { get; set; } = SelectionBlockOptions.Cells;

        public SpreadSkin Skin
        {
            get => skin;
            set
            {
                skin = value;
                MarkStale();
            }
        }

        private SpreadSkin skin = DefaultSpreadSkins.Default;

        public TabStripPlacement TabStripPlacement { get; set; } = TabStripPlacement.Bottom;

        public TabStripPolicy TabStripPolicy { get; set; } = TabStripPolicy.AsNeeded;

        /// <summary>
        /// Stored only: the tab strip always spans the full width at the bottom, unlike the
        /// library, where this ratio sets how much of the bottom edge the tabs take next to the
        /// horizontal scroll bar.
        /// </summary>
        public double TabStripRatio { get; set; } = 0.5;

        /// <summary>
        /// Stored only: this stub does not switch between visual styles when painting.
        /// </summary>
        public FarPoint.Win.VisualStyles VisualStyles { get; set; } = FarPoint.Win.VisualStyles.Auto;

        #endregion

        #region キー割り当て

        /// <summary>通常の操作モードでのキー割り当て。</summary>
        public InputMap GetInputMap(InputMapMode mode)
        {
            if (!inputMaps.TryGetValue((mode, OperationMode.Normal), out InputMap map))
            {
                map = new InputMap();
                inputMaps[(mode, OperationMode.Normal)] = map;
            }
            return map;
        }

        public void SetInputMap(InputMapMode mode, OperationMode operationMode, InputMap map)
        {
            inputMaps[(mode, operationMode)] = map;
        }

        private InputMap CurrentInputMap(InputMapMode mode)
        {
            OperationMode op = ActiveSheet?.OperationMode ?? OperationMode.Normal;
            if (inputMaps.TryGetValue((mode, op), out InputMap map) || inputMaps.TryGetValue((mode, OperationMode.Normal), out map))
            {
                return map;
            }
            return null;
        }

        /// <summary>キーに割り当てた操作を行う。割り当てがなければ false。</summary>
        internal bool ProcessMappedKey(Keys keyData)
        {
            InputMap map = CurrentInputMap(grid.IsCurrentCellInEditMode ? InputMapMode.WhenAncestorOfFocused : InputMapMode.WhenFocused);
            if (map?.Get(new Keystroke(keyData & Keys.KeyCode, keyData & Keys.Modifiers)) is SpreadAction action)
            {
                return RunAction(action);
            }
            return false;
        }

        internal bool ProcessMappedChar(char ch)
        {
            if (grid.IsCurrentCellInEditMode)
            {
                return false;
            }
            InputMap map = CurrentInputMap(InputMapMode.WhenFocused);
            return map?.Get(new Keystroke(ch)) is SpreadAction action && RunAction(action);
        }

        #endregion

        #region 操作

        /// <summary>アクティブセルが見える位置までスクロールする。</summary>
        public void ShowActiveCell(VerticalPosition verticalPosition, HorizontalPosition horizontalPosition)
        {
            // Only vertical scrolling is done in this stub: horizontalPosition is ignored and no
            // horizontal scrolling is done, unlike the library, which also scrolls the active
            // column into view.
            SheetView sheet = ActiveSheet;
            if (sheet == null)
            {
                return;
            }
            RefreshViewIfStale();
            int row = sheet.ActiveRowIndex;
            if (row < 0 || row >= grid.RowCount)
            {
                return;
            }
            int shown = Math.Max(1, grid.DisplayedRowCount(false));
            int first;
            switch (verticalPosition)
            {
                case VerticalPosition.Top:
                    first = row;
                    break;
                case VerticalPosition.Center:
                    first = row - shown / 2;
                    break;
                default:
                    int current = Math.Max(0, grid.FirstDisplayedScrollingRowIndex);
                    first = row < current ? row : row >= current + shown ? row - shown + 1 : current;
                    break;
            }
            first = Math.Max(0, Math.Min(first, grid.RowCount - 1));
            if (grid.Rows[first].Visible)
            {
                grid.FirstDisplayedScrollingRowIndex = first;
            }
        }

        /// <summary>アクティブセルの編集を始める。</summary>
        public void StartCellEditing(EventArgs e, bool selectAll)
        {
            RefreshViewIfStale();
            if (!grid.Focused && grid.CanFocus)
            {
                grid.Focus();
            }
            grid.BeginEdit(selectAll);
        }

        /// <summary>シート sheetIndex の範囲で文字列を探す。見つからなければ rowFound / columnFound は -1。</summary>
        public void Search(int sheetIndex, string searchString, bool matchCase, bool exactMatch, bool searchValues,
            bool useRegularExpression, int rowStart, int columnStart, int rowEnd, int columnEnd, ref int rowFound, ref int columnFound)
        {
            rowFound = -1;
            columnFound = -1;
            if (sheetIndex < 0 || sheetIndex >= Sheets.Count || searchString == null)
            {
                return;
            }
            SheetView sheet = Sheets[sheetIndex];
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Regex regex = useRegularExpression ? new Regex(searchString, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) : null;
            int lastRow = Math.Min(rowEnd, sheet.RowCount - 1);
            int lastColumn = Math.Min(columnEnd, sheet.ColumnCount - 1);
            for (int r = Math.Max(0, rowStart); r <= lastRow; r++)
            {
                for (int c = Math.Max(0, columnStart); c <= lastColumn; c++)
                {
                    string text = searchValues ? Convert.ToString(sheet.Cells[r, c].Value) ?? string.Empty : sheet.Cells[r, c].Text;
                    bool hit = regex != null
                        ? (exactMatch ? regex.Match(text) is Match m && m.Success && m.Length == text.Length : regex.IsMatch(text))
                        : (exactMatch ? string.Equals(text, searchString, comparison) : text.IndexOf(searchString, comparison) >= 0);
                    if (hit)
                    {
                        rowFound = r;
                        columnFound = c;
                        return;
                    }
                }
            }
        }

        #endregion

        #region シートの変更を画面へ

        internal void OnSheetChanged(SheetView sheet, bool structural)
        {
            if (sheet == ActiveSheet)
            {
                MarkStale();
            }
        }

        /// <summary>描いてある表の列の表示を変える。表が描き直し待ちなら false（描き直しが列の表示を読む）。</summary>
        internal bool ShowColumn(SheetView sheet, int column, bool visible)
        {
            if (sheet != ActiveSheet || viewStale || updating || column < 0 || column >= grid.ColumnCount)
            {
                return false;
            }
            grid.Columns[column].Visible = visible;
            return true;
        }

        internal void OnActiveCellMoved(SheetView sheet)
        {
            if (sheet == ActiveSheet && !updating && !viewStale)
            {
                ApplyCurrentCell(sheet);
            }
        }

        internal void OnSelectionChangedByCode(SheetView sheet)
        {
            if (sheet == ActiveSheet && !updating && !viewStale)
            {
                ApplySelection(sheet);
            }
        }

        private void MarkStale()
        {
            viewStale = true;
            if (IsHandleCreated && !refreshPosted && !updating && initializing == 0)
            {
                refreshPosted = true;
                BeginInvoke((MethodInvoker)(() =>
                {
                    refreshPosted = false;
                    RefreshViewIfStale();
                }));
            }
        }

        /// <summary>画面ができたら、フォームの Load でのシートの設定が済んでから描く。</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (viewStale)
            {
                MarkStale();
            }
        }

        /// <summary>畳んだ欄の中で描き直した表は、見えるようになったら描き直す（Mono の DataGridView は非表示の間に入れた行・列を描かない）</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                MarkStale();
            }
        }

        private void RefreshViewIfStale()
        {
            if (viewStale && !updating && initializing == 0 && !grid.IsCurrentCellInEditMode)
            {
                RefreshView();
            }
        }

        private void RebuildTabs()
        {
            tabStrip.Items.Clear();
            for (int i = 0; i < Sheets.Count; i++)
            {
                int index = i;
                var button = new ToolStripButton(Sheets[i].SheetName) { CheckOnClick = false, Checked = i == ActiveSheetIndex };
                button.Click += (s, e) => ActiveSheetIndex = index;
                tabStrip.Items.Add(button);
            }
            tabStrip.Visible = TabStripPolicy == TabStripPolicy.AsNeeded && Sheets.Count > 1;
        }

        /// <summary>画面のセルの種類。</summary>
        private enum GridKind
        {
            Text,
            Check,
            Combo,
            Button,
            Link,
            Image,
        }

        private static GridKind KindOf(ICellType type)
        {
            switch (type)
            {
                case CheckBoxCellType _:
                    return GridKind.Check;
                case ComboBoxCellType _:
                    return GridKind.Combo;
                case ButtonCellType _:
                    return GridKind.Button;
                case HyperLinkCellType link:
                    return link.BackgroundImage?.Image != null && string.IsNullOrEmpty(link.Text) ? GridKind.Image : GridKind.Link;
                case ImageCellType _:
                    return GridKind.Image;
                default:
                    return GridKind.Text;
            }
        }

        /// <summary>セル型に合う画面のセル（列の雛形、またはセル個別のもの）。</summary>
        private static DataGridViewCell MakeGridCell(ICellType type)
        {
            switch (KindOf(type))
            {
                case GridKind.Check:
                    return new DataGridViewCheckBoxCell();
                case GridKind.Combo:
                    var combo = new DataGridViewComboBoxCell { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Flat };
                    combo.Items.AddRange(((ComboBoxCellType)type).Items?.Cast<object>().ToArray() ?? new object[0]);
                    return combo;
                case GridKind.Button:
                    return new DataGridViewButtonCell();
                case GridKind.Link:
                    return new DataGridViewLinkCell();
                case GridKind.Image:
                    return new DataGridViewImageCell
                    {
                        ImageLayout = type is ImageCellType image && image.Style == FarPoint.Win.RenderStyle.Stretch
                            ? DataGridViewImageCellLayout.Stretch : DataGridViewImageCellLayout.Normal,
                    };
                default:
                    var text = new DataGridViewTextBoxCell();
                    if (type is TextCellType t && t.MaxLength > 0)
                    {
                        text.MaxInputLength = t.MaxLength;
                    }
                    return text;
            }
        }

        /// <summary>画像の無いセルに描く透明の画像</summary>
        private static readonly Image EmptyImage = new Bitmap(1, 1);

        /// <summary>アクティブシートを表に描き直す（値は CellValueNeeded、書式は CellFormatting で求めに応じて渡す）。</summary>
        private void RefreshView()
        {
            updating = true;
            viewStale = false;
            try
            {
                SheetView sheet = ActiveSheet;
                foreach (ToolStripButton b in tabStrip.Items.OfType<ToolStripButton>())
                {
                    b.Checked = tabStrip.Items.IndexOf(b) == ActiveSheetIndex;
                }
                int firstRow = grid.RowCount > 0 ? Math.Max(0, grid.FirstDisplayedScrollingRowIndex) : 0;
                cellErrors.Clear();
                grid.RowCount = 0;
                grid.Columns.Clear();
                // 列のない表は描かない（Mono の DataGridView は列がないまま描くと落ちることがある）
                grid.Visible = sheet != null && sheet.ColumnCount > 0;
                if (!grid.Visible)
                {
                    return;
                }
                grid.GridColor = skin.GridLineColor;
                grid.RowHeadersVisible = sheet.RowHeader.Visible;
                grid.RowHeadersWidth = Math.Max(4, (int)sheet.RowHeader.Columns[0].Width);
                grid.ColumnHeadersVisible = sheet.ColumnHeader.Visible && sheet.ColumnHeader.RowCount > 0;
                if (grid.ColumnHeadersVisible)
                {
                    grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    grid.ColumnHeadersHeight = Math.Max(4, (int)Enumerable.Range(0, sheet.ColumnHeader.RowCount).Sum(i => sheet.ColumnHeader.Rows[i].Height));
                }
                grid.SelectionMode = sheet.IsRowSelectMode ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                grid.MultiSelect = sheet.OperationMode != OperationMode.SingleSelect;
                grid.ReadOnly = !sheet.IsEditableMode;
                grid.ColumnHeadersDefaultCellStyle.BackColor =
                    (sheet.ColumnHeader.DefaultStyle.Renderer as EnhancedColumnHeaderRenderer)?.NormalBackgroundColor ?? skin.HeaderBackColor;

                int columnCount = sheet.ColumnCount;
                var columnKinds = new GridKind[columnCount];
                var gridColumns = new DataGridViewColumn[columnCount];
                for (int c = 0; c < columnCount; c++)
                {
                    Column column = sheet.Columns[c];
                    ICellType type = column.CellType ?? sheet.Columns.Default.CellType ?? new GeneralCellType();
                    columnKinds[c] = KindOf(type);
                    var gc = new DataGridViewColumn(MakeGridCell(type))
                    {
                        HeaderText = HeaderText(sheet, c),
                        MinimumWidth = 2, // 幅 0 の列（非表示の項目）も作れるように（既定の最小幅は 5）
                        Width = Math.Max(2, (int)column.Width),
                        Visible = column.Visible,
                        SortMode = DataGridViewColumnSortMode.Programmatic,
                        Resizable = column.Resizable ? DataGridViewTriState.True : DataGridViewTriState.False,
                        FillWeight = 1,
                    };
                    gc.DefaultCellStyle.Alignment = ToAlignment(column.HorizontalAlignment);
                    gridColumns[c] = gc;
                }
                grid.Columns.AddRange(gridColumns);
                for (int c = 0; c < columnCount; c++)
                {
                    Column column = sheet.Columns[c];
                    gridColumns[c].Frozen = c < sheet.FrozenColumnCount;
                    gridColumns[c].HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                        : column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
                }

                int rowCount = sheet.RowCount;
                if (columnCount > 0 && rowCount > 0)
                {
                    // 行は共有の行でまとめて作り、セル個別のセル型があり画面のセルの種類が列と違う行
                    // （コンボは項目が違うことがあるのですべて）だけ、その行のセルを作って入れる
                    int pending = 0;
                    for (int r = 0; r < rowCount; r++)
                    {
                        Row row = sheet.Rows[r];
                        Dictionary<int, ICellType> overrides = null;
                        foreach (Cell cell in row.CellMap.Values)
                        {
                            int c = cell.Column.Index;
                            if (!cell.HasOwnCellType || c < 0)
                            {
                                continue;
                            }
                            ICellType type = cell.CellType;
                            if (KindOf(type) != columnKinds[c] || type is ComboBoxCellType)
                            {
                                (overrides = overrides ?? new Dictionary<int, ICellType>())[c] = type;
                            }
                        }
                        if (overrides == null)
                        {
                            pending++;
                            continue;
                        }
                        if (pending > 0)
                        {
                            grid.Rows.Add(pending);
                            pending = 0;
                        }
                        var gr = new DataGridViewRow();
                        for (int c = 0; c < columnCount; c++)
                        {
                            gr.Cells.Add(overrides.TryGetValue(c, out ICellType type) ? MakeGridCell(type) : (DataGridViewCell)gridColumns[c].CellTemplate.Clone());
                        }
                        grid.Rows.Add(gr);
                    }
                    if (pending > 0)
                    {
                        grid.Rows.Add(pending);
                    }
                    for (int r = 0; r < rowCount; r++)
                    {
                        Row row = sheet.Rows[r];
                        if (!row.Visible)
                        {
                            grid.Rows[r].Visible = false;
                        }
                        if ((int)row.Height != (int)sheet.Rows.Default.Height)
                        {
                            grid.Rows[r].Height = Math.Max(4, (int)row.Height);
                        }
                    }
                    if (firstRow < grid.RowCount && grid.Rows[firstRow].Visible)
                    {
                        grid.FirstDisplayedScrollingRowIndex = firstRow;
                    }
                }
                ApplyCurrentCell(sheet);
                ApplySelection(sheet);
            }
            finally
            {
                updating = false;
            }
        }

        private static string HeaderText(SheetView sheet, int column)
        {
            int last = sheet.ColumnHeader.RowCount - 1;
            string text = last >= 0 ? sheet.ColumnHeader.Cells[last, column].Text : string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
            // 既定の見出しは A, B, ... Z, AA ...
            var sb = new StringBuilder();
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
            {
                sb.Insert(0, (char)('A' + (n - 1) % 26));
            }
            return sb.ToString();
        }

        /// <summary>画面のセル (r, c) に出す値。</summary>
        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= sheet.RowCount || e.ColumnIndex >= sheet.ColumnCount)
            {
                return;
            }
            Cell cell = sheet.Cells[e.RowIndex, e.ColumnIndex];
            ICellType type = cell.CellType;
            switch (KindOf(type))
            {
                case GridKind.Check:
                    e.Value = CheckBoxCellType.ToBool(sheet.RawValue(cell));
                    break;
                case GridKind.Combo:
                    string text = cell.Text;
                    e.Value = text.Length > 0 ? text : null;
                    break;
                case GridKind.Button:
                    e.Value = ((ButtonCellType)type).Text ?? cell.Text;
                    break;
                case GridKind.Link:
                    var link = (HyperLinkCellType)type;
                    e.Value = !string.IsNullOrEmpty(link.Text) ? link.Text : cell.Text;
                    break;
                case GridKind.Image:
                    // 画像の無いセルは透明の画像（null では表が×印を描く）
                    e.Value = (type is HyperLinkCellType h ? h.BackgroundImage.Image : sheet.RawValue(cell) as Image) ?? EmptyImage;
                    break;
                default:
                    e.Value = cell.Text;
                    break;
            }
            // 行が足されて描き直す前（編集中など）は、画面のセルの種類がシートのセル型と食い違うことがある
            if (!(e.Value is Image) && grid.Rows.SharedRow(e.RowIndex).Cells[e.ColumnIndex] is DataGridViewImageCell)
            {
                e.Value = EmptyImage;
            }
        }

        /// <summary>画面のセル (r, c) の書式（背景・文字色はセル → 行 → ロック時の色、横位置、字下げ）。</summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= sheet.RowCount || e.ColumnIndex >= sheet.ColumnCount)
            {
                return;
            }
            Cell cell = sheet.Cells[e.RowIndex, e.ColumnIndex];
            Row row = cell.Row;
            Column column = cell.Column;
            bool locked = cell.Locked;
            Color back = cell.BackColor != Color.Empty ? cell.BackColor : row.BackColor;
            if (back == Color.Empty && locked)
            {
                back = sheet.LockedBackColor(column);
            }
            if (back != Color.Empty)
            {
                e.CellStyle.BackColor = back;
            }
            Color fore = cell.ForeColor != Color.Empty ? cell.ForeColor : row.ForeColor;
            if (fore == Color.Empty && locked)
            {
                fore = column.LockForeColor;
            }
            if (fore != Color.Empty)
            {
                e.CellStyle.ForeColor = fore;
            }
            if (cell.HorizontalAlignment != CellHorizontalAlignment.General)
            {
                e.CellStyle.Alignment = ToAlignment(cell.HorizontalAlignment);
            }
            if (cell.CellPadding.Left > 0)
            {
                e.CellStyle.Padding = new Padding(cell.CellPadding.Left, 0, 0, 0);
            }
            if (cell.CellType is CheckBoxCellType check && !string.IsNullOrEmpty(check.Caption))
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
        }

        /// <summary>チェックボックスのセルの Caption（展開ツリーの図番など）をチェックボックスの右に描く。</summary>
        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= sheet.RowCount || e.ColumnIndex >= sheet.ColumnCount
                || !(sheet.Cells[e.RowIndex, e.ColumnIndex].CellType is CheckBoxCellType check) || string.IsNullOrEmpty(check.Caption))
            {
                return;
            }
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            int left = e.CellStyle.Padding.Left + 18;
            var bounds = new Rectangle(e.CellBounds.X + left, e.CellBounds.Y, Math.Max(0, e.CellBounds.Width - left), e.CellBounds.Height);
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            TextRenderer.DrawText(e.Graphics, check.Caption, e.CellStyle.Font, bounds, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        private static DataGridViewContentAlignment ToAlignment(CellHorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case CellHorizontalAlignment.Center:
                    return DataGridViewContentAlignment.MiddleCenter;
                case CellHorizontalAlignment.Right:
                    return DataGridViewContentAlignment.MiddleRight;
                default:
                    return DataGridViewContentAlignment.MiddleLeft;
            }
        }

        private void ApplyCurrentCell(SheetView sheet)
        {
            int r = sheet.ActiveRowIndex;
            int c = sheet.ActiveColumnIndex;
            if (r < 0 || r >= grid.RowCount || c < 0 || c >= grid.ColumnCount || !grid.Rows[r].Visible || !grid.Columns[c].Visible)
            {
                return;
            }
            bool was = updating;
            updating = true;
            try
            {
                grid.CurrentCell = grid.Rows[r].Cells[c];
            }
            catch (InvalidOperationException)
            {
                // 編集中などで移れないときはそのまま
            }
            finally
            {
                updating = was;
            }
        }

        private void ApplySelection(SheetView sheet)
        {
            bool was = updating;
            updating = true;
            try
            {
                grid.ClearSelection();
                foreach (CellRange range in sheet.GetSelections())
                {
                    int r0 = range.Row == -1 ? 0 : range.Row;
                    int r1 = range.Row == -1 ? grid.RowCount : Math.Min(grid.RowCount, range.Row + range.RowCount);
                    int c0 = range.Column == -1 ? 0 : range.Column;
                    int c1 = range.Column == -1 ? grid.ColumnCount : Math.Min(grid.ColumnCount, range.Column + range.ColumnCount);
                    for (int r = Math.Max(0, r0); r < r1; r++)
                    {
                        if (grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                        {
                            grid.Rows[r].Selected = true;
                            continue;
                        }
                        for (int c = Math.Max(0, c0); c < c1; c++)
                        {
                            grid.Rows[r].Cells[c].Selected = true;
                        }
                    }
                }
            }
            finally
            {
                updating = was;
            }
        }

        #endregion

        #region 画面の操作をシートとイベントへ

        private void HookGrid()
        {
            grid.CellBeginEdit += Grid_CellBeginEdit;
            grid.CellEndEdit += (s, e) =>
            {
                EditModeOff?.Invoke(this, EventArgs.Empty);
                if (viewStale)
                {
                    MarkStale();
                }
            };
            grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            grid.CellValueNeeded += Grid_CellValueNeeded;
            grid.CellValuePushed += Grid_CellValuePushed;
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellErrorTextNeeded += (s, e) => e.ErrorText = cellErrors.TryGetValue((e.RowIndex, e.ColumnIndex), out string text) ? text : null;
            grid.CellContentClick += Grid_CellContentClick;
            grid.EditingControlShowing += Grid_EditingControlShowing;
            grid.SelectionChanged += (s, e) => SyncSelectionFromGrid();
            grid.CurrentCellChanged += (s, e) =>
            {
                readOnlyNotified = (-1, -1);
                SyncSelectionFromGrid();
            };
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.ColumnWidthChanged += (s, e) =>
            {
                if (!updating && ActiveSheet != null && e.Column.Index < ActiveSheet.ColumnCount)
                {
                    ActiveSheet.Columns[e.Column.Index].Width = e.Column.Width;
                }
            };
            grid.MouseDown += Grid_MouseDown;
            grid.MouseUp += Grid_MouseUp;
            grid.MouseMove += Grid_MouseMove;
            grid.CellPainting += Grid_CellPainting;
        }

        /// <summary>マウスボタンを押したセルについて CellClick を上げる。Cancel なら選択を変えない。</summary>
        internal bool RaiseCellClick(DataGridViewCellMouseEventArgs e)
        {
            if (CellClick == null)
            {
                return false;
            }
            Point p = ToSpreadPoint(e);
            var args = new CellClickEventArgs(rootView, Math.Max(-1, e.RowIndex), Math.Max(-1, e.ColumnIndex), p.X, p.Y, e.Button,
                e.RowIndex < 0 && e.ColumnIndex >= 0, e.ColumnIndex < 0 && e.RowIndex >= 0, false);
            CellClick(this, args);
            return args.Cancel;
        }

        private Point ToSpreadPoint(DataGridViewCellMouseEventArgs e)
        {
            Rectangle bounds = e.RowIndex >= -1 && e.ColumnIndex >= -1 ? grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false) : Rectangle.Empty;
            return new Point(grid.Left + bounds.X + e.X, grid.Top + bounds.Y + e.Y);
        }

        internal void RaiseCellDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            Point p = ToSpreadPoint(e);
            CellDoubleClick?.Invoke(this, new CellClickEventArgs(rootView, Math.Max(-1, e.RowIndex), Math.Max(-1, e.ColumnIndex), p.X, p.Y, e.Button,
                e.RowIndex < 0 && e.ColumnIndex >= 0, e.ColumnIndex < 0 && e.RowIndex >= 0, false));
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (updating)
            {
                return;
            }
            SheetView sheet = ActiveSheet;
            if (sheet == null || !sheet.IsEditableMode)
            {
                e.Cancel = true;
                return;
            }
            if (sheet.Cells[e.RowIndex, e.ColumnIndex].Locked)
            {
                e.Cancel = true;
                if (readOnlyNotified != (e.RowIndex, e.ColumnIndex))
                {
                    readOnlyNotified = (e.RowIndex, e.ColumnIndex);
                    RaiseError(EditError.ReadOnly, e.RowIndex, e.ColumnIndex);
                }
                return;
            }
            var args = new EditModeStartingEventArgs(e.RowIndex, e.ColumnIndex);
            EditModeStarting?.Invoke(this, args);
            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }
            EditModeOn?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (!updating && grid.IsCurrentCellDirty && (grid.CurrentCell is DataGridViewCheckBoxCell || grid.CurrentCell is DataGridViewComboBoxCell))
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is TextBox tb && ActiveSheet != null && grid.CurrentCell != null
                && ActiveSheet.Cells[grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex].CellType is TextCellType t)
            {
                tb.CharacterCasing = t.CharacterCasing;
                if (!EditModeReplace)
                {
                    tb.SelectionStart = tb.TextLength;
                }
            }
        }

        /// <summary>ユーザーが変えた値をシートに書き、イベントを上げる。</summary>
        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (updating || sheet == null || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            var gc = new { Value = e.Value };
            Cell cell = sheet.Cells[e.RowIndex, e.ColumnIndex];
            switch (cell.CellType)
            {
                case CheckBoxCellType _:
                    bool check = gc.Value is bool b && b;
                    if (Equals(cell.Value, check))
                    {
                        return;
                    }
                    cell.Value = check;
                    ButtonClicked?.Invoke(this, new EditorNotifyEventArgs(rootView, new FarPoint.Win.FpCheckBox { Checked = check }, e.RowIndex, e.ColumnIndex));
                    break;
                case ComboBoxCellType combo:
                    int index = combo.Items == null ? -1 : Array.IndexOf(combo.Items, Convert.ToString(gc.Value));
                    if (index < 0 || index == combo.IndexOfValue(sheet.RawValue(cell)))
                    {
                        return;
                    }
                    cell.Value = combo.ValueAt(index);
                    var comboControl = new ComboBox();
                    comboControl.Items.AddRange((combo.Items ?? new string[0]).Cast<object>().ToArray());
                    comboControl.SelectedIndex = index;
                    ComboSelChange?.Invoke(this, new EditorNotifyEventArgs(rootView, comboControl, e.RowIndex, e.ColumnIndex));
                    break;
                default:
                    string text = Convert.ToString(gc.Value) ?? string.Empty;
                    if (text == cell.Text)
                    {
                        return;
                    }
                    EditError? error = sheet.ApplyUserText(e.RowIndex, e.ColumnIndex, text);
                    if (error != null)
                    {
                        grid.InvalidateCell(e.ColumnIndex, e.RowIndex);
                        if (!RaiseError(error.Value, e.RowIndex, e.ColumnIndex))
                        {
                            // 受け手が扱わなければ、値を戻したうえでセルに誤りの印を出す
                            int row = e.RowIndex, column = e.ColumnIndex;
                            ShowCellError(row, column, error.Value, text);
                        }
                        return;
                    }
                    break;
            }
            Change?.Invoke(this, new ChangeEventArgs(rootView, e.RowIndex, e.ColumnIndex));
        }

        /// <summary>入力の誤りを知らせる。値は変えない。受け手が Cancel にしたら true。</summary>
        private bool RaiseError(EditError error, int row, int column)
        {
            var args = new ErrorEventArgs(error, row, column);
            Error?.Invoke(this, args);
            return args.Cancel;
        }

        private void ShowCellError(int row, int column, EditError error, string text)
        {
            cellErrors[(row, column)] = error + ": " + text;
            grid.InvalidateCell(column, row);
        }

        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            Cell cell = sheet.Cells[e.RowIndex, e.ColumnIndex];
            if (cell.CellType is ButtonCellType button && !cell.Locked)
            {
                var control = new Button { Text = button.Text ?? cell.Text };
                ButtonClicked?.Invoke(this, new EditorNotifyEventArgs(rootView, control, e.RowIndex, e.ColumnIndex));
            }
            else if (cell.CellType is HyperLinkCellType && !cell.Locked)
            {
                // ハイパーリンクセルを押しても ButtonClicked が上がる
                ButtonClicked?.Invoke(this, new EditorNotifyEventArgs(rootView, new LinkLabel { Text = cell.Text }, e.RowIndex, e.ColumnIndex));
            }
        }

        /// <summary>画面の現在セルと選択をシートに写す。</summary>
        private void SyncSelectionFromGrid()
        {
            SheetView sheet = ActiveSheet;
            if (updating || sheet == null)
            {
                return;
            }
            updating = true;
            try
            {
                if (grid.CurrentCell != null)
                {
                    sheet.SetActiveCell(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex);
                }
                var ranges = new List<CellRange>();
                if (grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                {
                    foreach (int r in grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).OrderBy(x => x))
                    {
                        ranges.Add(new CellRange(r, -1, 1, -1));
                    }
                }
                else
                {
                    foreach (DataGridViewCell c in grid.SelectedCells.Cast<DataGridViewCell>().OrderBy(x => x.RowIndex).ThenBy(x => x.ColumnIndex))
                    {
                        ranges.Add(new CellRange(c.RowIndex, c.ColumnIndex, 1, 1));
                    }
                }
                sheet.SetSelectionsFromView(ranges);
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>セルのクリックで頼まれたドラッグ（データ、効果、押した位置）。押したまま動かしたときに始める。</summary>
        private Tuple<object, DragDropEffects, Point> pendingDrag;

        /// <summary>
        /// ドラッグを頼む: 押したボタンのまま動かしたときに始める（Mono の DoDragDrop はボタンを離すまで戻らず、
        /// そのクリックをセル（チェックボックスの展開など）に届けない）。
        /// </summary>
        public new DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // Unlike Control.DoDragDrop, which blocks until the drop ends and returns the effect
            // performed, this stub returns None at once and only records the request;
            // Grid_MouseMove starts the real drag once the left button has moved past the system
            // drag size, and the request is dropped if the left button is not down now or when it
            // is released.
            pendingDrag = Control.MouseButtons == MouseButtons.Left ? Tuple.Create(data, allowedEffects, Control.MousePosition) : null;
            return DragDropEffects.None;
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            var drag = pendingDrag;
            if (drag != null && e.Button == MouseButtons.Left && (Math.Abs(Control.MousePosition.X - drag.Item3.X) > SystemInformation.DragSize.Width
                || Math.Abs(Control.MousePosition.Y - drag.Item3.Y) > SystemInformation.DragSize.Height))
            {
                pendingDrag = null;
                base.DoDragDrop(drag.Item1, drag.Item2);
            }
        }

        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = grid.HitTest(e.X, e.Y);
            dragFromRow = AllowRowMove && e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader ? hit.RowIndex : -1;
        }

        /// <summary>行見出しのドラッグで行を移す（連結シートではデータの並べ替えは RowDragMoveCompleted の受け手が行う）。</summary>
        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            pendingDrag = null;
            // チェックボックスを押したら（Mono は押したときに値を確定しない）離した後で値を確定し、ButtonClicked を上げる
            if (grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                grid.BeginInvoke(new Action(() =>
                {
                    if (grid.IsCurrentCellInEditMode)
                    {
                        grid.EndEdit();
                    }
                }));
            }
            int from = dragFromRow;
            dragFromRow = -1;
            SheetView sheet = ActiveSheet;
            if (from < 0 || sheet == null)
            {
                return;
            }
            DataGridView.HitTestInfo hit = grid.HitTest(e.X, e.Y);
            int to = hit.RowIndex;
            if (to < 0 || to == from)
            {
                return;
            }
            int count = 1;
            if (AllowRowMoveMultiple && grid.SelectedRows.Count > 1 && grid.Rows[from].Selected)
            {
                from = grid.SelectedRows.Cast<DataGridViewRow>().Min(x => x.Index);
                count = grid.SelectedRows.Count;
            }
            // This stub never moves rows itself, on a bound or an unbound sheet; it only reports
            // the source, target and count, unlike the library, which moves the rows of an unbound
            // sheet when AllowRowMove is set.
            RowDragMoveCompleted?.Invoke(this, new DragMoveCompletedEventArgs(from, to, count));
        }

        #endregion

        #region 操作（SpreadActions）の実行

        private bool RunAction(SpreadAction action)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
            {
                return action == SpreadActions.None;
            }
            int r = sheet.ActiveRowIndex;
            int c = sheet.ActiveColumnIndex;
            switch (action.Name)
            {
                case nameof(SpreadActions.None):
                // Undo and Redo report the key as handled but change nothing in this stub, unlike
                // the library, which keeps an undo history.
                case nameof(SpreadActions.Undo):
                case nameof(SpreadActions.Redo):
                    return true;
                case nameof(SpreadActions.StartEditing):
                // In this stub all three only start an ordinary edit with the text selected; the
                // library starts a formula edit for StartEditingFormula and opens the cell type's
                // popup editor for ShowSubEditor.
                case nameof(SpreadActions.StartEditingFormula):
                case nameof(SpreadActions.ShowSubEditor):
                    grid.BeginEdit(true);
                    return true;
                case nameof(SpreadActions.ComboShowList):
                    grid.BeginEdit(true);
                    if (grid.EditingControl is ComboBox box)
                    {
                        box.DroppedDown = true;
                    }
                    return true;
                case nameof(SpreadActions.StopEditing):
                    grid.EndEdit();
                    return true;
                case nameof(SpreadActions.CancelEditing):
                    grid.CancelEdit();
                    grid.EndEdit();
                    return true;
                case nameof(SpreadActions.ClearCell):
                    ClearCells(sheet, new[] { new CellRange(r, c, 1, 1) });
                    return true;
                case nameof(SpreadActions.DateTimeNow):
                    if (r < sheet.RowCount && c < sheet.ColumnCount && sheet.Cells[r, c].CellType is DateTimeCellType && !sheet.Cells[r, c].Locked)
                    {
                        sheet.Cells[r, c].Value = DateTime.Now;
                        Change?.Invoke(this, new ChangeEventArgs(rootView, r, c));
                    }
                    return true;
                case nameof(SpreadActions.ClipboardCopy):
                    return CopyToClipboard(sheet, false);
                case nameof(SpreadActions.ClipboardCopyAsStringSkipHidden):
                    return CopyToClipboard(sheet, true);
                case nameof(SpreadActions.ClipboardCut):
                case nameof(SpreadActions.ClipboardCutAsStringSkipHidden):
                    CopyToClipboard(sheet, action == SpreadActions.ClipboardCutAsStringSkipHidden);
                    ClearCells(sheet, SelectionOrActive(sheet));
                    return true;
                case nameof(SpreadActions.ClipboardPasteAll):
                    return PasteFromClipboard(sheet, false);
                case nameof(SpreadActions.ClipboardPasteAsStringSkipHidden):
                    return PasteFromClipboard(sheet, true);
                case nameof(SpreadActions.SelectRow):
                    sheet.ClearSelection();
                    sheet.AddSelection(r, -1, 1, -1);
                    return true;
                case nameof(SpreadActions.SelectColumn):
                    sheet.ClearSelection();
                    sheet.AddSelection(-1, c, -1, 1);
                    return true;
                case nameof(SpreadActions.SelectSheet):
                    sheet.ClearSelection();
                    sheet.AddSelection(-1, -1, -1, -1);
                    return true;
                default:
                    return MoveActiveCell(sheet, action.Name);
            }
        }

        /// <summary>MoveTo* / ExtendTo* の移動。Extend は移動元から移動先までを選択する。</summary>
        private bool MoveActiveCell(SheetView sheet, string name)
        {
            if (sheet.RowCount == 0 || sheet.ColumnCount == 0)
            {
                return true;
            }
            grid.EndEdit();
            int r = sheet.ActiveRowIndex;
            int c = sheet.ActiveColumnIndex;
            int page = Math.Max(1, grid.DisplayedRowCount(false));
            int pageCols = Math.Max(1, grid.DisplayedColumnCount(false));
            bool extend = name.StartsWith("ExtendTo", StringComparison.Ordinal);
            string target = name.Substring(extend ? "ExtendTo".Length : "MoveTo".Length);
            int nr = r, nc = c;
            switch (target)
            {
                case "NextRow": nr = NextVisibleRow(sheet, r, 1); break;
                case "PreviousRow": nr = NextVisibleRow(sheet, r, -1); break;
                case "NextColumnVisual": nc = NextVisibleColumn(sheet, c, 1); break;
                case "PreviousColumnVisual": nc = NextVisibleColumn(sheet, c, -1); break;
                case "NextColumnWrap":
                    nc = NextVisibleColumn(sheet, c, 1);
                    if (nc == c)
                    {
                        nc = NextVisibleColumn(sheet, -1, 1);
                        nr = NextVisibleRow(sheet, r, 1);
                    }
                    break;
                case "PreviousColumnWrap":
                    nc = NextVisibleColumn(sheet, c, -1);
                    if (nc == c)
                    {
                        nc = NextVisibleColumn(sheet, sheet.ColumnCount, -1);
                        nr = NextVisibleRow(sheet, r, -1);
                    }
                    break;
                case "NextPageOfRows": nr = Math.Min(sheet.RowCount - 1, r + page); break;
                case "PreviousPageOfRows": nr = Math.Max(0, r - page); break;
                case "NextPageOfColumns": nc = Math.Min(sheet.ColumnCount - 1, c + pageCols); break;
                case "PreviousPageOfColumns": nc = Math.Max(0, c - pageCols); break;
                case "FirstColumn": nc = NextVisibleColumn(sheet, -1, 1); break;
                case "LastColumn": nc = NextVisibleColumn(sheet, sheet.ColumnCount, -1); break;
                case "FirstCell": nr = NextVisibleRow(sheet, -1, 1); nc = NextVisibleColumn(sheet, -1, 1); break;
                case "LastCell": nr = NextVisibleRow(sheet, sheet.RowCount, -1); nc = NextVisibleColumn(sheet, sheet.ColumnCount, -1); break;
                default:
                    return false;
            }
            sheet.SetActiveCell(nr, nc);
            sheet.ClearSelection();
            if (extend)
            {
                sheet.AddSelection(Math.Min(r, nr), Math.Min(c, nc), Math.Abs(nr - r) + 1, Math.Abs(nc - c) + 1);
            }
            else
            {
                sheet.AddSelection(nr, nc, 1, 1);
            }
            ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
            return true;
        }

        private static int NextVisibleRow(SheetView sheet, int from, int step)
        {
            for (int r = from + step; r >= 0 && r < sheet.RowCount; r += step)
            {
                if (sheet.Rows[r].Visible)
                {
                    return r;
                }
            }
            return Math.Max(0, Math.Min(from, sheet.RowCount - 1));
        }

        private static int NextVisibleColumn(SheetView sheet, int from, int step)
        {
            for (int c = from + step; c >= 0 && c < sheet.ColumnCount; c += step)
            {
                if (sheet.Columns[c].Visible)
                {
                    return c;
                }
            }
            return Math.Max(0, Math.Min(from, sheet.ColumnCount - 1));
        }

        private static CellRange[] SelectionOrActive(SheetView sheet)
        {
            CellRange[] ranges = sheet.GetSelections();
            return ranges.Length > 0 ? ranges : new[] { new CellRange(sheet.ActiveRowIndex, sheet.ActiveColumnIndex, 1, 1) };
        }

        /// <summary>範囲（-1 は全体）を行・列の位置の列にする。</summary>
        private static IEnumerable<(int Row, int Column)> CellsOf(SheetView sheet, CellRange range)
        {
            int r0 = range.Row == -1 ? 0 : range.Row;
            int r1 = range.Row == -1 ? sheet.RowCount : Math.Min(sheet.RowCount, range.Row + range.RowCount);
            int c0 = range.Column == -1 ? 0 : range.Column;
            int c1 = range.Column == -1 ? sheet.ColumnCount : Math.Min(sheet.ColumnCount, range.Column + range.ColumnCount);
            for (int r = Math.Max(0, r0); r < r1; r++)
            {
                for (int c = Math.Max(0, c0); c < c1; c++)
                {
                    yield return (r, c);
                }
            }
        }

        private void ClearCells(SheetView sheet, IEnumerable<CellRange> ranges)
        {
            foreach (CellRange range in ranges)
            {
                foreach ((int r, int c) in CellsOf(sheet, range))
                {
                    Cell cell = sheet.Cells[r, c];
                    if (!cell.Locked && sheet.IsEditableMode && cell.Value != null)
                    {
                        cell.Value = cell.CellType is CheckBoxCellType ? (object)false : null;
                        Change?.Invoke(this, new ChangeEventArgs(rootView, r, c));
                    }
                }
            }
        }

        /// <summary>選択範囲（なければアクティブセル）の文字をタブ区切りでクリップボードへ。</summary>
        private bool CopyToClipboard(SheetView sheet, bool skipHidden)
        {
            if (!AutoClipboard)
            {
                return false;
            }
            CellRange[] ranges = SelectionOrActive(sheet);
            var rowsByIndex = ranges.SelectMany(x => CellsOf(sheet, x))
                .Where(p => !skipHidden || (sheet.Rows[p.Row].Visible && sheet.Columns[p.Column].Visible))
                .GroupBy(p => p.Row).OrderBy(g => g.Key);
            var sb = new StringBuilder();
            foreach (var line in rowsByIndex)
            {
                sb.Append(string.Join("\t", line.OrderBy(p => p.Column).Select(p => sheet.Cells[p.Row, p.Column].Text)));
                sb.Append("\r\n");
            }
            if (sb.Length > 0)
            {
                Clipboard.SetText(sb.ToString());
            }
            return true;
        }

        /// <summary>クリップボードの文字（タブ・改行区切り）をアクティブセルから貼る。ロックされたセルは飛ばす。</summary>
        private bool PasteFromClipboard(SheetView sheet, bool skipHidden)
        {
            if (!AutoClipboard)
            {
                return false;
            }
            if (!sheet.IsEditableMode || !Clipboard.ContainsText())
            {
                return true;
            }
            string text = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n');
            string[][] values = text.Split('\n').Select(l => l.Split('\t')).ToArray();
            var targets = new List<(int Row, int Column, string Text)>();
            if (ClipboardPasteToFill && values.Length == 1 && values[0].Length == 1 && sheet.SelectionCount > 0)
            {
                foreach (CellRange range in sheet.GetSelections())
                {
                    targets.AddRange(CellsOf(sheet, range).Select(p => (p.Row, p.Column, values[0][0])));
                }
            }
            else
            {
                int r = sheet.ActiveRowIndex;
                foreach (string[] line in values)
                {
                    while (skipHidden && r < sheet.RowCount && !sheet.Rows[r].Visible)
                    {
                        r++;
                    }
                    if (r >= sheet.RowCount)
                    {
                        break;
                    }
                    int c = sheet.ActiveColumnIndex;
                    foreach (string value in line)
                    {
                        while (skipHidden && c < sheet.ColumnCount && !sheet.Columns[c].Visible)
                        {
                            c++;
                        }
                        if (c >= sheet.ColumnCount)
                        {
                            break;
                        }
                        targets.Add((r, c, value));
                        c++;
                    }
                    r++;
                }
            }
            foreach ((int r, int c, string value) in targets)
            {
                if (sheet.Cells[r, c].Locked)
                {
                    continue;
                }
                EditError? error = sheet.ApplyUserText(r, c, value);
                if (error != null)
                {
                    RaiseError(error.Value, r, c);
                    continue;
                }
                Change?.Invoke(this, new ChangeEventArgs(rootView, r, c));
            }
            return true;
        }

        #endregion

        /// <summary>表の部分（DataGridView）。キー割り当てとクリックの取り消しを FpSpread に渡す。</summary>
        private sealed class SpreadGrid : DataGridView
        {
            private readonly FpSpread owner;

            public SpreadGrid(FpSpread owner)
            {
                this.owner = owner;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                AutoGenerateColumns = false;
                VirtualMode = true;
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                BackgroundColor = SystemColors.Window;
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            }

            /// <summary>行見出しに行番号（1 から）を描く。</summary>
            protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
            {
                base.OnRowPostPaint(e);
                if (RowHeadersVisible)
                {
                    var bounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth, e.RowBounds.Height);
                    TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), RowHeadersDefaultCellStyle.Font ?? Font, bounds,
                        RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
                }
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (owner.ProcessMappedKey(keyData))
                {
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                if (owner.ProcessMappedChar(e.KeyChar))
                {
                    e.Handled = true;
                    return;
                }
                base.OnKeyPress(e);
            }

            /// <summary>右ボタンはセルの CellClick だけ上げ、選択も編集も変えない（Mono の DataGridView はここで選択を変える）。</summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                if (e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.Cell)
                {
                    Rectangle bounds = GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
                    owner.RaiseCellClick(new DataGridViewCellMouseEventArgs(hit.ColumnIndex, hit.RowIndex, e.X - bounds.X, e.Y - bounds.Y, e));
                    return;
                }
                base.OnMouseDown(e);
            }

            private Point lastDown = new Point(-9, -9);
            private int lastDownTick;

            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
            {
                // ダブルクリックは同じセルの 2 度目の押下で知らせる（CellClick の受け手が始めたドラッグがボタンを離す知らせを取ると、
                // Mono は離したときの DoubleClick を上げず、押下の Clicks も当てにならない）
                bool isDouble = e.Button == MouseButtons.Left && e.RowIndex == lastDown.Y && e.ColumnIndex == lastDown.X
                    && unchecked(Environment.TickCount - lastDownTick) <= SystemInformation.DoubleClickTime;
                lastDown = isDouble || e.Button != MouseButtons.Left ? new Point(-9, -9) : new Point(e.ColumnIndex, e.RowIndex);
                lastDownTick = Environment.TickCount;
                // 見出しのクリックは ColumnHeaderMouseClick / RowHeaderMouseClick で知らせる
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && owner.RaiseCellClick(e))
                {
                    return;
                }
                base.OnCellMouseDown(e);
                if (isDouble)
                {
                    owner.RaiseCellDoubleClick(e);
                }
            }

            protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
            {
                owner.RaiseCellClick(e);
                base.OnColumnHeaderMouseClick(e);
            }

            protected override void OnRowHeaderMouseClick(DataGridViewCellMouseEventArgs e)
            {
                owner.RaiseCellClick(e);
                base.OnRowHeaderMouseClick(e);
            }
        }
    }
}
