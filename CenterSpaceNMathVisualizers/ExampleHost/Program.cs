/*
 * Builds one NMath object from command-line numbers and opens it in a visualizer through
 * VisualizerDevelopmentHost, with no debugging session needed. Main finds the visualizer type by
 * reflection and parses the numbers, then Build switches on the type name. If no case matches,
 * Build falls back to constructing a probability distribution by reflection. Dense, Vector and
 * Regression are helpers shared by several cases.
 */
using System;
using System.Globalization;
using System.Linq;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Visualizers;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace ExampleHost
{
    /// <summary>
    /// ExampleHost Type [Visualizer] numbers...: builds one object of the named type from the numbers
    /// and shows it with the named visualizer (by default TypeVisualizer, else TypeChartVisualizer).
    /// Matrices: the row count, then the values row by row (complex: real and imaginary pairs;
    /// symmetric: the upper triangle is read). Vectors and columns: the values. DataFrame: the values,
    /// beside their row numbers. Histogram: the bin count, then the data. LinearRegression and
    /// GoodnessOfFit: x y pairs. Bracket: two starting points, then the coefficients of a polynomial
    /// c0 + c1 x + c2 x^2 ... Distributions: the constructor's parameters.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ExampleHost Type [Visualizer] numbers...");
                return 2;
            }
            var visualizers = typeof(NMathVisualizerBase).Assembly;
            // The second argument counts as a visualizer only if a type of that name exists;
            // otherwise it is data. For example, in DoubleMatrix 2 1 2 3 4 the lookup of "2"
            // fails, so all five numbers are parsed.
            Type visualizer = args.Length > 1 ? visualizers.GetType("CenterSpace.NMath.Visualizers." + args[1]) : null;
            double[] x = args.Skip(visualizer != null ? 2 : 1).Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
            // An explicitly named visualizer wins. Otherwise the type name plus Visualizer is
            // tried before the type name plus ChartVisualizer.
            visualizer = visualizer
                ?? visualizers.GetType("CenterSpace.NMath.Visualizers." + args[0] + "Visualizer")
                ?? visualizers.GetType("CenterSpace.NMath.Visualizers." + args[0] + "ChartVisualizer");
            if (visualizer == null)
            {
                Console.Error.WriteLine("No visualizer for " + args[0]);
                return 2;
            }
            object target = Build(args[0], x);
            Console.WriteLine("Showing " + target.GetType().Name + " with " + visualizer.Name);
            new VisualizerDevelopmentHost(target, visualizer).ShowVisualizer();
            return 0;
        }

        static object Build(string type, double[] x)
        {
            // The first number is truncated to an int row count, or bin count for Histogram, and v
            // holds the rest. The vector, column, DataFrame, regression, Bracket and distribution
            // cases ignore this split and read all of x.
            int rows = x.Length > 0 ? (int)x[0] : 0;
            double[] v = x.Skip(1).ToArray();
            switch (type)
            {
                // The column count comes from integer division inside Dense. A zero row count
                // throws DivideByZeroException, and surplus values are dropped: 2 rows with 5
                // values give a 2 by 2 matrix.
                case "DoubleMatrix": return Dense(rows, v);
                case "DoubleCsrSparseMatrix": return new DoubleCsrSparseMatrix(Dense(rows, v));
                case "FloatMatrix":
                    var fm = new FloatMatrix(rows, v.Length / rows);
                    for (int i = 0; i < fm.Rows; i++) for (int j = 0; j < fm.Cols; j++) fm[i, j] = (float)v[i * fm.Cols + j];
                    return fm;
                case "DoubleSymmetricMatrix":
                    var ds = new DoubleSymmetricMatrix(rows);
                    // v is read as a full row-major square, but only entries on or above the
                    // diagonal are stored. With 3 rows, nine values are needed and indices 0, 1,
                    // 2, 4, 5 and 8 are used.
                    for (int i = 0; i < rows; i++) for (int j = i; j < rows; j++) ds[i, j] = v[i * rows + j];
                    return ds;
                case "FloatSymmetricMatrix":
                    var fs = new FloatSymmetricMatrix(rows);
                    for (int i = 0; i < rows; i++) for (int j = i; j < rows; j++) fs[i, j] = (float)v[i * rows + j];
                    return fs;
                case "DoubleComplexMatrix":
                    // Each element takes two numbers, so columns are v.Length / rows / 2. With 2
                    // rows and 8 values there are 2 columns, and element (1, 0) reads v[4] and
                    // v[5].
                    var dc = new DoubleComplexMatrix(rows, v.Length / rows / 2);
                    for (int i = 0; i < dc.Rows; i++) for (int j = 0; j < dc.Cols; j++) { int k = 2 * (i * dc.Cols + j); dc[i, j] = new DoubleComplex(v[k], v[k + 1]); }
                    return dc;
                case "FloatComplexMatrix":
                    var fc = new FloatComplexMatrix(rows, v.Length / rows / 2);
                    for (int i = 0; i < fc.Rows; i++) for (int j = 0; j < fc.Cols; j++) { int k = 2 * (i * fc.Cols + j); fc[i, j] = new FloatComplex((float)v[k], (float)v[k + 1]); }
                    return fc;
                case "DoubleVector": return Vector(x);
                case "FloatVector":
                    var fv = new FloatVector(x.Length);
                    for (int i = 0; i < x.Length; i++) fv[i] = (float)x[i];
                    return fv;
                case "DoubleComplexVector":
                    var dcv = new DoubleComplexVector(x.Length / 2);
                    for (int i = 0; i < dcv.Length; i++) dcv[i] = new DoubleComplex(x[2 * i], x[2 * i + 1]);
                    return dcv;
                case "FloatComplexVector":
                    var fcv = new FloatComplexVector(x.Length / 2);
                    for (int i = 0; i < fcv.Length; i++) fcv[i] = new FloatComplex((float)x[2 * i], (float)x[2 * i + 1]);
                    return fcv;
                case "DataFrame":
                    var df = new DataFrame();
                    df.AddColumn(new DFIntColumn("Row", Enumerable.Range(0, x.Length).ToArray()));
                    df.AddColumn(new DFNumericColumn("Value", x));
                    return df;
                case "DFNumericColumn":
                case "IDFColumn": return new DFNumericColumn("Value", x);
                // Math.Round sends midpoints to the even neighbour, so 2.5 becomes 2 and 3.5
                // becomes 4.
                case "DFIntColumn": return new DFIntColumn("Value", x.Select(d => (int)Math.Round(d)).ToArray());
                case "Histogram": return new Histogram(rows, Vector(v));
                case "LinearRegression": return Regression(x);
                case "GoodnessOfFit": return new GoodnessOfFit(Regression(x));
                case "Bracket":
                    // The first two numbers are the starting points, and the rest are coefficients
                    // by ascending power. Coefficients 1 0 -1 give f(t) = 1 - t^2.
                    double[] c = x.Skip(2).ToArray();
                    return new Bracket(t => c.Select((ci, i) => ci * Math.Pow(t, i)).Sum(), x[0], x[1]);
            }
            // A distribution: the public constructor taking as many numbers as given.
            Type distribution = typeof(ProbabilityDistribution).Assembly.GetTypes().FirstOrDefault(t => t.Name == type);
            if (distribution == null) throw new ArgumentException("Unknown type " + type);
            // First throws InvalidOperationException when no public constructor has exactly as
            // many parameters as numbers given. If several constructors have that count, the first
            // one reflection returns is used.
            var ctor = distribution.GetConstructors().First(k => k.GetParameters().Length == x.Length);
            // Convert.ChangeType converts each double to the parameter's type. For an int
            // parameter it rounds, so 3.7 becomes 4.
            return ctor.Invoke(ctor.GetParameters().Select((p, i) => Convert.ChangeType(x[i], p.ParameterType)).ToArray());
        }

        static DoubleMatrix Dense(int rows, double[] v)
        {
            var m = new DoubleMatrix(rows, v.Length / rows);
            for (int i = 0; i < m.Rows; i++) for (int j = 0; j < m.Cols; j++) m[i, j] = v[i * m.Cols + j];
            return m;
        }

        static DoubleVector Vector(double[] x)
        {
            var vector = new DoubleVector(x.Length);
            for (int i = 0; i < x.Length; i++) vector[i] = x[i];
            return vector;
        }

        static LinearRegression Regression(double[] xy)
        {
            // Numbers are taken as x y pairs, and a trailing odd number is ignored. Each x fills
            // the single column of the design matrix.
            int n = xy.Length / 2;
            var a = new DoubleMatrix(n, 1);
            var y = new DoubleVector(n);
            for (int i = 0; i < n; i++) { a[i, 0] = xy[2 * i]; y[i] = xy[2 * i + 1]; }
            return new LinearRegression(a, y, true);
        }
    }
}
