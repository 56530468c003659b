// Stand-in for DevExpress XtraCharts (not served by any registry): a bar chart drawn with GDI+
// from DataSource, one bar per argument and series (stacked or side by side, optionally rotated),
// with titles, a legend and the values written on the bars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public enum LegendAlignmentHorizontal { Left, LeftOutside, Center, Right, RightOutside }
    public enum LegendAlignmentVertical { Top, TopOutside, Center, Bottom, BottomOutside }
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
    public enum ScaleType { Qualitative, Numerical, DateTime, Auto }

    public class ScaleGridOptionsBase
    {
        public bool AutoGrid { get; set; } = true;
    }

    public class QualitativeScaleOptions : ScaleGridOptionsBase
    {
    }

    public class ResolveOverlappingOptions
    {
        public bool AllowHide { get; set; } = true;
    }

    public class AxisLabel
    {
        public Font Font { get; set; }
        public ResolveOverlappingOptions ResolveOverlappingOptions { get; } = new ResolveOverlappingOptions();
    }

    public class Axis
    {
        public AxisLabel Label { get; } = new AxisLabel();
        public QualitativeScaleOptions QualitativeScaleOptions { get; } = new QualitativeScaleOptions();
        public string VisibleInPanesSerializable { get; set; }
    }

    public class Diagram
    {
    }

    public class XYDiagram : Diagram, ISupportInitialize
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        /// <summary>True: arguments run up the left side and bars grow to the right.</summary>
        public bool Rotated { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SeriesViewBase : ISupportInitialize
    {
        public Color Color { get; set; } = Color.Empty;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SideBySideBarSeriesView : SeriesViewBase
    {
    }

    public class StackedBarSeriesView : SeriesViewBase
    {
    }

    public class Series : ISupportInitialize
    {
        public string Name { get; set; }
        public string ArgumentDataMember { get; set; }
        /// <summary>
        /// ArgumentScaleType is never read: arguments are always taken as text categories in data
        /// order, whereas DevExpress places Numerical and DateTime arguments on a continuous scale.
        /// </summary>
        public ScaleType ArgumentScaleType { get; set; }
        /// <summary>The value member (the first one when several are separated by ';').</summary>
        public string ValueDataMembersSerializable { get; set; }
        public SeriesViewBase View { get; set; } = new SideBySideBarSeriesView();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public StringAlignment Alignment { get; set; } = StringAlignment.Center;
    }

    public class ChartTitleCollection : List<ChartTitle>
    {
    }

    public class Legend
    {
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; } = LegendAlignmentHorizontal.RightOutside;
        public LegendAlignmentVertical AlignmentVertical { get; set; } = LegendAlignmentVertical.Top;
        public LegendDirection Direction { get; set; } = LegendDirection.TopToBottom;
    }

    public class ChartControl : Control, ISupportInitialize
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.DarkOrange };
        private object _dataSource;
        private Series[] _series = new Series[0];

        public ChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public Diagram Diagram { get; set; } = new XYDiagram();
        public Legend Legend { get; } = new Legend();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Invalidate(); }
        }

        public Series[] SeriesSerializable
        {
            get { return _series; }
            set { _series = value ?? new Series[0]; Invalidate(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private Color SeriesColor(int i) => _series[i].View.Color.IsEmpty ? Palette[i % Palette.Length] : _series[i].View.Color;

        /// <summary>Arguments in data order and, per series, the summed value for each argument.</summary>
        private List<string> ReadData(out double[][] values)
        {
            var args = new List<string>();
            // Only an IEnumerable gives rows here, so a DataTable, which is an IListSource and not
            // an IEnumerable, draws no data in this stub, unlike DevExpress, which binds to a
            // DataTable.
            List<object> rows = (_dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            values = new double[_series.Length][];
            foreach (object row in rows)
            {
                string arg = Convert.ToString(Member(row, _series.FirstOrDefault()?.ArgumentDataMember));
                if (!args.Contains(arg)) args.Add(arg);
            }
            for (int s = 0; s < _series.Length; s++)
            {
                values[s] = new double[args.Count];
                string member = (_series[s].ValueDataMembersSerializable ?? "").Split(';')[0];
                foreach (object row in rows)
                {
                    object v = Member(row, member);
                    int i = args.IndexOf(Convert.ToString(Member(row, _series[s].ArgumentDataMember)));
                    if (i >= 0 && v != null && v != DBNull.Value) values[s][i] += Convert.ToDouble(v);
                }
            }
            return args;
        }

        private static object Member(object row, string name)
        {
            return string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(row).Find(name, true)?.GetValue(row);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = Rectangle.Inflate(ClientRectangle, -8, -6);
            foreach (ChartTitle t in Titles)
            {
                Font font = t.Font ?? Font;
                using (var f = new StringFormat { Alignment = t.Alignment })
                {
                    g.DrawString(t.Text, font, Brushes.Black, new RectangleF(area.Left, area.Top, area.Width, font.Height), f);
                }
                area = new Rectangle(area.Left, area.Top + font.Height + 4, area.Width, area.Height - font.Height - 4);
            }
            area = DrawLegend(g, area);

            List<string> args = ReadData(out double[][] values);
            var xy = Diagram as XYDiagram ?? new XYDiagram();
            bool[] stacked = _series.Select(s => s.View is StackedBarSeriesView).ToArray();
            // Stacked series share one slot per argument; each side-by-side series has its own.
            int slots = (stacked.Any(x => x) ? 1 : 0) + stacked.Count(x => !x);
            double max = 0;
            for (int i = 0; i < args.Count; i++)
            {
                max = Math.Max(max, Enumerable.Range(0, _series.Length).Where(s => stacked[s]).Sum(s => values[s][i]));
                for (int s = 0; s < _series.Length; s++) max = Math.Max(max, values[s][i]);
            }
            double step = NiceStep(max);
            double top = Math.Max(step, Math.Ceiling(max / step) * step);

            // AxisY.Label.Font, AutoGrid, ResolveOverlappingOptions and VisibleInPanesSerializable
            // are never read, so unlike DevExpress the value labels always use the control's Font,
            // and argument labels are never hidden when they overlap.
            Font labelFont = xy.AxisX.Label.Font ?? Font;
            float widest = args.Select(a => g.MeasureString(a, labelFont).Width).DefaultIfEmpty(20).Max();
            // Beneath columns, labels wider than their column take two lines.
            int argSpace = xy.Rotated ? (int)widest + 6 : labelFont.Height * (widest > area.Width / Math.Max(1, args.Count) ? 2 : 1) + 6;
            int valueSpace = xy.Rotated ? Font.Height + 4 : (int)g.MeasureString(top.ToString("0.##"), Font).Width + 6;
            var plot = xy.Rotated
                ? new Rectangle(area.Left + argSpace, area.Top, area.Width - argSpace - 10, area.Height - valueSpace)
                : new Rectangle(area.Left + valueSpace, area.Top, area.Width - valueSpace, area.Height - argSpace);
            if (plot.Width < 10 || plot.Height < 10) return;

            using (var gridPen = new Pen(Color.Gainsboro))
            using (var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var right = new StringFormat { Alignment = StringAlignment.Far })
            {
                for (double v = 0; v <= top + step / 2; v += step)
                {
                    float p = (float)(v / top);
                    if (xy.Rotated)
                    {
                        float x = plot.Left + p * plot.Width;
                        g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                        g.DrawString(v.ToString("0.##"), Font, Brushes.DimGray, new RectangleF(x - 30, plot.Bottom + 2, 60, Font.Height), center);
                    }
                    else
                    {
                        float y = plot.Bottom - p * plot.Height;
                        g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                        g.DrawString(v.ToString("0.##"), Font, Brushes.DimGray, new RectangleF(area.Left, y - Font.Height / 2f, valueSpace - 4, Font.Height), right);
                    }
                }
                g.DrawRectangle(Pens.Gray, plot);

                float band = (xy.Rotated ? plot.Height : plot.Width) / (float)Math.Max(1, args.Count);
                float barWidth = band * 0.7f / Math.Max(1, slots);
                for (int i = 0; i < args.Count; i++)
                {
                    // Arguments run left to right, or bottom to top on a rotated diagram.
                    float bandStart = xy.Rotated ? plot.Bottom - (i + 1) * band : plot.Left + i * band;
                    var argBox = xy.Rotated
                        ? new RectangleF(area.Left, bandStart, argSpace - 4, band)
                        : new RectangleF(bandStart, plot.Bottom + 2, band, argSpace - 2);
                    using (var f = new StringFormat { Alignment = xy.Rotated ? StringAlignment.Far : StringAlignment.Center, LineAlignment = xy.Rotated ? StringAlignment.Center : StringAlignment.Near })
                    {
                        g.DrawString(args[i], labelFont, Brushes.Black, argBox, f);
                    }

                    double stackBase = 0;
                    int slot = stacked.Any(x => x) ? 1 : 0;
                    for (int s = 0; s < _series.Length; s++)
                    {
                        double from = stacked[s] ? stackBase : 0, to = from + values[s][i];
                        int k = stacked[s] ? 0 : slot++;
                        if (stacked[s]) stackBase = to;
                        float across = bandStart + band * 0.15f + k * barWidth;
                        float a = (float)(from / top), b = (float)(to / top);
                        RectangleF bar = xy.Rotated
                            ? new RectangleF(plot.Left + a * plot.Width, across, (b - a) * plot.Width, barWidth)
                            : new RectangleF(across, plot.Bottom - b * plot.Height, barWidth, (b - a) * plot.Height);
                        if (values[s][i] == 0) continue;
                        using (var brush = new SolidBrush(SeriesColor(s)))
                        {
                            g.FillRectangle(brush, bar);
                        }
                        string text = values[s][i].ToString("0.##");
                        SizeF size = g.MeasureString(text, Font);
                        if (size.Width < bar.Width && size.Height < bar.Height) g.DrawString(text, Font, Brushes.White, bar, center);
                    }
                }
            }
        }

        /// <summary>Draws the legend (series colour and name) and returns the area left for the diagram.</summary>
        private Rectangle DrawLegend(Graphics g, Rectangle area)
        {
            if (_series.Length == 0) return area;
            bool across = Legend.Direction == LegendDirection.LeftToRight || Legend.Direction == LegendDirection.RightToLeft;
            int box = Font.Height - 4;
            SizeF[] sizes = _series.Select(s => g.MeasureString(s.Name ?? "", Font)).ToArray();
            int width = across ? (int)sizes.Sum(z => z.Width + box + 14) : (int)sizes.Max(z => z.Width) + box + 14;
            int height = across ? Font.Height + 4 : _series.Length * (Font.Height + 2) + 4;
            int x = Legend.AlignmentHorizontal == LegendAlignmentHorizontal.Left || Legend.AlignmentHorizontal == LegendAlignmentHorizontal.LeftOutside ? area.Left
                : Legend.AlignmentHorizontal == LegendAlignmentHorizontal.Center ? area.Left + (area.Width - width) / 2 : area.Right - width;
            bool atBottom = Legend.AlignmentVertical == LegendAlignmentVertical.Bottom || Legend.AlignmentVertical == LegendAlignmentVertical.BottomOutside;
            // A Center vertical alignment is drawn at the top of the area here, while DevExpress
            // centres the legend vertically.
            int y = atBottom ? area.Bottom - height : area.Top;
            for (int i = 0; i < _series.Length; i++)
            {
                using (var brush = new SolidBrush(SeriesColor(i)))
                {
                    g.FillRectangle(brush, x, y + 4, box, box);
                }
                g.DrawString(_series[i].Name, Font, Brushes.Black, x + box + 4, y + 2);
                if (across) x += (int)sizes[i].Width + box + 14;
                else y += Font.Height + 2;
            }
            // A legend outside the diagram (above or below it, or beside it) takes its room from the diagram.
            if (Legend.AlignmentVertical == LegendAlignmentVertical.TopOutside) return new Rectangle(area.Left, area.Top + height, area.Width, area.Height - height);
            if (Legend.AlignmentVertical == LegendAlignmentVertical.BottomOutside) return new Rectangle(area.Left, area.Top, area.Width, area.Height - height);
            if (Legend.AlignmentHorizontal == LegendAlignmentHorizontal.RightOutside) return new Rectangle(area.Left, area.Top, area.Width - width - 4, area.Height);
            if (Legend.AlignmentHorizontal == LegendAlignmentHorizontal.LeftOutside) return new Rectangle(area.Left + width + 4, area.Top, area.Width - width - 4, area.Height);
            return area;
        }

        /// <summary>A grid step of 1, 2 or 5 times a power of ten giving about five lines.</summary>
        private static double NiceStep(double max)
        {
            if (max <= 0) return 1;
            double raw = max / 5, p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double step = raw / p <= 1 ? p : raw / p <= 2 ? 2 * p : raw / p <= 5 ? 5 * p : 10 * p;
            return Math.Max(step, max >= 1 ? 1 : step);
        }
    }
}
