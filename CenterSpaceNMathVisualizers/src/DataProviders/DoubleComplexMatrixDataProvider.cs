using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// Shows a complex matrix with both parts in one text cell.
    /// </summary>
    public class DoubleComplexMatrixDataProvider : NMathDataProviderBase
    {
        #region Private members

        private DoubleComplexMatrix source_ = null;
        #endregion

        #region Construction and destruction

        public DoubleComplexMatrixDataProvider(DoubleComplexMatrix _source)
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
            get
            {
                // A null matrix reports 0 rows and -1 columns, so no grid columns are built.
                return source_ == null ? 0 : source_.Rows;
            }
        }

        /// <summary>
        ///  Number of columns in matrix.
        /// </summary>
        public override long NumberColumns
        {
            get
            {
                return source_ == null ? -1: source_.Cols;
            }
        }   

        /// <summary>
        /// Gets a value defining if any column contains numeric values.
        /// </summary>
        public override bool AnyNumeric
        {
            get{return true;}
        }
  
        /// <summary>
        /// Dispatches <see cref="DataGridView">DataGridView</see>'s CellValueNeeded event.  
        /// Sets the passed in <see cref="DataGridViewCellToolTipTextNeededEventArgs">event arguments</see>
        /// <see cref="DataGridViewCellValueEventArgs.Value">Value</see> property to current 
        /// ComplexMatrix cell.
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
                double dreal = source_[e.RowIndex, e.ColumnIndex].Real;
                double dimag = source_[e.RowIndex, e.ColumnIndex].Imag;
                // A cell counts as zero only when both parts are zero; for example 0 + 2i is still
                // shown.
                if( dreal != 0.0 || dimag != 0.0 || AreZerosVisible )
                    e.Value = "( "+dreal.ToString(NumericFormat)+ 
                        ", "+dimag.ToString(NumericFormat)+ " )";
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }
        #endregion
    }
}
