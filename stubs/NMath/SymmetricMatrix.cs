// Stand-in for the numerics library's symmetric matrices: the upper triangle packed by rows,
// read and written through the full two-index indexer (members the callers use).
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    public class DoubleSymmetricMatrix
    {
        private readonly double[] packed;

        public DoubleSymmetricMatrix(int order)
        {
            Rows = order;
            packed = new double[order * (order + 1) / 2];
        }

        public int Rows { get; }

        public int Cols { get { return Rows; } }

        public double this[int row, int col]
        {
            get { return packed[Packed.Index(Rows, row, col)]; }
            set { packed[Packed.Index(Rows, row, col)] = value; }
        }

        public string ToCommaSeparated(string format)
        {
            return Csv.Write(Rows, Cols, (i, j) => this[i, j], format);
        }
    }

    public class FloatSymmetricMatrix
    {
        private readonly float[] packed;

        public FloatSymmetricMatrix(int order)
        {
            Rows = order;
            packed = new float[order * (order + 1) / 2];
        }

        public int Rows { get; }

        public int Cols { get { return Rows; } }

        public float this[int row, int col]
        {
            get { return packed[Packed.Index(Rows, row, col)]; }
            set { packed[Packed.Index(Rows, row, col)] = value; }
        }

        public string ToCommaSeparated(string format)
        {
            return Csv.Write(Rows, Cols, (i, j) => this[i, j], format);
        }
    }

    internal static class Packed
    {
        /// <summary>Position of (row, col) in the upper triangle packed row by row.</summary>
        internal static int Index(int order, int row, int col)
        {
            if (row > col) { int t = row; row = col; col = t; }
            if (row < 0 || col >= order) throw new System.IndexOutOfRangeException();
            return row * order - row * (row - 1) / 2 + (col - row);
        }
    }
}
