/*
 * A Label that paints with a see-through background normally and, while IsMoving is set, as a dark
 * grey box with a dashed white border. OnPaint picks the mode on each paint and leaves the text to
 * the base Label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AppBuilder.Controls;

internal class TransparentLabel : Label
{
    /// <summary>
    /// Read only inside OnPaint, so after changing it the control has to be repainted before the
    /// look switches.
    /// </summary>
    public bool IsMoving;
    public TransparentLabel()
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        SetStyle(ControlStyles.Opaque, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, false);

        RenderTransparent = true;
        BackColor = Color.Transparent;
    }
    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            // Adds an extended style bit to the creation parameters, which only takes effect when
            // the window handle is created.
            cp.ExStyle |= 0x20;
            return cp;
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        if (IsMoving)
        {
            // Assigned only when it differs, so repeated paints do not keep reassigning the
            // property.
            if (BackColor != Color.Black)
            {
                BackColor = Color.Black;
            }

            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 32, 32, 32)), 0, 0, Width, Height);
            ControlPaint.DrawBorder(e.Graphics, DisplayRectangle, Color.White, ButtonBorderStyle.Dashed);
        }
        else
        {
            if (BackColor != Color.Transparent)
            {
                BackColor = Color.Transparent;
            }
        }

        base.OnPaint(e);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);
    }
}
