// Stand-in for GMap.NET.WindowsForms.GMapControl: our own small replacement written from 003's callers.
// No map tiles can be had, so the control projects positions with Web Mercator (256-pixel world at zoom 0)
// onto its client area and draws its overlays on a plain background; zoom (wheel, Zoom, SetZoomToFitRect)
// and pan (drag) move the view, and OnTileLoadComplete is raised after each redraw.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public delegate void TileLoadComplete(long ElapsedMilliseconds);
    public delegate void MarkerClick(GMapMarker item, MouseEventArgs e);

    public class GMapControl : UserControl
    {
        private const double MaxLat = 85.05112878;
        private PointLatLng position;
        private double zoom = 2;
        private Point dragLast;
        private bool dragging, dragged;

        public GMapControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.WhiteSmoke;
            Overlays = new OverlayCollection(this);
        }

        public event TileLoadComplete OnTileLoadComplete;
        public event MarkerClick OnMarkerClick;

        public Collection<GMapOverlay> Overlays { get; }
        /// <summary>
        /// Only a name in this stub, since nothing is drawn from it; GMap.NET's control loads its
        /// map tiles from the provider.
        /// </summary>
        public GMapProvider MapProvider { get; set; } = GMapProviders.EmptyProvider;
        /// <summary>
        /// Dragging uses the left button here; GMap.NET's control defaults to the right button.
        /// </summary>
        public MouseButtons DragButton { get; set; } = MouseButtons.Left;
        public int MinZoom { get; set; } = 2;
        public int MaxZoom { get; set; } = 20;

        /// <summary>The position at the centre of the control.</summary>
        public PointLatLng Position
        {
            get => position;
            set { position = new PointLatLng(Math.Max(-MaxLat, Math.Min(MaxLat, value.Lat)), value.Lng); Invalidate(); }
        }

        public double Zoom
        {
            get => zoom;
            set { zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value)); Invalidate(); }
        }

        /// <summary>The area the client rectangle shows.</summary>
        public RectLatLng ViewArea
        {
            get
            {
                PointLatLng tl = FromLocalToLatLng(0, 0), br = FromLocalToLatLng(Width, Height);
                return RectLatLng.FromLTRB(tl.Lng, tl.Lat, br.Lng, br.Lat);
            }
        }

        private double WorldSize => 256 * Math.Pow(2, zoom);

        private static (double x, double y) Project(PointLatLng p, double size)
        {
            double sin = Math.Sin(Math.Max(-MaxLat, Math.Min(MaxLat, p.Lat)) * Math.PI / 180);
            return ((p.Lng + 180) / 360 * size, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * size);
        }

        private static PointLatLng Unproject(double x, double y, double size) =>
            new PointLatLng(90 - 360 * Math.Atan(Math.Exp((y / size - 0.5) * 2 * Math.PI)) / Math.PI, x / size * 360 - 180);

        internal PointF ToLocalF(PointLatLng p)
        {
            double size = WorldSize;
            var w = Project(p, size);
            var c = Project(position, size);
            return new PointF((float)(w.x - c.x + Width / 2.0), (float)(w.y - c.y + Height / 2.0));
        }

        public Point FromLatLngToLocal(PointLatLng p) => Point.Round(ToLocalF(p));

        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            double size = WorldSize;
            var c = Project(position, size);
            return Unproject(c.x + x - Width / 2.0, c.y + y - Height / 2.0, size);
        }

        public void UpdateMarkerLocalPosition(GMapMarker marker)
        {
            Point p = FromLatLngToLocal(marker.Position);
            marker.LocalPosition = new Point(p.X + marker.Offset.X, p.Y + marker.Offset.Y);
        }

        /// <summary>Centres on the rectangle and sets the largest whole zoom at which it fits the client area.</summary>
        public bool SetZoomToFitRect(RectLatLng rect)
        {
            var tl = Project(rect.LocationTopLeft, 256);
            var br = Project(new PointLatLng(rect.Bottom, rect.Right), 256);
            double dx = br.x - tl.x, dy = br.y - tl.y;
            double fit = dx <= 0 && dy <= 0 ? MaxZoom : Math.Log(Math.Min(dx > 0 ? Width / dx : double.MaxValue, dy > 0 ? Height / dy : double.MaxValue), 2);
            position = Unproject((tl.x + br.x) / 2, (tl.y + br.y) / 2, 256);
            Zoom = Math.Floor(fit);
            // Always true in this stub; GMap.NET's version returns false when it finds no zoom at
            // which the rectangle fits.
            return true;
        }

        /// <summary>Redraws the map now; when it cannot be shown there is nothing to load and completion is reported at once.</summary>
        public void ReloadMap()
        {
            // No tiles are fetched again here. The stub only repaints, or reports completion with
            // 0 ms when the control is hidden or has no handle, while GMap.NET's control reloads
            // its tiles.
            if (!IsHandleCreated || !Visible)
                OnTileLoadComplete?.Invoke(0);
            else if (InvokeRequired)
                Invoke(new MethodInvoker(Refresh));
            else
                Refresh();
        }

        /// <summary>The map as drawn on screen (without child controls).</summary>
        public Image ToImage()
        {
            var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
                OnPaint(new PaintEventArgs(g, ClientRectangle));
            }
            return bmp;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var sw = Stopwatch.StartNew();
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var overlays = Overlays.Where(o => o.IsVisibile).ToList();
            foreach (var o in overlays)
                o.OnRender(g);
            foreach (var m in overlays.SelectMany(o => o.Markers).Where(m => m.IsVisible && m.IsMouseOver && m.ToolTip != null).ToList())
                m.ToolTip.OnRender(g);
            // Raised after every paint in this stub, with the paint time; GMap.NET raises it when
            // its tile loading finishes.
            OnTileLoadComplete?.Invoke(sw.ElapsedMilliseconds);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == DragButton)
            {
                dragging = true;
                dragged = false;
                dragLast = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging && e.Location != dragLast)
            {
                var c = Project(position, WorldSize);
                Position = Unproject(c.x - (e.X - dragLast.X), c.y - (e.Y - dragLast.Y), WorldSize);
                dragLast = e.Location;
                dragged = true;
                return;
            }
            bool changed = false;
            foreach (var m in Overlays.Where(o => o.IsVisibile).SelectMany(o => o.Markers).ToList())
            {
                bool over = m.IsVisible && m.LocalArea.Contains(e.Location);
                changed |= over != m.IsMouseOver;
                m.IsMouseOver = over;
            }
            if (changed)
                Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (dragged)
                return;
            var marker = Overlays.Where(o => o.IsVisibile).SelectMany(o => o.Markers).LastOrDefault(m => m.IsVisible && m.LocalArea.Contains(e.Location));
            if (marker != null)
                OnMarkerClick?.Invoke(marker, e);
        }

        /// <summary>Zooms one level per wheel step, keeping the position under the mouse in place.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            PointLatLng p = FromLocalToLatLng(e.X, e.Y);
            Zoom += Math.Sign(e.Delta);
            var w = Project(p, WorldSize);
            Position = Unproject(w.x - (e.X - Width / 2.0), w.y - (e.Y - Height / 2.0), WorldSize);
        }

        private class OverlayCollection : Collection<GMapOverlay>
        {
            private readonly GMapControl owner;

            public OverlayCollection(GMapControl owner) { this.owner = owner; }

            protected override void InsertItem(int index, GMapOverlay item)
            {
                item.Control = owner;
                base.InsertItem(index, item);
                owner.Invalidate();
            }

            protected override void SetItem(int index, GMapOverlay item)
            {
                item.Control = owner;
                base.SetItem(index, item);
                owner.Invalidate();
            }
        }
    }
}
