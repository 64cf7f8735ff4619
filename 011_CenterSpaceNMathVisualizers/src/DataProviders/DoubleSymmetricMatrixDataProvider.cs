/*
 * Exposes a DoubleSymmetricMatrix to the grid. Its row and column counts size the grid,
 * CellValueNeeded reads one entry per cell through the matrix indexer, and ToCSV hands the matrix
 * and the current numeric format to ToCommaSeparated. The base class supplies blank column
 * headers.
 */
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public class DoubleSymmetricMatrixDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    public DoubleSymmetricMatrixDataProvider(DoubleSymmetricMatrix _source)
    {
      data_ = _source;
    }

    #endregion

    #region Public: INMathDataProvider

    public override long NumberRows{ 
      get
      {
        if (data_ != null)
          return data_.Rows;
        return 0;
      }
    }

    public override long NumberColumns{ 
      get
      {
        if (data_ != null)
          return data_.Cols;
        return -1;
      }
    }

    public override bool SupportsCSV
    {
      get { return true; }
    }

    public override bool AnyNumeric
    {
      get { return true; }
    }

    public override void CellValueNeeded(
      object sender,
      DataGridViewCellValueEventArgs e)
    {
      if (data_ != null)
      {
        // Both indexes must lie inside the matrix; any other cell, such as one at index -1, is set
        // to an empty string.
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows)
          && (e.ColumnIndex >= 0) && (e.ColumnIndex < NumberColumns))
        {
          double value = data_[e.RowIndex, e.ColumnIndex];
          // Zero, including -0.0, is shown blank unless AreZerosVisible is set. Other values are
          // passed on unformatted as doubles.
          if ((value != 0.0) || AreZerosVisible)
          {
            e.Value = value;
            return;
          }
        }
      }
      e.Value = string.Empty;
    }

    public override string ToCSV()
    {
      return data_.ToCommaSeparated(numericFormat_);
    }


    #endregion

    #region Private Fields

    private DoubleSymmetricMatrix data_;

    #endregion

  }

}
