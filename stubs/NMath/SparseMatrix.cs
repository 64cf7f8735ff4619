// Stand-in for the numerics library's compressed sparse matrices (members the callers use):
// CSR keeps the nonzeros of each row; CSS does the same for the upper triangle of a symmetric matrix.
using System;
using System.Collections.Generic;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    public class DoubleCsrSparseMatrix
    {
        internal readonly double[] Values;
        internal readonly int[] ColumnIndices;
        internal readonly int[] RowIndex;

        /// <summary>Compresses the nonzero entries of a dense matrix.</summary>
        public DoubleCsrSparseMatrix(DoubleMatrix dense) : this(dense.Rows, dense.Cols, (i, j) => dense[i, j], false) { }

        internal DoubleCsrSparseMatrix(int rows, int cols, Func<int, int, double> cell, bool upperOnly)
        {
            Rows = rows;
            Cols = cols;
            var values = new List<double>();
            var columns = new List<int>();
            RowIndex = new int[rows + 1];
            for (int i = 0; i < rows; i++)
            {
                for (int j = upperOnly ? i : 0; j < cols; j++)
                {
                    if (cell(i, j) == 0.0) continue;
                    values.Add(cell(i, j));
                    columns.Add(j);
                }
                RowIndex[i + 1] = values.Count;
            }
            Values = values.ToArray();
            ColumnIndices = columns.ToArray();
        }

        public int Rows { get; }

        public int Cols { get; }

        public virtual double this[int row, int col]
        {
            get
            {
                if (row < 0 || row >= Rows || col < 0 || col >= Cols) throw new IndexOutOfRangeException();
                int k = Array.BinarySearch(ColumnIndices, RowIndex[row], RowIndex[row + 1] - RowIndex[row], col);
                return k >= 0 ? Values[k] : 0.0;
            }
        }

        public string ToCommaSeparated(string format)
        {
            return Csv.Write(Rows, Cols, (i, j) => this[i, j], format);
        }
    }

    public class DoubleCssSparseMatrix : DoubleCsrSparseMatrix
    {
        /// <summary>Compresses the nonzero entries of the upper triangle of a symmetric matrix.</summary>
        public DoubleCssSparseMatrix(DoubleSymmetricMatrix symmetric)
            : base(symmetric.Rows, symmetric.Cols, (i, j) => symmetric[i, j], true) { }

        public override double this[int row, int col]
        {
            get { return row <= col ? base[row, col] : base[col, row]; }
        }
    }
}
