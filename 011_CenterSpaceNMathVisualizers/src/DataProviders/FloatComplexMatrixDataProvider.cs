using System;
using System.Windows.Forms;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders {
  ///<summary>
  /// <see cref="NMathDataProviderBase">Data provider</see> for FloatComplexMatrix objects.
  ///</summary>
  public class FloatComplexMatrixDataProvider : NMathDataProviderBase {
    /// <summary>
    /// This may be null; the size and cell members check for null before using it.
    /// </summary>
    private FloatComplexMatrix _source;

    ///<summary>
    /// Constructor which accepts the matrix.
    ///</summary>
    ///<param name="_source"></param>
    public FloatComplexMatrixDataProvider(FloatComplexMatrix _source) {
      this._source = _source;
    }



    ///<summary>
    /// Returns the row dimension of the data.
    ///</summary>
    public override long NumberRows {
      get {
        // A null matrix reports zero rows.
        if (_source != null) return _source.Rows;
        else return 0;
      }
    }


    ///<summary>
    /// Returns the column dimension of the data.
    ///</summary>
    public override long NumberColumns {
      get {
        // A null matrix reports -1 columns, so every column index fails the bound check in
        // CellValueNeeded.
        if (_source != null) return _source.Cols;
        else return -1;
      }
    }

    ///<summary>
    /// Flag indicating if this matrix supports numeric evaluation.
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
      // Out-of-range indexes, such as header cells at -1, get an empty string instead of indexing
      // outside the matrix.
      if (_source != null && e.RowIndex >= 0 && e.RowIndex < NumberRows && e.ColumnIndex >= 0 && e.ColumnIndex < NumberColumns) {
        float realPart = _source[e.RowIndex, e.ColumnIndex].Real;
        FloatComplex val = _source[e.RowIndex, e.ColumnIndex];
        float imagPart = val.Imag;
        // A cell is blank only when both parts are exactly zero and AreZerosVisible is off; a
        // purely imaginary value such as 0+2i is still shown.
        if (realPart != 0 || imagPart != 0 || AreZerosVisible) {
          // The cell is shown as text, for example "( 1.5, -2 )", with each part formatted using
          // NumericFormat.
          e.Value = "( " + realPart.ToString(NumericFormat) + ", " + imagPart.ToString(NumericFormat) + " )";
        }
        else {
          e.Value = string.Empty;
        }
      }
      else {
        // An empty string also covers the case where the source is null.
        e.Value = string.Empty;
      }
    }
  }
}
