// Stand-in for the numerics library's complex numbers, matrices and vectors (members the callers use).
namespace CenterSpace.NMath.Core
{
    public struct DoubleComplex
    {
        public double Real;
        public double Imag;

        public DoubleComplex(double real, double imag)
        {
            Real = real;
            Imag = imag;
        }
    }

    public struct FloatComplex
    {
        public float Real;
        public float Imag;

        public FloatComplex(float real, float imag)
        {
            Real = real;
            Imag = imag;
        }
    }

    public class DoubleComplexMatrix
    {
        private readonly DoubleComplex[,] data;

        public DoubleComplexMatrix(int rows, int cols) { data = new DoubleComplex[rows, cols]; }

        public int Rows { get { return data.GetLength(0); } }

        public int Cols { get { return data.GetLength(1); } }

        public DoubleComplex this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }
    }

    public class FloatComplexMatrix
    {
        private readonly FloatComplex[,] data;

        public FloatComplexMatrix(int rows, int cols) { data = new FloatComplex[rows, cols]; }

        public int Rows { get { return data.GetLength(0); } }

        public int Cols { get { return data.GetLength(1); } }

        public FloatComplex this[int row, int col]
        {
            get { return data[row, col]; }
            set { data[row, col] = value; }
        }
    }

    public class DoubleComplexVector
    {
        private readonly DoubleComplex[] data;

        public DoubleComplexVector(int length) { data = new DoubleComplex[length]; }

        public int Length { get { return data.Length; } }

        public DoubleComplex this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }
    }

    public class FloatComplexVector
    {
        private readonly FloatComplex[] data;

        public FloatComplexVector(int length) { data = new FloatComplex[length]; }

        public int Length { get { return data.Length; } }

        public FloatComplex this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }
    }
}
