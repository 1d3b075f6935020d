// ExcelDataReader.DataSet（IExcelDataReader.AsDataSet 拡張のパッケージ）の代替。
// 既定の設定のときと同じ形の DataSet を作る：シートごとに 1 つの DataTable（名前はシート名）、
// 列名は Column0..ColumnN、レコードごとに 1 行（途中の空行は残し、末尾の空行は落とす）、
// 列の値がすべて同じ型ならその列はその型になる。
using System;
using System.Collections.Generic;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>IExcelDataReader を DataSet に読み込む拡張</summary>
    public static class ExcelDataReaderExtensions
    {
        /// <summary>全シートを読み、シートごとの DataTable を持つ DataSet を返す</summary>
        public static DataSet AsDataSet(this IExcelDataReader self)
        {
            // Takes no ExcelDataSetConfiguration, unlike the library's AsDataSet, so the result
            // always has the default shape: no header row and columns named Column0 and up.
            var result = new DataSet();
            self.Reset();
            do
            {
                result.Tables.Add(ReadSheet(self));
            }
            while (self.NextResult());
            result.AcceptChanges();
            self.Reset();
            return result;
        }

        /// <summary>今のシートを 1 つの DataTable に読む</summary>
        private static DataTable ReadSheet(IExcelDataReader reader)
        {
            var rows = new List<object[]>();
            int pendingEmpty = 0;
            int fieldCount = 0;
            while (reader.Read())
            {
                fieldCount = reader.FieldCount;
                var values = new object[fieldCount];
                bool empty = true;
                for (int i = 0; i < fieldCount; i++)
                {
                    values[i] = reader.GetValue(i);
                    if (values[i] != null)
                    {
                        empty = false;
                    }
                }
                if (empty)
                {
                    pendingEmpty++;
                    continue;
                }
                // 値のある行の前の空行だけを残す
                for (; pendingEmpty > 0; pendingEmpty--)
                {
                    rows.Add(new object[fieldCount]);
                }
                rows.Add(values);
            }

            var table = new DataTable(reader.Name);
            for (int c = 0; c < fieldCount; c++)
            {
                table.Columns.Add("Column" + c, ColumnType(rows, c));
            }
            table.BeginLoadData();
            foreach (var values in rows)
            {
                var row = table.NewRow();
                for (int c = 0; c < fieldCount; c++)
                {
                    row[c] = values[c] ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            table.EndLoadData();
            return table;
        }

        /// <summary>列の値がすべて同じ型ならその型、混ざっているか値が無ければ object</summary>
        private static Type ColumnType(List<object[]> rows, int column)
        {
            Type type = null;
            foreach (var values in rows)
            {
                object value = values[column];
                if (value == null)
                {
                    continue;
                }
                if (type == null)
                {
                    type = value.GetType();
                }
                else if (type != value.GetType())
                {
                    return typeof(object);
                }
            }
            return type ?? typeof(object);
        }
    }
}
