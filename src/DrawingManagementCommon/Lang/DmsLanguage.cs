/*
 * Looks up screen text in the label table by label id, given as an enum value or as a string
 * holding its name or number. When the table, its columns or the id are missing, the id itself is
 * returned so the screen still shows something.
 */
using System.Data;
using DrawingManagementCommon.Data;

namespace DrawingManagementCommon.Lang
{
    /// <summary>
    /// 画面の文言。ラベルマスタ（SystemTables.Labels: LABEL_ID, LABEL）から引く。
    /// </summary>
    public static class DmsLanguage
    {
        public static string GetText(LabelId id)
        {
            return GetText(id.ToString());
        }

        /// <summary>
        /// ラベル ID の文言（マスタに無ければ ID をそのまま返す）
        /// </summary>
        public static string GetText(string id)
        {
            // 番号で渡された ID（((int)LabelId.X).ToString()）は名前に直す
            if (int.TryParse(id, out int number) && System.Enum.IsDefined(typeof(LabelId), number)) id = ((LabelId)number).ToString();
            DataTable labels = SystemTables.Labels;
            if (labels != null && labels.Columns.Contains("LABEL_ID") && labels.Columns.Contains("LABEL"))
            {
                // The rows are scanned in order and the first match wins. The comparison is exact
                // and case-sensitive.
                foreach (DataRow row in labels.Rows)
                {
                    if (id == row["LABEL_ID"].ToString())
                    {
                        return row["LABEL"].ToString();
                    }
                }
            }
            return id;
        }
    }
}
