/*
 * Default implementation of the provider interface, which concrete providers override piece by
 * piece. It represents no data: 0 rows, -1 columns, no column types, no CSV support, empty cells
 * and an empty export. It also holds the format strings and the zero flag as protected fields, so
 * the property setters and the subclasses' ToCSV methods work on the same values.
 */
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  public abstract class NMathDataProviderBase : INMathDataProvider
  {
    #region Public: INMathDataProvider

    public virtual string NumericFormat
    {
      get { return numericFormat_; }
      set { numericFormat_ = value; }
    }

    public virtual string IntegerFormat
    {
      get { return integerFormat_; }
      set { integerFormat_ = value; }
    }

    public virtual string DateTimeFormat
    {
      get { return dateTimeFormat_; }
      set { dateTimeFormat_ = value; }
    }

    public virtual bool AreZerosVisible
    {
      get { return areZerosVisible_; }
      set { areZerosVisible_ = value; }
    }

    public virtual long NumberRows
    { get { return 0; } }

    public virtual long NumberColumns
    { get { return -1; } }

    public virtual DataGridViewColumn[] Columns
    { 
      get 
      {
        // Default provider returns no column names.
        DataGridViewColumn[] columns;
        // A count of -1 still yields one blank column so the grid has something to show. A count
        // of 0 gives an empty array, and any other count n gives n blank-headed text columns.
        if (NumberColumns > -1)
          columns = new DataGridViewColumn[NumberColumns];
        else 
          columns = new DataGridViewColumn[1];    // empty column
        for (int i=0; i<columns.Length; i++)
        {
           DataGridViewColumn column = new DataGridViewTextBoxColumn();
           column.FillWeight = 1.0f;
           columns[i] = column;
           column.HeaderText = string.Empty;
        }
        return columns;
      }
    }

    public virtual bool AnyNumeric
    { get { return false; } }

    public virtual bool AnyInteger
    { get { return false; } }

    public virtual bool AnyDateTime
    { get { return false; } }

    public virtual bool SupportsCSV
    { get { return false; } }

    public virtual void ToolTipTextNeeded(
      object sender,
      DataGridViewCellToolTipTextNeededEventArgs e)
    {}

    public virtual void CellValueNeeded(
      object sender,
      DataGridViewCellValueEventArgs e)
    {
      e.Value = string.Empty;
    }

    public virtual string ToCSV()
    {  
      return string.Empty;
    }

    #endregion

    #region Protected Fields

    /// <summary>
    /// Zeros are hidden by default. The three formats are standard .NET format strings: E3 is
    /// scientific notation with three decimals, N0 is grouped digits with no decimals, and D is the
    /// long date pattern.
    /// </summary>
    protected bool   areZerosVisible_ = false;
    protected string numericFormat_   = "E3";
    protected string integerFormat_   = "N0";
    protected string dateTimeFormat_  = "D";

    #endregion
  }

}
