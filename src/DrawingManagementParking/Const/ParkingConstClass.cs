// ParkingConstClass: パーキング用定数の分類クラス群 (画面は using static で取り込む。今の画面が名前で参照する定数はない)
namespace DrawingManagementParking.Const
{
    /// <summary>
    /// パーキング用定数の分類
    /// </summary>
    public static class ParkingConstClass
    {
        /// <summary>共通</summary>
        public static class ConstCommonClass { }

        /// <summary>ダイアログ</summary>
        public static class ConstDialogClass { }

        /// <summary>ファイル</summary>
        public static class ConstFileClass { }

        /// <summary>メッセージ</summary>
        public static class ConstMessage { }

        /// <summary>パーキング固有</summary>
        public static class ConstParkingClass { }

        /// <summary>印刷</summary>
        public static class ConstPrintClass { }

        /// <summary>スプレッド</summary>
        public static class ConstSpreadClass { }
    }
}
