// Stand-in for the numerics library's dense vector of doubles (members the callers use).
using System.Collections;
using System.Collections.Generic;

namespace CenterSpace.NMath.Core
{
    public class DoubleVector : IEnumerable<double>
    {
        private readonly double[] data;

        public DoubleVector(int length)
        {
            data = new double[length];
        }

        public int Length { get { return data.Length; } }

        public double this[int i]
        {
            get { return data[i]; }
            set { data[i] = value; }
        }

        public IEnumerator<double> GetEnumerator() { return ((IEnumerable<double>)data).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return data.GetEnumerator(); }
    }
}
