/*
 * Shows a DoubleVector as a single grid column with one row per element. NumberColumns is fixed at
 * 1, so the base Columns getter gives one blank-headed column even without a vector.
 */
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public class DoubleVectorDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    public DoubleVectorDataProvider(DoubleVector _source)
    {
      data_ = _source;
    }

    #endregion

    #region Public: INMathDataProvider

    public override long NumberRows{ 
      get
      {
        if (data_ != null)
          return data_.Length;
        return 0;
      }
    }

    public override long NumberColumns{ 
      get { return 1; }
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
        // Only the row index is checked, because the grid has just one column.
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows))
        {
          double value = data_[e.RowIndex];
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
      // Copies the vector into an n-by-1 DoubleMatrix so the matrix's ToCommaSeparated can be
      // reused. For example, a vector of length 3 becomes a 3-by-1 matrix with one element per
      // row.
      DoubleMatrix m = new DoubleMatrix(data_.Length, 1);
      for (int i=0; i<m.Rows; i++)
      {
        m[i, 0] = data_[i];
      }
      return m.ToCommaSeparated( numericFormat_ );
    }

    #endregion

    #region Private Fields

    private DoubleVector data_;

    #endregion

  }

}
