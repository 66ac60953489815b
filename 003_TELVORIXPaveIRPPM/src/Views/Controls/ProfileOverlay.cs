/*
 * Draws a coloured ribbon of profile measurements over a GMap.NET map. OnRender walks the rows of
 * each segment that lie in the view plus a margin. It pairs each drawn row with the last drawn
 * row, if that row is at least three pixels away, and passes the pair to the thermal or thickness
 * stripe routine chosen by DataMode. Each stripe is split into quadrilaterals. Their corners are
 * projected to pixels and filled by RenderGradientPolygon, with one colour per corner. Rendering
 * holds the lock that the DataProvider setter takes, so the provider cannot change mid-frame.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using NLog;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
	internal class ProfileOverlay : GMapOverlay
	{
		/// <summary>
		/// Extra margin around the view, as a percentage, used when culling rows. Half of it is
		/// applied on each side (20 / 200 = 10%).
		/// </summary>
		private const double FENCE_OVERLAP_PERCENT = 20;

		/// <summary>Logger object for this class.</summary>
		private readonly Logger _log = LogManager.GetCurrentClassLogger();
		/// <summary>Semaphore for all synchronization.</summary>
		private readonly object _semaphore = new object();

		private IProjectDataProvider dataProvider;
		public IProjectDataProvider DataProvider
		{
			get
			{
				return dataProvider;
			}
			set
			{
				// Only the setter locks. OnRender holds the same lock for the whole frame, so a
				// new provider takes effect between frames.
				lock (_semaphore)
				{
					dataProvider = value;
				}
			}
		}


		private ColorMapping colorMapping;
		public ColorMapping ColorMapping
		{
			get
			{
				return colorMapping;
			}
			set
			{
				colorMapping = value;
			}
		}
		private DataMode dataMode;
		public DataMode DataMode
		{
			get
			{
				return dataMode;
			}
			set
			{
				dataMode = value;
			}
		}
		private double hoveredDistance;
		public double HoveredDistance
		{
			get
			{
				return hoveredDistance;
			}
			set
			{
				hoveredDistance = value;
			}
		}

		public override void OnRender(Graphics g)
		{
			// This quick exit runs without the lock. The null check is repeated inside because the
			// provider may be replaced in between.
			if (!IsVisibile || dataProvider == null)
				return;
			try
			{
				lock (_semaphore)
				{
					if (dataProvider == null)
						return;
					double renderFactor = 1.2;
					double h = Control.ViewArea.HeightLat;
					double w = Control.ViewArea.WidthLng;
					// Worked example: for a view 0.01° high and 0.02° wide, the top edge moves
					// north by 0.001° and the left edge west by 0.002°. The 1.2 factor then gives
					// a 0.012° by 0.024° rectangle, a 10% margin on every side.
					double top = Control.ViewArea.Lat + (h * FENCE_OVERLAP_PERCENT / 200.0);
					double left = Control.ViewArea.Lng - (w * FENCE_OVERLAP_PERCENT / 200.0);
					double degreeLatPerPixel = h / ((System.Windows.Forms.Control)Control).Height;
					double degreeLongPerPixel = w / ((System.Windows.Forms.Control)Control).Width;
					var renderedRect = new RectLatLng(top, left, w * renderFactor, h * renderFactor);

					foreach (var segment in dataProvider.ProfileSegments)
					{
						// lastRow is reset for each segment, so stripes never join two segments.
						ProfileRow lastRow = null;
						foreach (var row in segment.ProfileRows)
						{
							if (!renderedRect.Contains(row.Location.Latitude, row.Location.Longitude))
								continue;
							// The first visible row only sets lastRow. Rows closer than three
							// pixels to lastRow are skipped. lastRow advances after each
							// far-enough row, even when DataMode is neither of the two handled
							// cases and nothing is drawn.
							if (lastRow == null)
								lastRow = row;
							else if (IsRowFarAwayFromLast(row, lastRow, degreeLatPerPixel, degreeLongPerPixel))
							{
								switch (dataMode)
								{
									case DataMode.Temperature:
										RenderThermalStripe(g, row, lastRow);
										break;
									case DataMode.Thickness:
										RenderThicknessStripe(g, row, lastRow);
										break;
								}
								lastRow = row;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the frame here, including a pixel conversion rethrown with
				// the rows' distances and corner index. Stripes already drawn stay on screen.
				_log.Error("Error while rendering thermal profile to map overlay", ex);
			}
		}

		private void RenderThermalStripe(Graphics g, ProfileRow row, ProfileRow lastRow)
		{
			// Rows of different lengths are paired only over the shorter one. For example, 5 and 4
			// spots give i = 1..3, which makes three quads.
			for (var i = 1; i < Math.Min(row.Spots.Length, lastRow.Spots.Length); i++)
			{
				// The corners run across the current row and back along the previous row, so the
				// ring does not cross itself.
				var reihenSpots = new[] { row.Spots[i], row.Spots[i - 1], lastRow.Spots[i - 1], lastRow.Spots[i] };
				if (reihenSpots.Any(s => s.Location == GeoCoordinate.Unknown))
					continue;
				var points = new PointF[4];
				var colors = new Color[4];
				var underflow = 0;
				for (var j = 0; j < 4; j++)
				{
					try
					{
						points[j] = ConvertGPStoPixel(reihenSpots[j].Location);
					}
					catch (Exception ex)
					{
						throw new Exception(String.Format("Could not find Pixel for GPS position Rows: {0} - {1}, Rectangle-Corner-Index {2}", lastRow.Distance, row.Distance, j), ex);
					}

					colors[j] = colorMapping.GetColorForValue(reihenSpots[j].Temperature, false);

					// Corners at or below the colour scale's minimum are counted. A quad is
					// skipped only when all four corners are.
					if (reihenSpots[j].Temperature <= colorMapping.MinValue)
						underflow++;
				}

				if (underflow != 4)
				{
					try
					{
						RenderGradientPolygon(points, colors, g);
					}
					catch (Exception e)
					{
						// A failed fill is only printed, so the other quads still draw.
						Console.WriteLine(e.Message);
					}
				}
			}
		}
		private void RenderThicknessStripe(Graphics g, ProfileRow row, ProfileRow lastRow)
		{
			// numSpots is the last shared index, not a count. A shorter row of 9 spots gives
			// numSpots 8 and midIndex 4, so the left, middle and right samples are spots 0, 4 and
			// 8.
			var numSpots = Math.Min(row.Spots.Length, lastRow.Spots.Length) - 1;
			var midIndex = numSpots / 2;

			if (row.TMData == null || lastRow.TMData == null)
				return;

			var gpsPositionsOfRow = new[] { row.Spots[0].Location, row.Spots[midIndex].Location, row.Spots[numSpots].Location };
			// Thickness values are multiplied by 1000 before the colour lookup.
			var thicknessOfRow = new[] { row.TMData.ThicknessLeft * 1000, row.TMData.ThicknessAverage * 1000, row.TMData.ThicknessRight * 1000};

			var gpsPositionsOfLastRow = new[] { lastRow.Spots[0].Location, lastRow.Spots[midIndex].Location, lastRow.Spots[numSpots].Location };
			var thicknessOfLastRow = new[] { lastRow.TMData.ThicknessLeft * 1000, lastRow.TMData.ThicknessAverage * 1000, lastRow.TMData.ThicknessRight * 1000};


			// This makes two quads: i = 1 joins left and middle, and i = 2 joins middle and right.
			for (var i = 1; i < 3; i++)
			{
				var points = new PointF[4];
				points[0] = ConvertGPStoPixel(gpsPositionsOfRow[i]);
				points[1] = ConvertGPStoPixel(gpsPositionsOfRow[i - 1]);
				points[2] = ConvertGPStoPixel(gpsPositionsOfLastRow[i - 1]);
				points[3] = ConvertGPStoPixel(gpsPositionsOfLastRow[i]);
				var colors = new Color[4];
				colors[0] = colorMapping.GetColorForValue(thicknessOfRow[i], false);
				colors[1] = colorMapping.GetColorForValue(thicknessOfRow[i - 1], false);
				colors[2] = colorMapping.GetColorForValue(thicknessOfLastRow[i - 1], false);
				colors[3] = colorMapping.GetColorForValue(thicknessOfLastRow[i], false);
				try
				{
					RenderGradientPolygon(points, colors, g);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
		}

		private bool IsRowFarAwayFromLast(ProfileRow currentRow, ProfileRow lastRow, double latitudePerPixel, double longitudePerPixel)
		{
			// A degrees-per-pixel value of zero or less makes every row count as close.
			if (latitudePerPixel <= 0) return false;
			if (longitudePerPixel <= 0) return false;
			// Worked example: at 0.00001° per pixel, a latitude step of 0.00004° is 4 pixels,
			// which reaches the threshold of 3.
			if (Math.Abs(currentRow.Location.Latitude - lastRow.Location.Latitude) / latitudePerPixel >= 3)
				return true;
			if (Math.Abs(currentRow.Location.Longitude - lastRow.Location.Longitude) / longitudePerPixel >= 3)
				return true;
			return false;
		}

		private PointF ConvertGPStoPixel(GeoCoordinate pos)
		{
			// This cross marker is never added to the overlay. It exists only so the map control
			// can work out its local pixel position.
			var m = new GMarkerCross(new PointLatLng(pos.Latitude, pos.Longitude));
			Control.UpdateMarkerLocalPosition(m);

			return m.LocalPosition;
		}
		
		private void RenderGradientPolygon(PointF[] points, Color[] colors, Graphics graph)
		{

			float minY = float.MaxValue;
			float maxY = float.MinValue;
			float minX = float.MaxValue;
			float maxX = float.MinValue;

			int minYIndex = 0;
			int maxYIndex = 0;
			int minXIndex = 0;
			int maxXIndex = 0;

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].X < minX)
				{
					minXIndex = i;
					minX = points[i].X;
				}
				if (points[i].X > maxX)
				{
					maxXIndex = i;
					maxX = points[i].X;
				}

				if (points[i].Y < minY)
				{
					minYIndex = i;
					minY = points[i].Y;
				}
				if (points[i].Y > maxY)
				{
					maxYIndex = i;
					maxY = points[i].Y; ;
				}
			}
			// Moves the extreme corners one pixel outward, so neighbouring quads overlap slightly.
			// The caller's array is changed in place.
			points[minYIndex].Y = minY - 1;
			points[maxYIndex].Y = maxY + 1;
			points[minXIndex].X = minX - 1;
			points[maxXIndex].X = maxX + 1;




			// The centre colour is the integer mean of each channel. For example, red values 200,
			// 100, 100 and 0 give 100.
			int a = 0, r = 0, g = 0, b = 0;
			foreach (var c in colors)
			{
				a += c.A;
				r += c.R;
				g += c.G;
				b += c.B;
			}

			var avgColor = Color.FromArgb(a / colors.Length, r / colors.Length, g / colors.Length, b / colors.Length);

			using (var graphPath = new GraphicsPath())
			{
				graphPath.AddLines(points);

				// SurroundColors follow the path points in order, so each corner keeps its own
				// colour and the inside blends toward the mean.
				using (var pBrush = new PathGradientBrush(graphPath)
				{
					CenterColor = avgColor,
					SurroundColors = colors
				})
				{
					graph.FillPath(pBrush, graphPath);
				}
			}

		}
	}
}
