using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AppBuilder.Controls;
using AppBuilder.ModelTab;
using AppBuilder.Utils;

namespace AppBuilder.Dialogs
{
	/// <summary>
	/// A model's ModelData rows in the grid (the adapter in its Tag), the model's chart options,
	/// and the predicted against reference chart drawn from the rows.
	/// </summary>
	public class DataTab : UserControl
	{
		public Guid ModelID;
		public CustomDataGridView grid = new DataGrid { Dock = DockStyle.Fill };
		public PropertyGrid chartOptions = new PropertyGrid { Dock = DockStyle.Right, Width = 340 };
		public Panel chart = new Panel { Dock = DockStyle.Bottom, Height = 300, BackColor = Color.White };
		private ModelUtils.ModelPerformanceStats stats;

		private static readonly string[] headers = { "ID", "Model", "Source Data", "Created", "Specimen ID", "Device ID", "Lots", "Tags",
			"Reference Value", "Predicted Value", "Train", "Test", "Graph Color", "Spectra" };

		public DataTab(Guid aModelID)
		{
			ModelID = aModelID;
			chart.Paint += DrawChart;
			Controls.AddRange(new Control[] { grid, chartOptions, chart });
			// Cells edited one by one (typed, text set for rows, checkboxes) are saved as they change.
			grid.CellValueChanged += (s, e) =>
			{
				if (e.RowIndex < 0 || !(grid.Tag is DbDataAdapter))
					return;
				(grid.Rows[e.RowIndex].DataBoundItem as DataRowView)?.EndEdit();
				((DbDataAdapter)grid.Tag).Update((DataTable)grid.DataSource);
				RefreshGraphs();
			};
			// The grid makes its columns once it is bound and shown.
			grid.ColumnAdded += (s, e) =>
			{
				e.Column.HeaderText = headers[e.Column.Index];
				e.Column.SortMode = DataGridViewColumnSortMode.Programmatic;
				e.Column.ReadOnly = e.Column.Index == 0;
				e.Column.Visible = e.Column.Index != 1;
				// As .NET does, and Mono does not: cells take the type of their data column.
				e.Column.CellTemplate.ValueType = ((DataTable)grid.DataSource).Columns[e.Column.Index].DataType;
			};
			chartOptions.SelectedObject = new ModelPerformanceChartOptions(ModelID);
			BuildGrid();
		}

		/// <summary>
		/// Reads the model's rows from the database into the grid.
		/// </summary>
		public void BuildGrid()
		{
			DataTable table = new DataTable();
			grid.Tag = Database.CreateAdapter("SELECT ID, ModelID, SourceDataID, Created, SpecimenID, DeviceID, Lots, Tags, ReferenceValue, Prediction, Train, Test, GraphColor, Spectra FROM ModelData WHERE ModelID = " +
				Database.EscapeGuid(ModelID) + " ORDER BY SpecimenID", table);
			table.PrimaryKey = new[] { table.Columns[0] };
			grid.DataSource = table;
			RefreshGraphs();
		}

		/// <summary>
		/// Reads the statistics of the model's train and test rows again and redraws the chart.
		/// </summary>
		public void RefreshGraphs()
		{
			stats = ModelUtils.GetModelPerformanceStats(ModelID, true, true);
			chart.Invalidate();
		}

		/// <summary>
		/// Predicted against reference values, each point in its row's graph colour, on axes
		/// spanning the values.
		/// </summary>
		private void DrawChart(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle area = new Rectangle(60, 30, chart.Width - 90, chart.Height - 70);
			g.DrawRectangle(Pens.Black, area);
			g.DrawString(string.Format("n = {0}   RMSE = {1:0.###}   R² = {2:0.###}   SE = {3:0.###}", stats.ReferenceValues.Count, stats.RMSE, stats.R2, stats.StandardError),
				Font, Brushes.Black, area.Left, 8);
			g.DrawString("Reference Value", Font, Brushes.Black, area.Left + area.Width / 2 - 50, area.Bottom + 20);
			g.DrawString("Predicted", Font, Brushes.Black, 2, area.Top + area.Height / 2);
			if (stats.ReferenceValues.Count == 0)
				return;
			double min = Math.Min(stats.ReferenceValues.Min(), stats.Predictions.Min()), max = Math.Max(stats.ReferenceValues.Max(), stats.Predictions.Max());
			if (max == min)
				max = min + 1;
			g.DrawString(min.ToString("0.##"), Font, Brushes.Black, area.Left - 4, area.Bottom + 2);
			g.DrawString(max.ToString("0.##"), Font, Brushes.Black, area.Right - 20, area.Bottom + 2);
			g.DrawString(max.ToString("0.##"), Font, Brushes.Black, area.Left - 45, area.Top);
			Func<double, float> x = v => (float)(area.Left + (v - min) / (max - min) * area.Width);
			Func<double, float> y = v => (float)(area.Bottom - (v - min) / (max - min) * area.Height);
			g.DrawLine(Pens.LightGray, x(min), y(min), x(max), y(max));
			for (int i = 0; i < stats.ReferenceValues.Count; i++)
			{
				using (Brush brush = new SolidBrush(stats.Colors[i]))
					g.FillEllipse(brush, x(stats.ReferenceValues[i]) - 5, y(stats.Predictions[i]) - 5, 10, 10);
			}
		}
	}

	/// <summary>
	/// The grid as .NET binds it, where Mono differs: a bound row removed from the grid is
	/// deleted from the table, a value set in code on the cell being edited shows in its editor,
	/// a key the KeyDown handlers marked handled starts no cell edit, nor does a key with Ctrl,
	/// and a right click on a cell keeps the selection.
	/// </summary>
	class DataGrid : CustomDataGridView
	{
		protected override void OnMouseDown(MouseEventArgs e)
		{
			var selected = SelectedCells.Cast<DataGridViewCell>().ToList();
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Right || HitTest(e.X, e.Y).Type != DataGridViewHitTestType.Cell)
				return;
			ClearSelection();
			selected.ForEach(c => c.Selected = true);
		}

		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			if (m.Msg != 0x100 || (ModifierKeys & Keys.Control) == 0 || IsCurrentCellInEditMode)
				return base.ProcessKeyEventArgs(ref m);
			var e = new KeyEventArgs((Keys)m.WParam.ToInt32() | ModifierKeys);
			OnKeyDown(e);
			return e.Handled;
		}

		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			return e.Handled || base.ProcessDataGridViewKey(e);
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			if (EditingControl != null && CurrentCell.RowIndex == e.RowIndex && CurrentCell.ColumnIndex == e.ColumnIndex)
				RefreshEdit();
			base.OnCellValueChanged(e);
		}

		protected override DataGridViewRowCollection CreateRowsInstance()
		{
			return new BoundRows(this);
		}

		class BoundRows : DataGridViewRowCollection
		{
			public BoundRows(DataGridView grid) : base(grid)
			{
			}

			/// <summary>
			/// Deleting the row's DataRowView makes the grid drop the row itself.
			/// </summary>
			public override void Remove(DataGridViewRow row)
			{
				if (row.DataBoundItem is DataRowView view)
					view.Delete();
				else
					base.Remove(row);
			}
		}
	}
}
