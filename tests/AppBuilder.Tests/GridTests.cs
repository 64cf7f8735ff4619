using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppBuilder.Controls;
using AppBuilder;
using AppBuilder.Dialogs;
using AppBuilder.ModelTab;
using Xunit;

/// <summary>
/// The data tab's grid jobs, run through the grid's own key, mouse and menu handlers; each change
/// is read back from AppData.mdb. Rows are specimens 1, 2, 3, 4, 5, 10; columns 6 Lots, 7 Tags,
/// 8 Reference Value, 10 Train, 12 Graph Color.
/// </summary>
public class GridTests : IDisposable
{
	readonly AppFolder app = new AppFolder();
	readonly CustomDataGridView grid;

	public GridTests()
	{
		grid = app.Open().dataTabContents.grid;
	}

	public void Dispose()
	{
		app.Dispose();
	}

	object Cell(int specimen, string column)
	{
		return app.Sql("SELECT " + column + " FROM ModelData WHERE SpecimenID = " + specimen);
	}

	void Select(params int[] columnRowPairs)
	{
		grid.ClearSelection();
		for (int i = 0; i < columnRowPairs.Length; i += 2)
			grid[columnRowPairs[i], columnRowPairs[i + 1]].Selected = true;
	}

	void Handler(string name, params object[] args)
	{
		typeof(CustomDataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object), args[1].GetType() }, null).Invoke(grid, args);
	}

	void Key(Keys key)
	{
		Handler("OnKeyDown", grid, new KeyEventArgs(key));
	}

	/// <summary>Types text into the current cell's editor and ends the edit with key, as the grid takes keys.</summary>
	void Edit(string text, Keys key)
	{
		grid.BeginEdit(true);
		grid.EditingControl.Text = text;
		typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(key) });
		Application.DoEvents();
	}

	/// <summary>Raises the grid's own mouse event (OnMouseDown, OnMouseUp, OnMouseClick) at (x, y).</summary>
	void Mouse(string name, MouseButtons button, int x, int y)
	{
		typeof(DataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null).Invoke(grid, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
	}

	/// <summary>
	/// Right-clicks the cell (row -1: the column header) as the mouse does and picks the menu item the grid offers.
	/// </summary>
	void Menu(int column, int row, string item)
	{
		var rect = row < 0 ? grid.GetCellDisplayRectangle(column, -1, false) : grid.GetCellDisplayRectangle(column, row, false);
		Mouse("OnMouseDown", MouseButtons.Right, rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		var menuItem = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == item);
		typeof(ToolStripItem).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null).Invoke(menuItem, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
	}

	/// <summary>
	/// Answers the next dialog of type T with OK once it is shown.
	/// </summary>
	void AnswerDialog<T>(Action<T> fill) where T : Form
	{
		var timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) =>
		{
			var dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => !(f is MainForm));
			if (dialog == null)
				return;
			timer.Stop();
			fill(dialog);
			dialog.DialogResult = DialogResult.OK;
		};
		timer.Start();
	}

	[Fact]
	public void CopyPutsSelectedCellsOnTheClipboardAsTabSeparatedRows()
	{
		Select(6, 0, 7, 0, 6, 1, 7, 1);
		Key(Keys.Control | Keys.C);
		Assert.Equal("Lot A\t#early\r\nLot A\t", Clipboard.GetText());
	}

	[Fact]
	public void PasteWritesTheClipboardBlockFromTheTopLeftSelectedCell()
	{
		Clipboard.SetText("Lot Z\t#late\r\nLot Y\tx");
		grid.CurrentCell = grid[6, 2];
		Select(6, 2);
		// The V key's release reaches the grid while the paste lets events run, as it does from the keyboard.
		grid.BeginInvoke((Action)(() => typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new Message { Msg = 0x101, WParam = (IntPtr)Keys.V } })));
		Key(Keys.Control | Keys.V);
		Assert.Equal("Lot Z #late Lot Y x", string.Join(" ", Cell(3, "Lots"), Cell(3, "Tags"), Cell(4, "Lots"), Cell(4, "Tags")));
	}

	[Fact]
	public void PasteOnACheckboxSavesAndLeavesTheGridUsable()
	{
		Clipboard.SetText("True\tFalse\r\nTrue\tFalse");
		var rect = grid.GetCellDisplayRectangle(10, 4, false);
		foreach (string name in new[] { "OnMouseDown", "OnMouseUp" })
			Mouse(name, MouseButtons.Left, rect.X + 5, rect.Y + 5);
		Application.DoEvents();
		Key(Keys.Control | Keys.V);
		Assert.Equal(1L, app.Sql("SELECT COUNT(*) FROM ModelData WHERE SpecimenID = 5 AND Train = 1 AND Test = 0"));
		grid.CurrentCell = grid[6, 0];
		Assert.Equal(0, grid.CurrentCell.RowIndex);
	}

	[Fact]
	public void PasteOfOneValueFillsEverySelectedCellAndUnreadableNumbersBecomeNull()
	{
		Clipboard.SetText("7.5");
		Select(8, 0, 8, 1);
		Key(Keys.Control | Keys.V);
		Assert.Equal(7.5, Cell(1, "ReferenceValue"));
		Assert.Equal(7.5, Cell(2, "ReferenceValue"));

		Clipboard.SetText("n/a\r\n16.5");
		Select(8, 0);
		Key(Keys.Control | Keys.V);
		Assert.Equal(DBNull.Value, Cell(1, "ReferenceValue"));
		Assert.Equal(16.5, Cell(2, "ReferenceValue"));
	}

	[Fact]
	public void DeleteClearsSelectedCellsAndRemovesSelectedRows()
	{
		grid.CurrentCell = grid[7, 0];
		Select(7, 0, 6, 1);
		Key(Keys.Delete);
		Assert.Equal(DBNull.Value, Cell(1, "Tags"));
		Assert.Equal(DBNull.Value, Cell(2, "Lots"));

		// The current cell of a number column, which then moves on.
		grid.CurrentCell = grid[8, 2];
		Select(8, 2);
		Key(Keys.Delete);
		Assert.Equal(DBNull.Value, Cell(3, "ReferenceValue"));
		grid.CurrentCell = grid[8, 3];
		Assert.Equal(3, grid.CurrentCell.RowIndex);

		// The key column in the selection is kept; the other cells are cleared.
		grid.CurrentCell = grid[6, 3];
		Select(0, 3, 6, 3);
		Key(Keys.Delete);
		Assert.Equal(DBNull.Value, Cell(4, "Lots"));
		Assert.True(grid.Enabled);

		grid.ClearSelection();
		grid.Rows[4].Selected = true;
		Key(Keys.Delete);
		Assert.Null(Cell(5, "ID"));
		Assert.Equal(5L, app.Sql("SELECT COUNT(*) FROM ModelData"));
	}

	[Fact]
	public void DuplicateAddsACopyOfEachSelectedRow()
	{
		grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		grid.Rows[0].Selected = true;
		Menu(4, 0, "Duplicate Selected Rows");
		Assert.Equal(2L, app.Sql("SELECT COUNT(*) FROM ModelData WHERE SpecimenID = 1 AND Tags = '#early' AND GraphColor = '#FF0000'"));
		Assert.Equal(7, grid.Rows.Count);
	}

	[Fact]
	public void SetGraphColorGivesTheSelectedRowsTheChosenColour()
	{
		Select(12, 1, 12, 2);
		// The dialog opens on the clicked row's colour, red, and is accepted as it is.
		AnswerDialog<Form>(dialog => { });
		Menu(12, 0, "Set Graph Color");
		Assert.Equal("#FF0000", Cell(2, "GraphColor"));
		Assert.Equal("#FF0000", Cell(3, "GraphColor"));
	}

	[Fact]
	public void SetSelectedCellsTextWritesTheTextToEachSelectedCell()
	{
		Select(7, 0, 7, 1, 7, 2);
		AnswerDialog<EnterTextForAllRows>(dialog => dialog.txtData.Text = "#batch");
		Menu(7, 0, "Set Selected Cells Text...");
		Application.DoEvents();
		Assert.Equal(3L, app.Sql("SELECT COUNT(*) FROM ModelData WHERE Tags = '#batch'"));
	}

	[Fact]
	public void SortOrdersTheGridByTheClickedColumn()
	{
		Menu(4, -1, "Sort Descending");
		Assert.Equal(new[] { 10, 5, 4, 3, 2, 1 }, grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[4].Value));
	}

	[Fact]
	public void AnEditInTheSortedColumnSavesThatRow()
	{
		Menu(8, -1, "Sort Descending");
		// Reference values 22, 20, 18, 16, 15, 14: the third is specimen 3's.
		grid.CurrentCell = grid[8, 2];
		// An edit cancelled with Escape writes nothing and leaves the keys with the grid.
		Edit("99", Keys.Escape);
		Assert.True(grid.Focused);
		Edit("25", Keys.Enter);
		Assert.Equal(3L, app.Sql("SELECT SpecimenID FROM ModelData WHERE ReferenceValue = 25"));
		Assert.Equal(1L, app.Sql("SELECT COUNT(*) FROM ModelData WHERE ReferenceValue = 25"));
	}

	[Fact]
	public void AutosizeWidensTheColumnToItsText()
	{
		grid.Columns[7].Width = 10;
		Menu(7, -1, "Autosize Column");
		Assert.InRange(grid.Columns[7].Width, 40, 150);
	}

	[Fact]
	public void CheckboxClickFillsTheSelectedCellsOfItsColumn()
	{
		grid.CurrentCell = grid[10, 3];
		Select(10, 3, 10, 4, 10, 5);
		var rect = grid.GetCellDisplayRectangle(10, 3, false);
		foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
			Mouse(name, MouseButtons.Left, rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		Application.DoEvents();
		Assert.Equal(3L, app.Sql("SELECT COUNT(*) FROM ModelData WHERE SpecimenID IN (4, 5, 10) AND Train = 1"));
	}

	[Fact]
	public void AnAppFolderWithoutAModelSaysSoAndCloses()
	{
		app.Sql("DELETE FROM Models");
		AnswerDialog<Form>(dialog => { });
		var form = new MainForm(app.Folder, Guid.Empty);
		form.Show();
		Application.DoEvents();
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void GraphTypeShowsItsOptionsAndDrawsItsGraph()
	{
		var tab = Program.mainForm.dataTabContents;
		GridItem item = tab.chartOptions.SelectedGridItem;
		while (item.Parent != null)
			item = item.Parent;
		item = item.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "Graph Type");
		((ModelPerformanceChartOptions)tab.chartOptions.SelectedObject).GraphType = ModelPerformanceChartOptions.ModelPerformanceGraphType.ErrorHistogram;
		typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tab.chartOptions, new object[] { new PropertyValueChangedEventArgs(item, null) });
		Assert.IsType<ErrorHistogramChartOptions>(tab.chartOptions.SelectedObject).ParetoBinSize = 0;
		// Absolute errors in percent, rounded: 7, 6, 3, 5, 3. Bars along a line near the bottom: 4; above half the height: the 3s' only.
		var bitmap = new Bitmap(tab.chart.Width, tab.chart.Height);
		tab.chart.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
		Func<int, int> bars = y => Enumerable.Range(1, bitmap.Width - 1).Count(x => bitmap.GetPixel(x, y).ToArgb() == Color.SteelBlue.ToArgb() && bitmap.GetPixel(x - 1, y).ToArgb() != Color.SteelBlue.ToArgb());
		Assert.Equal(4, bars(tab.chart.Height - 42));
		Assert.Equal(1, bars(tab.chart.Height / 2 - 10));
	}
}
