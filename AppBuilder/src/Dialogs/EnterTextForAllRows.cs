/*
 * Shows a fixed-size dialog with one text box and OK and Cancel buttons; the buttons' DialogResult
 * values close a form shown with ShowDialog, and the caller then reads txtData.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AppBuilder.Dialogs
{
	/// <summary>
	/// Asks for the text to set in every selected cell.
	/// </summary>
	public class EnterTextForAllRows : Form
	{
		public TextBox txtData = new TextBox();

		public EnterTextForAllRows()
		{
			Text = "Set Selected Cells Text";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(360, 80);
			txtData.SetBounds(12, 12, 336, 24);
			var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(192, 44, 75, 26) };
			var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(273, 44, 75, 26) };
			Controls.AddRange(new Control[] { txtData, btnOK, btnCancel });
			// Enter clicks OK and Escape clicks Cancel, even while the text box has focus.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}
	}
}
