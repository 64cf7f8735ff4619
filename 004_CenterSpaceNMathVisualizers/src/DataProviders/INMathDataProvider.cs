namespace CenterSpace.NMath.Visualizers.DataProviders {
using System;
using CenterSpace.NMath.Visualizers.DataProviders;
using System.Windows.Forms;

/// <summary>
/// Declares the interface that NMath data types must implement for
/// support by our visualizers.
/// </summary>
public interface INMathDataProvider {
  /// <summary>
  /// A string that defines the format used to displayed numbers that are 
  /// Double, Complex, or DComplex.
  /// </summary>
  string NumericFormat {
    // The visualizer form sets this to a .NET standard numeric format string, e.g. "F2" or "E6",
    // whenever the user picks one.
    set;
    get;
  }

  /// <summary>
  /// A string that defines the format used to display numbers that are
  /// Int16,  Int32, Uint16, Uint32, Int64, UInt64, or Byte.
  /// </summary>
  string IntegerFormat {
    // The visualizer sets this to a standard integer format string such as "G", "D" or "N".
    set;
    get;
  }

  /// <summary>
  /// A string that defines the format used to display System.DateTime values.
  /// </summary>
  string DateTimeFormat {
    // The visualizer sets this to a standard date and time format string such as "d", "U" or "T".
    set;
    get;
  }

  /// <summary>
  /// A flag indicating whether zero values are visible in the visualizer(s).
  /// </summary>
  bool AreZerosVisible {
    // The form sets this from the Show Zeros check box and then repaints the grid; applying it is
    // left to the implementation.
    set;
    get;
  }

  /// <summary>
  /// The number of rows in the data set.
  /// </summary>
  /// <returns>rows</returns>
  long NumberRows { get; }

  /// <summary>
  /// The number of columns in the data set.
  /// </summary>
  /// <returns>cols</returns>
  long NumberColumns { get; }

  /// <summary>
  /// Returns the columns the data set.
  /// </summary>
  DataGridViewColumn[] Columns { get; }

  /// <summary>
  /// Are any of the columns in the data set of a numeric type that uses
  /// the numeric format?
  /// </summary>
  bool AnyNumeric { get; }

  /// <summary>
  /// Are any of the columns in the data set of type Int16, Int32, Int64, 
  /// UInt16, UInt32, UInt64, or Byte?
  /// </summary>
  bool AnyInteger { get; }

  /// <summary>
  /// Are any of the columns in the data set of type System.DateTime?
  /// </summary>
  bool AnyDateTime { get; }

  /// <summary>
  /// Supports export to Comma Separated Value text format?
  /// </summary>
  bool SupportsCSV { get; }

  /// <summary>
  /// Called when the tool tip text for a cell is needed.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  void ToolTipTextNeeded( object sender, DataGridViewCellToolTipTextNeededEventArgs e);

  /// <summary>
  /// Called when the text for a cell is needed.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  void CellValueNeeded( object sender, DataGridViewCellValueEventArgs e );

  /// <summary>
  /// Returns the data as Comma Separated Value formatted text.
  /// </summary>
  /// <returns></returns>
  string ToCSV();

} // INMathDataProvider

} // end namespace CenterSpace.NMath.Visualizers.DataProviders
