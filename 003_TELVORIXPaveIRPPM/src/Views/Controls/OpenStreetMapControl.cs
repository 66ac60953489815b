/*
 * Shows a map made of OpenStreetMap tiles with one vector layer of marker pins on top. The
 * constructor adds the tile layer first and the pin layer second, so pins draw over the tiles.
 * ShowPinAt and ShowPins convert WGS84 degrees with ConvertToMercator, replace the pin layer's
 * data source as a whole, move the view and then call Refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using BruTile.Web;
using BruTile;
using SharpMap.Forms;
using SharpMap.Layers;
using SharpMap.Data.Providers;
using Point = NetTopologySuite.Geometries.Point;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	public class OpenStreetMapControl : MapBox
	{
		/// <summary>
		/// The PinLayer holds the location of our target
		/// </summary>
		private readonly VectorLayer m_PinLayer;
		public VectorLayer PinLayer { get { return m_PinLayer; } }

		private readonly TileAsyncLayer m_osmLayer;
		private readonly ITileSource m_tileSource;

		public OpenStreetMapControl()
		{
			this.BackColor = Color.White;
			var osmRequest = new OsmRequest(KnownOsmTileServers.MapQuest);
			this.m_tileSource = new OsmTileSource(osmRequest);
			this.m_osmLayer = new TileAsyncLayer(m_tileSource, "OpenStreetMap");
			this.m_osmLayer.OnlyRedrawWhenComplete = true;
			this.Map.Layers.Add(m_osmLayer);

			// And one for pins using a simple points datasource
			this.m_PinLayer = new VectorLayer("PinLayer");
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenStreetMapControl));
			// Every pin is drawn with the red marker image from this control's resource file.
			m_PinLayer.Style.Symbol = (Image)resources.GetObject("MarkerRed");

			this.Map.Layers.Add(m_PinLayer);
			this.ActiveTool = SharpMap.Forms.MapBox.Tools.Pan;
			this.Map.Zoom = 3000;
		}

		public void ShowPinAt(double lat, double lon)
		{
			// Argument swap: this method takes latitude first, but ConvertToMercator takes
			// longitude first.
			double[] coordinates = ConvertToMercator(lon, lat);
			var pLocation = new Point(coordinates[0], coordinates[1]);
			var geometryarray = new IGeometry[] { pLocation };
			// A new provider replaces any earlier pins, so only this one remains.
			m_PinLayer.DataSource = new GeometryFeatureProvider(geometryarray);

			this.Map.Center = new Coordinate(coordinates[0], coordinates[1]);
			Refresh();
		}

		/// <summary>
		/// Each tuple is read as Item1 = longitude, Item2 = latitude. An empty list clears all
		/// pins. A null center, or a missing corner, leaves that part of the view as it is.
		/// </summary>
		public void ShowPins(List<Tuple<double, double>> longLatTuples, Tuple<double, double> centerPoint, Tuple<double, double> boundingBoxPoint1, Tuple<double, double> boundingBoxPoint2)
		{
			var points = new List<Point>();
			foreach (var longLatTuple in longLatTuples)
			{
				double[] coordinates = ConvertToMercator(longLatTuple.Item1, longLatTuple.Item2);
				Point point = new Point(coordinates[0], coordinates[1]);
				points.Add(point);
			}

			m_PinLayer.DataSource = new GeometryFeatureProvider(points);

			if (centerPoint != null)
			{
				double[] centerCoordinates = ConvertToMercator(centerPoint.Item1, centerPoint.Item2);
				this.Map.Center = new Point(centerCoordinates[0], centerCoordinates[1]).Coordinate;
			}

			if (boundingBoxPoint1 != null && boundingBoxPoint2 != null)
			{
				var bounding1 = ConvertToMercator(boundingBoxPoint1.Item1, boundingBoxPoint1.Item2);
				var bounding2 = ConvertToMercator(boundingBoxPoint2.Item1, boundingBoxPoint2.Item2);

				// The envelope is built from both corners in either order, so any opposite pair
				// works.
				var bbox = new Envelope(new Point(bounding1[0], bounding1[1]).Coordinate, new Point(bounding2[0], bounding2[1]).Coordinate);
				this.Map.ZoomToBox(bbox);
			}
			Refresh();
		}

		/// <summary>
		/// Worked values: lon 90 gives x = 10018754.17, and lat 0 gives tan(45°) = 1, so y = 0.
		/// </summary>
		private double[] ConvertToMercator(double lon, double lat)
		{
			//Lightweight mapping from lat/lon WGS84 to Spheric Mercator
			double x = (lon) * 20037508.34 / 180;
			double y = Math.Log(Math.Tan((90 + lat) * Math.PI / 360)) / (Math.PI / 180);
			y = (y * 20037508.34 / 180);
			return new double[] { x, y };
		}

		/// <summary>
		/// Taking focus on hover lets the map get wheel and key input without a click. Leaving the
		/// control hands focus back to the parent.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			this.Focus();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.Parent.Focus();
		}
	}
}
