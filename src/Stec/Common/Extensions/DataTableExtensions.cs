/*
 * Copies a table so that no row value that can be cloned is shared with the source.
 */
using System;
using System.Data;

namespace Stec.Common.Extensions
{
    /// <summary>
    /// DataTable の拡張メソッド
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// 列定義と全行を複製した新しい DataTable を返す。
        /// 複製可能な値（配列など）は値そのものも複製し、元の表と共有しない。
        /// </summary>
        public static DataTable DeepCopy(this DataTable table)
        {
            // A null table gives null rather than throwing.
            if (table == null) return null;

            DataTable copy = table.Clone();
            foreach (DataRow src in table.Rows)
            {
                // The values of a deleted row cannot be read, so such rows are left out of the
                // copy.
                if (src.RowState == DataRowState.Deleted) continue;

                object[] values = src.ItemArray;
                for (int i = 0; i < values.Length; i++)
                {
                    // Strings are immutable and their Clone returns the same instance, so they are
                    // skipped.
                    if (values[i] is ICloneable cloneable && !(values[i] is string))
                    {
                        values[i] = cloneable.Clone();
                    }
                }
                copy.Rows.Add(values);
            }
            // Every copied row becomes Unchanged, so the copy carries no pending changes.
            copy.AcceptChanges();
            return copy;
        }
    }
}
