// ConstClass: 共通定数の分類クラス群 (画面は using static で取り込む。今の画面が名前で参照する定数はない)
namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 共通定数の分類
    /// </summary>
    public static class ConstClass
    {
        /// <summary>共通</summary>
        public static class ConstCommonClass { }

        /// <summary>ダイアログ</summary>
        public static class ConstDialogClass { }

        /// <summary>エラー</summary>
        public static class ConstErrorClass { }

        /// <summary>例外コード</summary>
        public static class ConstExcCdClass { }

        /// <summary>ファイル</summary>
        public static class ConstFileClass { }

        /// <summary>HTTPステータス</summary>
        public static class ConstHttpStatusClass { }

        /// <summary>印刷</summary>
        public static class ConstPrintClass { }

        /// <summary>セッション</summary>
        public static class ConstSessionClass { }

        /// <summary>スプレッド</summary>
        public static class ConstSpreadClass { }

        /// <summary>システム</summary>
        public static class ConstSystemClass { }

        /// <summary>作業領域</summary>
        public static class ConstWorkAreaClass { }
    }
}
