using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// <see cref="CenterSpace.NMath.Core.FloatVector">FloatVector</see> specifc implementation 
    /// of the <see cref="INMathDataProvider"/> interface.
    /// </summary>
    public class FloatVectorDataProvider : NMathDataProviderBase
    {
        #region Private members

        /// <summary>
        /// A float vector is shown as one column with one row per element.
        /// </summary>
        private FloatVector source_ = null;
        #endregion

        #region Construction and destruction

        public FloatVectorDataProvider(FloatVector _source)
        {
            this.source_ = _source;
        }
        #endregion

        #region INMathDataProvider members

        /// <summary>
        /// Number of rows in vector.
        /// </summary>
        public override long NumberRows
        {
            // A null vector gives 0 rows while NumberColumns stays 1.
            get { return source_ != null ? source_.Length : 0; }
        }

        /// <summary>
        /// In this case returns 1.
        /// </summary>
        public override long NumberColumns
        {
            // Fixed at 1 even when the vector is null.
            get { return 1; }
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
            // Only the row is checked, since the single column means the column index is not
            // needed.
            if ((null != source_) && (0 <= e.RowIndex) && (e.RowIndex < NumberRows))
            {
                // The float is widened to double, so the grid receives a double even though the
                // source is single precision.
                double dvalue = source_[e.RowIndex];
                if (dvalue != 0.0 || AreZerosVisible)
                    e.Value = dvalue;
                else
                    e.Value = string.Empty;
            }
            else
                e.Value = string.Empty;
        }

        /// <summary>
        /// Converts vector to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the vector in comma separated value format.</returns>
        public override string ToCSV()
        {
            // The vector is copied into an n-by-1 float matrix so the CSV has one value per line.
            var mtx = new FloatMatrix(source_.Length, 1);
            for (int i = 0; i < mtx.Rows; ++i)
                mtx[i, 0] = source_[i];
            // Assumes a non-null vector; a zero-length vector gives a 0-by-1 matrix.
            return mtx.ToCommaSeparated(numericFormat_);
        }
        #endregion
    }
}
