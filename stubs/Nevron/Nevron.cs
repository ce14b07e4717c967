// Renderer stand-in for the Nevron chart control (old Nevron.NChart / Nevron.Standard API), written from Jaldeto's
// callers: keeps the charts, axes and series the code sets and draws the active chart plainly with System.Drawing
// (axes box, lines, stock boxes, point markers, pie) on paint and into ImageExport bitmaps. A new control holds one
// chart with axes 0/1 (left/right Y) and 2 (X) and one line series. State is a BinaryFormatter image of the chart
// collection (the stand-in's own format). The designer-only objects (background, legends, ...) are kept, not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Nevron.Standard;
using Nevron.Utility;

namespace Nevron.Utility
{
    public enum ValueFormat { General, Percent }
}

namespace Nevron.Standard
{
    [Serializable] public class NBackground { }
    [Serializable] public class NLabelCollection { }
    [Serializable] public class NWatermarkCollection { }
}

namespace Nevron.Chart.Windows
{
    /// <summary>The dialog of NChartControl.ShowEditor: a property grid over the active chart.</summary>
    internal class NChartEditorForm : Form
    {
        public NChartEditorForm(object chart)
        {
            Text = "Chart";
            Size = new Size(480, 560);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = chart });
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

namespace Nevron.NChart
{
    public enum AxisScaleMode { AutoScale, ManualScale }
    public enum DataSeriesMask { Any, NotMask }
    public enum PointStyle { Rectangle, Ellipse, Triangle, Diamond, Cross }

    [Serializable] public class NInteractivityOperationsCollection { }
    [Serializable] public class NLegendCollection { }
    [Serializable] public class NSettings { public float Scale2DObjects { get; set; } = 1f; }
    [Serializable] public class NLineBorder { public Color Color { get; set; } }
    [Serializable] public class NFillEffect { public Color Color { get; set; } }
    [Serializable] public class NValueFormatting { public ValueFormat Format { get; set; } }

    /// <summary>Values of a series: double, DBNull (a gap) or, for labels, strings.</summary>
    [Serializable] public class NDataSeries : List<object> { }

    [Serializable]
    public class NChartCollection : List<NChart>
    {
        public int ActiveChart { get; set; }
    }

    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class NMarkers
    {
        public NLineBorder Border { get; } = new NLineBorder();
        public NFillEffect FillEffect { get; } = new NFillEffect();
        public PointStyle Style { get; set; }
    }

    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class NNumericScale
    {
        public bool AutoMin { get; set; } = true;
        public bool AutoMax { get; set; } = true;
        public double Min { get; set; }
        public double Max { get; set; }
    }

    [Serializable]
    public class NAxis
    {
        public string Title { get; set; } = "";
        public List<object> Labels { get; } = new List<object>();
        public AxisScaleMode ScaleMode { get; set; }
        public NNumericScale NumericScale { get; } = new NNumericScale();
        public NValueFormatting ValueFormat { get; } = new NValueFormatting();
    }

    [Serializable]
    public class NChart
    {
        public List<NAxis> Axes { get; } = new List<NAxis> { new NAxis(), new NAxis(), new NAxis() };
        public List<NSeriesBase> Series { get; } = new List<NSeriesBase>();
    }

    [Serializable]
    public abstract class NSeriesBase
    {
        /// <summary>A deep copy, so that colours and values set on the copy leave the original alone.</summary>
        public object Clone()
        {
            return NChartControl.Copy(this);
        }

        /// <summary>Any selects every data series of the series; NotMask excludes none.</summary>
        public IEnumerable<NDataSeries> GetDataSeries(DataSeriesMask mask, DataSeriesMask notMask, bool flag)
        {
            return DataSeries; // the only masks are Any and NotMask
        }

        protected abstract NDataSeries[] DataSeries { get; }
    }

    [Serializable]
    public abstract class NSeries : NSeriesBase
    {
        private bool[] m_OnAxis = { true, false };

        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
        public NDataSeries Values { get; } = new NDataSeries();
        public NDataSeries XValues { get; } = new NDataSeries();
        public NLineBorder LineBorder { get; } = new NLineBorder();
        public NMarkers Markers { get; } = new NMarkers();

        /// <summary>Axis 0 is the left, axis 1 the right Y axis; a series shown on 1 only is scaled on the right.</summary>
        public void DisplayOnAxis(int axis, bool display)
        {
            m_OnAxis[axis] = display;
        }

        internal int YAxis => m_OnAxis[1] && !m_OnAxis[0] ? 1 : 0;

        protected override NDataSeries[] DataSeries => new[] { Values, XValues };
    }

    [Serializable]
    public class NLineSeries : NSeries
    {
        /// <summary>Adds a value at the given X position (the callers pass the value first).</summary>
        public void AddXY(double value, double x)
        {
            Values.Add(value);
            XValues.Add(x);
        }
    }

