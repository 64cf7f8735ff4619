using System;
using System.Windows.Forms;
using System.Drawing;

namespace CenterSpace.NMath.Visualizers.Forms {

  ///<summary>
  /// DataGridView class with row headers turned on.
  ///</summary>
  public class NMathDataGridView : DataGridView {
    /// <summary>
    /// Row numbers are painted by default.
    /// </summary>
    private Boolean isRowNumberVisible = true;


    ///<summary>
    /// Default Constructor
    ///</summary>
    public NMathDataGridView() {
      // The grid only displays data, so editing is turned off.
      ReadOnly = true;
    }


    ///<summary>
    /// Flag indicating whether or not to show row numbers in the first column.
    ///</summary>
    public bool IsRowNumberVisible { get => isRowNumberVisible; set => isRowNumberVisible = value; }


    ///<summary>
    /// Override event handler to paint the row number.
    ///</summary>
    ///<param name="e"></param>
    protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e) {
      if (isRowNumberVisible) {
        // The label is the zero-based row index, so the first row is labelled 0, matching the
        // column headers.
        string rowIdx = (e.RowIndex).ToString();
        SizeF size = e.Graphics.MeasureString(rowIdx, Font);
        // The header only ever widens, never shrinks, so it ends up fitting the widest row number
        // painted so far plus a 20-pixel margin.
        if (RowHeadersWidth < (int)(size.Width + 20)) {
          RowHeadersWidth = (int)(size.Width + 20);
        }

        Brush brush = System.Drawing.SystemBrushes.ControlText;
        // The 15-pixel offset places the text inside the row header, and it is centred vertically
        // in the row.
        e.Graphics.DrawString(rowIdx, Font, brush, e.RowBounds.Location.X + 15, e.RowBounds.Location.Y + ((e.RowBounds.Height - size.Height) / 2));

        // The base handler runs only while row numbers are visible, so RowPostPaint subscribers
        // get nothing when numbering is off.
        base.OnRowPostPaint(e);
      }
    }


    ///<summary>
    /// Implements the handler of DataBindingComplete event.
    ///</summary>
    ///<param name="e"></param>
    protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e) {
      // The base handler runs first, so the generated columns exist before their headers are
      // relabelled.
      base.OnDataBindingComplete(e);
      // set the default column headers to be the column index at the top of the grid.
      for (int i = 0; i < Columns.Count; i++) {
        // Headers become zero-based indexes, for example 0, 1 and 2 for three columns.
        Columns[i].HeaderText = i.ToString();
      }
    }
  }
}
