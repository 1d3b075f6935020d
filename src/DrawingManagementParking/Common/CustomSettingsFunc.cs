/*
 * Turns string codes held in the application settings (Properties.Settings.Default) into yes/no
 * checks that the direct search, CAD search, Excel add-in and viewer code can ask about. Each
 * method reads one setting on every call and compares it with a fixed code such as "1", "2" or
 * "3". The methods share no state other than that settings object, and they can be called in any
 * order.
 */
namespace DrawingManagementParking.Common
{
    /// <summary>
    /// パーキング用：直接検索カスタム設定関連の処理を纏めたクラス
    /// </summary>
    class CustomSettingsFunc
    {
        /// <summary>
        /// 「直接検索カスタム設定：エンター押下項目」が「エツラン図フォーカス」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：エンター押下項目」が「エツラン図フォーカス」か</returns>
        public static bool IsCustomEnterEtsuranForcus()
        {
            // DirectSearchCustomEnter holds one code: "1" here and "2" in the next method. Any
            // other value, including null, makes both return false.
            return Properties.Settings.Default.DirectSearchCustomEnter == "1";
        }

        /// <summary>
        /// 「直接検索カスタム設定：エンター押下項目」が「属性図フォーカス」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：エンター押下項目」が「属性図フォーカス」か</returns>
        public static bool IsCustomEnterPropertyForcus()
        {
            return Properties.Settings.Default.DirectSearchCustomEnter == "2";
        }

        /// <summary>
        /// 「直接検索カスタム設定：エンター押下項目」が「実行」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：エンター押下項目」が「実行」か</returns>
        public static bool IsCustomEnterExecute()
        {
            // Reads its own setting, DirectSearchCustomExecute, not DirectSearchCustomEnter.
            // Because Equals is called on the setting value, a null value throws
            // NullReferenceException instead of returning false. The same holds for every other
            // Equals-based check in this class.
            return Properties.Settings.Default.DirectSearchCustomExecute.Equals("1");
        }

        /// <summary>
        /// 「直接検索カスタム設定：エンター押下項目」が「閉じる」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：エンター押下項目」が「閉じる」か</returns>
        public static bool IsCustomClose()
        {
            // Reads DirectSearchCustomClose, a separate setting from DirectSearchCustomEnter. True
            // only when the stored value is "1".
            return Properties.Settings.Default.DirectSearchCustomClose.Equals("1");
        }

        /// <summary>
        /// 「直接検索カスタム設定：アクティブ時フォーカス位置」が「管理NOフォーカス」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：アクティブ時フォーカス位置」が「管理NOフォーカス」か</returns>
        public static bool IsCustomActiveKanriNoForcus()
        {
            // The three active-focus checks split one setting, DirectSearchCustomForcus, into "1",
            // "2" and "3". At most one of them can be true. An empty, null or unknown value makes
            // all three false.
            return Properties.Settings.Default.DirectSearchCustomForcus == "1";
        }

        /// <summary>
        /// 「直接検索カスタム設定：アクティブ時フォーカス位置」が「エツラン図フォーカス」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：アクティブ時フォーカス位置」が「エツラン図フォーカス」か</returns>
        public static bool IsCustomActiveEtsuranForcus()
        {
            return Properties.Settings.Default.DirectSearchCustomForcus == "2";
        }

        /// <summary>
        /// 「直接検索カスタム設定：アクティブ時フォーカス位置」が「属性図フォーカス」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：アクティブ時フォーカス位置」が「属性図フォーカス」か</returns>
        public static bool IsCustomActivePropertyForcus()
        {
            return Properties.Settings.Default.DirectSearchCustomForcus == "3";
        }

        /// <summary>
        /// 「直接検索カスタム設定：ウィンドウアクティブ時管理NOクリア」が「ON」かどうかを返す
        /// </summary>
        /// <returns>「直接検索カスタム設定：ウィンドウアクティブ時管理NOクリア」が「ON」か</returns>
        public static bool IsCustomActiveKanriNoClear()
        {
            // True only for "1", so any other stored value counts as OFF.
            return Properties.Settings.Default.DirectSearchCustomClearKanriNo.Equals("1");
        }

        /// <summary>
        /// 「直接検索カスタム設定：エツランの表示」が「シングルビュー」かどうか
        /// </summary>
        /// <returns>「直接検索カスタム設定：エツランの表示」が「シングルビュー」か</returns>
        public static bool IsCustomEtsuranSingleViewer()
        {
            return Properties.Settings.Default.DirectSearchCustomEtsuran.Equals("1");
        }

        /// <summary>
        /// 「CAD絞込検索カスタム設定：図面の表示」が「シングルビュー」かどうか
        /// </summary>
        /// <returns>「CAD絞込検索カスタム設定：図面の表示」が「シングルビュー」か</returns>
        public static bool IsCustomSearchOnlySingleViewer()
        {
            // Reads SearchOnlyCustom, which is separate from the direct-search Etsuran setting
            // above it.
            return Properties.Settings.Default.SearchOnlyCustom.Equals("1");
        }

        /// <summary>
        /// 「EXCELアドイン設定」の値を取得
        /// </summary>
        /// <returns>Excelアドインの起動部署名</returns>
        public static string IsExcelAddinCustom()
        {
            // Returns the raw setting string without checking it, so the caller gets null or an
            // empty string unchanged.
            return Properties.Settings.Default.ExcelAddinCustom;
        }

        /// <summary>
        /// 「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「選択した画面情報で表示毎に開く」かどうか
        /// </summary>
        /// <returns>「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「選択した画面情報で表示毎に開く」か</returns>
        public static bool IsCheckEveryTimeZumenViewer()
        {
            // ZumenViewerCustom codes are "1" here, "2" and "3" in the next two methods.
            return Properties.Settings.Default.ZumenViewerCustom == "1";
        }


        /// <summary>
        /// 「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「新規ウィンドウで常に開く」かどうか
        /// </summary>
        /// <returns>「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「新規ウィンドウで常に開く」か</returns>
        public static bool IsNewAlwaysZumenViewer()
        {
            return Properties.Settings.Default.ZumenViewerCustom == "2";
        }

        /// <summary>
        /// 「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「既存ウィンドウで常に開く」かどうか
        /// </summary>
        /// <returns>「ビューワカスタム設定⇒起動方法⇒ビューワ起動ボタン押下時設定」が「既存ウィンドウで常に開く」か</returns>
        /// <remarks>null の場合も「既存ウィンドウで常に開く」とする</remarks>
        public static bool IsExistingAlwaysZumenViewer()
        {
            // A null setting also counts as code "3", so an unset value opens the existing window.
            // An empty string or an unknown code such as "4" makes all three viewer checks false.
            return (Properties.Settings.Default.ZumenViewerCustom == "3") ||
                (Properties.Settings.Default.ZumenViewerCustom == null);

        }
    }
}
