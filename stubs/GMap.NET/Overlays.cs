// Stand-in for GMap.NET.WindowsForms' overlays, markers, routes, polygons and tooltips: our own small
// replacement written from 003's callers. Everything is drawn with GDI+ at the positions GMapControl projects.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GMap.NET.WindowsForms
{
    /// <summary>A layer of markers, routes and polygons drawn by its GMapControl.</summary>
    public class GMapOverlay
    {
        private bool isVisible = true;

        public GMapOverlay() { }
        public GMapOverlay(string id) { Id = id; }

        public string Id { get; set; }
        public GMapControl Control { get; internal set; }
        public List<GMapMarker> Markers { get; } = new List<GMapMarker>();
        public List<GMapRoute> Routes { get; } = new List<GMapRoute>();
        public List<GMapPolygon> Polygons { get; } = new List<GMapPolygon>();

        public bool IsVisibile
        {
            get => isVisible;
            set { isVisible = value; Control?.Invalidate(); }
        }

        public void Clear()
        {
            Markers.Clear();
            Routes.Clear();
            Polygons.Clear();
        }

        /// <summary>Draws polygons, then routes, then markers.</summary>
        public virtual void OnRender(Graphics g)
        {
            if (Control == null)
                return;
            foreach (var p in Polygons.Where(p => p.IsVisible).ToList())
                p.OnRender(g, p.Points.Select(Control.ToLocalF).ToArray());
            foreach (var r in Routes.Where(r => r.IsVisible).ToList())
                r.OnRender(g, r.Points.Select(Control.ToLocalF).ToArray());
            foreach (var m in Markers.Where(m => m.IsVisible).ToList())
            {
                Control.UpdateMarkerLocalPosition(m);
                m.OnRender(g);
            }
        }
    }

    public class GMapRoute : MapRoute
    {
        public GMapRoute(IEnumerable<PointLatLng> points, string name) : base(points, name) { }

        public Pen Stroke { get; set; } = new Pen(Color.FromArgb(144, Color.MidnightBlue), 5);
        public bool IsVisible { get; set; } = true;

        public virtual void OnRender(Graphics g, PointF[] local)
        {
            if (local.Length > 1)
                g.DrawLines(Stroke, local);
        }
    }

    public class GMapPolygon : MapRoute
    {
        public GMapPolygon(List<PointLatLng> points, string name) : base(points, name) { }

        public Pen Stroke { get; set; } = new Pen(Color.FromArgb(155, Color.MidnightBlue), 5);
        public Brush Fill { get; set; } = new SolidBrush(Color.FromArgb(155, Color.AliceBlue));
        public bool IsVisible { get; set; } = true;

        /// <summary>Fills and outlines the closed ring; two points are drawn as a line (keeping its caps).</summary>
        public virtual void OnRender(Graphics g, PointF[] local)
        {
            if (local.Length == 2)
                g.DrawLines(Stroke, local);
            else if (local.Length > 2)
            {
                g.FillPolygon(Fill, local);
                g.DrawPolygon(Stroke, local);
            }
        }
    }

    /// <summary>A point on the map; LocalPosition is the top-left of its area in control pixels (set by the control).</summary>
    public abstract class GMapMarker
    {
        protected GMapMarker(PointLatLng pos) { Position = pos; }

        public PointLatLng Position { get; set; }
        public Point LocalPosition { get; set; }
        public Size Size { get; set; }
        public Point Offset { get; set; }
        public Rectangle LocalArea => new Rectangle(LocalPosition, Size);
        public bool IsVisible { get; set; } = true;
        public bool IsMouseOver { get; internal set; }
        public object Tag { get; set; }
        public GMapToolTip ToolTip { get; set; }
        public string ToolTipText { get; set; }

        public abstract void OnRender(Graphics g);
    }

    /// <summary>Shows a marker's ToolTipText beside it while the mouse is over the marker.</summary>
    public class GMapToolTip
    {
        public GMapToolTip(GMapMarker marker) { Marker = marker; }

        public GMapMarker Marker { get; }
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Brush Fill { get; set; } = new SolidBrush(Color.FromArgb(222, Color.AliceBlue));
        public Brush Foreground { get; set; } = Brushes.Navy;
        public Pen Stroke { get; set; } = new Pen(Color.FromArgb(140, Color.MidnightBlue), 2);

        public virtual void OnRender(Graphics g)
        {
            if (string.IsNullOrEmpty(Marker.ToolTipText))
                return;
            var text = Marker.ToolTipText.TrimEnd();
            var size = g.MeasureString(text, Font);
            var box = new RectangleF(Marker.LocalPosition.X + Marker.Size.Width, Marker.LocalPosition.Y, size.Width + 8, size.Height + 8);
            g.FillRectangle(Fill, box);
            g.DrawRectangle(Stroke, box.X, box.Y, box.Width, box.Height);
            g.DrawString(text, Font, Foreground, box.X + 4, box.Y + 4);
        }
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    /// <summary>A marker drawn as its image with the bottom centre on the position (a pin).</summary>
    public class GMarkerGoogle : GMapMarker
    {
        private readonly Bitmap bitmap;

        public GMarkerGoogle(PointLatLng p, Bitmap bitmap) : base(p)
        {
            this.bitmap = bitmap;
            Size = bitmap?.Size ?? Size.Empty;
            Offset = new Point(-Size.Width / 2, -Size.Height);
        }

        public override void OnRender(Graphics g)
        {
            if (bitmap != null)
                g.DrawImage(bitmap, LocalArea);
        }
    }

    /// <summary>A cross centred on the position.</summary>
    public class GMarkerCross : GMapMarker
    {
        public GMarkerCross(PointLatLng p) : base(p) { }

        public Pen Pen { get; set; } = Pens.Red;

        public override void OnRender(Graphics g)
        {
            var p = LocalPosition;
            g.DrawLine(Pen, p.X - 5, p.Y, p.X + 5, p.Y);
            g.DrawLine(Pen, p.X, p.Y - 5, p.X, p.Y + 5);
        }
    }
}
