using System;
using System.Collections.Generic;
using System.ComponentModel;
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
	/// and the chart of their Graph Type drawn from the rows.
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
			// Cells edited one by one (typed, text set for rows, checkboxes) are saved as they change,
			// once the grid is done with the edit: a row saved in a sorted column moves.
			grid.CellValueChanged += (s, e) =>
			{
				if (e.RowIndex < 0 || !(grid.Tag is DbDataAdapter))
					return;
				var row = grid.Rows[e.RowIndex].DataBoundItem as DataRowView;
				BeginInvoke((Action)(() =>
				{
					row?.EndEdit();
					((DbDataAdapter)grid.Tag).Update((DataTable)grid.DataSource);
					RefreshGraphs();
				}));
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
			// A new Graph Type shows that graph's options; any option redraws the chart.
			chartOptions.PropertyValueChanged += (s, e) =>
			{
				var options = (ModelPerformanceChartOptions)chartOptions.SelectedObject;
				if (e.ChangedItem.PropertyDescriptor.Name == nameof(options.GraphType))
					chartOptions.SelectedObject = options.GraphType == ModelPerformanceChartOptions.ModelPerformanceGraphType.ErrorHistogram ? new ErrorHistogramChartOptions(ModelID, options)
						: options.GraphType == ModelPerformanceChartOptions.ModelPerformanceGraphType.ErrorDistribution ? new ErrorDistributionChartOptions(ModelID, options)
						: new ModelPerformanceChartOptions(ModelID);
				chart.Invalidate();
			};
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
			if (chartOptions.SelectedObject is ErrorHistogramChartOptions histogram)
			{
				DrawHistogram(g, area, histogram);
				return;
			}
			if (chartOptions.SelectedObject is ErrorDistributionChartOptions distribution)
			{
				DrawDistribution(g, area, distribution);
				return;
			}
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

		/// <summary>
		/// The rows' errors (reference minus predicted), in percent of the reference or not,
		/// absolute or signed, rounded to the decimal places.
		/// </summary>
		private static List<double> Errors(ModelUtils.ModelPerformanceStats rows, bool percent, bool absolute, int decimalPlaces)
		{
			return (percent ? rows.PercentError.Select(v => v * 100) : rows.Error).Select(v => Math.Round(absolute ? Math.Abs(v) : v, decimalPlaces)).ToList();
		}

		private static string ErrorLabel(bool percent, bool absolute)
		{
			return (absolute ? "Absolute Error" : "Error") + (percent ? " (%)" : "");
		}

		/// <summary>
		/// A bar of the row count at each rounded error of the chosen rows. With absolute values,
		/// the Pareto line: the percentage of the rows whose error is up to each of the Pareto
		/// bins' upper edges (the bins split 0 to the largest error), on 0 to 100 % at the right.
		/// </summary>
		private void DrawHistogram(Graphics g, Rectangle area, ErrorHistogramChartOptions options)
		{
			var errors = options.TrainingData || options.TestData ? Errors(ModelUtils.GetModelPerformanceStats(ModelID, options.TestData, options.TrainingData),
				options.PercentError, options.AbsoluteValues, options.DecimalPlaces) : new List<double>();
			var bars = errors.GroupBy(v => v).OrderBy(bar => bar.Key).ToList();
			g.DrawString("n = " + errors.Count, Font, Brushes.Black, area.Left, 8);
			g.DrawString(ErrorLabel(options.PercentError, options.AbsoluteValues), Font, Brushes.Black, area.Left + area.Width / 2 - 50, area.Bottom + 20);
			g.DrawString("Count", Font, Brushes.Black, 2, area.Top + area.Height / 2);
			if (bars.Count == 0)
				return;
			double step = Math.Pow(10, -options.DecimalPlaces), min = Math.Min(0, bars[0].Key) - step, max = bars.Last().Key + step;
			int highest = bars.Max(bar => bar.Count());
			Func<double, float> x = v => (float)(area.Left + (v - min) / (max - min) * area.Width);
			float width = Math.Max(3, (x(step) - x(0)) * 0.8f);
			g.DrawString(highest.ToString(), Font, Brushes.Black, area.Left - 25, area.Top);
			foreach (var bar in bars)
			{
				float height = bar.Count() * area.Height / (float)highest;
				g.FillRectangle(Brushes.SteelBlue, x(bar.Key) - width / 2, area.Bottom - height, width, height);
				g.DrawString(bar.Count().ToString(), Font, Brushes.Black, x(bar.Key) - 5, area.Bottom - height - 14);
				g.DrawString(bar.Key.ToString(), Font, Brushes.Black, x(bar.Key) - 10, area.Bottom + 2);
			}
			if (!options.AbsoluteValues)
				return;
			g.DrawString("100 %", Font, Brushes.DarkRed, area.Right - 40, area.Top + 2);
			PointF last = new PointF(x(0), area.Bottom);
			for (int bin = 1; bin <= options.ParetoBinSize; bin++)
			{
				double edge = bars.Last().Key * bin / options.ParetoBinSize;
				var point = new PointF(x(edge), area.Bottom - errors.Count(v => v <= edge) * area.Height / (float)errors.Count);
				g.DrawLine(Pens.DarkRed, last, point);
				g.FillEllipse(Brushes.DarkRed, point.X - 3, point.Y - 3, 6, 6);
				last = point;
			}
		}

		/// <summary>
		/// The chosen rows' errors against their reference values, each point in its row's graph
		/// colour, training rows at the train marker size and test rows at the test marker size.
		/// </summary>
		private void DrawDistribution(Graphics g, Rectangle area, ErrorDistributionChartOptions options)
		{
			var sets = new List<Tuple<ModelUtils.ModelPerformanceStats, int>>();
			if (options.TrainingData)
				sets.Add(Tuple.Create(ModelUtils.GetModelPerformanceStats(ModelID, false, true), options.TrainMarkerSize));
			if (options.TestData)
				sets.Add(Tuple.Create(ModelUtils.GetModelPerformanceStats(ModelID, true, false), options.TestMarkerSize));
			var errors = sets.Select(set => Errors(set.Item1, options.PercentError, options.AbsoluteValues, options.DecimalPlaces)).ToList();
			g.DrawString("n = " + errors.Sum(set => set.Count), Font, Brushes.Black, area.Left, 8);
			g.DrawString("Reference Value", Font, Brushes.Black, area.Left + area.Width / 2 - 50, area.Bottom + 20);
			g.DrawString(ErrorLabel(options.PercentError, options.AbsoluteValues), Font, Brushes.Black, 2, area.Top - 20);
			if (errors.Sum(set => set.Count) == 0)
				return;
			var references = sets.SelectMany(set => set.Item1.ReferenceValues);
			double left = references.Min(), right = references.Max(), bottom = Math.Min(0, errors.SelectMany(v => v).Min()), top = Math.Max(0, errors.SelectMany(v => v).Max());
			if (right == left)
				right = left + 1;
			if (top == bottom)
				top = bottom + 1;
			g.DrawString(left.ToString("0.##"), Font, Brushes.Black, area.Left - 4, area.Bottom + 2);
			g.DrawString(right.ToString("0.##"), Font, Brushes.Black, area.Right - 20, area.Bottom + 2);
			g.DrawString(top.ToString("0.##"), Font, Brushes.Black, area.Left - 45, area.Top);
			g.DrawString(bottom.ToString("0.##"), Font, Brushes.Black, area.Left - 45, area.Bottom - 12);
			Func<double, float> x = v => (float)(area.Left + (v - left) / (right - left) * area.Width);
			Func<double, float> y = v => (float)(area.Bottom - (v - bottom) / (top - bottom) * area.Height);
			g.DrawLine(Pens.LightGray, area.Left, y(0), area.Right, y(0));
			for (int set = 0; set < sets.Count; set++)
			{
				for (int i = 0; i < errors[set].Count; i++)
				{
					using (Brush brush = new SolidBrush(sets[set].Item1.Colors[i]))
						g.FillEllipse(brush, x(sets[set].Item1.ReferenceValues[i]) - sets[set].Item2 / 2f, y(errors[set][i]) - sets[set].Item2 / 2f, sets[set].Item2, sets[set].Item2);
				}
			}
		}
	}

	/// <summary>
	/// The grid as .NET binds it, where Mono differs: a bound row removed from the grid is
	/// deleted from the table, a value set in code on the cell being edited shows in its editor,
	/// a key the KeyDown handlers marked handled starts no cell edit, nor does a key with Ctrl or a key's release,
	/// a right click on a cell keeps the selection, and a cell edit the user starts edits its
	/// bound row, which is ended (and may move, in a sorted grid) before the current cell leaves it.
	/// An edit cancelled with Escape gives the keys back to the grid, and a text cell's empty text
	/// (its style's null value) is saved as DBNull.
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
			if (m.Msg == 0x101 && !IsCurrentCellInEditMode)
				return false;
			if (m.Msg != 0x100 || (ModifierKeys & Keys.Control) == 0 || IsCurrentCellInEditMode)
				return base.ProcessKeyEventArgs(ref m);
			var e = new KeyEventArgs((Keys)m.WParam.ToInt32() | ModifierKeys);
			OnKeyDown(e);
			return e.Handled;
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			if (EditMode != DataGridViewEditMode.EditProgrammatically)
				(Rows[e.RowIndex].DataBoundItem as DataRowView)?.BeginEdit();
			base.OnCellBeginEdit(e);
		}

		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			if (rowIndex != CurrentCellAddress.Y && CurrentCellAddress.Y >= 0)
			{
				if (!EndEdit())
					return false;
				BindingContext[DataSource].EndCurrentEdit();
			}
			return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
		}

		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.Handled)
				return true;
			bool cancel = e.KeyCode == Keys.Escape && IsCurrentCellInEditMode;
			bool handled = base.ProcessDataGridViewKey(e);
			if (cancel)
				Focus();
			return handled;
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (e.Column.CellTemplate.GetType() == typeof(DataGridViewTextBoxCell))
				e.Column.CellTemplate = new TextCell();
			base.OnColumnAdded(e);
		}

		class TextCell : DataGridViewTextBoxCell
		{
			/// <summary>
			/// The style's null value (an empty text) parses to DBNull, in a number column too.
			/// </summary>
			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				return Equals(formattedValue, cellStyle.NullValue) ? cellStyle.DataSourceNullValue : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
			}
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
