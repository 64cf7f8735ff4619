// Stand-in for the numerics library's histogram: equal-width bins from the smallest to the
// largest value, and the count in each (members the callers use).
using System;
using System.Linq;

namespace CenterSpace.NMath.Core
{
    public class Histogram
    {
        /// <summary>Bin i holds values from BinBoundaries[i] up to (not including) BinBoundaries[i + 1]; the last bin includes its top.</summary>
        internal readonly double[] BinBoundaries;
        internal readonly int[] Counts;

        public Histogram(int numBins, DoubleVector data)
        {
            double min = data.Min(), max = data.Max();
            if (max == min) max = min + 1;
            BinBoundaries = new double[numBins + 1];
            for (int i = 0; i <= numBins; i++) BinBoundaries[i] = min + (max - min) * i / numBins;
            Counts = new int[numBins];
            foreach (double x in data)
                Counts[Math.Min(numBins - 1, (int)((x - min) / (max - min) * numBins))]++;
        }
    }
}
