/*
 * Shows an INMathDataProvider's data in a read-only, virtual-mode grid. The constructor builds the
 * designer controls, stores the provider and title, then InitForm adds the provider's columns,
 * creates placeholder rows and routes the grid's cell-value and tooltip requests to the provider.
 * Each format combo box holds wrapper objects whose ToString renders a sample value, so the list
 * shows previews. Picking one passes its format string to the provider, then realigns, resizes and
 * repaints the grid. CSV export to a file or the clipboard runs on a separate STA thread.
 */
namespace CenterSpace.NMath.Visualizers.Forms {
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.IO;
  using CenterSpace.NMath.Visualizers.DataProviders;
  using System.Threading;

  /// <summary>
  /// Summary description for DataForm.
  /// </summary>
  public partial class DataForm : Form {

    /// <summary>
    /// Supplies columns, row count, cell text, tooltips and CSV; the form keeps its format and
    /// zero-visibility settings in step with the combo boxes and check box.
    /// </summary>
    private INMathDataProvider data;
    /// <summary>
    /// Stays true while InitForm sets each combo's SelectedIndex, which raises
    /// SelectedIndexChanged; AdjustColumnsWidthAndStyle checks it so no resizing happens before
    /// setup ends.
    /// </summary>
    private bool firstTime = true;
    /// <summary>
    /// Lets dataGrid_RowPrePaint run the column adjustment once, when rows are first painted and
    /// DisplayedCells auto-sizing has cells to measure.
    /// </summary>
    private bool dataGridFirstPaint = true;

    public DataForm(INMathDataProvider _data, string _title)	{
      InitializeComponent();
      data = _data;
      this.Text = _title;
      InitForm();
    }

    /// <summary>
    /// Preview values for the combo box entries; for example "F2" applied to 12345.67 lists as
    /// 12345.67, and "N" adds group separators, both depending on the current culture.
    /// </summary>
    private static double sampleDouble = 12345.67;
    private static int sampleInteger = -45;

