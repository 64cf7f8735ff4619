/*
 * Exposes a DoubleCssSparseMatrix to the grid the same way the other matrix providers do.
 * Dimensions come from the matrix, CellValueNeeded reads entries one at a time by row and column,
 * and ToCSV goes through ToCommaSeparated with the current numeric format. Column headers are left
 * to the base class.
 */
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public class DoubleCssSparseMatrixDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    public DoubleCssSparseMatrixDataProvider(DoubleCssSparseMatrix _source)
    {
      data_ = _source;
    }

    #endregion

    #region Public: INMathDataProvider

    public override long NumberRows
    {
      get
      {
        // Reporting zero rows without a matrix makes the row check in CellValueNeeded fail for
        // every cell.
        if (data_ != null)
          return data_.Rows;
        return 0;
      }
    }

    public override long NumberColumns
    {
      get
      {
        if (data_ != null)
          return data_.Cols;
        // -1 when there is no matrix, so the base Columns getter returns null.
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
        // Out-of-range indexes, such as -1, fall through to an empty string.
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows)
          && (e.ColumnIndex >= 0) && (e.ColumnIndex < NumberColumns))
        {
          double value = data_[e.RowIndex, e.ColumnIndex];
          // The raw double goes to the cell. A zero entry, including -0.0, shows blank unless
          // AreZerosVisible is set.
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

    private DoubleCssSparseMatrix data_;

    #endregion

  }

}
