using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix">FloatComplexMatrix</see> specifc 
    /// implementation of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public class FloatComplexMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        /// <summary>
        /// Shows a single-precision complex matrix in the same "( re, im )" text form as the double
        /// version.
        /// </summary>
        private FloatComplexMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public FloatComplexMatrixDataProvider(FloatComplexMatrix _source)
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
            // A null source gives 0 rows and -1 columns, so no grid columns are created.
            get { return source_ != null ? source_.Rows : 0; }
        }

        /// <summary>
        ///  Number of columns in matrix.
        /// </summary>
        public override long NumberColumns
        {
            // -1 for null is what makes the base Columns test (> 0) return null.
            get { return source_ != null ? source_.Cols : -1; }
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
        /// matrix ComplexMatrix cell.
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
                // The element is read twice, once for each part.
                float freal = source_[e.RowIndex, e.ColumnIndex].Real;
                float fimag = source_[e.RowIndex, e.ColumnIndex].Imag;
                // Blank only when both float parts are exactly zero and zeros are hidden.
                if( freal != 0.0f || fimag != 0.0f || AreZerosVisible )
                    e.Value = "( "+freal.ToString(NumericFormat)+ 
                        ", "+fimag.ToString(NumericFormat)+ " )";
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }
        #endregion
    }
}
