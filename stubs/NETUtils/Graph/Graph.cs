// Stand-in for the host's NETUtils library: the 2D graph view (definitions of points, polylines and labels painted in a zoomable panel) (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using NETUtils.Geometry;
using NETUtils.GUI.Basic;

namespace NETUtils.Graph
{
    /// <summary>A text placed at a point; IsScaleIndependent keeps its font size in pixels whatever the zoom.</summary>
    public class NETLabel
    {
        public NETLabel(NETPoint point, string text) { Point = point; Text = text; }
        public NETPoint Point { get; set; }
        public string Text { get; set; }
        public bool IsScaleIndependent { get; set; }
        public StringFormat StringFormat { get; set; } = new StringFormat();
        /// <summary>Text height in pixels (scale independent) or in drawing units.</summary>
        public float Size { get; set; } = 9f;
    }

    /// <summary>One drawable group: its own objects (NETPoint, NETPolyLine, NETLabel) in Color, plus sub-definitions that inherit the colour when they have none.</summary>
    public class GraphDefinition
    {
        public List<object> Details { get; } = new List<object>();
        public List<GraphDefinition> SubDefinitions { get; } = new List<GraphDefinition>();
        public Color Color { get; set; } = Color.Empty;
        public bool CanBeHighlighted { get; set; } = true;
        public bool Visible { get; set; } = true;
        public void AddObjectAsNewDetail(object obj) { if (obj != null) Details.Add(obj); }

        internal IEnumerable<(GraphDefinition def, object obj, Color col)> Flatten(Color inherited)
        {
            if (!Visible) yield break;
            var c = Color.IsEmpty ? inherited : Color;
            foreach (var o in Details) yield return (this, o, c);
            foreach (var s in SubDefinitions)
                foreach (var x in s.Flatten(c)) yield return x;
        }
    }

    /// <summary>
    /// Paints its Definitions in drawing units (X right, Y up). Wheel zooms about the cursor, dragging pans,
    /// double click zooms to the extents; the definition under the mouse is drawn bolder when it can be highlighted.
    /// </summary>
    public class GraphDisplayer : Control
    {
        double scale = 0, cx, cy; // pixels per unit, view centre in drawing units
        bool freeze;
        Point? dragFrom; GraphDefinition hot;
        public GraphDisplayer()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
        }
        public List<GraphDefinition> Definitions { get; } = new List<GraphDefinition>();
        public bool FreezeDisplay { get => freeze; set { freeze = value; if (!value) Invalidate(); } }
        public int Margin_Pixels { get; set; } = 30;
        public double ViewScale => scale;

        public void UpdateDisplay() { if (!freeze) Invalidate(); }

        IEnumerable<(GraphDefinition def, object obj, Color col)> all => Definitions.SelectMany(d => d.Flatten(Color.Black));