    [Serializable] public class NPointSeries : NSeries { }

    [Serializable]
    public class NStockSeries : NSeries
    {
        public NDataSeries OpenValues { get; } = new NDataSeries();
        public NDataSeries LowValues { get; } = new NDataSeries();
        public NDataSeries CloseValues { get; } = new NDataSeries();
        public NDataSeries HighValues { get; } = new NDataSeries();
        protected override NDataSeries[] DataSeries => base.DataSeries.Concat(new[] { OpenValues, LowValues, CloseValues, HighValues }).ToArray();
    }

    [Serializable]
    public class NPieSeries : NSeries
    {
        public NDataSeries Labels { get; } = new NDataSeries();
        protected override NDataSeries[] DataSeries => base.DataSeries.Concat(new[] { Labels }).ToArray();
    }

    public class NStateObject
    {
        private NChartControl m_Ctrl;
        internal NStateObject(NChartControl ctrl) { m_Ctrl = ctrl; }

        public void SaveToStream(Stream s)
        {
            new BinaryFormatter().Serialize(s, m_Ctrl.Charts);
        }

        public void LoadFromStream(Stream s)
        {
            m_Ctrl.Charts = (NChartCollection)new BinaryFormatter().Deserialize(s);
        }
    }

    public class NImageExport
    {
        private NChartControl m_Ctrl;
        internal NImageExport(NChartControl ctrl) { m_Ctrl = ctrl; }

        public void RenderToBitmap(Bitmap bitmap)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                m_Ctrl.Render(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }
    }

    public class NChartControl : Control
    {
        private static readonly Color[] Palette = { Color.RoyalBlue, Color.Firebrick, Color.ForestGreen, Color.DarkOrange, Color.Purple, Color.Teal, Color.Olive, Color.DeepPink };
        private NChartCollection m_Charts = new NChartCollection { new NChart { Series = { new NLineSeries() } } };
        private NSettings m_Settings = new NSettings();

        /// <summary>The product key is not checked by the stand-in.</summary>
        public NChartControl(string productKey)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            State = new NStateObject(this);
            ImageExport = new NImageExport(this);
        }

        /// <summary>Null (a designer resource that is not there) keeps the current charts; so does Settings.</summary>
        public NChartCollection Charts
        {
            get { return m_Charts; }
            set { if (value != null) { m_Charts = value; Invalidate(); } }
        }

        public NSettings Settings
        {
            get { return m_Settings; }
            set { if (value != null) m_Settings = value; }
        }

        public NStateObject State { get; }
        public NImageExport ImageExport { get; }
        public NBackground Background { get; set; }
        public NInteractivityOperationsCollection InteractivityOperations { get; set; }
        public NLabelCollection Labels { get; set; }
        public NLegendCollection Legends { get; set; }
        public NWatermarkCollection Watermarks { get; set; }

        /// <summary>Edits the active chart in a property grid; true when confirmed, else the state is restored.</summary>
        public bool ShowEditor()
        {
            if (m_Charts.ActiveChart < 0 || m_Charts.ActiveChart >= m_Charts.Count)
                return false;
            NChartCollection saved = (NChartCollection)Copy(m_Charts);
            using (Form f = new Nevron.Chart.Windows.NChartEditorForm(m_Charts[m_Charts.ActiveChart]))
            {
                bool ok = f.ShowDialog(this) == DialogResult.OK;
                Charts = ok ? m_Charts : saved;
                return ok;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics, ClientRectangle);
        }

