using System;
using System.Windows.Forms;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders {
  ///<summary>
  /// <see cref="NMathDataProviderBase">Data provider</see> for FloatVector objects.
  ///</summary>
  public class FloatVectorDataProvider : NMathDataProviderBase {
    /// <summary>
    /// This may be null; the size and cell members guard against it.
    /// </summary>
    private FloatVector _source;

    ///<summary>
    /// Constructor which accepts the vector.
    ///</summary>
    ///<param name="_source"></param>
    public FloatVectorDataProvider(FloatVector _source) {
      this._source = _source;
    }


    ///<summary>
    /// Returns the row dimension of the data.
    ///</summary>
    public override long NumberRows {
      get {
        // A null vector reports zero rows.
        if (_source != null) return _source.Length;
        else return 0;
      }
    }


    ///<summary>
    /// Returns the column dimension of the data.
    ///</summary>
    public override long NumberColumns {
      get {
        // A vector is always shown as a single column, whether or not the source is null.
        return 1;
      }
    }


    ///<summary>
    /// Flag indicating if the CSV methods are armed.
    ///</summary>
    public override bool SupportsCSV {
      get {
        return true;
      }
    }


    ///<summary>
    /// Flag indicating if this array supports numeric evaluation.
    ///</summary>
    public override bool AnyNumeric {
      get {
        return true;
      }
    }


    ///<summary>
    /// Evaluates the specified cell and supplies it to the appropriate table.
    ///</summary>
    ///<param name="sender"></param>
    ///<param name="e"></param>
    public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
      // Only the row is checked, because the column is fixed at one.
      if (_source != null && e.RowIndex >= 0 && e.RowIndex < NumberRows) {
        // The float element is widened to double before it is shown.
        double val = _source[e.RowIndex];
        // Zeros show as blank cells unless AreZerosVisible is set.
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
    /// Generates a string of the visible elements of the array with comma-separated values.
    ///</summary>
    ///<returns></returns>
    public override string ToCSV() {
      // The vector is copied into an n-by-1 matrix so it can reuse the matrix CSV export, which
      // writes one element per line.
      FloatMatrix m = new FloatMatrix(_source.Length, 1);
      for (int i = 0; i < m.Rows; i++) {
        m[i, 0] = _source[i];
      }
      return m.ToCommaSeparated(numericFormat_);
    }
  }
}
