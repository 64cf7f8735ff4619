/*
 * Exposes a dense DoubleMatrix to the grid, with one blank-headed column per matrix column.
 * CellValueNeeded reads entries by row and column index, and ToCSV passes the whole matrix and the
 * current numeric format to ToCommaSeparated. Without a matrix it reports 0 rows and -1 columns.
 */
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public class DoubleMatrixDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    public DoubleMatrixDataProvider(DoubleMatrix _source)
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
        // Indexes outside the matrix, such as -1, get an empty string.
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows)
          && (e.ColumnIndex >= 0) && (e.ColumnIndex < NumberColumns))
        {
          double value = data_[e.RowIndex, e.ColumnIndex];
          // Zero, including -0.0, shows blank unless AreZerosVisible is set. Other values go to
          // the cell as a raw double.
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

    private DoubleMatrix data_;

    #endregion

  }

}
