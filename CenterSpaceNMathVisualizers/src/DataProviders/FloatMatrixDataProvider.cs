using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// <see cref="CenterSpace.NMath.Core.FloatMatrix">FloatMatrix</see> specifc implementation 
    /// of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public class FloatMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        /// <summary>
        /// Single-precision matrix; cells are handed to the grid as float values.
        /// </summary>
        private FloatMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public FloatMatrixDataProvider(FloatMatrix _source)
        {
            this.source_ = _source;
        }
        #endregion

        #region INMathDataProvider members

        /// <summary>
        /// Number of rows in matrix.
        /// </summary>
        public override long NumberRows
        {
            // A null source gives 0 rows and -1 columns.
            get { return source_ != null ? source_.Rows : 0; }
        }

        /// <summary>
        ///  Number of columns in matrix.
        /// </summary>
        public override long NumberColumns
        {
            get { return source_ != null ? source_.Cols : -1; }
        }

        public override bool SupportsCSV
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value defining if any column contains numeric values.
        /// </summary>
        public override bool AnyNumeric
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Dispatches <see cref="DataGridView">DataGridView</see>'s CellValueNeeded event.  
        /// Sets the passed in <see cref="DataGridViewCellToolTipTextNeededEventArgs">event arguments</see>
        /// <see cref="DataGridViewCellValueEventArgs.Value">Value</see> property to current matrix cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellValueEventArgs">event arguments</see>. 
        /// Allows the system to pass source information along to the event handler.  
        /// Holds cell information and returned cell value.</param>
        public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Null or out-of-range requests set an empty string.
            if ((null != source_) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows) 
                && (0 <= e.ColumnIndex) && (e.ColumnIndex < NumberColumns))
            {
                float fvalue = source_[e.RowIndex, e.ColumnIndex];
                // The raw float goes to the grid, so NumericFormat applies only to CSV export.
                if( fvalue != 0.0f || AreZerosVisible )
                    e.Value = fvalue;
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }

        /// <summary>
        /// Converts matrix to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the matrix in comma separated value format.</returns>
        public override string ToCSV()
        {
            // Assumes a non-null source; NumericFormat may be null.
            return source_.ToCommaSeparated(numericFormat_);
        }
        #endregion
    }
}