        /// <summary>Fits every point of every definition in the view, leaving a margin for markers and labels.</summary>
        public void ZoomExtends()
        {
            double x0 = double.MaxValue, y0 = double.MaxValue, x1 = double.MinValue, y1 = double.MinValue;
            void grow(NETPoint p) { x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y); x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y); }
            foreach (var (_, o, _) in all)
                if (o is NETPoint p) grow(p);
                else if (o is NETPolyLine pl) foreach (var q in pl.Points_UniqueRef) grow(q);
                else if (o is NETLabel l && l.Point != null) grow(l.Point);
            if (x0 > x1) { x0 = y0 = -1; x1 = y1 = 1; }
            double w = Math.Max(x1 - x0, 1e-6), h = Math.Max(y1 - y0, 1e-6);
            if (w < 1e-3 && h < 1e-3) w = h = 1;
            int m = Math.Min(Margin_Pixels + 20, Math.Min(ClientSize.Width, ClientSize.Height) / 6);
            double sw = Math.Max(10, ClientSize.Width - 2 * m), sh = Math.Max(10, ClientSize.Height - 2 * m);
            scale = Math.Min(sw / w, sh / h);
            cx = (x0 + x1) / 2; cy = (y0 + y1) / 2;
            Invalidate();
        }

        public PointF ToScreen(double x, double y) => new PointF((float)(ClientSize.Width / 2.0 + (x - cx) * scale), (float)(ClientSize.Height / 2.0 - (y - cy) * scale));
        public (double x, double y) ToWorld(Point p) => (cx + (p.X - ClientSize.Width / 2.0) / scale, cy - (p.Y - ClientSize.Height / 2.0) / scale);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (freeze) return;
            if (scale <= 0) ZoomExtends();
            var g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias;
            drawAxes(g);
            var items = all.ToList();
            // lines first, then markers, then labels on top
            foreach (var (d, o, c) in items)
                if (o is NETPolyLine pl)
                {
                    var pts = pl.Points_UniqueRef.Select(q => ToScreen(q.X, q.Y)).ToArray();
                    if (pts.Length < 2) continue;
                    float w = Math.Max(1f, (float)pl.Graph_ExtraWidth) + (d == hot ? 2 : 0);
                    using (var pen = new Pen(c, w) { LineJoin = LineJoin.Round, StartCap = LineCap.Round, EndCap = LineCap.Round }) g.DrawLines(pen, pts);
                }
            foreach (var (d, o, c) in items)
                if (o is NETPoint p)
                {
                    float r = (float)p.Graph_ExtraRadius; if (r <= 0) r = 2;
                    if (!p.Graph_IsScaleIndependent) r = (float)(r * scale);
                    if (d == hot) r += 2;
                    var s = ToScreen(p.X, p.Y);
                    using (var b = new SolidBrush(Color.FromArgb(160, c))) g.FillEllipse(b, s.X - r, s.Y - r, 2 * r, 2 * r);
                    using (var pen = new Pen(c)) g.DrawEllipse(pen, s.X - r, s.Y - r, 2 * r, 2 * r);
                }
            foreach (var (d, o, c) in items)
                if (o is NETLabel l && l.Point != null && !string.IsNullOrEmpty(l.Text))
                {
                    float size = l.IsScaleIndependent ? l.Size : (float)(l.Size * scale);
                    if (size < 4 || size > 200) continue;
                    var s = ToScreen(l.Point.X, l.Point.Y);
                    using (var f = new Font(Font.FontFamily, size, FontStyle.Regular, GraphicsUnit.Pixel))
                    using (var b = new SolidBrush(c))
                    {
                        var sz = g.MeasureString(l.Text, f);
                        float x = l.StringFormat.Alignment == StringAlignment.Center ? s.X - sz.Width / 2 : l.StringFormat.Alignment == StringAlignment.Far ? s.X - sz.Width - 4 : s.X + 4;
                        g.DrawString(l.Text, f, b, x, s.Y - sz.Height - 2);
                    }
                }
        }

        void drawAxes(Graphics g)
        {
            var o = ToScreen(0, 0);
            using (var pen = new Pen(Color.Gainsboro) { DashStyle = DashStyle.Dash })
            {
                g.DrawLine(pen, 0, o.Y, ClientSize.Width, o.Y);
                g.DrawLine(pen, o.X, 0, o.X, ClientSize.Height);
            }
        }

        GraphDefinition hitTest(Point m)
        {
            GraphDefinition best = null; double bd = 6;
            foreach (var (d, o, _) in all)
            {
                if (!d.CanBeHighlighted) continue;
                double dist = double.MaxValue;
                if (o is NETPoint p) { var s = ToScreen(p.X, p.Y); dist = Math.Sqrt((s.X - m.X) * (s.X - m.X) + (s.Y - m.Y) * (s.Y - m.Y)); }
                else if (o is NETPolyLine pl)
                {
                    var pts = pl.Points_UniqueRef.Select(q => ToScreen(q.X, q.Y)).ToArray();
                    for (int i = 1; i < pts.Length; i++) dist = Math.Min(dist, segDist(m, pts[i - 1], pts[i]));
                }
                if (dist < bd) { bd = dist; best = d; }
            }
            return best;
        }
        static double segDist(Point m, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, l = dx * dx + dy * dy;
            double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((m.X - a.X) * dx + (m.Y - a.Y) * dy) / l));
            double x = a.X + t * dx - m.X, y = a.Y + t * dy - m.Y;
            return Math.Sqrt(x * x + y * y);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (scale <= 0) return;
            var (wx, wy) = ToWorld(e.Location);
            scale *= e.Delta > 0 ? 1.25 : 0.8;
            cx = wx - (e.X - ClientSize.Width / 2.0) / scale; cy = wy + (e.Y - ClientSize.Height / 2.0) / scale;
            Invalidate();
        }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Focus(); if (e.Button != MouseButtons.None) dragFrom = e.Location; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragFrom = null; }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragFrom is Point f && scale > 0)
            {
                cx -= (e.X - f.X) / scale; cy += (e.Y - f.Y) / scale; dragFrom = e.Location; Invalidate();
                return;
            }
            var h = hitTest(e.Location);
            if (h != hot) { hot = h; Invalidate(); }
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); ZoomExtends(); }
    }

    /// <summary>The dockable panel that hosts a GraphDisplayer filling it.</summary>
    public class GraphDisplayerPanel : UserControlDockable
    {
        public GraphDisplayerPanel()
        {
            GraphDisplayer = new GraphDisplayer { Dock = DockStyle.Fill };
            Controls.Add(GraphDisplayer);
            BorderStyle = BorderStyle.FixedSingle;
        }
        public GraphDisplayer GraphDisplayer { get; }
    }
}
