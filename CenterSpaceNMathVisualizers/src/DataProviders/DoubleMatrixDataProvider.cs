using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// <see cref="CenterSpace.NMath.Core.DoubleMatrix">DoubleMatrix</see> specifc implementation 
    /// of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public class DoubleMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        /// <summary>
        /// The matrix is held by reference, and every cell is read on demand from it.
        /// </summary>
        private DoubleMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public DoubleMatrixDataProvider(DoubleMatrix _source)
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
            // A null source gives 0 rows and -1 columns, so the base Columns returns null.
            get { return source_ == null ? 0 : source_.Rows; }
        }

        /// <summary>
        ///  Number of columns in matrix.
        /// </summary>
        public override long NumberColumns
        {
            get { return source_ == null ? -1 : source_.Cols; }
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
            // Out-of-range or null requests set an empty string so the grid never shows stale
            // values.
            if ((null != source_) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows) 
                && (0 <= e.ColumnIndex) && (e.ColumnIndex < NumberColumns))
            {
                double d = source_[e.RowIndex, e.ColumnIndex];
                // The double is returned as is, so the grid's own cell style formats it;
                // NumericFormat only affects CSV export.
                if( d != 0.0 || AreZerosVisible )
                    e.Value = d;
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
            // Assumes source_ is not null; the format string may be null.
            return source_.ToCommaSeparated(numericFormat_);
        }
        #endregion
    }
}
