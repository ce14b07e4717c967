using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Jaldeto.Common
{
    /// <summary>
    /// Base of the tables of the typed DataSets, in the shape Visual Studio generates: the table
    /// makes rows of type TRow (so Select and GetChildRows return TRow[]), enumerates them and
    /// gives Count and a typed indexer.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
    {
        /// <summary>
        /// columns: name and type pairs, in column order.
        /// </summary>
        protected TypedTable(string tableName, params object[] columns)
        {
            this.TableName = tableName;
            for (int i = 0; i < columns.Length; i += 2)
                this.Columns.Add((string)columns[i], (Type)columns[i + 1]);
        }

        public int Count
        {
            get { return this.Rows.Count; }
        }

        public TRow this[int index]
        {
            get { return (TRow)this.Rows[index]; }
        }

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (TRow row in this.Rows)
                yield return row;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        /// <summary>
        /// Sets the primary key; the first column is made AutoIncrement when autoIncrement is true.
        /// </summary>
        protected void SetKey(bool autoIncrement, params string[] columnNames)
        {
            DataColumn[] key = Array.ConvertAll(columnNames, name => this.Columns[name]);
            key[0].AutoIncrement = autoIncrement;
            this.PrimaryKey = key;
        }

        /// <summary>
        /// The row with the given primary key values, or null.
        /// </summary>
        protected TRow Find(params object[] keys)
        {
            return (TRow)this.Rows.Find(keys);
        }

        /// <summary>
        /// The first row that is not deleted and matches, or null. Unlike Select this compares
        /// strings exactly, and it needs no DataSet.
        /// </summary>
        protected TRow FindFirst(Predicate<TRow> match)
        {
            foreach (TRow row in this)
            {
                if (row.RowState != DataRowState.Deleted && match(row))
                    return row;
            }
            return null;
        }
    }
}
