/*
 * A read-only DataGridView that draws each row's zero-based index in its row header after the row
 * is painted, widening the header to fit, and labels columns with their index after data binding.
 * IsRowNumberVisible switches the index drawing on and off.
 */
using System;
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.Forms
{
    public class NMathDataGridView : DataGridView
    {
        #region Constructors

        public NMathDataGridView()
        {
            ReadOnly = true;
        }

        #endregion

        #region Public properties

        private bool isRowNumberVisible_ = true;
        public bool IsRowNumberVisible
        {
            get
            {
                return isRowNumberVisible_;
            }
            set
            {
                isRowNumberVisible_ = value;
            }
        }

        #endregion

        #region DataGridView overrides

        protected override void OnRowPostPaint( DataGridViewRowPostPaintEventArgs _e )
        {
            if ( isRowNumberVisible_ )
            {
                string rowIndex = _e.RowIndex.ToString();
                var rowSize = _e.Graphics.MeasureString( rowIndex, Font );
                // The header only grows: for a text width of 30 px it becomes at least 50, and
                // never shrinks for shorter numbers.
                if ( RowHeadersWidth < (int)( rowSize.Width + 20 ) )
                {
                    RowHeadersWidth = (int)( rowSize.Width + 20 );
                }
                System.Drawing.Brush brush = System.Drawing.SystemBrushes.ControlText;
                // Drawn 15 px in from the row's left edge and centred vertically in the row.
                _e.Graphics.DrawString( rowIndex, Font, brush,
                    _e.RowBounds.Location.X + 15,
                    _e.RowBounds.Location.Y + ( _e.RowBounds.Height - rowSize.Height ) / 2 );
                // The base class, and so any RowPostPaint subscribers, is only called when row
                // numbers are visible.
                base.OnRowPostPaint( _e );
            }
        }

        protected override void OnDataBindingComplete( DataGridViewBindingCompleteEventArgs e )
        {
            base.OnDataBindingComplete( e );
            for ( int i = 0; i < Columns.Count; i++ )
            {
                // Headers become "0", "1", "2" and so on, replacing any header text set by
                // binding.
                Columns[i].HeaderText = i.ToString();
            }
        }

        #endregion
    }
}
