// FarPoint Spread の代替（スタンドイン）: 列挙型・キー割り当て・外観の設定。
// Stands in for FarPoint Spread for Windows Forms: enums, input maps, appearance settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    /// <summary>シートの操作モード。</summary>
    public enum OperationMode
    {
        /// <summary>セル単位に選択・編集する。</summary>
        Normal,
        /// <summary>選択だけ（編集しない）。</summary>
        ReadOnly,
        /// <summary>行単位に選択し、セルを編集する。</summary>
        RowMode,
        /// <summary>1 行だけ選択（編集しない）。</summary>
        SingleSelect,
        /// <summary>クリックで行の選択を切り替える（編集しない）。</summary>
        MultiSelect,
        /// <summary>Shift/Ctrl で複数行を選択（編集しない）。</summary>
        ExtendedSelect,
    }

    /// <summary>セルの横位置。</summary>
    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right,
    }

    /// <summary>セルの縦位置。</summary>
    public enum CellVerticalAlignment
    {
        General,
    }

    /// <summary>アクティブセルを表示するときの縦位置。</summary>
    public enum VerticalPosition
    {
        Nearest,
        Top,
        Center,
    }

    /// <summary>アクティブセルを表示するときの横位置。</summary>
    public enum HorizontalPosition
    {
        Nearest,
        Center,
    }

    /// <summary>分割ボックスの表示。</summary>
    public enum SplitBoxPolicy
    {
        AsNeeded,
        Never,
    }

    /// <summary>シートタブの表示。</summary>
    public enum TabStripPolicy
    {
        AsNeeded,
    }

    /// <summary>シートタブの位置。</summary>
    public enum TabStripPlacement
    {
        Bottom,
    }

    /// <summary>並べ替えの表示。</summary>
    public enum SortIndicator
    {
        None,
        Ascending,
        Descending,
    }

    /// <summary>クリップボード操作にヘッダーを含めるか。</summary>
    [Flags]
    public enum ClipboardOptions
    {
        /// <summary>
        /// Only NoHeaders exists in this stub, and FpSpread never copies headers, unlike the
        /// library, which also has flags for row and column headers on the clipboard.
        /// </summary>
        NoHeaders = 0,
    }

    /// <summary>ブロック選択で選べる単位。</summary>
    [Flags]
    public enum SelectionBlockOptions
    {
        Cells = 1,
        Columns = 4,
    }

    /// <summary>Error イベントの種類。</summary>
    public enum EditError
    {
        /// <summary>ロックされたセルを編集しようとした。</summary>
        ReadOnly,
        /// <summary>入力された文字列をセル型が値に変換できない。</summary>
        ParseError,
        /// <summary>書式の解釈の誤り（コードが比べる値。この代替は変換の誤りを ParseError で知らせ、これは上げない）。</summary>
        Parsing,
        /// <summary>値がセル型の許す範囲外。</summary>
        NotAllowValue,
        /// <summary>値の初期化の誤り（コードが比べる値。この代替は上げない）。</summary>
        Reset,
    }

    /// <summary>キー割り当ての適用場面。</summary>
    public enum InputMapMode
    {
        /// <summary>スプレッドにフォーカスがある（編集中でない）。</summary>
        WhenFocused,
        /// <summary>編集コントロールにフォーカスがある（編集中）。</summary>
        WhenAncestorOfFocused,
    }

    /// <summary>キー（と修飾キー）の組。</summary>
    public class Keystroke
    {
        public Keystroke(Keys keyCode, Keys modifiers)
        {
            KeyData = keyCode | modifiers;
        }

        public Keystroke(char keyChar)
        {
            KeyChar = keyChar;
        }

        internal Keys KeyData { get; }

        internal char KeyChar { get; }

        public override bool Equals(object obj) => obj is Keystroke k && k.KeyData == KeyData && k.KeyChar == KeyChar;

        public override int GetHashCode() => ((int)KeyData * 31) ^ KeyChar;
    }

    /// <summary>キーで実行する操作。名前で識別する。</summary>
    public sealed class SpreadAction
    {
        internal SpreadAction(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>スプレッドの操作の一覧（InputMap に割り当てる）。</summary>
    public static class SpreadActions
    {
        public static readonly SpreadAction None = new SpreadAction(nameof(None));
        public static readonly SpreadAction StartEditing = new SpreadAction(nameof(StartEditing));
        public static readonly SpreadAction StartEditingFormula = new SpreadAction(nameof(StartEditingFormula));
        public static readonly SpreadAction StopEditing = new SpreadAction(nameof(StopEditing));
        public static readonly SpreadAction CancelEditing = new SpreadAction(nameof(CancelEditing));
        public static readonly SpreadAction ClearCell = new SpreadAction(nameof(ClearCell));
        public static readonly SpreadAction ClipboardCopy = new SpreadAction(nameof(ClipboardCopy));
        public static readonly SpreadAction ClipboardCut = new SpreadAction(nameof(ClipboardCut));
        public static readonly SpreadAction ClipboardPasteAll = new SpreadAction(nameof(ClipboardPasteAll));
        public static readonly SpreadAction ClipboardCopyAsStringSkipHidden = new SpreadAction(nameof(ClipboardCopyAsStringSkipHidden));
        public static readonly SpreadAction ClipboardCutAsStringSkipHidden = new SpreadAction(nameof(ClipboardCutAsStringSkipHidden));
        public static readonly SpreadAction ClipboardPasteAsStringSkipHidden = new SpreadAction(nameof(ClipboardPasteAsStringSkipHidden));
        public static readonly SpreadAction ComboShowList = new SpreadAction(nameof(ComboShowList));
        public static readonly SpreadAction ShowSubEditor = new SpreadAction(nameof(ShowSubEditor));
        public static readonly SpreadAction DateTimeNow = new SpreadAction(nameof(DateTimeNow));
        public static readonly SpreadAction SelectRow = new SpreadAction(nameof(SelectRow));
        public static readonly SpreadAction SelectColumn = new SpreadAction(nameof(SelectColumn));
        public static readonly SpreadAction SelectSheet = new SpreadAction(nameof(SelectSheet));
        public static readonly SpreadAction Undo = new SpreadAction(nameof(Undo));
        public static readonly SpreadAction Redo = new SpreadAction(nameof(Redo));
        public static readonly SpreadAction MoveToNextRow = new SpreadAction(nameof(MoveToNextRow));
        public static readonly SpreadAction MoveToPreviousRow = new SpreadAction(nameof(MoveToPreviousRow));
        public static readonly SpreadAction MoveToNextColumnVisual = new SpreadAction(nameof(MoveToNextColumnVisual));
        public static readonly SpreadAction MoveToPreviousColumnVisual = new SpreadAction(nameof(MoveToPreviousColumnVisual));
        public static readonly SpreadAction MoveToNextColumnWrap = new SpreadAction(nameof(MoveToNextColumnWrap));
        public static readonly SpreadAction MoveToPreviousColumnWrap = new SpreadAction(nameof(MoveToPreviousColumnWrap));
        public static readonly SpreadAction MoveToNextPageOfRows = new SpreadAction(nameof(MoveToNextPageOfRows));
        public static readonly SpreadAction MoveToPreviousPageOfRows = new SpreadAction(nameof(MoveToPreviousPageOfRows));
        public static readonly SpreadAction MoveToNextPageOfColumns = new SpreadAction(nameof(MoveToNextPageOfColumns));
        public static readonly SpreadAction MoveToPreviousPageOfColumns = new SpreadAction(nameof(MoveToPreviousPageOfColumns));
        public static readonly SpreadAction MoveToFirstColumn = new SpreadAction(nameof(MoveToFirstColumn));
        public static readonly SpreadAction MoveToLastColumn = new SpreadAction(nameof(MoveToLastColumn));
        public static readonly SpreadAction MoveToFirstCell = new SpreadAction(nameof(MoveToFirstCell));
        public static readonly SpreadAction MoveToLastCell = new SpreadAction(nameof(MoveToLastCell));
        public static readonly SpreadAction ExtendToNextRow = new SpreadAction(nameof(ExtendToNextRow));
        public static readonly SpreadAction ExtendToPreviousRow = new SpreadAction(nameof(ExtendToPreviousRow));
        public static readonly SpreadAction ExtendToNextColumnVisual = new SpreadAction(nameof(ExtendToNextColumnVisual));
        public static readonly SpreadAction ExtendToPreviousColumnVisual = new SpreadAction(nameof(ExtendToPreviousColumnVisual));
        public static readonly SpreadAction ExtendToNextPageOfRows = new SpreadAction(nameof(ExtendToNextPageOfRows));
        public static readonly SpreadAction ExtendToPreviousPageOfRows = new SpreadAction(nameof(ExtendToPreviousPageOfRows));
        public static readonly SpreadAction ExtendToNextPageOfColumns = new SpreadAction(nameof(ExtendToNextPageOfColumns));
        public static readonly SpreadAction ExtendToPreviousPageOfColumns = new SpreadAction(nameof(ExtendToPreviousPageOfColumns));
        public static readonly SpreadAction ExtendToFirstColumn = new SpreadAction(nameof(ExtendToFirstColumn));
        public static readonly SpreadAction ExtendToLastColumn = new SpreadAction(nameof(ExtendToLastColumn));
        public static readonly SpreadAction ExtendToFirstCell = new SpreadAction(nameof(ExtendToFirstCell));
        public static readonly SpreadAction ExtendToLastCell = new SpreadAction(nameof(ExtendToLastCell));
    }

    /// <summary>キーから操作への割り当て。見つからないキーは Parent に尋ねる。</summary>
    public class InputMap
    {
        private readonly Dictionary<Keystroke, object> map = new Dictionary<Keystroke, object>();

        public InputMap Parent { get; set; }

        public void Put(Keystroke keystroke, object actionMapKey)
        {
            map[keystroke] = actionMapKey;
        }

        /// <summary>キーに割り当てた操作（なければ null）。</summary>
        internal object Get(Keystroke keystroke)
        {
            for (InputMap m = this; m != null; m = m.Parent)
            {
                if (m.map.TryGetValue(keystroke, out object action))
                {
                    return action;
                }
            }
            return null;
        }
    }

    /// <summary>セル・ヘッダーなどの既定の書式。</summary>
    public class StyleInfo
    {
        public CellHorizontalAlignment HorizontalAlignment { get; set; } = CellHorizontalAlignment.General;

        public CellVerticalAlignment VerticalAlignment { get; set; } = CellVerticalAlignment.General;

        public Color NoteIndicatorColor { get; set; } = Color.Red;

        /// <summary>継承元の名前付きスタイル。</summary>
        public string Parent { get; set; }

        public bool Locked { get; set; }

        public FarPoint.Win.VisualStyles VisualStyles { get; set; } = FarPoint.Win.VisualStyles.Auto;

        /// <summary>ヘッダーの描画方法。</summary>
        public object Renderer { get; set; }
    }

    /// <summary>名前付きスタイル（名前と継承元）。</summary>
    public class NamedStyle : StyleInfo
    {
        public NamedStyle(string name, string parent)
        {
            Name = name;
            Parent = parent;
        }

        public string Name { get; }
    }

    /// <summary>名前付きスタイルの一覧。</summary>
    public class NamedStyleCollection : List<NamedStyle>
    {
    }

    /// <summary>見出しの描画方法（色の組）。</summary>
    public class EnhancedColumnHeaderRenderer
    {
        /// <summary>
        /// The two grid-line colors and textRotated are ignored in this stub, and only the normal
        /// background color is ever read (for the column header back color), unlike the library's
        /// renderer, which paints headers with all of these colors.
        /// </summary>
        public EnhancedColumnHeaderRenderer(Color normalBackgroundColor, Color normalGridLineColor, Color activeBackgroundColor,
            Color activeGridLineColor, Color selectedBackgroundColor, Color selectedGridLineColor, bool textRotated)
        {
            NormalBackgroundColor = normalBackgroundColor;
            ActiveBackgroundColor = activeBackgroundColor;
            SelectedBackgroundColor = selectedBackgroundColor;
        }

        internal Color NormalBackgroundColor { get; }

        internal Color ActiveBackgroundColor { get; }

        internal Color SelectedBackgroundColor { get; }

        public FarPoint.Win.VisualStyles VisualStyles { get; set; } = FarPoint.Win.VisualStyles.Auto;
    }

    /// <summary>アクティブセルの枠の描画方法。</summary>
    public class DefaultFocusIndicatorRenderer
    {
    }

    /// <summary>スクロールバーの描画方法。</summary>
    public class DefaultScrollBarRenderer
    {
    }

    /// <summary>スクロールバーの描画方法（拡張）。</summary>
    public class EnhancedScrollBarRenderer
    {
    }

    /// <summary>スクロールバーのボタンの並び（"BackwardLineButton,ThumbTrack,ForwardLineButton" など）。</summary>
    public class FpScrollBarButtonCollection
    {
        public FpScrollBarButtonCollection(string buttons)
        {
            Buttons = buttons;
        }

        internal string Buttons { get; }
    }

    /// <summary>スプレッドのスクロールバーの設定。</summary>
    public class SpreadScrollBar
    {
        public FpScrollBarButtonCollection Buttons { get; set; }

        public string Name { get; set; }

        public object Renderer { get; set; }
    }

    /// <summary>スプレッドの外観のひと揃い。</summary>
    public class SpreadSkin
    {
        /// <summary>
        /// This stub's skin carries only a grid-line color and a header back color, and it offers
        /// only the Default and Classic skins, unlike the library, whose skins also set the sheet,
        /// selection and scroll bar appearance.
        /// </summary>
        internal SpreadSkin(string name, Color gridLineColor, Color headerBackColor)
        {
            Name = name;
            GridLineColor = gridLineColor;
            HeaderBackColor = headerBackColor;
        }

        internal string Name { get; }

        internal Color GridLineColor { get; }

        internal Color HeaderBackColor { get; }
    }

    /// <summary>組み込みの外観。</summary>
    public static class DefaultSpreadSkins
    {
        public static readonly SpreadSkin Default = new SpreadSkin(nameof(Default), SystemColors.ControlDark, SystemColors.Control);

        public static readonly SpreadSkin Classic = new SpreadSkin(nameof(Classic), Color.Gray, SystemColors.Control);
    }
}
