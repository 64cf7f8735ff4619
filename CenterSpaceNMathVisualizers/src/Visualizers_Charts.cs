/*
 * Debugger visualizers that let a developer open NMath vectors, matrices, data frames,
 * distributions and fitted models from a paused program in a dialog. Every class derives from
 * NMathVisualizerBase, so that base's static constructor clears the NMath log location and sets
 * the license key before the first visualizer here is created. Each Show override follows one
 * path: check the provider, fetch the debuggee object, cast it with as to one expected type, and
 * return quietly on null or on any exception. Chart visualizers hand the object's ToChart result
 * to the dialog service, while DataFrameVisualizer builds a DataFrameDataProvider and goes through
 * the inherited ShowForm. No state is kept between calls.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;		// NMath
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;
// Note: following charting dlls are in \bin dir. relative to this dll.
using CenterSpace.NMath.Charting.Microsoft;	// charting

namespace CenterSpace.NMath.Visualizers
{
    #region Chart Visualizers

    //**************************************************************

    //Stats namespace

    public class BetaDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// A public parameterless constructor, so the type can be created with no arguments; it
        /// adds nothing to the base constructor.
        /// </summary>
        public BetaDistributionChartVisualizer() { }

        /// <summary>
        /// Receives a dialog service for showing UI and a provider carrying the inspected object,
        /// and returns nothing, so every failure path simply ends without a window.
        /// </summary>
        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            // With no provider there is nothing to fetch, so the method exits before touching the
            // dialog service.
            if (objectProvider == null) return;

            // GetObject, the cast and chart building all run inside this try; any exception they
            // raise is caught below and discarded, so the user sees no dialog rather than an error
            // message.
            try
            {
                // The as cast yields null instead of throwing when the fetched object is some
                // other type, and the next line relies on that.
                BetaDistribution d = objectProvider.GetObject() as BetaDistribution;
                // Covers both a null object from the provider and a type mismatch from the cast.
                if (d == null) return;

                // The chart is built fresh from the fetched object on each call, and ShowDialog
                // keeps the debugger waiting until the window is closed.
                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class BinomialDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor with no body; all shared setup comes from the base type's
        /// static constructor.
        /// </summary>
        public BinomialDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            // Same early exit as the other visualizers when no provider is supplied.
            if (objectProvider == null) return;

            try
            {
                // Only a BinomialDistribution passes this cast; anything else becomes null and
                // ends the method.
                BinomialDistribution d = objectProvider.GetObject() as BinomialDistribution;
                if (d == null) return;

                // Uses the parameterless ToChart overload, as most chart visualizers here do.
                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class BracketChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the Bracket chart visualizer.
        /// </summary>
        public BracketChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A Bracket fetched from the debuggee; a null or other-typed object leads to the
                // early return below.
                Bracket b = objectProvider.GetObject() as Bracket;
                if (b == null) return;

                // Unlike most visualizers in this file, ToChart receives an argument here, the
                // constant 100, passed unchanged on every call.
                windowService.ShowDialog(b.ToChart(100));
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class ChiSquareDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the chi-square distribution chart visualizer.
        /// </summary>
        public ChiSquareDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to ChiSquareDistribution; a mismatched type yields null rather than an
                // exception.
                ChiSquareDistribution d = objectProvider.GetObject() as ChiSquareDistribution;
                if (d == null) return;

                // The returned chart goes straight to the dialog service with no title or further
                // setup.
                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class DataFrameChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor; DataFrame objects can also be shown as a table by
        /// DataFrameVisualizer further down.
        /// </summary>
        public DataFrameChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // The same DataFrame type is read by DataFrameVisualizer, but here it is shown as
                // a chart instead of a data grid.
                DataFrame d = objectProvider.GetObject() as DataFrame;
                if (d == null) return;

                // Any exception from ToChart, for example on frame contents it cannot chart, is
                // swallowed by the catch below.
                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    /// <summary>
    /// Chart visualizer for a single DFIntColumn rather than a whole frame.
    /// </summary>
    public class DFIntColumnChartVisualizer : NMathVisualizerBase
    {
        public DFIntColumnChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Only a DFIntColumn passes; a DFNumericColumn fetched here becomes null and is
                // handled by the next class instead.
                DFIntColumn d = objectProvider.GetObject() as DFIntColumn;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    /// <summary>
    /// Chart visualizer for DFNumericColumn values, with the same fetch, cast and show steps as its
    /// neighbours.
    /// </summary>
    public class DFNumericColumnChartVisualizer : NMathVisualizerBase
    {
        public DFNumericColumnChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to DFNumericColumn; null ends the method without a dialog.
                DFNumericColumn d = objectProvider.GetObject() as DFNumericColumn;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    //namespace Core

    public class DoubleComplexMatrixChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the double-precision complex matrix chart visualizer.
        /// </summary>
        public DoubleComplexMatrixChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to DoubleComplexMatrix; a real-valued DoubleMatrix does not match and is
                // handled by DoubleMatrixChartVisualizer.
                DoubleComplexMatrix m = objectProvider.GetObject() as DoubleComplexMatrix;
                if (m == null) return;

                // The complex matrix is charted through its own ToChart call.
                windowService.ShowDialog(m.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class DoubleComplexVectorChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the double-precision complex vector chart visualizer.
        /// </summary>
        public DoubleComplexVectorChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A DoubleComplexVector only; other vector types yield null here.
                DoubleComplexVector v = objectProvider.GetObject() as DoubleComplexVector;
                if (v == null) return;

                windowService.ShowDialog(v.ToChart());
            }
            catch (Exception e) { }
        }
    }
    //**************************************************************

    public class DoubleVectorChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the real double vector chart visualizer.
        /// </summary>
        public DoubleVectorChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A DoubleVector only; FloatVector objects are served by
                // FloatVectorChartVisualizer.
                DoubleVector vec = objectProvider.GetObject() as DoubleVector;
                if (vec == null) return;

                // The vector's ToChart result is shown modally until the user closes it.
                windowService.ShowDialog(vec.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class ExponentialDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the exponential distribution chart visualizer.
        /// </summary>
        public ExponentialDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to ExponentialDistribution; a null result ends the method.
                ExponentialDistribution d = objectProvider.GetObject() as ExponentialDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class FDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the F distribution chart visualizer.
        /// </summary>
        public FDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to FDistribution; other types fall through to the null check.
                FDistribution d = objectProvider.GetObject() as FDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************
    //namespace Core

    public class FloatComplexMatrixChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the single-precision complex matrix chart visualizer.
        /// </summary>
        public FloatComplexMatrixChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A FloatComplexMatrix only; the double-precision variant has its own class above.
                FloatComplexMatrix m = objectProvider.GetObject() as FloatComplexMatrix;
                if (m == null) return;

                windowService.ShowDialog(m.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class FloatComplexVectorChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the single-precision complex vector chart visualizer.
        /// </summary>
        public FloatComplexVectorChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to FloatComplexVector; a mismatch gives null and the method returns.
                FloatComplexVector v = objectProvider.GetObject() as FloatComplexVector;
                if (v == null) return;

                windowService.ShowDialog(v.ToChart());
            }
            catch (Exception e) { }
        }
    }
    //**************************************************************

    public class FloatMatrixChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the FloatMatrix chart visualizer.
        /// </summary>
        public FloatMatrixChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A FloatMatrix only; DoubleMatrix objects go to DoubleMatrixChartVisualizer.
                FloatMatrix mat = objectProvider.GetObject() as FloatMatrix;
                if (mat == null) return;

                windowService.ShowDialog(mat.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class FloatVectorChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the FloatVector chart visualizer.
        /// </summary>
        public FloatVectorChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to FloatVector; a null result ends the method before any chart is built.
                FloatVector vec = objectProvider.GetObject() as FloatVector;
                if (vec == null) return;

                windowService.ShowDialog(vec.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class GammaDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the gamma distribution chart visualizer.
        /// </summary>
        public GammaDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to GammaDistribution; other types yield null.
                GammaDistribution d = objectProvider.GetObject() as GammaDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class GeometricDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the geometric distribution chart visualizer.
        /// </summary>
        public GeometricDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to GeometricDistribution; a mismatch ends the method at the null check.
                GeometricDistribution d = objectProvider.GetObject() as GeometricDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class GoodnessOfFitChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the goodness-of-fit chart visualizer.
        /// </summary>
        public GoodnessOfFitChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A GoodnessOfFit fetched from the debuggee; null means nothing is shown.
                GoodnessOfFit fit = objectProvider.GetObject() as GoodnessOfFit;
                if (fit == null) return;

                // ToChart receives the constant .05 on every call; the user cannot change it from
                // this dialog.
                windowService.ShowDialog(fit.ToChart(.05));
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class HistogramChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the histogram chart visualizer.
        /// </summary>
        public HistogramChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to Histogram; the same cast is done by HistogramVisualizer near the end of
                // the chart region.
                Histogram h = objectProvider.GetObject() as Histogram;
                if (h == null) return;

                windowService.ShowDialog(h.ToChart());
            }
            catch (Exception e) { }
        }
    }

    /// <summary>
    /// Chart visualizer that accepts any object castable to IDFColumn, not just one concrete column
    /// class.
    /// </summary>
    public class IDFColumnChartVisualizer : NMathVisualizerBase
    {
        public IDFColumnChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // The as cast succeeds for any type that IDFColumn is assignable from, so the int
                // and numeric columns above also pass this cast.
                IDFColumn c = objectProvider.GetObject() as IDFColumn;
                if (c == null) return;

                // The chart comes from ToChart on the IDFColumn reference.
                windowService.ShowDialog(c.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class JohnsonDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the Johnson distribution chart visualizer.
        /// </summary>
        public JohnsonDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to JohnsonDistribution; null ends the method.
                JohnsonDistribution d = objectProvider.GetObject() as JohnsonDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class LinearRegressionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the linear regression chart visualizer.
        /// </summary>
        public LinearRegressionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A LinearRegression only; any exception ToChart throws for the fitted model is
                // dropped by the catch.
                LinearRegression reg = objectProvider.GetObject() as LinearRegression;
                if (reg == null) return;

                windowService.ShowDialog(reg.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class LogisticDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the logistic distribution chart visualizer.
        /// </summary>
        public LogisticDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to LogisticDistribution; other types yield null.
                LogisticDistribution d = objectProvider.GetObject() as LogisticDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class LognormalDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the lognormal distribution chart visualizer.
        /// </summary>
        public LognormalDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to LognormalDistribution; a mismatch ends the method.
                LognormalDistribution d = objectProvider.GetObject() as LognormalDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class NegativeBinomialDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the negative binomial distribution chart visualizer.
        /// </summary>
        public NegativeBinomialDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to NegativeBinomialDistribution; it does not match a plain
                // BinomialDistribution, which has its own class.
                NegativeBinomialDistribution d = objectProvider.GetObject() as NegativeBinomialDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class NormalDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the normal distribution chart visualizer.
        /// </summary>
        public NormalDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to NormalDistribution; null ends the method.
                NormalDistribution d = objectProvider.GetObject() as NormalDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class PoissonDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the Poisson distribution chart visualizer.
        /// </summary>
        public PoissonDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to PoissonDistribution; other types yield null.
                PoissonDistribution d = objectProvider.GetObject() as PoissonDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************
    public class TDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the t distribution chart visualizer.
        /// </summary>
        public TDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to TDistribution; a mismatch returns before the dialog service is used.
                TDistribution d = objectProvider.GetObject() as TDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class TriangularDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the triangular distribution chart visualizer.
        /// </summary>
        public TriangularDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to TriangularDistribution; null ends the method.
                TriangularDistribution d = objectProvider.GetObject() as TriangularDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    //**************************************************************

    public class UniformDistributionChartVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the uniform distribution chart visualizer.
        /// </summary>
        public UniformDistributionChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to UniformDistribution; other types yield null.
                UniformDistribution d = objectProvider.GetObject() as UniformDistribution;
                if (d == null) return;

                windowService.ShowDialog(d.ToChart());
            }
            catch (Exception e) { }
        }
    }

    /// <summary>
    /// Chart visualizer for real double matrices, the counterpart of FloatMatrixChartVisualizer.
    /// </summary>
    public class DoubleMatrixChartVisualizer : NMathVisualizerBase
    {
        public DoubleMatrixChartVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // A DoubleMatrix only; complex matrices are handled by
                // DoubleComplexMatrixChartVisualizer.
                DoubleMatrix m = objectProvider.GetObject() as DoubleMatrix;
                if (m == null) return;

                windowService.ShowDialog(m.ToChart());
            }
            catch (Exception e) { }
        }
    }

    /// <summary>
    /// Takes the same steps as HistogramChartVisualizer: a Histogram cast followed by a
    /// parameterless ToChart call.
    /// </summary>
    public class HistogramVisualizer : NMathVisualizerBase
    {
        public HistogramVisualizer() { }

        protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Same Histogram cast as in HistogramChartVisualizer, with the same null exit.
                Histogram h = objectProvider.GetObject() as Histogram;
                if (h == null) return;

                windowService.ShowDialog(h.ToChart());
            }
            catch (Exception e) { }
        }
    }

    #endregion

    #region Simple Data Visualizers

    //**************** Stats Namespace ******************************
    //namespace NMathStats

    public class DataFrameVisualizer : NMathVisualizerBase
    {
        /// <summary>
        /// Parameterless constructor for the table-style DataFrame visualizer.
        /// </summary>
        public DataFrameVisualizer() { }

        /// <summary>
        /// Shows the frame as a data form rather than a chart, with the same null and exception
        /// handling as the chart visualizers.
        /// </summary>
        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider == null) return;

            try
            {
                // Cast to DataFrame; null ends the method before any provider is built.
                DataFrame df = objectProvider.GetObject() as DataFrame;
                if (df == null) return;

                // ShowForm checks its provider for null, but the one built here is never null; it
                // wraps the frame in a DataForm with this fixed title and shows it through the
                // same dialog service.
                ShowForm(windowService,
                    new DataFrameDataProvider(df),
                    "CenterSpace Software NMath DataFrame Visualizer");
            }
            catch (Exception e) { }
        }
    }

    #endregion

}
