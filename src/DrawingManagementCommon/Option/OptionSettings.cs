using System.Data;
using DrawingManagementCommon.Data;
using Stec.Common.Log;

namespace DrawingManagementCommon.Option
{
    /// <summary>
    /// オプション設定（SystemTables.Options）
    /// </summary>
    public static class OptionSettings
    {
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
                StecLogger.Info("  " + string.Join(" = ", row.ItemArray));
            }
        }
    }
}
