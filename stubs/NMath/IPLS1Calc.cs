// Stand-in for the numerics library's PLS1 calculation interface: what a PLS1 algorithm gives
// after it has run on mean-centred data.
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    public interface IPLS1Calc
    {
        /// <summary>Runs on mean-centred X (samples by predictors) and y with the given number of components; false when they can't be extracted.</summary>
        bool Calculate(DoubleMatrix X, DoubleVector y, int numComponents);

        /// <summary>Coefficients b with y - mean(y) = (x - mean(x)) . b.</summary>
        DoubleVector RegressionVector { get; }

        /// <summary>X loadings, predictors by components.</summary>
        DoubleMatrix Loadings { get; }

        /// <summary>X scores, samples by components.</summary>
        DoubleMatrix Scores { get; }

        /// <summary>Hotelling's T² of each training sample over the components.</summary>
        DoubleVector HotellingsT2();
    }
}
