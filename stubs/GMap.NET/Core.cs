// Stand-in for GMap.NET's geographic value types (PointLatLng, RectLatLng, MapRoute) and map providers:
// our own small replacement written from 003's callers. No map tiles can be had, so providers only name a map.
using System.Collections.Generic;
using System.Globalization;

namespace GMap.NET
{
    /// <summary>A position in degrees; Empty (0, 0) stands for "no position".</summary>
    public struct PointLatLng
    {
        public static readonly PointLatLng Empty = new PointLatLng();

        public PointLatLng(double lat, double lng) { Lat = lat; Lng = lng; }

        public double Lat { get; set; }
        public double Lng { get; set; }
        public bool IsEmpty => Lat == 0 && Lng == 0;

        public static bool operator ==(PointLatLng a, PointLatLng b) => a.Lat == b.Lat && a.Lng == b.Lng;
        public static bool operator !=(PointLatLng a, PointLatLng b) => !(a == b);
        public override bool Equals(object obj) => obj is PointLatLng p && p == this;
        public override int GetHashCode() => Lat.GetHashCode() ^ Lng.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{Lat={0}, Lng={1}}}", Lat, Lng);
    }

    /// <summary>An area in degrees given by its top-left corner (Lat = top, Lng = left), width and height.</summary>
    public struct RectLatLng
    {
        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            Lat = lat; Lng = lng; WidthLng = widthLng; HeightLat = heightLat;
        }

        public static RectLatLng FromLTRB(double leftLng, double topLat, double rightLng, double bottomLat) =>
            new RectLatLng(topLat, leftLng, rightLng - leftLng, topLat - bottomLat);

        public double Lat { get; set; }
        public double Lng { get; set; }
        public double WidthLng { get; set; }
        public double HeightLat { get; set; }
        public double Top => Lat;
        public double Left => Lng;
        public double Bottom => Lat - HeightLat;
        public double Right => Lng + WidthLng;
        public PointLatLng LocationTopLeft => new PointLatLng(Lat, Lng);
        public PointLatLng LocationMiddle => new PointLatLng(Lat - HeightLat / 2, Lng + WidthLng / 2);

        public bool Contains(double lat, double lng) => lat <= Top && lat >= Bottom && lng >= Left && lng <= Right;
        public bool Contains(PointLatLng p) => Contains(p.Lat, p.Lng);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{Lat={0}, Lng={1}, WidthLng={2}, HeightLat={3}}}", Lat, Lng, WidthLng, HeightLat);
    }

    /// <summary>A named line of positions; GMapRoute and GMapPolygon draw it.</summary>
    public class MapRoute
    {
        public MapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
        }

        public List<PointLatLng> Points { get; }
        public string Name { get; set; }
    }
}

namespace GMap.NET.MapProviders
{
    public class GMapProvider
    {
        internal GMapProvider(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public static class GMapProviders
    {
        public static readonly GMapProvider EmptyProvider = new GMapProvider("None");
        public static readonly GMapProvider GoogleMap = new GMapProvider("GoogleMap");
        public static readonly GMapProvider OpenStreetMap = new GMapProvider("OpenStreetMap");
    }
}
