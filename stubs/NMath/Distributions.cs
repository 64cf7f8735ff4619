// Stand-in for the numerics library's probability distributions: parameters and density (PDF;
// for the discrete ones the probability of each count), plus the range a chart of each spans.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NMath.Charting")]

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Only the PDF is public on these stub distributions, and only the t distribution has a CDF
    /// and inverse CDF, both internal; the library's distributions also give the CDF and its
    /// inverse as public methods.
    /// </summary>
    public abstract class ProbabilityDistribution
    {
        public abstract double PDF(double x);

        /// <summary>Counts only (0, 1, 2, ...).</summary>
        internal virtual bool IsDiscrete { get { return false; } }

        /// <summary>Where nearly all of the probability lies.</summary>
        internal abstract double Low { get; }
        internal abstract double High { get; }
    }

    public abstract class DiscreteDistribution : ProbabilityDistribution
    {
        public override double PDF(double x)
        {
            return x < 0 || x != Math.Floor(x) ? 0.0 : Math.Exp(LogProbability(x));
        }

        protected abstract double LogProbability(double k);

        internal override bool IsDiscrete { get { return true; } }
        internal override double Low { get { return 0; } }
    }

    public class BetaDistribution : ProbabilityDistribution
    {
        public BetaDistribution(double alpha, double beta) { Alpha = alpha; Beta = beta; }
        private double Alpha { get; }
        private double Beta { get; }
        public override double PDF(double x)
        {
            if (x < 0 || x > 1) return 0.0;
            return Math.Exp((Alpha - 1) * Math.Log(x) + (Beta - 1) * Math.Log(1 - x) - Special.LogBeta(Alpha, Beta));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return 1; } }
    }

    public class BinomialDistribution : DiscreteDistribution
    {
        public BinomialDistribution(int trials, double p) { N = trials; P = p; }
        private int N { get; }
        private double P { get; }
        protected override double LogProbability(double k)
        {
            if (k > N) return double.NegativeInfinity;
            return Special.LogChoose(N, k) + k * Math.Log(P) + (N - k) * Math.Log(1 - P);
        }
        internal override double High { get { return N; } }
    }

    public class ChiSquareDistribution : ProbabilityDistribution
    {
        public ChiSquareDistribution(int degreesOfFreedom) { DegreesOfFreedom = degreesOfFreedom; }
        private int DegreesOfFreedom { get; }
        public override double PDF(double x)
        {
            double k = DegreesOfFreedom / 2.0;
            if (x <= 0) return 0.0;
            return Math.Exp((k - 1) * Math.Log(x) - x / 2 - k * Math.Log(2) - Special.LogGamma(k));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return DegreesOfFreedom + 5 * Math.Sqrt(2.0 * DegreesOfFreedom); } }
    }

    public class ExponentialDistribution : ProbabilityDistribution
    {
        public ExponentialDistribution(double lambda) { Lambda = lambda; }
        private double Lambda { get; }
        public override double PDF(double x) { return x < 0 ? 0.0 : Lambda * Math.Exp(-Lambda * x); }
        internal override double Low { get { return 0; } }
        internal override double High { get { return 7 / Lambda; } }
    }

    public class FDistribution : ProbabilityDistribution
    {
        public FDistribution(double df1, double df2) { DegreesOfFreedomNumerator = df1; DegreesOfFreedomDenominator = df2; }
        private double DegreesOfFreedomNumerator { get; }
        private double DegreesOfFreedomDenominator { get; }
        public override double PDF(double x)
        {
            double d1 = DegreesOfFreedomNumerator, d2 = DegreesOfFreedomDenominator;
            if (x <= 0) return 0.0;
            return Math.Exp(0.5 * (d1 * Math.Log(d1 * x) + d2 * Math.Log(d2) - (d1 + d2) * Math.Log(d1 * x + d2))
                - Math.Log(x) - Special.LogBeta(d1 / 2, d2 / 2));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return 5; } }
    }

    public class GammaDistribution : ProbabilityDistribution
    {
        public GammaDistribution(double scale, double shape) { Scale = scale; Shape = shape; }
        private double Scale { get; }
        private double Shape { get; }
        public override double PDF(double x)
        {
            if (x <= 0) return 0.0;
            return Math.Exp((Shape - 1) * Math.Log(x) - x / Scale - Special.LogGamma(Shape) - Shape * Math.Log(Scale));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return Scale * (Shape + 5 * Math.Sqrt(Shape)); } }
    }

    public class GeometricDistribution : DiscreteDistribution
    {
        public GeometricDistribution(double p) { P = p; }
        private double P { get; }
        /// <summary>Failures before the first success.</summary>
        protected override double LogProbability(double k) { return k * Math.Log(1 - P) + Math.Log(P); }
        internal override double High { get { return Math.Ceiling(Math.Log(0.001) / Math.Log(1 - P)); } }
    }

    public class JohnsonDistribution : ProbabilityDistribution
    {
        /// <summary>The unbounded (SU) system: gamma + delta * asinh((x - xi) / lambda) is standard normal.</summary>
        public JohnsonDistribution(double gamma, double delta, double xi, double lambda)
        {
            Gamma = gamma; Delta = delta; Xi = xi; Lambda = lambda;
        }
        private double Gamma { get; }
        private double Delta { get; }
        private double Xi { get; }
        private double Lambda { get; }
        public override double PDF(double x)
        {
            double z = (x - Xi) / Lambda;
            double u = Gamma + Delta * Special.Asinh(z);
            return Delta / (Lambda * Math.Sqrt(2 * Math.PI)) / Math.Sqrt(1 + z * z) * Math.Exp(-0.5 * u * u);
        }
        internal override double Low { get { return Xi + Lambda * Math.Sinh((-4 - Gamma) / Delta); } }
        internal override double High { get { return Xi + Lambda * Math.Sinh((4 - Gamma) / Delta); } }
    }

    public class LogisticDistribution : ProbabilityDistribution
    {
        public LogisticDistribution(double location, double scale) { Location = location; Scale = scale; }
        private double Location { get; }
        private double Scale { get; }
        public override double PDF(double x)
        {
            double e = Math.Exp(-(x - Location) / Scale);
            return e / (Scale * (1 + e) * (1 + e));
        }
        internal override double Low { get { return Location - 8 * Scale; } }
        internal override double High { get { return Location + 8 * Scale; } }
    }

    public class LognormalDistribution : ProbabilityDistribution
    {
        /// <summary>The logarithm of the variable is normal with this mean and standard deviation.</summary>
        public LognormalDistribution(double mu, double sigma) { Mu = mu; Sigma = sigma; }
        private double Mu { get; }
        private double Sigma { get; }
        public override double PDF(double x)
        {
            if (x <= 0) return 0.0;
            double z = (Math.Log(x) - Mu) / Sigma;
            return Math.Exp(-0.5 * z * z) / (x * Sigma * Math.Sqrt(2 * Math.PI));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return Math.Exp(Mu + 3 * Sigma); } }
    }

    public class NegativeBinomialDistribution : DiscreteDistribution
    {
        /// <summary>Failures before the given number of successes.</summary>
        public NegativeBinomialDistribution(int successes, double p) { N = successes; P = p; }
        private int N { get; }
        private double P { get; }
        protected override double LogProbability(double k)
        {
            return Special.LogChoose(k + N - 1, k) + N * Math.Log(P) + k * Math.Log(1 - P);
        }
        internal override double High { get { return Math.Ceiling(N * (1 - P) / P + 5 * Math.Sqrt(N * (1 - P)) / P); } }
    }

    public class NormalDistribution : ProbabilityDistribution
    {
        public NormalDistribution(double mean, double variance) { Mean = mean; Variance = variance; }
        private double Mean { get; }
        private double Variance { get; }
        public override double PDF(double x)
        {
            return Math.Exp(-(x - Mean) * (x - Mean) / (2 * Variance)) / Math.Sqrt(2 * Math.PI * Variance);
        }
        internal override double Low { get { return Mean - 4 * Math.Sqrt(Variance); } }
        internal override double High { get { return Mean + 4 * Math.Sqrt(Variance); } }
    }

    public class PoissonDistribution : DiscreteDistribution
    {
        public PoissonDistribution(double lambda) { Lambda = lambda; }
        private double Lambda { get; }
        protected override double LogProbability(double k) { return k * Math.Log(Lambda) - Lambda - Special.LogGamma(k + 1); }
        internal override double High { get { return Math.Ceiling(Lambda + 5 * Math.Sqrt(Lambda) + 2); } }
    }

    public class TDistribution : ProbabilityDistribution
    {
        public TDistribution(double degreesOfFreedom) { DegreesOfFreedom = degreesOfFreedom; }
        private double DegreesOfFreedom { get; }
        public override double PDF(double x)
        {
            double v = DegreesOfFreedom;
            return Math.Exp(Special.LogGamma((v + 1) / 2) - Special.LogGamma(v / 2) - 0.5 * Math.Log(v * Math.PI)
                - (v + 1) / 2 * Math.Log(1 + x * x / v));
        }
        internal override double Low { get { return -High; } }
        internal override double High { get { return 4 + 10 / DegreesOfFreedom; } }

        /// <summary>Probability of a value at most t.</summary>
        internal double CDF(double t)
        {
            double v = DegreesOfFreedom;
            double tail = 0.5 * Special.IncompleteBeta(v / 2, 0.5, v / (v + t * t));
            return t > 0 ? 1 - tail : tail;
        }

        /// <summary>The value below which the given probability lies (by bisection).</summary>
        internal double InverseCDF(double p)
        {
            double lo = -1e3, hi = 1e3;
            for (int i = 0; i < 100; i++)
            {
                double mid = (lo + hi) / 2;
                if (CDF(mid) < p) lo = mid; else hi = mid;
            }
            return (lo + hi) / 2;
        }
    }

    public class TriangularDistribution : ProbabilityDistribution
    {
        public TriangularDistribution(double lower, double upper, double mode) { Lower = lower; Upper = upper; Mode = mode; }
        private double Lower { get; }
        private double Upper { get; }
        private double Mode { get; }
        public override double PDF(double x)
        {
            if (x < Lower || x > Upper) return 0.0;
            double h = 2 / (Upper - Lower);
            return x < Mode ? h * (x - Lower) / (Mode - Lower) : x > Mode ? h * (Upper - x) / (Upper - Mode) : h;
        }
        internal override double Low { get { return Lower; } }
        internal override double High { get { return Upper; } }
    }

    public class UniformDistribution : ProbabilityDistribution
    {
        public UniformDistribution(double lower, double upper) { Lower = lower; Upper = upper; }
        private double Lower { get; }
        private double Upper { get; }
        public override double PDF(double x) { return x < Lower || x > Upper ? 0.0 : 1 / (Upper - Lower); }
        internal override double Low { get { return Lower - (Upper - Lower) / 10; } }
        internal override double High { get { return Upper + (Upper - Lower) / 10; } }
    }

    public class WeibullDistribution : ProbabilityDistribution
    {
        public WeibullDistribution(double scale, double shape) { Scale = scale; Shape = shape; }
        private double Scale { get; }
        private double Shape { get; }
        public override double PDF(double x)
        {
            if (x < 0) return 0.0;
            double z = x / Scale;
            return Shape / Scale * Math.Pow(z, Shape - 1) * Math.Exp(-Math.Pow(z, Shape));
        }
        internal override double Low { get { return 0; } }
        internal override double High { get { return Scale * Math.Pow(-Math.Log(0.001), 1 / Shape); } }
    }

    internal static class Special
    {
        /// <summary>ln Γ(x) for x > 0 (Lanczos, g = 7).</summary>
        internal static double LogGamma(double x)
        {
            if (x < 0.5) return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * x))) - LogGamma(1 - x);
            double[] c = { 0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
                -176.61502916214059, 12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };
            x -= 1;
            double a = c[0], t = x + 7.5;
            for (int i = 1; i < 9; i++) a += c[i] / (x + i);
            return 0.5 * Math.Log(2 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(a);
        }

        internal static double LogBeta(double a, double b) { return LogGamma(a) + LogGamma(b) - LogGamma(a + b); }

        internal static double LogChoose(double n, double k) { return LogGamma(n + 1) - LogGamma(k + 1) - LogGamma(n - k + 1); }

        internal static double Asinh(double z) { return Math.Log(z + Math.Sqrt(z * z + 1)); }

        /// <summary>The regularized incomplete beta function I_x(a, b), by its continued fraction.</summary>
        internal static double IncompleteBeta(double a, double b, double x)
        {
            if (x <= 0) return 0.0;
            if (x >= 1) return 1.0;
            if (x > (a + 1) / (a + b + 2)) return 1 - IncompleteBeta(b, a, 1 - x);
            double front = Math.Exp(a * Math.Log(x) + b * Math.Log(1 - x) - LogBeta(a, b)) / a;
            double f = 1, c = 1, d = 0;
            for (int i = 0; i <= 300; i++)
            {
                int m = i / 2;
                double num = i == 0 ? 1 : i % 2 == 0 ? m * (b - m) * x / ((a + 2 * m - 1) * (a + 2 * m))
                    : -((a + m) * (a + b + m) * x) / ((a + 2 * m) * (a + 2 * m + 1));
                d = 1 + num * d;
                d = Math.Abs(d) < 1e-300 ? 1e300 : 1 / d;
                c = 1 + num / c;
                if (Math.Abs(c) < 1e-300) c = 1e-300;
                f *= c * d;
                if (Math.Abs(1 - c * d) < 1e-14) break;
            }
            return front * (f - 1);
        }
    }
}
