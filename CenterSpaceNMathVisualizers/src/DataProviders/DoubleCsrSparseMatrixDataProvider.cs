using System;
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// Shows a CSR sparse matrix; cells that are not stored read as zero through the indexer and
    /// are blanked unless zeros are shown.
    /// </summary>
    public class DoubleCsrSparseMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        private DoubleCsrSparseMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public DoubleCsrSparseMatrixDataProvider(DoubleCsrSparseMatrix _source)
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
            // A null source gives 0 rows and -1 columns, the same convention as the other
            // providers.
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
        /// <see cref="DataGridViewCellValueEventArgs.Value">Value</see> property to current 
        /// CsrSparseMatrix cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellValueEventArgs">event arguments</see>. 
        /// Allows the system to pass source information along to the event handler.  
        /// Holds cell information and returned cell value.</param>
        public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if ((source_ != null) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows)
                && (0 <= e.ColumnIndex) && (e.ColumnIndex < NumberColumns))
            {
                double d = source_[e.RowIndex, e.ColumnIndex];
                // The value is returned unformatted as a double, so NumericFormat is not applied
                // in the grid and only affects CSV.
                if (d != 0.0 || AreZerosVisible)
                    e.Value = d;
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }

        /// <summary>
        /// Converts sparse matrix to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the sparse matrix in comma separated value format.</returns>
        public override string ToCSV()
        {
            // Assumes a non-null source and passes NumericFormat through to the library's CSV
            // writer.
            return source_.ToCommaSeparated(numericFormat_);
        }
        #endregion
    }
}
