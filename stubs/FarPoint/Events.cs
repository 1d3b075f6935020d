// FarPoint Spread の代替（スタンドイン）: イベントの引数と委譲型。
// Stands in for FarPoint Spread for Windows Forms: event arguments and delegates.
using System;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    /// <summary>スプレッド全体のビュー（イベントの発生元）。</summary>
    public class SpreadView
    {
        internal SpreadView(FpSpread owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// This stub has no public members, while Spread's SpreadView has many.
        /// </summary>
        internal FpSpread Owner { get; }
    }

    /// <summary>セルのクリック・ダブルクリック。</summary>
    public class CellClickEventArgs : EventArgs
    {
        internal CellClickEventArgs(SpreadView view, int row, int column, int x, int y, MouseButtons button,
            bool columnHeader, bool rowHeader, bool columnFooter)
        {
            View = view;
            Row = row;
            Column = column;
            X = x;
            Y = y;
            Button = button;
            ColumnHeader = columnHeader;
            RowHeader = rowHeader;
            ColumnFooter = columnFooter;
        }

        public SpreadView View { get; }

        public int Row { get; }

        public int Column { get; }

        /// <summary>スプレッド上のマウス位置。</summary>
        public int X { get; }

        public int Y { get; }

        public MouseButtons Button { get; }

        public bool ColumnHeader { get; }

        public bool RowHeader { get; }

        public bool ColumnFooter { get; }

        /// <summary>true にすると、クリックによるアクティブセル・選択の変更をしない。</summary>
        public bool Cancel { get; set; }
    }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

    /// <summary>ユーザーの編集でセルの値が変わった。</summary>
    public class ChangeEventArgs : EventArgs
    {
        public ChangeEventArgs(SpreadView view, int row, int column)
        {
            View = view;
            Row = row;
            Column = column;
        }

        public SpreadView View { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

    /// <summary>セルのボタン・チェックボックス・コンボボックスの操作。</summary>
    public class EditorNotifyEventArgs : EventArgs
    {
        public EditorNotifyEventArgs(SpreadView view, Control editingControl, int row, int column)
        {
            View = view;
            EditingControl = editingControl;
            Row = row;
            Column = column;
        }

        public SpreadView View { get; }

        /// <summary>操作されたコントロール（ボタンならその Text がボタンの文字）。</summary>
        public Control EditingControl { get; }

        public int Row { get; }

        public int Column { get; }
    }

    public delegate void EditorNotifyEventHandler(object sender, EditorNotifyEventArgs e);

    /// <summary>入力の誤り。</summary>
    public class ErrorEventArgs : EventArgs
    {
        internal ErrorEventArgs(EditError editError, int row, int column)
        {
            EditError = editError;
            Row = row;
            Column = column;
        }

        public EditError EditError { get; }

        public int Row { get; }

        public int Column { get; }

        /// <summary>true にすると入力を黙って捨てる（元の値に戻す）。false ならセルに誤りの印も出す。</summary>
        public bool Cancel { get; set; }
    }

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    /// <summary>行のドラッグ移動が終わった。</summary>
    public class DragMoveCompletedEventArgs : EventArgs
    {
        internal DragMoveCompletedEventArgs(int fromIndex, int toIndex, int count)
        {
            FromIndex = fromIndex;
            ToIndex = toIndex;
            Count = count;
        }

        public int FromIndex { get; }

        public int ToIndex { get; }

        public int Count { get; }
    }

    public delegate void DragMoveCompletedEventHandler(object sender, DragMoveCompletedEventArgs e);

    /// <summary>セルの編集を始めようとしている。</summary>
    public class EditModeStartingEventArgs : EventArgs
    {
        internal EditModeStartingEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        /// <summary>true にすると編集を始めない。</summary>
        public bool Cancel { get; set; }
    }

    public delegate void EditModeStartingEventHandler(object sender, EditModeStartingEventArgs e);
}