    private void InitForm() {
      if ( data != null) {
        dataGrid.VirtualMode = true;
        dataGrid.ReadOnly = true;
        dataGrid.AllowUserToAddRows = false;
        dataGrid.AllowUserToDeleteRows = false;
        dataGrid.AllowUserToOrderColumns = true;
        DataGridViewColumn[] clist = data.Columns;
        if (clist != null && clist.Length > 0 )
          dataGrid.Columns.AddRange( clist );
        // The rows are empty placeholders, since values come from CellValueNeeded; one row plus
        // NumberRows - 1 copies gives the full count, e.g. 5 rows gives 1 + 4.
        if ( data.NumberRows > 0 ) {
          dataGrid.Rows.Add();
          if (data.NumberRows > 1) {
            dataGrid.Rows.AddCopies( 0, (int)data.NumberRows - 1 );
          }
          else {
            // Make sure we have one additional row at the end to "trick"
            // the datagrid into non-virtual display mode when false.
            dataGrid.Rows.AddCopies( 0, 1 );
          }
          // The provider's methods are the handlers themselves, so the grid asks the provider for
          // each cell only as it is displayed; they are hooked only when there is at least one
          // row.
          dataGrid.CellValueNeeded += new DataGridViewCellValueEventHandler( data.CellValueNeeded );
          dataGrid.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler( data.ToolTipTextNeeded );
        }
        if ( !data.SupportsCSV ) {
          buttonFile.Visible = false;
          buttonClipboard.Visible = false;
        }
        // The zero check box is tied to numeric columns, so it is disabled together with the
        // numeric format controls.
        if (!data.AnyNumeric) {
          labelNumericFormat.Enabled = false;
          comboBoxNumericFormat.Enabled = false;
          checkBoxZeros.Enabled = false;
          labelZeros.Enabled = false;
        }
        else {
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "F2" ) );
          int f0 = comboBoxNumericFormat.Items.Add( new NumericFormatString( "F0" ) );
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "F4" ) );
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "F8" ) );
          int doub = comboBoxNumericFormat.Items.Add( new NumericFormatString( "C" ) );
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "E2" ) );
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "E6" ) );
          int eret = comboBoxNumericFormat.Items.Add( new NumericFormatString( "E10" ) );
          int g = comboBoxNumericFormat.Items.Add( new NumericFormatString( "G" ) );
          int n = comboBoxNumericFormat.Items.Add( new NumericFormatString( "N" ) );
          comboBoxNumericFormat.Items.Add( new NumericFormatString( "P" ) );
          // Selecting the first entry raises SelectedIndexChanged, which sends the default format
          // to the provider while firstTime is still true.
          comboBoxNumericFormat.SelectedIndex = 0;
        }
        if (!data.AnyInteger) {
          labelIntegerFormat.Enabled = false;
          comboBoxIntegerFormat.Enabled = false;
        }
        else {
          int gg = comboBoxIntegerFormat.Items.Add( 
                new IntegerFormatString( "G" )
              );
          int cc = comboBoxIntegerFormat.Items.Add( new IntegerFormatString( "C" ) );
          comboBoxIntegerFormat.Items.Add( new IntegerFormatString( "E" ) );
          comboBoxIntegerFormat.Items.Add( new IntegerFormatString( "D" ) );
          int nn = comboBoxIntegerFormat.Items.Add( new IntegerFormatString( "N" ) );
          comboBoxIntegerFormat.Items.Add( new IntegerFormatString( "P" ) );
          comboBoxIntegerFormat.SelectedIndex = 0;
        }
        if (!data.AnyDateTime) {
          labelDateTimeFormat.Enabled = false;
          comboBoxDateTimeFormat.Enabled = false;
        }
        else {
          comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "d" ) );
          int dd = comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "D" ) );
          comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "g" ) );
          comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "G" ) );
          int uu = comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "U" ) );
          comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "Y" ) );
          int tt = comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "t" ) );
          int TT = comboBoxDateTimeFormat.Items.Add( new DateTimeFormatString( "T" ) );
          comboBoxDateTimeFormat.SelectedIndex = 0;
        }
        firstTime = false;
      }
    }

    private void checkBoxZeros_CheckedChanged(object sender, EventArgs e) {
      data.AreZerosVisible = checkBoxZeros.Checked;
      AdjustColumnsWidthAndStyle();
      dataGrid.Invalidate();
    }

    private void buttonFile_Click(object sender, EventArgs e) {
      // need to run the FolderDialog in a STA thread
      Thread t = new Thread( new ThreadStart( ShowFolderDialog ) );
      t.SetApartmentState( ApartmentState.STA );
      t.Start();
    }

    private void ShowFolderDialog() {
      using (SaveFileDialog f = new SaveFileDialog()) {
        f.AddExtension = true;
        f.DefaultExt = "csv";
        f.Filter = "Comma Separated(*.csv)|*.*";
        if (f.ShowDialog() == DialogResult.OK) {
          try {
            // The whole CSV text from the provider is written in one call; any failure opening or
            // writing the file is shown in a message box on this thread.
            StreamWriter s = new StreamWriter( f.FileName );
            s.Write( data.ToCSV() );
            s.Flush();
            s.Close();
          }
          catch (Exception ex) {
            MessageBox.Show( ex.Message, "Save CSV", MessageBoxButtons.OK, MessageBoxIcon.Error );
          }
        }
      }
    }

    private void buttonClipboard_Click(object sender, EventArgs e) {
      // need to access the Clipboard in a STA thread
      Thread t = new Thread( new ThreadStart( CSVToClipboard ) );
      t.SetApartmentState( ApartmentState.STA );
      t.Start();
    }

    private void CSVToClipboard() {
      // The clipboard needs an STA thread. Any exception here is raised on that worker thread, not
      // the UI thread, and is reported there.
      try {
        Clipboard.SetText( data.ToCSV() );
      }
      catch (Exception ex) {
        MessageBox.Show( ex.Message, "Copy CSV", MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
    }

    private void comboBoxNumericFormat_SelectedIndexChanged(object sender, EventArgs e) {
      // The combo holds only NumericFormatString items, so the cast holds. The grid's whole
      // default cell style is replaced; the integer handler does the same, so the grid's style
      // carries the last format picked while the provider keeps each separately.
      NumericFormatString ns = (NumericFormatString)(comboBoxNumericFormat.SelectedItem);
      string f = ns.format;
      DataGridViewCellStyle dgvcs = new DataGridViewCellStyle();
      dgvcs.Format = f;
      dataGrid.DefaultCellStyle = dgvcs;
      data.NumericFormat = f;
      AdjustColumnsWidthAndStyle();
      dataGrid.Invalidate();
    }

    private void comboBoxIntegerFormat_SelectedIndexChanged(object sender, EventArgs e) {
      IntegerFormatString fs = 
        (IntegerFormatString)(comboBoxIntegerFormat.SelectedItem);
      string f = fs.format;
      DataGridViewCellStyle dgvcs = new DataGridViewCellStyle();
      dgvcs.Format = f;
      dataGrid.DefaultCellStyle = dgvcs;
      data.IntegerFormat = f;
      AdjustColumnsWidthAndStyle();
      dataGrid.Invalidate();
    }

    private void comboBoxDateTimeFormat_SelectedIndexChanged(object sender, EventArgs e) {
      DateTimeFormatString tf = 
        (DateTimeFormatString)(comboBoxDateTimeFormat.SelectedItem);
      string f = tf.format;
      // Only the provider receives the date/time format; the grid's default cell style is left as
      // it is.
      data.DateTimeFormat = f;
      AdjustColumnsWidthAndStyle();
      dataGrid.Invalidate();
    }

    /// <summary>
    /// Wraps a format string for the numeric combo: the handlers read format, and ToString gives
    /// the preview text the list displays.
    /// </summary>
    private class NumericFormatString {
      public string format;
      public NumericFormatString( string f ) {
        format = f;
      }
      public override string ToString() {
        return sampleDouble.ToString( format );
      }
    }

    private class IntegerFormatString {
      public string format;
      public IntegerFormatString( string f ) {
        format = f;
      }
      public override string ToString() {
        return sampleInteger.ToString( format );
      }
    }

    private class DateTimeFormatString {
      public string format;
      public DateTimeFormatString( string f ) {
        format = f;
      }
      public override string ToString() {
        // The preview uses the current time each time the text is requested, so the displayed
        // sample changes between redraws.
        return DateTime.Now.ToString( format );
      }
    }

    /// <summary>
    /// Centres every header and cell, turns off column sorting, then auto-sizes; skipped until
    /// InitForm has finished.
    /// </summary>
    private void AdjustColumnsWidthAndStyle() {
      if (!firstTime) {
        for (int i = 0; i < dataGrid.ColumnCount; i++) {
          dataGrid.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
          dataGrid.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
          dataGrid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        AdjustColumnsWidth();
      }
    }

    private void AdjustColumnsWidth() {
      // DisplayedCells measures only the rows on screen, so widths fit the current scroll position
      // and may not fit rows further down.
      dataGrid.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.DisplayedCells );
    }

    private void dataGrid_RowPrePaint( object sender, DataGridViewRowPrePaintEventArgs e ) {
      // RowPrePaint fires for each painted row; the flag limits the adjustment to the first one.
      if (dataGridFirstPaint) {
        AdjustColumnsWidthAndStyle();
        dataGridFirstPaint = false;
      }
    }

  }
}
