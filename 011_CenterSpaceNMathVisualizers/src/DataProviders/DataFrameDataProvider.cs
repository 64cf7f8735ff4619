/*
 * Adapts a DataFrame so a DataGridView can ask for it one cell at a time. Columns supplies one
 * text column per frame column, headed with the column's name. CellValueNeeded formats each cell
 * according to its column's declared type, using the inherited format strings and zero flag.
 * ToolTipTextNeeded reports the row and the column name. Setting NumericFormat, IntegerFormat,
 * DateTimeFormat or AreZerosVisible affects later cell values and ToCSV, because both read the
 * same inherited fields.
 */
using CenterSpace.NMath.Stats;
using System;
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  /// <summary>
  /// This class is intended to hold a references to a single DataFrame that
  /// is being inspected in a debug visualizer.  This class decouples the 
  /// DataFrame to be displayed from DebugVisualizers.  This allows the 
  /// visualizers to handle the creation and caching of providers, the formatting
  /// of data shown by the provider then becomes supported by the provider.
  /// There must be a custom data provider for each type of data the visualizer 
  /// can display.
  /// </summary>
  public class DataFrameDataProvider : NMathDataProviderBase
  {
    #region Public Constructors

    /// <summary>
    /// Only the reference is kept, and the frame is read again on every later call.
    /// </summary>
    public DataFrameDataProvider(DataFrame _source)
    {
      data_ = _source;
    }

    #endregion

    #region Public: INMathDataProvider

    /// <summary>
    /// Reports 0 rows without a frame, so the range check in CellValueNeeded rejects every row.
    /// </summary>
    public override long NumberRows{ 
      get
      {
        if (data_ != null)
          return data_.Rows;
        return 0;
      }
    }

    /// <summary>
    /// Reports -1 without a frame, the same value the base uses to mean no data.
    /// </summary>
    public override long NumberColumns{ 
      get
      {
        if (data_ != null)
          return data_.Cols;
        return -1;
      }
    }

    /// <summary>
    /// Scans columns left to right and returns true at the first column whose ColumnType is double;
    /// a frame with no columns gives false. AnyInteger and AnyDateTime below work the same way for
    /// int and DateTime.
    /// </summary>
    public override bool AnyNumeric
    {
      get 
      { 
        for(int i=0; i<data_.Cols; i++)
        {
          if (data_[i].ColumnType == typeof(double))
            return true;
        }
        return false;
      }
    }

    public override bool AnyInteger
    {
      get 
      { 
        for(int i=0; i<data_.Cols; i++)
        {
          if (data_[i].ColumnType == typeof(int))
            return true;
        }
        return false;
      }
    }

    public override bool AnyDateTime
    {
      get 
      { 
        for(int i=0; i<data_.Cols; i++)
        {
          if (data_[i].ColumnType == typeof(DateTime))
            return true;
        }
        return false;
      }
    }

    public override bool SupportsCSV
    {
      get { return true; }
    }

    public override DataGridViewColumn[] Columns
    {
      get
      {
        // Named columns are built only when there is at least one column and a name list;
        // otherwise the base builds blank headers. Example: a frame with columns Price and Qty
        // gives two text columns headed Price and Qty.
        if (NumberColumns > 0 && data_ != null && data_.ColumnNames != null)
        {
          DataGridViewColumn[] columns = new DataGridViewColumn[NumberColumns];
          for (int i=0; i<columns.Length; i++)
          {
             DataGridViewColumn column = new DataGridViewTextBoxColumn();
             // Equal fill weights let the columns split the width evenly when the grid sizes them
             // in fill mode.
             column.FillWeight = 1.0f;
             columns[i] = column;
             column.HeaderText = data_.ColumnNames[i];
          }
          return columns;
        }
        else
          return base.Columns;       // returns an array of empty columns
      }
    }

    public override void ToolTipTextNeeded(
      object sender,
      DataGridViewCellToolTipTextNeededEventArgs e)
    {
      if (data_ != null)
      {
        if (data_.ColumnNames != null && e.ColumnIndex >= 0 &&
          e.ColumnIndex < data_.ColumnNames.Length)
        {
          string name = data_.ColumnNames[e.ColumnIndex];
          // The tooltip is the row index, then a comma, then the column name; for example, row 4
          // of column Price gives 4,Price. An out-of-range column index leaves the tooltip
          // unchanged.
          e.ToolTipText = String.Format("{0},{1}", 
              e.RowIndex, name);
        }
      }
      else
        base.ToolTipTextNeeded(sender, e);
    }

    public override void CellValueNeeded(
      object sender,
      DataGridViewCellValueEventArgs e)
    {
      if (data_ != null)
      {
        // Row and column must both lie inside the frame. Anything else, including an index of -1,
        // falls through to an empty cell.
        if ((e.RowIndex >= 0) && (e.RowIndex < NumberRows)
          && (e.ColumnIndex >= 0) && (e.ColumnIndex < NumberColumns))
        {
          object obj = data_[e.RowIndex, e.ColumnIndex];
          if (obj != null)
          {
            // The column's declared type, not the runtime type of obj, selects the formatting
            // branch.
            Type colType = data_[e.ColumnIndex].ColumnType;
            if (colType == typeof(DateTime))
            {
              DateTime dt = (DateTime)obj;
              // DateTimeFormat defaults to D, the culture's long date pattern.
              e.Value = dt.ToString(DateTimeFormat);
            }
            else if (colType == typeof(bool))
            {
              bool b = (bool)obj;
              // Booleans are passed through as bool values rather than text.
              e.Value = b;
            }
            else if (colType == typeof(int))
            {
              int i = (int)obj;
              // A zero int shows empty unless AreZerosVisible is set. Otherwise IntegerFormat
              // applies; with the default N0, 12345 becomes 12,345 under a culture that groups
              // digits with commas.
              if ( i != 0 || AreZerosVisible )
                e.Value = i.ToString(IntegerFormat);
              else
                e.Value = string.Empty;
            }
            else if (colType == typeof(double))
            {
              double d = (double)obj;
              // Doubles follow the same zero rule. With the default E3 format, 1234.56 becomes
              // 1.235E+003.
              if ( d != 0 || AreZerosVisible )
                e.Value = d.ToString(NumericFormat);
              else
                e.Value = string.Empty;
            }
            else
              e.Value = obj.ToString();
            // Returning here skips the empty-string default below; a null cell value falls through
            // to that default instead.
            return;
          }
        }
      }
      e.Value = string.Empty;
    }

    public override string ToCSV()
    {  
      // Exports through the frame's own ToString, passing a comma delimiter and the current
      // numeric, integer and date formats.
      return data_.ToString(true, true, ",", numericFormat_, integerFormat_, dateTimeFormat_);
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// Set only by the constructor, and may be null.
    /// </summary>
    private DataFrame data_;

    #endregion

  }

}
