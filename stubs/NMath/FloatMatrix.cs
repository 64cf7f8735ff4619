// Stand-in for the numerics library's dense single-precision types (members the callers use).
namespace CenterSpace.NMath.Core
{
    public class FloatMatrix
    {
        private readonly float[,] data;

        public FloatMatrix(int rows, int cols)
        {
            data = new float[rows, cols];
        }

        public int Rows { get { return data.GetLength(0); } }

        public int Cols { get { return data.GetLength(1); } }

        public float this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }

        public string ToCommaSeparated(string format)
        {
            return Csv.Write(Rows, Cols, (i, j) => data[i, j], format);
        }
    }

    public class FloatVector
    {
        private readonly float[] data;

        public FloatVector(int length)
        {
            data = new float[length];
        }

        public int Length { get { return data.Length; } }

        public float this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }
    }
}
