using System;
using System.Windows.Forms;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders {
  ///<summary>
  /// <see cref="NMathDataProviderBase">Data provider</see> for FloatMatrix objects.
  ///</summary>
  public class FloatMatrixDataProvider : NMathDataProviderBase {
    /// <summary>
    /// This may be null; every member except ToCSV checks for null before reading it.
    /// </summary>
    private FloatMatrix _source;

    ///<summary>
    /// Constructor which accepts the matrix.
    ///</summary>
    ///<param name="_source"></param>
    public FloatMatrixDataProvider(FloatMatrix _source) {
      this._source = _source;
    }



    ///<summary>
    /// Returns the row dimension of the data.
    ///</summary>
    public override long NumberRows {
      get {
        // A null matrix reports zero rows, so the grid has nothing to show.
        if (_source != null) return _source.Rows;
        else return 0;
      }
    }


    ///<summary>
    /// Returns the column dimension of the data.
    ///</summary>
    public override long NumberColumns {
      get {
        // A null matrix reports -1 columns rather than 0, so the column bound check in
        // CellValueNeeded still rejects every index.
        if (_source != null) return _source.Cols;
        else return -1;
      }
    }


    ///<summary>
    /// Flag indicating if comma-separated values are supported by the data provider.
    ///</summary>
    public override bool SupportsCSV {
      get {
        return true;
      }
    }


    ///<summary>
    /// Flag indicating if any elements of the matrix are numeric.
    ///</summary>
    public override bool AnyNumeric {
      get {
        return true;
      }
    }


    ///<summary>
    /// Main data handler method which evaluates the requested value.
    ///</summary>
    ///<param name="sender"></param>
    ///<param name="e"></param>
    public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
      // Indexes outside the matrix, such as -1 for header cells, are answered with an empty string
      // instead of indexing out of range.
      if (_source != null && e.RowIndex >= 0 && e.RowIndex < NumberRows && e.ColumnIndex >= 0 && e.ColumnIndex < NumberColumns) {
        float val = _source[e.RowIndex, e.ColumnIndex];
        // Exact zeros are left blank unless AreZerosVisible is set, which makes sparse matrices
        // easier to read.
        if (val != 0 || AreZerosVisible) {
          e.Value = val;
        }
        else {
          e.Value = string.Empty;
        }
      }
      else {
        e.Value = string.Empty;
      }
    }


    ///<summary>
    /// Gerenates a commma-separated values string from the matrix.
    ///</summary>
    ///<returns>String containing CSV data.</returns>
    public override string ToCSV() {
      // This does not guard against a null source the way the other members do.
      return _source.ToCommaSeparated(numericFormat_);
    }
  }
}
