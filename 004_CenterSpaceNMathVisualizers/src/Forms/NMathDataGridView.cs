namespace CenterSpace.NMath.Visualizers.Forms {
using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// A custom DataGridView that supports enhanced rendering for NMath types.
/// </summary>
public class NMathDataGridView : DataGridView {

  /// <summary>
  /// Row numbers are drawn by default; the designer also sets this to true explicitly.
  /// </summary>
  private bool _IsRowNumberVisible = true;


	#region Constructors

	/// <summary>
	/// Creates a new instance of NMathDataGridView.
	/// </summary>
	public NMathDataGridView() {
		this.ReadOnly = true;
	}

	#endregion Constructors

  /// <summary>
  /// Row numbers visible?
  /// </summary>
  public bool IsRowNumberVisible {
    set { this._IsRowNumberVisible = value; }
    get { return this._IsRowNumberVisible; }
  }

  /// <summary>
  /// This method is called when a row is painted.
  /// The implementation in this class draws a row number on top of each
  /// row if IsRowNumberVisible is true.
  /// </summary>
  /// <param name="e"></param>
  protected override void OnRowPostPaint( DataGridViewRowPostPaintEventArgs e) {
    // When row numbers are hidden, base.OnRowPostPaint is skipped as well, so RowPostPaint
    // subscribers get no event for that row.
    if( _IsRowNumberVisible ) {
      string rownum = e.RowIndex.ToString();
      SizeF rsize = e.Graphics.MeasureString(rownum, this.Font );
      // The row header only grows, never shrinks, so it fits the widest index painted so far plus
      // a 20-pixel margin. For example, a 30-pixel number gives a 50-pixel header.
      if( this.RowHeadersWidth < (Int32)(rsize.Width + 20) ) {
        this.RowHeadersWidth = (Int32)(rsize.Width + 20);
      }
      Brush b = SystemBrushes.ControlText;
      // The number is drawn 15 pixels in from the row's left edge and centred vertically in the
      // row.
      e.Graphics.DrawString( rownum, this.Font, b,
                             e.RowBounds.Location.X + 15,
                             e.RowBounds.Location.Y + 
                             ((e.RowBounds.Height - rsize.Height)/2.0F) );
      base.OnRowPostPaint(e);
    }
  }

  /// <summary>
  /// This method is called after the dataGridView completes binding.
  /// Used to set default values for column headers.
  /// </summary>
  /// <param name="e"></param>
  protected override void OnDataBindingComplete( DataGridViewBindingCompleteEventArgs e ) {
    base.OnDataBindingComplete(e);
    for(int i = 0; i < this.Columns.Count; i++) {
      // Headers show zero-based column indexes ("0", "1", ...), which replaces any header text the
      // columns carried.
      this.Columns[i].HeaderText = ""+i;
    }
  }

}  // NMathDataGridView


} // end namespace CenterSpace.NMath.Visualizers.Forms
