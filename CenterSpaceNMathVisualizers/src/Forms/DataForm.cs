/*
 * Shows the rows and columns from an INMathDataProvider in a read-only DataGridView running in
 * virtual mode, so cell values and tool tips come from the provider's handlers on demand. The
 * constructor creates the controls and then calls buildForm, which adds the provider's columns and
 * rows, hooks the handlers, and fills or disables the zero checkbox and the numeric, integer and
 * date/time format lists. Each format choice is written back to the provider and the grid is
 * repainted. The isInitializing_ flag keeps alignColumns idle until buildForm has finished. The
 * CSV buttons run their work on separate STA threads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers.Forms
{
    public class DataForm : System.Windows.Forms.Form
    {

        #region Member fields
        /// <summary>
        /// Source of columns, row count, cell values, tool tips, CSV text and format settings; may
        /// be null, in which case buildForm leaves the grid empty.
        /// </summary>
        INMathDataProvider data_;
        System.ComponentModel.IContainer components;
        private NMathDataGridView dataGrid;
        private CheckBox checkBoxZeros;
        private Label labelZeros;
        private Button buttonFile;
        private Button buttonClipboard;
        private ComboBox comboBoxNumericFormat;
        private Label labelNumericFormat;
        private Label labelIntegerFormat;
        private ComboBox comboBoxIntegerFormat;
        private Label labelDateTimeFormat;
        private ComboBox comboBoxDateTimeFormat;
        /// <summary>
        /// Stays true until buildForm reaches its end, so format selections made while filling the
        /// combo boxes skip alignment; if data_ is null it never becomes false and alignColumns
        /// never runs.
        /// </summary>
        private bool isInitializing_ = true;
        /// <summary>
        /// Cleared after the first row pre-paint, so the alignment pass in dataGrid__rowPrePaint
        /// runs only once.
        /// </summary>
        private bool columnsNeedVerticallyAligned_ = true;

        #endregion

        #region  Construction

        public DataForm( INMathDataProvider _data, String _title )
        {
            // Must come before buildForm, which reads and changes the controls created here.
            InitializeComponent();
            data_ = _data;
            Text = _title;
            buildForm(); 
        }

        #endregion
        
        #region  Formatting

        // These classes are used to package up a format with
        // its string representation. These objects get stored
        // in the combo boxes and the ToString() method allows
        // them to display nicely in the combo box.
        private class FormattedNumeric
        {
            public string format_;

            public FormattedNumeric( string _format )
            {
                format_ = _format;
            }

            public override string ToString()
            {
                // Shows the sample double in this format using the current culture, so "F2" lists
                // as 12345.67 and "F0" as 12346.
                return doubleExample_.ToString( format_ );
            }
        }

        private class FormattedInteger
        {
            public string format_;

            public FormattedInteger( string _format )
            {
                format_ = _format;
            }

            public override string ToString()
            {
                // The sample -45 lists as "-45" under "G" or "D", and as a percentage under "P"
                // (-4,500 in the current culture's pattern).
                return intExample_.ToString( format_ );
            }
        }

        private class FormattedDateTime
        {
            public string format_;

            public FormattedDateTime( string _format )
            {
                format_ = _format;
            }

            public override string ToString()
            {
                // Uses the current time, so each entry shows what a date/time cell would look like
                // at the moment the list is drawn.
                return System.DateTime.Now.ToString( format_ );
            }
        }

        #endregion

        #region Event handlers

        private void checkBoxZeros_CheckedChanged( object _sender, EventArgs _eventArgs )
        {
            // The provider decides how zeros are shown when it supplies cell values; the grid only
            // needs a re-layout and repaint.
            data_.AreZerosVisible = checkBoxZeros.Checked;
            alignColumns();
            dataGrid.Invalidate();
        }

        private void buttonFile_Click( object _sender, EventArgs _eventArgs )
        {
            // Runs on a new thread set to a single-threaded apartment, which the save dialog
            // needs; the click handler returns at once and the dialog is shown without an owner.
            System.Threading.Thread fileThread = new System.Threading.Thread(
               new System.Threading.ThreadStart( saveCsvToFile ) );
            fileThread.SetApartmentState( System.Threading.ApartmentState.STA );
            fileThread.Start(); 
        }

        private void saveCsvToFile()
        {
            
            using ( SaveFileDialog dialog = new SaveFileDialog() )
            {

                dialog.AddExtension = true;
                dialog.DefaultExt = "csv";
                dialog.Filter = "Comma Separated(*.csv)|*.*";
                
                // Nothing is written when the dialog is cancelled.
                if ( dialog.ShowDialog() == DialogResult.OK )
                {
                    try
                    {
                        // Any failure opening or writing the file is reported in a message box
                        // instead of ending the thread.
                        System.IO.StreamWriter file = new System.IO.StreamWriter( dialog.FileName );
                        file.Write( data_.ToCSV() );
                        file.Flush();
                        file.Close();
                    }
                    catch ( Exception exception )
                    {
                        MessageBox.Show( exception.Message, "Save CSV", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    }
                }
            }
        }

 

        private void buttonClipboard_Click( object _sender, EventArgs _eventArgs )
        {
            // Clipboard access needs a single-threaded apartment, so the copy runs on a new STA
            // thread.
            System.Threading.Thread clipboardThread = new System.Threading.Thread(
                new System.Threading.ThreadStart( copyCsvToClipboard ) );
            clipboardThread.SetApartmentState( System.Threading.ApartmentState.STA );
            clipboardThread.Start(); 
        }

        private void copyCsvToClipboard()
        {
            try
            {
                Clipboard.SetText( data_.ToCSV() );
            }
            catch ( Exception exception )
            {
                MessageBox.Show( exception.Message, "Copy CSV", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void comboBoxNumericFormat_SelectedIndexChanged( object _sender, EventArgs _eventArgs )
        {
            // The cast holds because buildForm only adds FormattedNumeric items to this list.
            string format = ( (FormattedNumeric)comboBoxNumericFormat.SelectedItem ).format_;

            // A new style is built from the old one so the other style settings stay; the integer
            // handler writes the same grid-wide style, so whichever format was chosen last is the
            // one the grid uses.
            dataGrid.DefaultCellStyle = new DataGridViewCellStyle( dataGrid.DefaultCellStyle ) { Format = format };
            data_.NumericFormat = format;
            alignColumns();
            dataGrid.Invalidate();
        }

        private void comboBoxIntegerFormat_SelectedIndexChanged( object _sender, EventArgs _eventArgs )
        {
            string format = ( (FormattedInteger)comboBoxIntegerFormat.SelectedItem ).format_;

            dataGrid.DefaultCellStyle = new DataGridViewCellStyle( dataGrid.DefaultCellStyle ) { Format = format };
            data_.IntegerFormat = format;
            alignColumns();
            dataGrid.Invalidate();
        }

        private void comboBoxDateTimeFormat_SelectedIndexChanged( object _sender, EventArgs _eventArgs )
        {
            string format = ( (FormattedDateTime)comboBoxDateTimeFormat.SelectedItem ).format_;
            // Only the provider gets this format; the grid's default style is left unchanged.
            data_.DateTimeFormat = format;
            alignColumns();
            dataGrid.Invalidate();
        }

        /// <summary>
        /// Centres every header and cell, turns off sorting on click, and then fits column widths
        /// to the cells now on screen; it does nothing while isInitializing_ is set.
        /// </summary>
        private void alignColumns()
        {
            if ( !isInitializing_ )
            {
                for ( int i = 0; i < dataGrid.ColumnCount; i++ )
                {
                    dataGrid.Columns[i].HeaderCell.Style.Alignment =
                        DataGridViewContentAlignment.MiddleCenter;
                    dataGrid.Columns[i].DefaultCellStyle.Alignment =
                        DataGridViewContentAlignment.MiddleCenter;
                    dataGrid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                adjustColumnWidths();
            }
        }

        private void adjustColumnWidths()
        {
            // Sizes only to displayed cells, so columns stay fast to size in virtual mode and rows
            // off screen are not measured.
            dataGrid.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.DisplayedCells );
        }

        private void dataGrid__rowPrePaint( object _sender, DataGridViewRowPrePaintEventArgs _eventArgs )
        {
            if ( columnsNeedVerticallyAligned_ )
            {
                // Working around a DataGridView bug. The
                // vertical alignment wasn't taking effect until
                // you triggered a paint event. That's what
                // this does.

                alignColumns();
                // Cleared after the first pass so later paints do not redo the alignment and
                // resizing.
                columnsNeedVerticallyAligned_ = false;
            }
        }

        #endregion

        #region Misc

        protected override void Dispose( bool _disposing )
        {
            if ( _disposing )
            {
                // The designer code adds nothing to components, so it may be null here.
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( _disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataForm));
            this.checkBoxZeros = new System.Windows.Forms.CheckBox();
            this.labelZeros = new System.Windows.Forms.Label();
            this.buttonFile = new System.Windows.Forms.Button();
            this.buttonClipboard = new System.Windows.Forms.Button();
            this.comboBoxNumericFormat = new System.Windows.Forms.ComboBox();
            this.labelNumericFormat = new System.Windows.Forms.Label();
            this.labelIntegerFormat = new System.Windows.Forms.Label();
            this.comboBoxIntegerFormat = new System.Windows.Forms.ComboBox();
            this.dataGrid = new NMathDataGridView();
            this.labelDateTimeFormat = new System.Windows.Forms.Label();
            this.comboBoxDateTimeFormat = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxZeros
            // 
            this.checkBoxZeros.AutoSize = true;
            this.checkBoxZeros.Location = new System.Drawing.Point( 93, 13 );
            this.checkBoxZeros.Name = "checkBoxZeros";
            this.checkBoxZeros.Size = new System.Drawing.Size( 15, 14 );
            this.checkBoxZeros.TabIndex = 4;
            this.checkBoxZeros.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxZeros.UseVisualStyleBackColor = true;
            this.checkBoxZeros.CheckedChanged += new System.EventHandler( this.checkBoxZeros_CheckedChanged );
            // 
            // labelZeros
            // 
            this.labelZeros.AutoSize = true;
            this.labelZeros.Location = new System.Drawing.Point( 10, 12 );
            this.labelZeros.Name = "labelZeros";
            this.labelZeros.Size = new System.Drawing.Size( 70, 13 );
            this.labelZeros.TabIndex = 5;
            this.labelZeros.Text = "Show Zeros?";
            // 
            // buttonFile
            // 
            this.buttonFile.Location = new System.Drawing.Point( 853, 7 );
            this.buttonFile.Name = "buttonFile";
            this.buttonFile.Size = new System.Drawing.Size( 103, 23 );
            this.buttonFile.TabIndex = 8;
            this.buttonFile.Text = "CSV -> File";
            this.buttonFile.UseVisualStyleBackColor = true;
            this.buttonFile.Click += new System.EventHandler( this.buttonFile_Click );
            // 
            // buttonClipboard
            // 
            this.buttonClipboard.Location = new System.Drawing.Point( 969, 6 );
            this.buttonClipboard.Name = "buttonClipboard";
            this.buttonClipboard.Size = new System.Drawing.Size( 118, 23 );
            this.buttonClipboard.TabIndex = 9;
            this.buttonClipboard.Text = "CSV -> Clipboard";
            this.buttonClipboard.UseVisualStyleBackColor = true;
            this.buttonClipboard.Click += new System.EventHandler( this.buttonClipboard_Click );
            // 
            // comboBoxNumericFormat
            // 
            this.comboBoxNumericFormat.FormattingEnabled = true;
            this.comboBoxNumericFormat.Location = new System.Drawing.Point( 215, 8 );
            this.comboBoxNumericFormat.Name = "comboBoxNumericFormat";
            this.comboBoxNumericFormat.Size = new System.Drawing.Size( 135, 21 );
            this.comboBoxNumericFormat.TabIndex = 10;
            this.comboBoxNumericFormat.SelectedIndexChanged += new System.EventHandler( this.comboBoxNumericFormat_SelectedIndexChanged );
            // 
            // labelNumericFormat
            // 
            this.labelNumericFormat.AutoSize = true;
            this.labelNumericFormat.Location = new System.Drawing.Point( 121, 12 );
            this.labelNumericFormat.Name = "labelNumericFormat";
            this.labelNumericFormat.Size = new System.Drawing.Size( 81, 13 );
            this.labelNumericFormat.TabIndex = 11;
            this.labelNumericFormat.Text = "Numeric Format";
            // 
            // labelIntegerFormat
            // 
            this.labelIntegerFormat.AutoSize = true;
            this.labelIntegerFormat.Location = new System.Drawing.Point( 363, 12 );
            this.labelIntegerFormat.Name = "labelIntegerFormat";
            this.labelIntegerFormat.Size = new System.Drawing.Size( 75, 13 );
            this.labelIntegerFormat.TabIndex = 13;
            this.labelIntegerFormat.Text = "Integer Format";
            // 
            // comboBoxIntegerFormat
            // 
            this.comboBoxIntegerFormat.FormattingEnabled = true;
            this.comboBoxIntegerFormat.Location = new System.Drawing.Point( 451, 8 );
            this.comboBoxIntegerFormat.Name = "comboBoxIntegerFormat";
            this.comboBoxIntegerFormat.Size = new System.Drawing.Size( 135, 21 );
            this.comboBoxIntegerFormat.TabIndex = 12;
            this.comboBoxIntegerFormat.SelectedIndexChanged += new System.EventHandler( this.comboBoxIntegerFormat_SelectedIndexChanged );
            // 
            // dataGrid
            // 
            this.dataGrid.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
               | System.Windows.Forms.AnchorStyles.Left )
               | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.IsRowNumberVisible = true;
            this.dataGrid.Location = new System.Drawing.Point( 0, 39 );
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.Size = new System.Drawing.Size( 1105, 439 );
            this.dataGrid.TabIndex = 0;
            this.dataGrid.VirtualMode = true;
            this.dataGrid.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler( this.dataGrid__rowPrePaint );
            // 
            // labelDateTimeFormat
            // 
            this.labelDateTimeFormat.AutoSize = true;
            this.labelDateTimeFormat.Location = new System.Drawing.Point( 599, 10 );
            this.labelDateTimeFormat.Name = "labelDateTimeFormat";
            this.labelDateTimeFormat.Size = new System.Drawing.Size( 93, 13 );
            this.labelDateTimeFormat.TabIndex = 15;
            this.labelDateTimeFormat.Text = "Date/Time Format";
            // 
            // comboBoxDateTimeFormat
            // 
            this.comboBoxDateTimeFormat.FormattingEnabled = true;
            this.comboBoxDateTimeFormat.Location = new System.Drawing.Point( 705, 6 );
            this.comboBoxDateTimeFormat.Name = "comboBoxDateTimeFormat";
            this.comboBoxDateTimeFormat.Size = new System.Drawing.Size( 135, 21 );
            this.comboBoxDateTimeFormat.TabIndex = 14;
            this.comboBoxDateTimeFormat.SelectedIndexChanged += new System.EventHandler( this.comboBoxDateTimeFormat_SelectedIndexChanged );
            // 
            // DataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 1106, 479 );
            this.Controls.Add( this.labelDateTimeFormat );
            this.Controls.Add( this.comboBoxDateTimeFormat );
            this.Controls.Add( this.labelIntegerFormat );
            this.Controls.Add( this.comboBoxIntegerFormat );
            this.Controls.Add( this.labelNumericFormat );
            this.Controls.Add( this.comboBoxNumericFormat );
            this.Controls.Add( this.buttonClipboard );
            this.Controls.Add( this.buttonFile );
            this.Controls.Add( this.labelZeros );
            this.Controls.Add( this.checkBoxZeros );
            this.Controls.Add( this.dataGrid );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MinimizeBox = false;
            this.Name = "DataForm";
            this.Text = "DataForm";
            ( (System.ComponentModel.ISupportInitialize)( this.dataGrid ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        #region Attributes

        /// <summary>
        /// Sample values that the format wrappers show in the combo boxes.
        /// </summary>
        private static double doubleExample_ = 12345.67;
        private static int intExample_ = -45;

        #endregion

        #region Auxiliary functions

        /// <summary>
        /// Sets up the grid from the provider; run once from the constructor after the controls
        /// exist.
        /// </summary>
        private void buildForm()
        {
            if ( data_ != null )
            {
                // Must be set to true for the handlers that
                // set the data provider format properties.
                // Some applications can ignore this and just
                // draw the strings directly to the cells.
                dataGrid.VirtualMode = true;
                dataGrid.ReadOnly = true;
                dataGrid.AllowUserToAddRows = false;
                dataGrid.AllowUserToDeleteRows = false;
                // Columns may be dragged into a new order, but alignColumns turns off sorting.
                dataGrid.AllowUserToOrderColumns = true;

                DataGridViewColumn[] columns = data_.Columns;
                if ( columns != null && columns.Length > 0 )
                {
                    // AddRange is skipped for a null or empty array.
                    dataGrid.Columns.AddRange( columns );
                }

                if ( data_.NumberRows > 0 )
                {
                    // One row is added and then copied, so the count matches NumberRows: for 5,
                    // one row plus 4 copies gives 5 rows.
                    dataGrid.Rows.Add(); // Add a row 
                    if ( data_.NumberRows > 1 )
                    {
                        dataGrid.Rows.AddCopies( 0, (int)data_.NumberRows - 1 );
                    }
                    // Set up events to accommodate virtual mode
                    dataGrid.CellValueNeeded +=
                        new DataGridViewCellValueEventHandler( data_.CellValueNeeded );
                    // Hooked only when there are rows, so an empty provider is never asked for
                    // cell values.
                    dataGrid.CellToolTipTextNeeded += 
                        new DataGridViewCellToolTipTextNeededEventHandler( data_.ToolTipTextNeeded );
                }

                // Only allow CSV output if we know it's supported.
                if ( !data_.SupportsCSV )
                {
                    // Both CSV buttons depend on ToCSV, so they are hidden together.
                    buttonFile.Visible = false;
                    buttonClipboard.Visible = false;
                }

                if ( !data_.AnyNumeric )
                {
                    labelNumericFormat.Enabled = false;
                    comboBoxNumericFormat.Enabled = false;
                    // The zero checkbox is also disabled when there is no numeric data.
                    checkBoxZeros.Enabled = false;
                    labelZeros.Enabled = false;
                }
                else
                {
                    // Add numeric format options
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "F2" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "F0" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "F4" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "F8" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "C" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "E2" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "E6" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "E10" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "G" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "N" ) );
                    comboBoxNumericFormat.Items.Add( new FormattedNumeric( "P" ) );
                    // Setting the index raises SelectedIndexChanged, which sends "F2" to the
                    // provider and grid before the form is shown; alignment is skipped because
                    // isInitializing_ is still true.
                    comboBoxNumericFormat.SelectedIndex = 0;
                }

                if ( !data_.AnyInteger )
                {
                    labelIntegerFormat.Enabled = false;
                    comboBoxIntegerFormat.Enabled = false;
                }
                else
                {
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "G" ) );
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "C" ) );
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "E" ) );
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "D" ) );
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "N" ) );
                    comboBoxIntegerFormat.Items.Add( new FormattedInteger( "P" ) );
                    // Selects "G", the first entry, as the starting integer format, raising the
                    // change handler.
                    comboBoxIntegerFormat.SelectedIndex = 0;
                }

                if ( !data_.AnyDateTime )
                {
                    labelDateTimeFormat.Enabled = false;
                    comboBoxDateTimeFormat.Enabled = false;
                }
                else
                {
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "d" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "D" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "g" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "G" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "U" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "Y" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "t" ) );
                    comboBoxDateTimeFormat.Items.Add( new FormattedDateTime( "T" ) );
                    // Selects "d", the short date pattern, as the starting date/time format.
                    comboBoxDateTimeFormat.SelectedIndex = 0;
                }

                // From here on, format changes and the first row paint will align and resize
                // columns.
                isInitializing_ = false;
            }
        }

        #endregion
    }
}
