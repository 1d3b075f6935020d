// FarPoint Spread の代替（スタンドイン）: FarPoint.Win.Spread.Model（セル範囲とデータモデル）。
// Stands in for FarPoint Spread for Windows Forms (FarPoint.Win.Spread.Model namespace).
using System;

namespace FarPoint.Win.Spread.Model
{
    /// <summary>セルの範囲。行選択では Column と ColumnCount が -1、列選択では Row と RowCount が -1。</summary>
    public class CellRange
    {
        /// <summary>
        /// Spread's own CellRange has a public constructor. This one is internal, so only this
        /// assembly can create ranges, and outside code gets them from the sheet's selection
        /// methods.
        /// </summary>
        internal CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; }

        public int Column { get; }

        public int RowCount { get; }

        public int ColumnCount { get; }

        /// <summary>範囲がセル (row, column) を含むか。</summary>
        internal bool Contains(int row, int column)
        {
            bool rowIn = Row == -1 || (row >= Row && row < Row + RowCount);
            bool colIn = Column == -1 || (column >= Column && column < Column + ColumnCount);
            return rowIn && colIn;
        }
    }

    /// <summary>セル参照の書き方。</summary>
    public enum ReferenceStyle
    {
        A1,
        R1C1,
    }

    /// <summary>データモデルの変更の種類。</summary>
    public enum SheetDataModelEventType
    {
        /// <summary>セルの値が変わった。</summary>
        CellsUpdated,
        /// <summary>行が追加・削除された、またはデータソースが変わった。</summary>
        RowsChanged,
    }

    /// <summary>データモデルの変更。Row/Column が -1 のときは範囲全体。</summary>
    public class SheetDataModelEventArgs : EventArgs
    {
        internal SheetDataModelEventArgs(SheetDataModelEventType type, int row, int column)
        {
            Type = type;
            Row = row;
            Column = column;
        }

        public SheetDataModelEventType Type { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void SheetDataModelEventHandler(object sender, SheetDataModelEventArgs e);

    /// <summary>シートのセルの値を持つモデル。値の変更を Changed で知らせる。</summary>
    public class DefaultSheetDataModel
    {
        /// <summary>
        /// Spread's DefaultSheetDataModel can be built through public constructors that take row
        /// and column counts. Here only the sheet creates one, and it is tied to that sheet.
        /// </summary>
        internal DefaultSheetDataModel(SheetView sheet)
        {
            Sheet = sheet;
        }

        internal SheetView Sheet { get; }

        /// <summary>false のとき、複数セルの変更もセルごとに知らせる。true のとき、まとめて範囲全体（-1）で知らせる。</summary>
        public bool UnionedChangeCellRange { get; set; } = true;

        public event SheetDataModelEventHandler Changed;

        internal void RaiseCellChanged(int row, int column)
        {
            Changed?.Invoke(this, new SheetDataModelEventArgs(SheetDataModelEventType.CellsUpdated, row, column));
        }

        internal void RaiseRangeChanged(int row, int column, int rowCount, int columnCount)
        {
            if (Changed == null)
            {
                return;
            }
            if (UnionedChangeCellRange || rowCount <= 0 || columnCount <= 0)
            {
                Changed(this, new SheetDataModelEventArgs(SheetDataModelEventType.CellsUpdated,
                    rowCount == 1 ? row : -1, columnCount == 1 ? column : -1));
                return;
            }
            for (int r = row; r < row + rowCount; r++)
            {
                for (int c = column; c < column + columnCount; c++)
                {
                    Changed(this, new SheetDataModelEventArgs(SheetDataModelEventType.CellsUpdated, r, c));
                }
            }
        }

        internal void RaiseRowsChanged()
        {
            Changed?.Invoke(this, new SheetDataModelEventArgs(SheetDataModelEventType.RowsChanged, -1, -1));
        }
    }

    /// <summary>シートのモデルの組。</summary>
    public class SheetModels
    {
        internal SheetModels(SheetView sheet)
        {
            Data = new DefaultSheetDataModel(sheet);
        }

        public DefaultSheetDataModel Data { get; }
    }
}
