// Stand-in for the numerics library's bracket of a minimum: from a starting interval it steps
// downhill, widening by the golden ratio, until the middle of three points is lower than both ends.
using System;

namespace CenterSpace.NMath.Analysis
{
    public class Bracket
    {
        internal readonly Func<double, double> Function;

        public Bracket(Func<double, double> function, double a, double b)
        {
            Function = function;
            const double gold = 1.618034;
            double fa = function(a), fb = function(b);
            if (fb > fa) { double t = a; a = b; b = t; t = fa; fa = fb; fb = t; }
            double c = b + gold * (b - a), fc = function(c);
            for (int i = 0; i < 200 && fb >= fc; i++)
            {
                a = b; fa = fb;
                b = c; fb = fc;
                c = b + gold * (b - a); fc = function(c);
            }
            if (fb >= fc) throw new InvalidOperationException("No minimum found downhill from the starting points.");
            Lower = Math.Min(a, c);
            Interior = b;
            Upper = Math.Max(a, c);
        }

        public double Lower { get; }
        public double Interior { get; }
        public double Upper { get; }
    }
}
