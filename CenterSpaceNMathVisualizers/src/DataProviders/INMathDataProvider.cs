using System;
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
    /// <summary>
    /// Provides information and behavior for <see cref="INMathVisualizer">NMath visualizers</see> 
    /// attached to <see cref="CenterSpace.NMath.Core.DoubleMatrix">DoubleMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleSymmetricMatrix">DoubleSymmetricMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleCsrSparseMatrix">DoubleCsrSparseMatrix</see>,
    /// <see cref="CenterSpace.NMath.Matrix.DoubleCscSparseMatrix">DoubleCscSparseMatrix</see> and
    /// <see cref="CenterSpace.NMath.Core.DoubleVector">DoubleVector</see>,
    /// <see cref="CenterSpace.NMath.Core.FloatMatrix">FloatMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.FloatSymmetricMatrix">FloatSymmetricMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.FloatCsrSparseMatrix">FloatCsrSparseMatrix</see>,
    /// <see cref="CenterSpace.NMath.Matrix.FloatCscSparseMatrix">FloatCscSparseMatrix</see> and 
    /// <see cref="CenterSpace.NMath.Core.FloatVector">FloatVector</see>,
    /// <see cref="CenterSpace.NMath.Core.DoubleComplexMatrix">DoubleComplexMatrix</see> and 
    /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix">FloatComplexMatrix</see> objects. 
    /// The generic visualizers use IMathDataProvider objects to get
    /// information from it's attached object as well as behavior for DataGridView and tool tips.
    /// These classes example the external data's structure and item values for use in the visualizer's
    /// user interface.  Each <see cref="CenterSpace.NMath.Core.DoubleMatrix">DoubleMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleSymmetricMatrix">DoubleSymmetricMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.DoubleCsrSparseMatrix">DoubleCsrSparseMatrix</see>,
    /// <see cref="CenterSpace.NMath.Matrix.DoubleCscSparseMatrix">DoubleCscSparseMatrix</see> and
    /// <see cref="CenterSpace.NMath.Core.DoubleVector">DoubleVector</see>,
    /// <see cref="CenterSpace.NMath.Core.FloatMatrix">FloatMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.FloatSymmetricMatrix">FloatSymmetricMatrix</see>, 
    /// <see cref="CenterSpace.NMath.Matrix.FloatCsrSparseMatrix">FloatCsrSparseMatrix</see>,
    /// <see cref="CenterSpace.NMath.Matrix.FloatCscSparseMatrix">FloatCscSparseMatrix</see> and 
    /// <see cref="CenterSpace.NMath.Core.FloatVector">FloatVector</see>,
    /// <see cref="CenterSpace.NMath.Core.DoubleComplexMatrix">DoubleComplexMatrix</see> and 
    /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix">FloatComplexMatrix</see> need an 
    /// INMathDataProvider  because of the  different way in which their values are determined 
    /// and navigated.
    /// </summary>
    public interface INMathDataProvider
    {
        /// <summary>
        /// Format for floating-point cells and CSV export; null means the general format.
        /// </summary>
        string NumericFormat { get; set; }

        /// <summary>
        /// Format for integer cells; only DataFrame sources use it.
        /// </summary>
        string IntegerFormat { get; set; }

        /// <summary>
        /// Format for date and time cells; only DataFrame sources use it.
        /// </summary>
        string DateTimeFormat { get; set; }

        /// <summary>
        /// When false, zero numeric cells are shown as empty strings.
        /// </summary>
        bool AreZerosVisible { get;set; }

        /// <summary>
        /// Gets the number of rows in the matrix or vector.
        /// </summary>
        long NumberRows { get; }

        /// <summary>
        /// Gets the number of columns in the matrix, returns 1 for vectors.
        /// </summary>
        long NumberColumns { get; }

        /// <summary>
        /// Gets a column collection to be used as the <see cref="DataGridView"/>
        /// columns.  Returns <c>null</c> if there are no columns.
        /// </summary>
        DataGridViewColumn[] Columns { get; }

        /// <summary>
        /// Gets a value defining if any column contains numeric values.
        /// </summary>
        bool AnyNumeric { get; }

        /// <summary>
        /// Gets a value defining if any column contains integer values.
        /// </summary>
        bool AnyInteger { get; }

        /// <summary>
        /// Gets a value defining if any column contains date and time values.
        /// </summary>
        bool AnyDateTime { get; }

        /// <summary>
        /// Gets a values defining if CSV is supported
        /// </summary>
        bool SupportsCSV { get; }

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
        void ToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e);

        /// <summary>
        /// Dispatches <see cref="DataGridView">DataGridView</see>'s CellValueNeeded event.  
        /// Sets the passed in <see cref="DataGridViewCellValueEventArgs">event arguments</see>
        /// <see cref="DataGridViewCellValueEventArgs.Value">Value</see> property to current 
        /// item cell.
        /// </summary>
        /// <param name="sender">The <see cref="DataGridView">DataGridView</see> that triggered 
        /// the call.</param>
        /// <param name="e">The <see cref="DataGridViewCellValueEventArgs">event arguments</see>. 
        /// Allows the system to pass source information along to the event handler.  
        /// Holds cell information and returned cell value.</param>
        void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e);

        /// <summary>
        /// Converts matrix to a comma separated value string.
        /// </summary>
        /// <returns>A string representation of the matrix in comma separated value format.</returns>
        string ToCSV(); 
    }
}
