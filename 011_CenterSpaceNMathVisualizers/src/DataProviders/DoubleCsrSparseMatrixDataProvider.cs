/*
 * Exposes a DoubleCsrSparseMatrix to the grid. Row and column counts come from the matrix,
 * CellValueNeeded reads single entries by row and column, and ToCSV passes the whole matrix and
 * the current numeric format to ToCommaSeparated. Column headers come from the base class and are
 * blank.
 */
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public class DoubleCsrSparseMatrixDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    public DoubleCsrSparseMatrixDataProvider(DoubleCsrSparseMatrix _source)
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
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows)
          && (e.ColumnIndex >= 0) && (e.ColumnIndex < NumberColumns))
        {
          // The cell receives the double itself, not a string built with NumericFormat.
          double value = data_[e.RowIndex, e.ColumnIndex];
          // Zero entries, negative zero included, show empty unless AreZerosVisible is set.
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

    private DoubleCsrSparseMatrix data_;

    #endregion

  }

}
