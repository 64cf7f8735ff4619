using System;
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// <see cref="CenterSpace.NMath.Matrix.DoubleSymmetricMatrix">DoubleSymmetricMatrix</see> 
    /// specifc implementation of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public class DoubleSymmetricMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        /// <summary>
        /// The symmetric matrix is read through its full two-index indexer, so both triangles are
        /// shown.
        /// </summary>
        private DoubleSymmetricMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public DoubleSymmetricMatrixDataProvider(DoubleSymmetricMatrix _source)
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
            // A null source gives 0 rows and -1 columns, the convention the base Columns relies on
            // to return null.
            get { return source_ != null ? source_.Rows : 0; }
        }

        /// <summary>
        ///  Number of columns in matrix.
        /// </summary>
        public override long NumberColumns
        {
            // For a symmetric matrix Cols equals Rows, so the grid is square.
            get{ return source_ != null ? source_.Cols : -1; }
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
        /// SymmetricMatrix cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellValueEventArgs">event arguments</see>. 
        /// Allows the system to pass source information along to the event handler.  
        /// Holds cell information and returned cell value.</param>
        public override void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if ((null != source_) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows)
                && (0 <= e.ColumnIndex) && (e.ColumnIndex < NumberColumns))
            {
                // Cell (i, j) and cell (j, i) always show the same value.
                double d = source_[e.RowIndex, e.ColumnIndex];
                // The raw double goes to the grid, so NumericFormat does not apply here; zeros are
                // blank unless shown.
                if (d != 0.0 || AreZerosVisible)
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
            // Assumes a non-null source; only NumericFormat is passed to the CSV writer.
            return source_.ToCommaSeparated(numericFormat_);
        }
        #endregion
    }
}
