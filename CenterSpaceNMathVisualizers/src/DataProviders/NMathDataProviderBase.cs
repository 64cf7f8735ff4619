using System;
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// Abstract base implementation of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public abstract class NMathDataProviderBase : INMathDataProvider
    {
        /// <summary>
        /// Format strings start out null, and the ToString overloads used by the cell formatting
        /// treat a null format as the general format.
        /// </summary>
        protected string numericFormat_ = null;
        protected string integerFormat_ = null;
        protected string dateTimeFormat_ = null;
        /// <summary>
        /// Zeros are hidden by default, so a fresh provider shows zero cells as blank.
        /// </summary>
        private bool showZeros_ = false;

        /// <summary>
        /// Required default constructor.
        /// </summary>
        protected NMathDataProviderBase()
        {
        }

        /// <summary>
        /// Gets or sets the numeric format string.
        /// </summary>
        public string NumericFormat
        {
            get { return numericFormat_; }
            set { numericFormat_ = value; }
        }

        /// <summary>
        /// Gets or sets the integer format string.
        /// </summary>
        public string IntegerFormat
        {
            get { return integerFormat_; }
            set { integerFormat_ = value; }
        }

        /// <summary>
        /// Gets or sets the date/time format string.
        /// </summary>
        public string DateTimeFormat
        {
            get { return dateTimeFormat_; }
            set { dateTimeFormat_ = value; }
        }

        /// <summary>
        /// Gets or sets a value defining if zero values are displayed or blank.
        /// </summary>
        public bool AreZerosVisible
        {
            get { return showZeros_; }
            set { showZeros_ = value; }
        }

        /// <summary>
        /// Gets the number of rows in the matrix or vector.
        /// </summary>
        public abstract long NumberRows { get; }

        /// <summary>
        /// Gets the number of columns in the matrix, returns 1 for vectors.
        /// </summary>
        public abstract long NumberColumns { get; }
      
        /// <summary>
        /// Gets a column collection to be used as the <see cref="DataGridView"/>
        /// columns.  Returns <c>null</c> if there are no columns.
        /// </summary>
        public virtual DataGridViewColumn[] Columns
        {
            get
            {
                // NumberColumns is -1 for a null source and 0 for an empty one, so neither case
                // creates columns and both return null.
                if (NumberColumns > 0)
                {
                    // The long count is used as an array size, so it must fit in an int for the
                    // loop index to reach every element.
                    var columns = new DataGridViewColumn[NumberColumns];
                    for (int i = 0; i < columns.Length; ++i)
                    {
                        var dgCol = new DataGridViewTextBoxColumn();
                        // Every column gets the same fill weight, so a grid in fill mode shares
                        // the width equally.
                        dgCol.FillWeight = 1.0f;
                        columns[i] = dgCol;
                        // Headers are the zero-based column index, so the first column reads "0".
                        dgCol.HeaderText = i.ToString();
                    }
                    return columns;
                }
                return null;
            
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains numeric values.
        /// </summary>
        public virtual bool AnyNumeric
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains integer values.
        /// </summary>
        public virtual bool AnyInteger
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains date and time values.
        /// </summary>
        public virtual bool AnyDateTime
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a values defining if CSV is supported
        /// </summary>
        public virtual bool SupportsCSV
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Dispatches <see cref="DataGridView">DataGridView</see>'s CellToolTipTextNeeded event.  
        /// Sets the passed in <see cref="DataGridViewCellToolTipTextNeededEventArgs">event arguments</see>
        /// <see cref="DataGridViewCellToolTipTextNeededEventArgs.ToolTipText">ToolTipText</see> 
        /// property to a tool tip text based on the current <see cref="DataGridView">DataGridView</see> 
        /// cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellToolTipTextNeededEventArgs">event arguments</see>.
        /// Holds cell information and returned tool tip text.</param>
        public virtual void ToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // The tip is "row,column" from the grid's own indices, so cell (2, 5) shows "2,5".
            e.ToolTipText = string.Format("{0},{1}", e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Converts matrix to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the matrix in comma separated value format.</returns>
        public virtual string ToCSV()
        {
            // Null means no CSV text; SupportsCSV returns false here to match.
            return null;
        }

        /// <summary>
        /// Each provider must fill e.Value for every request, including indices outside the source.
        /// </summary>
        public abstract void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e);
    }
}
