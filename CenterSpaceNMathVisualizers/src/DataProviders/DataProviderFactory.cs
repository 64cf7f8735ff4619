using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  /// <summary>
  /// Factory to handle creation of various data providers.
  /// </summary>
  /// <remarks>Each provider must be customized for the type of debug visualizer 
  /// being provided with data.</remarks>
  public class DataProviderFactory
  {
    /// <summary>
    /// Picks a provider by runtime type. Any other type, or null, returns null, so callers must
    /// check the result.
    /// </summary>
    public static INMathDataProvider From(
      object obj)
    {
      // Matrices
      if (obj is DoubleMatrix)
      {
        return new DoubleMatrixDataProvider( obj as DoubleMatrix);
      }
      if (obj is DoubleSymmetricMatrix)
      {
        return new DoubleSymmetricMatrixDataProvider( obj as DoubleSymmetricMatrix);
      }
      if (obj is DoubleCsrSparseMatrix)
      {
        return new DoubleCsrSparseMatrixDataProvider( obj as DoubleCsrSparseMatrix);
      }

      // Vectors
      if (obj is DoubleVector)
      {
        return new DoubleVectorDataProvider(obj as DoubleVector);
      }

      // DataFrames
      if (obj is DataFrame)
      {
        return new DataFrameDataProvider( obj as DataFrame);
      }

      return null;
    }
  }
}
