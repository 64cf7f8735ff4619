// Stand-in for the chart control of System.Windows.Forms.DataVisualization.Charting (Mono's copy
// throws NotImplementedException when a series or chart area is added): a chart holds titles, chart
// areas with axis titles, a legend and series of (x, y) points, and paints them as lines, points or
// columns with GDI+. Only the members the charting code calls.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Only three of the library's chart types are defined here, numbered 0 to 2, so Line and
    /// Column have other numeric values than in the library, where they come later in its longer
    /// list.
    /// </summary>
    public enum SeriesChartType { Point, Line, Column }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; }
        public double[] YValues { get; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }
    }

    public class Series
    {
        public Series(string name) { Name = name; }
        public string Name { get; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class SeriesCollection : Collection<Series>
    {
        public Series this[string name] { get { return this.First(s => s.Name == name); } }
    }

    public class Axis
    {
        public string Title { get; set; } = string.Empty;
    }

    public class ChartArea
    {
        public ChartArea(string name) { Name = name; }
        public string Name { get; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Title
    {
        public Title(string text) { Text = text; }
        public string Text { get; }
    }

    /// <summary>
    /// Has no members in this stub: adding any legend only switches on the list of series names and
    /// colour boxes that OnPaint draws to the right of the plot.
    /// </summary>
    public class Legend { }

    public class Chart : Control
    {
        /// <summary>
        /// Series colours are picked by series index and repeat after eight; the library uses its
        /// own palette, so the colours differ from a real chart's.
        /// </summary>
        static readonly Color[] palette = { Color.SteelBlue, Color.DarkOrange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple, Color.SaddleBrown, Color.HotPink, Color.Gray };

        public Chart()
        {
            BackColor = Color.White;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public SeriesCollection Series { get; } = new SeriesCollection();
        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
        public Collection<Title> Titles { get; } = new Collection<Title>();
        public Collection<Legend> Legends { get; } = new Collection<Legend>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var font = Font;
            int top = 10;
            foreach (var title in Titles)
            {
                using (var bold = new Font(font, FontStyle.Bold))
                {
                    var size = g.MeasureString(title.Text, bold);
                    g.DrawString(title.Text, bold, Brushes.Black, (Width - size.Width) / 2, top);
                    top += (int)size.Height + 4;
                }
            }
            // All series are drawn into this one plot, and only the first chart area's axis titles
            // are used; the library gives each chart area its own plot and places each series by
            // its area name.
            var area = ChartAreas.FirstOrDefault();
            if (area != null && area.AxisY.Title.Length > 0)
            {
                // The Y axis title is drawn horizontally above the plot, not rotated beside the
                // axis as the library draws it by default.
                g.DrawString(area.AxisY.Title, font, Brushes.Black, 8, top);
                top += font.Height + 4;
            }
            int legendWidth = Legends.Count > 0 ? 10 + Series.Select(s => (int)g.MeasureString(s.Name, font).Width + 24).DefaultIfEmpty(0).Max() : 0;
            var plot = new Rectangle(70, top + 6, Math.Max(10, Width - 90 - legendWidth), Math.Max(10, Height - top - 60));

            var points = Series.SelectMany(s => s.Points).ToList();
            double xMin = points.Select(p => p.XValue).DefaultIfEmpty(0).Min(), xMax = points.Select(p => p.XValue).DefaultIfEmpty(1).Max();
            double yMin = points.Select(p => p.YValues[0]).DefaultIfEmpty(0).Min(), yMax = points.Select(p => p.YValues[0]).DefaultIfEmpty(1).Max();
            double step = Series.Where(s => s.ChartType == SeriesChartType.Column).Select(s => ColumnStep(s)).DefaultIfEmpty(0).Min();
            if (step > 0) { xMin -= step / 2; xMax += step / 2; }
            yMin = Math.Min(0, yMin);
            yMax = Math.Max(0, yMax);
            if (Series.Any(s => s.ChartType == SeriesChartType.Point))
            {
                double dx = (xMax - xMin) / 20, dy = (yMax - yMin) / 20;
                xMin -= dx; xMax += dx; yMin -= dy; yMax += dy;
            }
            if (xMax == xMin) { xMin -= 1; xMax += 1; }
            if (yMax == yMin) { yMin -= 1; yMax += 1; }
            Func<double, float> px = x => (float)(plot.Left + (x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> py = y => (float)(plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height);

            using (var grid = new Pen(Color.Gainsboro))
            {
                foreach (double x in Ticks(xMin, xMax))
                {
                    string xs = x.ToString("G6");
                    g.DrawLine(grid, px(x), plot.Top, px(x), plot.Bottom);
                    g.DrawString(xs, font, Brushes.Black, px(x) - g.MeasureString(xs, font).Width / 2, plot.Bottom + 4);
                }
                foreach (double y in Ticks(yMin, yMax))
                {
                    string ys = y.ToString("G6");
                    g.DrawLine(grid, plot.Left, py(y), plot.Right, py(y));
                    g.DrawString(ys, font, Brushes.Black, plot.Left - g.MeasureString(ys, font).Width - 4, py(y) - font.Height / 2);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            if (area != null && area.AxisX.Title.Length > 0)
                g.DrawString(area.AxisX.Title, font, Brushes.Black, plot.Left + (plot.Width - g.MeasureString(area.AxisX.Title, font).Width) / 2, plot.Bottom + font.Height + 8);

            var clip = g.Clip;
            g.SetClip(Rectangle.Inflate(plot, 4, 4));
            for (int k = 0; k < Series.Count; k++)
            {
                var series = Series[k];
                var color = palette[k % palette.Length];
                var xy = series.Points.Select(p => new PointF(px(p.XValue), py(p.YValues[0]))).ToArray();
                using (var brush = new SolidBrush(color))
                using (var pen = new Pen(color, 2))
                {
                    if (series.ChartType == SeriesChartType.Line && xy.Length > 1)
                        g.DrawLines(pen, xy);
                    else if (series.ChartType == SeriesChartType.Column)
                    {
                        float w = Math.Max(1, (px(ColumnStep(series)) - px(0)) * 0.8f), zero = py(0);
                        foreach (var p in xy)
                            g.FillRectangle(brush, p.X - w / 2, Math.Min(p.Y, zero), w, Math.Abs(zero - p.Y));
                    }
                    else
                        foreach (var p in xy) g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                }
            }
            g.Clip = clip;

            if (Legends.Count > 0)
                for (int k = 0; k < Series.Count; k++)
                {
                    float y = plot.Top + k * (font.Height + 4);
                    using (var brush = new SolidBrush(palette[k % palette.Length]))
                        g.FillRectangle(brush, plot.Right + 10, y + 2, 12, font.Height - 4);
                    g.DrawString(Series[k].Name, font, Brushes.Black, plot.Right + 26, y);
                }
        }

        /// <summary>Round values (steps of 1, 2 or 5 times a power of ten) from min to max, about five of them.</summary>
        static System.Collections.Generic.IEnumerable<double> Ticks(double min, double max)
        {
            double step = Math.Pow(10, Math.Floor(Math.Log10((max - min) / 5)));
            step *= (max - min) / step > 25 ? 5 : (max - min) / step > 10 ? 2 : 1;
            for (double t = Math.Ceiling(min / step) * step; t <= max + step * 1e-9; t += step)
                yield return Math.Round(t / step) * step;
        }

        /// <summary>The smallest gap between neighbouring x values of a column series (1 if none).</summary>
        static double ColumnStep(Series series)
        {
            var xs = series.Points.Select(p => p.XValue).Distinct().OrderBy(x => x).ToArray();
            double step = double.MaxValue;
            for (int i = 1; i < xs.Length; i++) step = Math.Min(step, xs[i] - xs[i - 1]);
            return xs.Length > 1 ? step : 1;
        }
    }
}
