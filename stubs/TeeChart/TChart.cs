// Stand-in for the TeeChart charting control (TeeChart.dll), which is not to be had on this machine.
// It holds only the members the program calls: a WinForms control that paints its series as lines on
// plain axes with their titles, and gives its picture as a Bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AlmeNia.Tests")]

namespace Steema.TeeChart
{
    public class TChart : Control
    {
        public TChart()
        {
            Series = new SeriesCollection(this);
            Aspect = new ChartAspect();
            Axes = new ChartAxes();
            Header = new ChartHeader();
            Legend = new ChartLegend();
            Panel = new ChartPanel();
            Zoom = new ChartZoom();
            DoubleBuffered = true;
        }

        public SeriesCollection Series { get; private set; }
        public ChartAspect Aspect { get; private set; }
        public ChartAxes Axes { get; private set; }
        public ChartHeader Header { get; private set; }
        public ChartLegend Legend { get; private set; }
        public ChartPanel Panel { get; private set; }
        public ChartZoom Zoom { get; private set; }

        /// <summary>A new picture of the chart at its present size; the caller disposes it.</summary>
        public Bitmap Bitmap
        {
            get
            {
                Bitmap picture = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
                using (Graphics g = Graphics.FromImage(picture))
                    Draw(g, new Rectangle(0, 0, picture.Width, picture.Height));
                return picture;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        void Draw(Graphics g, Rectangle area)
        {
            g.SmoothingMode = Aspect.SmoothingMode;
            using (SolidBrush back = new SolidBrush(Panel.Brush.Color.IsEmpty ? BackColor : Panel.Brush.Color))
                g.FillRectangle(back, area);
            List<PointF[]> lines = new List<PointF[]>();
            List<Color> colors = new List<Color>();
            List<int> widths = new List<int>();
            foreach (Styles.Series s in Series.Snapshot())
            {
                lines.Add(s.Points());
                colors.Add(s.Color);
                widths.Add(s is Styles.Line ? ((Styles.Line)s).LinePen.Width : 1);
            }
            double xMin, xMax, yMin, yMax;
            Range(Axes.Bottom, lines, true, out xMin, out xMax);
            Range(Axes.Left, lines, false, out yMin, out yMax);

            Font font = Font;
            int top = 8 + (Header.Lines.Length > 0 ? font.Height * Header.Lines.Length : 0);
            Rectangle plot = Rectangle.FromLTRB(area.Left + 60, area.Top + top, area.Right - 15, area.Bottom - 45);
            if (plot.Width < 10 || plot.Height < 10)
                return;
            using (Brush text = new SolidBrush(Color.Black))
            {
                for (int i = 0; i < Header.Lines.Length; i++)
                    g.DrawString(Header.Lines[i], font, text, area.Left + area.Width / 2 - g.MeasureString(Header.Lines[i], font).Width / 2, area.Top + 4 + i * font.Height);
                using (Pen axis = new Pen(Color.Black))
                using (Pen grid = new Pen(Color.LightGray))
                {
                    for (int i = 0; i <= 5; i++)
                    {
                        float x = plot.Left + plot.Width * i / 5f;
                        float y = plot.Bottom - plot.Height * i / 5f;
                        if (Axes.Bottom.Visible)
                        {
                            if (Axes.Bottom.Grid.Visible) g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                            g.DrawString(Label(xMin + (xMax - xMin) * i / 5), font, text, x - 10, plot.Bottom + 3);
                        }
                        if (Axes.Left.Visible)
                        {
                            if (Axes.Left.Grid.Visible) g.DrawLine(grid, plot.Left, y, plot.Right, y);
                            string label = Label(yMin + (yMax - yMin) * i / 5);
                            g.DrawString(label, font, text, plot.Left - 4 - g.MeasureString(label, font).Width, y - font.Height / 2);
                        }
                    }
                    g.DrawRectangle(axis, plot);
                }
                g.DrawString(Axes.Bottom.Title.Caption, font, text, plot.Left + plot.Width / 2 - g.MeasureString(Axes.Bottom.Title.Caption, font).Width / 2, plot.Bottom + 3 + font.Height);
                GraphicsState state = g.Save();
                g.TranslateTransform(area.Left + 2, plot.Top + plot.Height / 2 + g.MeasureString(Axes.Left.Title.Caption, font).Width / 2);
                g.RotateTransform(-90);
                g.DrawString(Axes.Left.Title.Caption, font, text, 0, 0);
                g.Restore(state);
            }
            g.SetClip(plot);
            for (int s = 0; s < lines.Count; s++)
            {
                if (lines[s].Length < 2)
                    continue;
                PointF[] screen = new PointF[lines[s].Length];
                for (int i = 0; i < screen.Length; i++)
                    screen[i] = new PointF(
                        (float)(plot.Left + (lines[s][i].X - xMin) / (xMax - xMin) * plot.Width),
                        (float)(plot.Bottom - (lines[s][i].Y - yMin) / (yMax - yMin) * plot.Height));
                using (Pen pen = new Pen(colors[s].IsEmpty ? Color.Blue : colors[s], widths[s]))
                    g.DrawLines(pen, screen);
            }
            g.ResetClip();
        }

        static string Label(double value)
        {
            return Math.Abs(value) >= 100 ? value.ToString("0") : value.ToString("0.##");
        }

        static void Range(ChartAxis axis, List<PointF[]> lines, bool isX, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            if (axis.Automatic)
            {
                foreach (PointF[] line in lines)
                    foreach (PointF p in line)
                    {
                        double v = isX ? p.X : p.Y;
                        if (v < min) min = v;
                        if (v > max) max = v;
                    }
            }
            else
            {
                min = axis.Minimum;
                max = axis.Maximum;
            }
            if (min > max) { min = 0; max = 1; }
            if (max - min < 1e-9) { max = min + 1; }
        }

        /// <summary>Adding or clearing series repaints the chart; the points of a series are drawn at the next repaint.</summary>
        public class SeriesCollection
        {
            readonly List<Styles.Series> items = new List<Styles.Series>();
            readonly TChart chart;
            internal SeriesCollection(TChart owner) { chart = owner; }
            public int Count { get { lock (items) return items.Count; } }
            public Styles.Series this[int index] { get { lock (items) return items[index]; } }
            public void Add(Styles.Series series) { lock (items) items.Add(series); chart.Invalidate(); }
            public void Clear() { lock (items) items.Clear(); chart.Invalidate(); }
            internal Styles.Series[] Snapshot() { lock (items) return items.ToArray(); }
        }

        public class ChartAspect
        {
            /// <summary>
            /// View3D and ZOffset are stored but never read, so the chart is always painted flat;
            /// TeeChart draws a 3D view when View3D is on.
            /// </summary>
            public bool View3D { get; set; }
            public SmoothingMode SmoothingMode { get; set; }
            public double ZOffset { get; set; }
        }

        public class ChartAxes
        {
            public ChartAxis Bottom = new ChartAxis(), Left = new ChartAxis(), Top = new ChartAxis(),
                Right = new ChartAxis(), Depth = new ChartAxis(), DepthTop = new ChartAxis();
        }

        public class ChartAxis
        {
            public ChartAxis()
            {
                Title = new AxisTitle();
                Grid = new AxisGrid();
                Automatic = true;
                Visible = true;
                Maximum = 1;
            }
            public AxisTitle Title { get; private set; }
            public AxisGrid Grid { get; private set; }
            public bool Automatic { get; set; }
            public bool Visible { get; set; }
            public double Minimum { get; set; }
            public double Maximum { get; set; }
            /// <summary>
            /// Never read: no minor ticks are drawn, while TeeChart draws MinorTickCount ticks
            /// between labels.
            /// </summary>
            public int MinorTickCount { get; set; }

            /// <summary>The range is read from Minimum and Maximum at each drawing while Automatic is off.</summary>
            public void AdjustMaxMin()
            {
            }
        }

        public class AxisTitle
        {
            public AxisTitle() { Caption = ""; }
            public string Caption { get; set; }
            public bool Transparent { get; set; }
        }

        public class AxisGrid
        {
            public AxisGrid() { Visible = true; }
            public bool Visible { get; set; }
        }

        public class ChartHeader
        {
            public ChartHeader() { Lines = new string[0]; }
            public string[] Lines { get; set; }
        }

        public class ChartLegend
        {
            /// <summary>
            /// Visible is never read and no legend is ever drawn, while TeeChart draws one listing
            /// the series when its legend is visible.
            /// </summary>
            public bool Visible { get; set; }
        }

        public class ChartPanel
        {
            public ChartPanel() { Brush = new ChartBrush(); }
            public ChartBrush Brush { get; private set; }
        }

        public class ChartBrush
        {
            public Color Color { get; set; }
        }

        public class ChartZoom
        {
            /// <summary>The chart is never zoomed, so there is nothing to undo.</summary>
            public void Undo() { }
        }
    }
}

namespace Steema.TeeChart.Styles
{
    public class Series
    {
        readonly List<PointF> points = new List<PointF>();

        public System.Drawing.Color Color { get; set; }

        public void Add(PointF point) { lock (points) points.Add(point); }
        public void Add(double x, double y) { Add(new PointF((float)x, (float)y)); }
        public void Clear() { lock (points) points.Clear(); }
        internal PointF[] Points() { lock (points) return points.ToArray(); }
    }

    public class Line : Series
    {
        public Line()
        {
            Brush = new TChart.ChartBrush();
            LinePen = new LinePenStyle();
        }
        public TChart.ChartBrush Brush { get; private set; }
        public LinePenStyle LinePen { get; private set; }
    }

    public class LinePenStyle
    {
        public LinePenStyle() { Width = 1; }
        public int Width { get; set; }
    }

    public class FastLine : Series
    {
    }
}

namespace Steema.TeeChart.Drawing
{
    /// <summary>The program imports this namespace and uses none of its types.</summary>
    internal static class NamespaceHolder
    {
    }
}