        internal static object Copy(object o)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                bf.Serialize(ms, o);
                ms.Position = 0;
                return bf.Deserialize(ms);
            }
        }

        private static bool IsValue(object o, out double d)
        {
            d = o is double ? (double)o : double.NaN;
            return !double.IsNaN(d) && !double.IsInfinity(d);
        }

        private static Color Or(Color c, Color dflt)
        {
            return c.IsEmpty ? dflt : c;
        }

        private static double X(NSeries s, int i)
        {
            double x;
            return i < s.XValues.Count && IsValue(s.XValues[i], out x) ? x : i;
        }

        /// <summary>Data range of an axis, or its manual Min/Max; an empty range is widened to 1.</summary>
        private static double[] Range(NAxis axis, IEnumerable<double> data)
        {
            List<double> d = data.ToList();
            double min = axis.NumericScale.AutoMin ? (d.Count > 0 ? d.Min() : 0) : axis.NumericScale.Min;
            double max = axis.NumericScale.AutoMax ? (d.Count > 0 ? d.Max() : 1) : axis.NumericScale.Max;
            if (!(max > min))
            {
                min -= 0.5;
                max = min + 1;
            }
            return new[] { min, max };
        }

        private static string Format(double v, NAxis axis)
        {
            return axis.ValueFormat.Format == ValueFormat.Percent ? v.ToString("P0") : v.ToString("G4");
        }

        internal void Render(Graphics g, Rectangle r)
        {
            g.FillRectangle(Brushes.White, r);
            if (m_Charts.ActiveChart < 0 || m_Charts.ActiveChart >= m_Charts.Count)
                return;
            NChart chart = m_Charts[m_Charts.ActiveChart];
            float k = m_Settings.Scale2DObjects;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f * k))
            using (Pen axisPen = new Pen(Color.Black, k))
            {
                int m = font.Height;
                Rectangle plot = Rectangle.FromLTRB(r.Left + 5 * m, r.Top + 3 * m, r.Right - 5 * m, r.Bottom - 3 * m);
                if (plot.Width < m || plot.Height < m)
                    return;
                List<NSeries> series = chart.Series.OfType<NSeries>().Where(s => s.Visible).ToList();
                Func<NSeries, Color> colorOf = s => Or(s.LineBorder.Color, Palette[chart.Series.IndexOf(s) % Palette.Length]);

                // Legend in the top row.
                float lx = r.Left + m;
                foreach (NSeries s in series)
                {
                    using (Brush b = new SolidBrush(colorOf(s)))
                        g.DrawString("\u25A0 " + s.Name, font, b, lx, r.Top + m / 4);
                    lx += g.MeasureString("\u25A0 " + s.Name, font).Width + m;
                }

                NPieSeries pie = series.OfType<NPieSeries>().FirstOrDefault();
                if (pie != null)
                {
                    DrawPie(g, pie, plot, font);
                    return;
                }

                // Ranges of the left and right Y axes and of the X axis (categories when no series has X values).
                double d;
                double[][] rng = new double[3][];
                for (int a = 0; a < 2; a++)
                    rng[a] = Range(chart.Axes[a], series.Where(s => s.YAxis == a)
                        .SelectMany(s => s.GetDataSeries(DataSeriesMask.Any, DataSeriesMask.NotMask, false).Where(ds => ds != s.XValues))
                        .SelectMany(ds => ds).Where(o => IsValue(o, out d)).Cast<double>());
                bool numX = series.Any(s => s.XValues.Count > 0);
                int n = Math.Max(chart.Axes[2].Labels.Count, series.Select(s => s.Values.Count).DefaultIfEmpty(0).Max());
                rng[2] = numX ? Range(chart.Axes[2], series.SelectMany(s => Enumerable.Range(0, s.Values.Count).Where(i => IsValue(s.Values[i], out d)).Select(i => X(s, i))))
                    : new[] { -0.5, Math.Max(n, 1) - 0.5 };
                Func<double, float> px = x => plot.Left + (float)((x - rng[2][0]) / (rng[2][1] - rng[2][0]) * plot.Width);
                Func<double, int, float> py = (y, a) => plot.Bottom - (float)((y - rng[a][0]) / (rng[a][1] - rng[a][0]) * plot.Height);

                // Axes box, ticks, labels and titles.
                g.DrawRectangle(axisPen, plot);
                StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                StringFormat left = new StringFormat { LineAlignment = StringAlignment.Center };
                StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
                for (int a = 0; a < 2; a++)
                {
                    if (a == 1 && !series.Any(s => s.YAxis == 1))
                        continue;
                    for (int j = 0; j <= 4; j++)
                    {
                        double v = rng[a][0] + (rng[a][1] - rng[a][0]) * j / 4;
                        float y = py(v, a);
                        if (a == 0)
                            g.DrawLine(Pens.LightGray, plot.Left, y, plot.Right, y);
                        g.DrawString(Format(v, chart.Axes[a]), font, Brushes.Black, a == 0 ? plot.Left - m / 4 : plot.Right + m / 4, y, a == 0 ? right : left);
                    }
                }
                g.DrawString(chart.Axes[0].Title, font, Brushes.Black, plot.Left, plot.Top - 3 * m / 2);
                g.DrawString(chart.Axes[1].Title, font, Brushes.Black, plot.Right, plot.Top - 3 * m / 2, new StringFormat { Alignment = StringAlignment.Far });
                g.DrawString(chart.Axes[2].Title, font, Brushes.Black, (plot.Left + plot.Right) / 2f, plot.Bottom + 3 * m / 2, center);
                if (numX)
                {
                    for (int j = 0; j <= 4; j++)
                    {
                        double v = rng[2][0] + (rng[2][1] - rng[2][0]) * j / 4;
                        g.DrawString(Format(v, chart.Axes[2]), font, Brushes.Black, px(v), plot.Bottom + m / 4, center);
                    }
                }
                else
                {
                    List<object> labels = chart.Axes[2].Labels;
                    float w = labels.Select(o => g.MeasureString(Convert.ToString(o), font).Width).DefaultIfEmpty(0).Max() + m;
                    int step = Math.Max(1, (int)Math.Ceiling(labels.Count * w / plot.Width));
                    for (int i = 0; i < labels.Count; i += step)
                        g.DrawString(Convert.ToString(labels[i]), font, Brushes.Black, px(i), plot.Bottom + m / 4, center);
                }

                // Series: stock boxes (low-high line, open-close box), lines broken at gaps, markers.
                g.SetClip(plot);
                foreach (NSeries s in series)
                {
                    int a = s.YAxis;
                    using (Pen pen = new Pen(colorOf(s), 1.5f * k))
                    using (Pen mPen = new Pen(Or(s.Markers.Border.Color, colorOf(s)), k))
                    using (Brush mBrush = new SolidBrush(Or(s.Markers.FillEffect.Color, colorOf(s))))
                    {
                        NStockSeries st = s as NStockSeries;
                        if (st != null)
                        {
                            for (int i = 0; i < st.LowValues.Count && i < st.HighValues.Count; i++)
                            {
                                double lo, hi, op, cl;
                                float x = px(X(s, i));
                                if (IsValue(st.LowValues[i], out lo) && IsValue(st.HighValues[i], out hi))
                                    g.DrawLine(pen, x, py(lo, a), x, py(hi, a));
                                if (i < st.OpenValues.Count && i < st.CloseValues.Count && IsValue(st.OpenValues[i], out op) && IsValue(st.CloseValues[i], out cl))
                                    g.DrawRectangle(pen, x - m / 2f, Math.Min(py(op, a), py(cl, a)), m, Math.Abs(py(op, a) - py(cl, a)));
                            }
                            continue;
                        }
                        List<PointF> run = new List<PointF>();
                        for (int i = 0; i <= s.Values.Count; i++)
                        {
                            double v;
                            if (i < s.Values.Count && IsValue(s.Values[i], out v))
                            {
                                PointF p = new PointF(px(X(s, i)), py(v, a));
                                run.Add(p);
                                DrawMarker(g, mPen, mBrush, s.Markers.Style, p, 2.5f * k);
                                continue;
                            }
                            if (s is NLineSeries && run.Count > 1)
                                g.DrawLines(pen, run.ToArray());
                            run.Clear();
                        }
                    }
                }
                g.ResetClip();
            }
        }

        private static void DrawMarker(Graphics g, Pen pen, Brush brush, PointStyle style, PointF p, float z)
        {
            RectangleF rc = new RectangleF(p.X - z, p.Y - z, 2 * z, 2 * z);
            PointF[] poly = style == PointStyle.Triangle ? new[] { new PointF(p.X, p.Y - z), new PointF(p.X + z, p.Y + z), new PointF(p.X - z, p.Y + z) }
                : style == PointStyle.Diamond ? new[] { new PointF(p.X, p.Y - z), new PointF(p.X + z, p.Y), new PointF(p.X, p.Y + z), new PointF(p.X - z, p.Y) } : null;
            if (style == PointStyle.Cross)
            {
                g.DrawLine(pen, rc.Left, rc.Top, rc.Right, rc.Bottom);
                g.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Top);
            }
            else if (style == PointStyle.Ellipse)
            {
                g.FillEllipse(brush, rc);
                g.DrawEllipse(pen, rc);
            }
            else if (poly != null)
            {
                g.FillPolygon(brush, poly);
                g.DrawPolygon(pen, poly);
            }
            else
            {
                g.FillRectangle(brush, rc);
                g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
            }
        }

        /// <summary>Slices for the positive values, labelled with the series' labels or else the values.</summary>
        private static void DrawPie(Graphics g, NPieSeries pie, Rectangle plot, Font font)
        {
            double d;
            double[] v = pie.Values.Select(o => IsValue(o, out d) && d > 0 ? d : 0).ToArray();
            double sum = v.Sum();
            if (sum <= 0)
                return;
            int size = Math.Min(plot.Width, plot.Height);
            Rectangle pr = new Rectangle(plot.Left + (plot.Width - size) / 2, plot.Top + (plot.Height - size) / 2, size, size);
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            float start = -90;
            for (int i = 0; i < v.Length; i++)
            {
                float sweep = (float)(360 * v[i] / sum);
                if (sweep <= 0)
                    continue;
                using (Brush b = new SolidBrush(Palette[i % Palette.Length]))
                    g.FillPie(b, pr, start, sweep);
                double mid = (start + sweep / 2) * Math.PI / 180;
                string text = i < pie.Labels.Count && pie.Labels[i] is string ? (string)pie.Labels[i] : v[i].ToString("G4");
                g.DrawString(text, font, Brushes.Black, pr.Left + size / 2f + (float)(Math.Cos(mid) * size * 0.35), pr.Top + size / 2f + (float)(Math.Sin(mid) * size * 0.35), center);
                start += sweep;
            }
        }
    }
}
