/*
 * Reads on/off options from the options table by id. Each named helper checks one fixed id through
 * IsEnabled, and outSettings writes every row to the log.
 */
using System.Data;
using DrawingManagementCommon.Data;
using Stec.Common.Log;

namespace DrawingManagementCommon.Option
{
    /// <summary>
    /// オプション設定（SystemTables.Options：OPTION_ID, OPTION_VALUE。"1" で有効）
    /// </summary>
    public static class OptionSettings
    {
        /// <summary>
        /// 図面の表示に Adobe Reader のコントロールを使うか（USE_ADOBE_CONTROL）
        /// </summary>
        public static bool IsUserAdobeControl()
        {
            return IsEnabled("USE_ADOBE_CONTROL");
        }

        /// <summary>
        /// 自己承認（申請者が自分で承認する）を使うか（SELF_APPROVAL）
        /// </summary>
        public static bool IsSelfApproval()
        {
            return IsEnabled("SELF_APPROVAL");
        }

        /// <summary>
        /// 共通のフォルダツリーを使うか（COMMON_FOLDER_TREE）
        /// </summary>
        public static bool IsCommonFolderTree()
        {
            return IsEnabled("COMMON_FOLDER_TREE");
        }

        /// <summary>
        /// オプションが有効か（値が "1"。設定が無ければ無効）
        /// </summary>
        public static bool IsEnabled(string optionId)
        {
            DataTable options = SystemTables.Options;
            // A missing table or a missing column makes every option read as disabled.
            if (options == null || !options.Columns.Contains("OPTION_ID") || !options.Columns.Contains("OPTION_VALUE"))
            {
                return false;
            }
            foreach (DataRow row in options.Rows)
            {
                // Ids are compared exactly and the first matching row decides. A value of " 1 "
                // counts as on after trimming, while "true" or "2" do not.
                if (optionId == row["OPTION_ID"].ToString())
                {
                    return "1" == row["OPTION_VALUE"].ToString().Trim();
                }
            }
            return false;
        }

        /// <summary>
        /// 受け取ったオプション設定をログに出力する
        /// </summary>
        public static void outSettings()
        {
            DataTable options = SystemTables.Options;
            if (options == null)
            {
                return;
            }
            StecLogger.Info("オプション設定 " + options.Rows.Count + " 件");
            foreach (DataRow row in options.Rows)
            {
                // Each row is logged as its column values joined by " = ", for example
                // USE_ADOBE_CONTROL = 1 for a two-column table.
                StecLogger.Info("  " + string.Join(" = ", row.ItemArray));
            }
        }
    }
}
