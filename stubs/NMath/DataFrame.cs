// Stand-in for the numerics library's data frame: named columns of one type each, read by
// row and column, and written as delimited text (members the callers use).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CenterSpace.NMath.Stats
{
    public interface IDFColumn
    {
        string Name { get; }
        Type ColumnType { get; }
        int Count { get; }
        object this[int row] { get; }
    }

    public class DFNumericColumn : IDFColumn
    {
        private readonly double[] data;

        public DFNumericColumn(string name, params double[] data)
        {
            Name = name;
            this.data = data;
        }

        public string Name { get; }
        public Type ColumnType { get { return typeof(double); } }
        public int Count { get { return data.Length; } }
        public object this[int row] { get { return data[row]; } }
    }

    public class DFIntColumn : IDFColumn
    {
        private readonly int[] data;

        public DFIntColumn(string name, params int[] data)
        {
            Name = name;
            this.data = data;
        }

        public string Name { get; }
        public Type ColumnType { get { return typeof(int); } }
        public int Count { get { return data.Length; } }
        public object this[int row] { get { return data[row]; } }
    }

    public class DataFrame
    {
        private readonly List<IDFColumn> columns = new List<IDFColumn>();

        public void AddColumn(IDFColumn column)
        {
            if (columns.Count > 0 && column.Count != Rows)
                throw new ArgumentException("Column " + column.Name + " has " + column.Count + " rows, the frame " + Rows);
            columns.Add(column);
        }

        public int Rows { get { return columns.Count == 0 ? 0 : columns[0].Count; } }

        public int Cols { get { return columns.Count; } }

        public string[] ColumnNames { get { return columns.Select(c => c.Name).ToArray(); } }

        public IDFColumn this[int col] { get { return columns[col]; } }

        public object this[int row, int col] { get { return columns[col][row]; } }

        /// <summary>
        /// Delimited text, one line per row, optionally headed by the column names and led by the
        /// row keys (the row numbers); numbers, integers and dates take their own format.
        /// </summary>
        public string ToString(bool exportHeaders, bool exportRowKeys, string delimiter,
            string numericFormat, string integerFormat, string dateTimeFormat)
        {
            var text = new StringBuilder();
            var line = new List<string>();
            if (exportHeaders)
            {
                if (exportRowKeys) line.Add(string.Empty);
                line.AddRange(ColumnNames);
                text.Append(string.Join(delimiter, line)).Append(Environment.NewLine);
            }
            for (int i = 0; i < Rows; i++)
            {
                line.Clear();
                // Row keys here are always the row numbers 0, 1, 2 and so on, since this stub
                // frame keeps no keys of its own; the library's data frame writes the row keys it
                // holds, which can be set to other values.
                if (exportRowKeys) line.Add(i.ToString());
                foreach (var column in columns)
                {
                    object value = column[i];
                    string format = value is double ? numericFormat : value is int ? integerFormat : value is DateTime ? dateTimeFormat : null;
                    line.Add(value is IFormattable f ? f.ToString(format, null) : Convert.ToString(value));
                }
                text.Append(string.Join(delimiter, line)).Append(Environment.NewLine);
            }
            return text.ToString();
        }
    }
}
