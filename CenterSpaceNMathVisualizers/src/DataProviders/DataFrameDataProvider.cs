using System;
using System.Windows.Forms;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// Shows a DataFrame, formatting each cell by its column's type and using the frame's column
    /// names as headers.
    /// </summary>
    public class DataFrameDataProvider : NMathDataProviderBase
    {
        #region Private members

        private DataFrame source_ = null;
        #endregion

        #region Construction and destruction

        public DataFrameDataProvider(DataFrame _source)
        {
            source_ = _source;
        }
        #endregion

        #region INMathDataProvider members

        /// <summary>
        /// Number of rows in DataFrame.
        /// </summary>
        public override long NumberRows
        {
            // A null frame reports 0 rows and -1 columns, which makes the base Columns return
            // null.
            get { return source_ == null ? 0 : source_.Rows; }
        }

        /// <summary>
        /// Number of columns in DataFrame.
        /// </summary>
        public override long NumberColumns
        {
            get { return source_ == null ? -1 : source_.Cols; }
        }

        /// <summary>
        /// Gets a value defining if any column contains numeric values.
        /// </summary>
        public override bool AnyNumeric
        {
            get 
            {
                // This reads source_ without a null check, so it assumes the frame was supplied.
                for (int i = 0; i < source_.Cols; ++i)
                    if (source_[i].ColumnType == typeof(double))
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains integer values.
        /// </summary>
        public override bool AnyInteger
        {
            get 
            {
                for (int i = 0; i < source_.Cols; ++i)
                    if (source_[i].ColumnType == typeof(int))
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains date and time values.
        /// </summary>
        public override bool AnyDateTime
        {
            get 
            {
                for (int i = 0; i < source_.Cols; ++i)
                    if (source_[i].ColumnType == typeof(DateTime))
                        return true;
                return false;
            }
        }

        /// <summary>
        /// CSV export goes through the frame's own ToString, which takes the separator and the
        /// three format strings.
        /// </summary>
        public override bool SupportsCSV
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns collection of dataframe columns to be used as the DataGridView columns.  
        /// Returns null if dataframe is null.
        /// </summary>
        public override DataGridViewColumn[] Columns
        {
            get
            {
                // Named headers are used only when the frame exists and has a name array;
                // otherwise the base numeric headers are used.
                if (NumberColumns > 0)
                {
                    if (source_ != null)
                    {
                        if (source_.ColumnNames != null)
                        {
                            var columns = new DataGridViewColumn[NumberColumns];
                            for (int i = 0; i < columns.Length; ++i)
                            {
                                var dgCol = new DataGridViewTextBoxColumn();
                                dgCol.FillWeight = 1.0f;
                                columns[i] = dgCol;
                                // This indexes ColumnNames up to NumberColumns - 1, so it relies
                                // on there being one name per column.
                                dgCol.HeaderText = source_.ColumnNames[i];
                            }
                            return columns;
                        }
                    }
                }
                // Reached for a null frame, for zero columns, or for missing names; the base gives
                // index headers or null.
                return base.Columns;
            }
        }

        /// <summary>
        /// Returns ToolTip text for the DataGridView cell.  
        /// In this case the tool tip is set to row,column_name.
        /// </summary>
        /// <param name="sender">DataGridView</param>
        /// <param name="e">ToolTip event arguments.  The values is the ToolTipText property 
        /// are overwritten with values specific to this data provider.</param>
        public override void ToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (source_ != null)
            {
                // A negative column index is skipped, so the grid's default tip text is left as it
                // is.
                if (source_.ColumnNames != null && e.ColumnIndex >= 0)
                {
                    // A column index past the end of the name array also leaves the tip unchanged.
                    if (e.ColumnIndex < source_.ColumnNames.Length)
                    {
                        string colName = source_.ColumnNames[e.ColumnIndex];
                        e.ToolTipText = string.Format("{0},{1}", e.RowIndex, colName);
                    }
                }
            }
            else
                base.ToolTipTextNeeded(sender, e);
        }

        /// <summary>
        /// Dispatches <see cref="DataGridView">DataGridView</see>'s CellValueNeeded event.  
        /// Sets the passed in <see cref="DataGridViewCellToolTipTextNeededEventArgs">event arguments</see>
        /// <see cref="DataGridViewCellValueEventArgs.Value">Value</see> property to current 
        /// DataFrame cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellValueEventArgs">event arguments</see>. 
        /// Allows the system to pass source information along to the event handler.  
        /// Holds cell information and returned cell value.</param>
        public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Out-of-range requests get an empty string instead of throwing from the frame's
            // indexer.
            if ((source_ != null) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows)
                && (0 <= e.ColumnIndex) && (e.ColumnIndex < NumberColumns))
            {
                object value = source_[e.RowIndex, e.ColumnIndex];
                if (value != null)
                {
                    // Formatting follows the declared column type, not the runtime type of the
                    // value; the casts below assume the two agree.
                    Type colType = source_[e.ColumnIndex].ColumnType;
                    if (colType == typeof(DateTime))
                        e.Value = ((DateTime)value).ToString(DateTimeFormat);
                    else if (colType == typeof(bool))
                        e.Value = (bool)value;
                    else if (colType == typeof(int))
                    {
                        int ivalue = (int)value;
                        // Only int and double columns hide zeros; dates, bools and other types
                        // always show.
                        if ((!AreZerosVisible) && (ivalue == 0))
                            e.Value = string.Empty;
                        else
                            e.Value = ivalue.ToString(IntegerFormat);
                    }
                    else if (colType == typeof(double))
                    {
                        double dvalue = (double)value;
                        if ((!AreZerosVisible) && (dvalue == 0.0))
                            e.Value = string.Empty;
                        else
                            e.Value = dvalue.ToString(NumericFormat);
                    }
                    else e.Value = value.ToString();
                }
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }

        /// <summary>
        /// Converts matrix to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the DataFrame in comma separated value format.</returns>
        public override string ToCSV()
        {
            // The two true arguments and "," go to the frame's own CSV formatting; this assumes a
            // non-null frame.
            return source_.ToString(true,true,",",numericFormat_,integerFormat_,dateTimeFormat_);
        }

        #endregion
    }
}
