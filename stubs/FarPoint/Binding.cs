// FarPoint Spread の代替（スタンドイン）: シートとデータソース（DataTable / DataView / リスト）の結び付け。
// Stands in for FarPoint Spread for Windows Forms: data binding of a sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    /// <summary>シートが表示するデータソース。行は項目（DataRow またはリストの要素）で表す。</summary>
    internal abstract class DataBinding : IDisposable
    {
        /// <summary>行の増減・並びの変化（シートが行を作り直す）。</summary>
        public event EventHandler RowsChanged;

        /// <summary>値の変化（シートが再描画する）。</summary>
        public event EventHandler ValuesChanged;

        public abstract IList<object> Items { get; }

        public abstract IList<string> FieldNames { get; }

        public abstract bool HasField(string field);

        /// <summary>項目の値の型。</summary>
        public abstract Type FieldType(string field);

        public abstract object GetValue(object item, string field);

        public abstract void SetValue(object item, string field, object value);

        /// <summary>位置 index（Items の位置、Count なら末尾）に新しい項目を入れる。</summary>
        public abstract void InsertNew(int index);

        public abstract void Remove(object item);

        public abstract void Dispose();

        protected void OnRowsChanged() => RowsChanged?.Invoke(this, EventArgs.Empty);

        protected void OnValuesChanged() => ValuesChanged?.Invoke(this, EventArgs.Empty);

        public static DataBinding Create(object source)
        {
            switch (source)
            {
                case null:
                    return null;
                case DataTable table:
                    return new TableBinding(table);
                case DataView view:
                    // Binds the view's underlying table, so the view's RowFilter and Sort are not
                    // applied, whereas Spread bound to a DataView shows the view's rows in the
                    // view's order.
                    return new TableBinding(view.Table);
                case DataSet set when set.Tables.Count > 0:
                    // Always takes the first table, whereas Spread picks the table of a DataSet by
                    // the sheet's DataMember.
                    return new TableBinding(set.Tables[0]);
                case IList list:
                    return new ListBinding(list);
                case IListSource listSource:
                    return Create(listSource.GetList());
                default:
                    throw new ArgumentException("DataSource must be a DataTable, DataView, DataSet or IList.", nameof(source));
            }
        }
    }

    /// <summary>DataTable の行（削除済みを除き、Rows の順）。</summary>
    internal sealed class TableBinding : DataBinding
    {
        private readonly DataTable table;
        private List<object> items;

        public TableBinding(DataTable table)
        {
            this.table = table;
            table.RowChanged += Table_RowChanged;
            table.RowDeleted += Table_RowsChanged;
            table.TableCleared += Table_RowsChanged;
            table.ColumnChanged += Table_ColumnChanged;
            table.Columns.CollectionChanged += Columns_CollectionChanged;
        }

        public override IList<object> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<object>(table.Rows.Count);
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            items.Add(row);
                        }
                    }
                }
                return items;
            }
        }

        public override IList<string> FieldNames
        {
            get
            {
                var names = new List<string>();
                foreach (DataColumn c in table.Columns)
                {
                    names.Add(c.ColumnName);
                }
                return names;
            }
        }

        public override bool HasField(string field) => !string.IsNullOrEmpty(field) && table.Columns.Contains(field);

        public override Type FieldType(string field) => table.Columns[field].DataType;

        public override object GetValue(object item, string field)
        {
            var row = (DataRow)item;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return null;
            }
            object v = row[field];
            return v is DBNull ? null : v;
        }

        public override void SetValue(object item, string field, object value)
        {
            var row = (DataRow)item;
            DataColumn col = table.Columns[field];
            if (value == null || (value is string s && s.Length == 0 && col.DataType != typeof(string)))
            {
                row[field] = DBNull.Value;
            }
            else if (col.DataType == typeof(string) && !(value is string))
            {
                row[field] = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                row[field] = value;
            }
        }

        public override void InsertNew(int index)
        {
            DataRow row = table.NewRow();
            IList<object> current = Items;
            if (index >= current.Count)
            {
                table.Rows.Add(row);
            }
            else
            {
                table.Rows.InsertAt(row, table.Rows.IndexOf((DataRow)current[index]));
            }
        }

        public override void Remove(object item)
        {
            table.Rows.Remove((DataRow)item);
        }

        public override void Dispose()
        {
            table.RowChanged -= Table_RowChanged;
            table.RowDeleted -= Table_RowsChanged;
            table.TableCleared -= Table_RowsChanged;
            table.ColumnChanged -= Table_ColumnChanged;
            table.Columns.CollectionChanged -= Columns_CollectionChanged;
        }

        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Change)
            {
                OnValuesChanged();
                return;
            }
            items = null;
            OnRowsChanged();
        }

        private void Table_RowsChanged(object sender, EventArgs e)
        {
            items = null;
            OnRowsChanged();
        }

        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            OnValuesChanged();
        }

        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            OnRowsChanged();
        }
    }

    /// <summary>オブジェクトのリスト（公開プロパティが列）。</summary>
    internal sealed class ListBinding : DataBinding
    {
        private readonly IList list;
        private readonly PropertyDescriptorCollection properties;

        public ListBinding(IList list)
        {
            this.list = list;
            properties = ListBindingHelper.GetListItemProperties(list);
            if (list is IBindingList bindingList)
            {
                bindingList.ListChanged += BindingList_ListChanged;
            }
        }

        public override IList<object> Items
        {
            get
            {
                var items = new List<object>(list.Count);
                foreach (object o in list)
                {
                    items.Add(o);
                }
                return items;
            }
        }

        public override IList<string> FieldNames
        {
            get
            {
                var names = new List<string>();
                foreach (PropertyDescriptor p in properties)
                {
                    names.Add(p.Name);
                }
                return names;
            }
        }

        public override bool HasField(string field) => !string.IsNullOrEmpty(field) && properties.Find(field, false) != null;

        public override Type FieldType(string field) => properties.Find(field, false).PropertyType;

        public override object GetValue(object item, string field) => properties.Find(field, false).GetValue(item);

        public override void SetValue(object item, string field, object value)
        {
            PropertyDescriptor p = properties.Find(field, false);
            if (p.IsReadOnly)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
            {
                value = value is string s && s.Length == 0 && type != typeof(string)
                    ? null
                    : Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
            }
            p.SetValue(item, value);
            OnValuesChanged();
        }

        public override void InsertNew(int index)
        {
            Type itemType = ListBindingHelper.GetListItemType(list);
            object item = Activator.CreateInstance(itemType);
            list.Insert(Math.Min(index, list.Count), item);
            if (!(list is IBindingList))
            {
                OnRowsChanged();
            }
        }

        public override void Remove(object item)
        {
            list.Remove(item);
            if (!(list is IBindingList))
            {
                OnRowsChanged();
            }
        }

        public override void Dispose()
        {
            if (list is IBindingList bindingList)
            {
                bindingList.ListChanged -= BindingList_ListChanged;
            }
        }

        private void BindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // 項目の値の変化は再描画、項目の置き換え（list[i] = item、PropertyDescriptor なし）は行の並びの変化
            if (e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor != null)
            {
                OnValuesChanged();
            }
            else
            {
                OnRowsChanged();
            }
        }
    }

    /// <summary>参照の同一性で比べる（行の書式を項目ごとに持つため）。</summary>
    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y) => ReferenceEquals(x, y);

        public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
    }
}
