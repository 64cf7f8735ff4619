using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
  /// <summary>
  /// This interface is intended to provide a uniform provider object that
  /// would normally be hosted in a Visual Studio debuging tool.
  /// </summary>
  public interface INMathDataProvider
  {
    /// <summary>
    /// String format to use for numerical data
    /// </summary>
    string NumericFormat 
    {
      get;
      set;
    }

    /// <summary>
    /// String format to use for integer data
    /// </summary>
    string IntegerFormat 
    {
      get;
      set;
    }

    /// <summary>
    /// String format to use for datetime data
    /// </summary>
    string DateTimeFormat 
    {
      get;
      set;
    }
    
    /// <summary>
    /// Boolean flag to indicate wheter zero values should be shown 
    /// as zero values or as empty strings.
    /// </summary>
    bool AreZerosVisible 
    {
      get;
      set;
    }

    /// <summary>
    /// The number of rows for the data contained in the provider
    /// </summary>
    long NumberRows
    {
      // 0 when the provider has no data.
      get;
    }

    /// <summary>
    /// The number of columns for the data contained in the provider.
    /// </summary>
    long NumberColumns
    {
      // -1 when the provider has no data, so callers can tell "no data" apart from a real column
      // count.
      get;
    }

    /// <summary>
    /// An array of data grid column objects for the provider.
    /// </summary>
    DataGridViewColumn[] Columns
    {
      // Builds a new array on each read. A column count of -1 yields a single blank column.
      get;
    }

    /// <summary>
    /// Indicates whether the data in the provider contains numerical data.
    /// </summary>
    bool AnyNumeric
    {
      get;
    }

    /// <summary>
    /// Indicates whether the data in the provider contains integer data.
    /// </summary>
    bool AnyInteger
    {
      get;
    }

    /// <summary>
    /// Indicates whether the data in the provider contains any DateTime data.
    /// </summary>
    bool AnyDateTime
    {
      get;
    }

    /// <summary>
    /// Indicates whether the provider supports export to csv.
    /// </summary>
    bool SupportsCSV
    {
      // When false, ToCSV returns an empty string in the base implementation.
      get;
    }

    /// <summary>
    /// This function when called during the tooltip event will find the provider
    /// object's cooresponding value to display at the indicated row and column.
    /// </summary>
    /// <param name="sender">Object invoking this method.</param>
    /// <param name="e">DataGridViewCellToolTipTextNeededEventArgs.</param>
    void ToolTipTextNeeded(
      object sender,
      DataGridViewCellToolTipTextNeededEventArgs e);

    /// <summary>
    /// This function when called during the cell value event will find the provider
    /// object's cooresponding value to display at the indicated row and column.
    /// </summary>
    /// <param name="sender">Object invoking this method.</param>
    /// <param name="e">DataGridViewCellValueEventArgs.</param>
    void CellValueNeeded(
      object sender,
      DataGridViewCellValueEventArgs e);
      
    /// <summary>
    /// Converts the provider's data to a comma separated string.
    /// </summary>
    string ToCSV();
  }
}
