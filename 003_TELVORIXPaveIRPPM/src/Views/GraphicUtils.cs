/*
 * Draws profile images and their companion strips onto caller-supplied bitmaps. RenderProfile
 * turns temperature or thickness rows into RenderableRow lists and paints each pair of consecutive
 * rows into an ARGB int array. The pair is painted either as flat bands or as bilinear
 * interpolation through RenderInterpolatedRectangle, using the ColorMapping colors. The array is
 * then copied to unmanaged memory and wrapped as a bitmap, which is drawn first; marker areas and
 * station labels are drawn on top of it. RenderColorMap draws the legend gradient with min and max
 * labels, and RenderProfileWidthScale draws sensor-width ticks and labels.
 */
using System;
using System.Linq;
using System.Drawing;

using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Model;
using System.Runtime.InteropServices;
using TELVORIX.PaveIR.PPM.SDK;
using System.Drawing.Imaging;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.SDK.Units;

namespace TELVORIX.PaveIR.PPM.Views
{
    public static class GraphicUtils
    {
        /// <summary>
        /// Smallest horizontal pixel gap between two station labels. A label closer than this to
        /// the previous drawn label is skipped.
        /// </summary>
        private const float MIN_STATION_RECT_DISTANCE = 5;
        /// <summary>
        /// Builds a 2-pixel-wide gradient, stretches it over the whole target and writes the min
        /// and max labels. The method returns silently if the bitmap, mapping or units are null.
        /// </summary>
        public static void RenderColorMap(Bitmap bitmap, ColorMapping mapping, Units units, DataMode dataMode, bool showTemperatures = true)
        {
            if (bitmap == null) return;
            if (mapping == null) return;
            if (units == null) return;
            double maxValue = Math.Ceiling(mapping.MaxValue);
            double minValue = Math.Floor(mapping.MinValue);
            // One pixel row per color, with at least two rows. Row i holds color index ColorCount
            // - i, so the highest index sits on top. For example, with ColorCount 10, rows 0 to 9
            // get indices 10 down to 1.
            Bitmap colorMap = new Bitmap(2, Math.Max(2, mapping.ColorCount));
            Rectangle colorMapRect = new Rectangle(0, 0, 1, colorMap.Height - 1); //readjustment needed because colors seem to be rendered one px higher;
            for (int i = 0; i < colorMap.Height; i++)
            {
                Color currentColor = mapping.GetColorByIndex(mapping.ColorCount - i);
                colorMap.SetPixel(0, i, currentColor);
                colorMap.SetPixel(1, i, currentColor);
            }

            double maxRawValue, minRawValue;

            string minString = "";
            string maxString = "";

            // The labels are converted into the current display units. In any other mode both
            // strings stay empty.
            switch (dataMode)
            {
                case DataMode.Temperature:
                    minRawValue = units.ConvertDegreesToCurrent(mapping.MinValue);
                    minString = minRawValue.ToString("0") + units.Degree;
                    maxRawValue = units.ConvertDegreesToCurrent(mapping.MaxValue);
                    maxString = maxRawValue.ToString("0") + units.Degree;
                    break;
                case DataMode.Thickness:
                    minRawValue = units.ConvertHighDistanceToLowCurrent(mapping.MinValue);
                    minString = minRawValue.ToString("0.0 ") + units.LowDistance;
                    maxRawValue = units.ConvertHighDistanceToLowCurrent(mapping.MaxValue);
                    maxString = maxRawValue.ToString("0.0 ") + units.LowDistance;
                    break;
            }

            Font stringFont = new Font(FontFamily.GenericSerif, 8, FontStyle.Regular);

            Brush minStringBrush = new SolidBrush(Color.Black);
            Brush maxStringBrush = new SolidBrush(Color.Black);

            // Labels switch to white when the extreme color at that end has brightness below 0.6,
            // so they stay readable on dark colors.
            if(mapping.GetColorForValue(minValue, false).GetBrightness() < 0.6f)
            {
                minStringBrush = new SolidBrush(Color.White);
            }

            if(mapping.GetColorForValue(maxValue, false).GetBrightness() < 0.6f)
            {
                maxStringBrush = new SolidBrush(Color.White);
            }

            // Clearing to black runs before the gradient is drawn, so any area the scaled image
            // does not cover stays black.
            Graphics g = Graphics.FromImage(bitmap);
            RectangleF rect = g.VisibleClipBounds;
            g.Clear(Color.Black);
            g.DrawImage(colorMap, rect, colorMapRect, GraphicsUnit.Pixel);

            if (showTemperatures)
            {
                float pos1 = 1;
                // In temperature mode, the max label goes at the top and the min label about 15 px
                // above the bottom.
                float pos2 = rect.Height - 15;

                if (dataMode == DataMode.Thickness)
                {
                    // In thickness mode, both labels move toward the middle, at 34% and 67% of the
                    // height, and are always black.
                    pos2 = rect.Height * 0.67f;
                    pos1 = rect.Height * 0.34f;

                    minStringBrush = new SolidBrush(Color.Black);
                    maxStringBrush = new SolidBrush(Color.Black);
                }

                // Each label is centered horizontally by subtracting half of its measured width
                // from half of the bitmap width.
                g.DrawString(minString, stringFont, minStringBrush, rect.Width / 2 - g.MeasureString(minString, stringFont).Width / 2, pos2);
                g.DrawString(maxString, stringFont, maxStringBrush, rect.Width / 2 - g.MeasureString(maxString, stringFont).Width / 2, pos1);
            }
            stringFont.Dispose();
            maxStringBrush.Dispose();

        }

        public static void RenderColorMap(Bitmap bitmap, ColorMapping mapping, Units units, bool showTemperatures = true)
        {
            RenderColorMap(bitmap, mapping, units, DataMode.Temperature, showTemperatures);
        }

        public static void RenderProfile(Bitmap bitmap, ColorMapping mapping, IProjectDataProvider data, ProfileRenderingOptions options)
        {
            RenderProfile(bitmap, mapping, data.MetaInformation, data, options);
        }

        /// <summary>
        /// Clears the target to black and returns at once if the metadata is null. Rows are first
        /// painted into an ARGB array indexed [y, x]. Cells that are never written stay 0, which is
        /// fully transparent, so the black background shows through them.
        /// </summary>
        public static void RenderProfile(Bitmap bitmap, ColorMapping mapping, ProjectMetaInformation meta, IProjectDataProvider data, ProfileRenderingOptions options)
        {
            Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            g.Clear(Color.Black);
            if (meta == null) return;
            int[,] profilePixels = new int[bitmap.Height, bitmap.Width];
            float graphWidth = g.VisibleClipBounds.Width;
            float graphHeight = g.VisibleClipBounds.Height;

            double startDistance = meta.StartDistance;
            double totalDistance = meta.EndDistance - startDistance;

            // This is a copy, so changes made per row never reach the metadata's own array.
            bool[] displayedSensors = (bool[])meta.DisplayedSensors.Clone();

            ActivityTimeTracker tracker = new ActivityTimeTracker();
            tracker.Start();

            RenderableSegment[] renderableSegments = new RenderableSegment[0];
            // Temperature data keeps its own segments. Thickness data becomes a single segment, so
            // rows from different temperature segments are never joined.
            switch (options.DataSource)
            {
                case ProfileRenderDataSource.Temperature:
                    renderableSegments = data.ProfileSegments.Select(segment => ConvertTemperatureSegment(segment)).ToArray();
                    break;
                case ProfileRenderDataSource.ThicknessData:
                    renderableSegments = new RenderableSegment[]
                    {
                        new RenderableSegment(data.ThicknessData.Select(tmData => ConvertThicknessData(tmData)))
                    };
                    break;
            }

            foreach (RenderableSegment segment in renderableSegments)
            {
                RenderableRow lastRow = null;

                foreach (RenderableRow row in segment)
                {
                    if (lastRow == null)
                    {
                        lastRow = row;
                        continue;
                    }

                    // The horizontal gap between the previous row and this one, scaled to pixels.
                    // For example, a 1000 px width over 500 m gives 2 px per metre.
                    double rowPixelDistance = graphWidth * (row.Distance - lastRow.Distance) / totalDistance;
                    // Gaps under 1 px are skipped without advancing lastRow, so short steps add
                    // up. With the numbers above, rows at 0.2 m and 0.4 m are skipped, and the row
                    // at 0.6 m is drawn from 0 m as a 1.2 px band.
                    if (rowPixelDistance < 1) continue;
                    tracker.SelectActivity("Disabled Sensors");

                    tracker.SelectActivity("Render rows");
                    double firstRowX = graphWidth * (lastRow.Distance - startDistance) / totalDistance;
                    // For thickness data every value counts as visible. Only temperature rows get
                    // their flags from the displayed sensors and the ignore markers.
                    bool[] visibleSensors = Enumerable.Repeat(true, row.Values.Length).ToArray();
                    switch (options.DataSource) 
                    {
                        case ProfileRenderDataSource.Temperature:
                            visibleSensors = ApplyIgnoredAreasToDisplayedSensors(displayedSensors, meta.Markers, lastRow.Distance, row.Distance, options.IsIgnoredAreasVisible);
                            break;
                        case ProfileRenderDataSource.ThicknessData:
                            break;
                    }

                    RenderRows(profilePixels, lastRow.Values, row.Values, mapping, graphHeight, (float)firstRowX, (float)rowPixelDistance, visibleSensors, options.IsProfileInterpolated);
                    tracker.SelectActivity(null);

                    lastRow = row;
                }
            }

            tracker.SelectActivity("Allocate Pointer");
            IntPtr pointerToPixels = Marshal.AllocHGlobal(profilePixels.Length * sizeof(Int32));

            tracker.SelectActivity("Copy pixel Array");

            // Cast on the 2D array enumerates in row-major order, which matches the bitmap's
            // top-down row layout with a stride of 4 bytes times the width.
            Marshal.Copy(profilePixels.Cast<Int32>().ToArray(), 0, pointerToPixels, profilePixels.Length);
            tracker.SelectActivity("Create bitmap");
            // This bitmap uses the unmanaged buffer directly, so the buffer may only be freed
            // after the bitmap has been drawn.
            Bitmap resultBitmap = new Bitmap(bitmap.Width, bitmap.Height, 4 * bitmap.Width, PixelFormat.Format32bppArgb, pointerToPixels);
            tracker.SelectActivity("Draw bitmap");
            g.DrawImage(resultBitmap, 0, 0);
            tracker.SelectActivity("Render Areas");
            // Areas and stations are drawn after the pixel image so that they appear on top of it.
            RenderAreas(g, meta, options);
            if(options.IsStationsVisible)
            {
                RenderStations(g, data);
            }

            Marshal.FreeHGlobal(pointerToPixels);

            tracker.Stop();
            var time = tracker.ToString();
        }

        /// <summary>
        /// Draws tick lines at the top, at the ignored-start and ignored-end borders, and at the
        /// bottom. Beside the ticks it writes the width of each band. The method returns if the
        /// bitmap or metadata is null or there are no sensors, which also avoids dividing by zero
        /// below.
        /// </summary>
        public static void RenderProfileWidthScale(Bitmap bitmap, ProjectMetaInformation meta, IUnitConverterFactory unitConverterFactory)
        {
            if (bitmap == null) return;
            if (meta == null) return;
            if(meta.DisplayedSensors.Length == 0) return;
            int stripWidth = 20;
            int sensorsAtStart = meta.GetIgnoredSensorsAtStart();
            int sensorsAtEnd = meta.GetIgnoredSensorsAtEnd();

            // Borders are found with integer division in pixels. For example, 20 sensors on a 200
            // px height with 2 ignored at the start and 3 at the end gives borders at 20 px and
            // 170 px.
            int startBorder = (sensorsAtStart * bitmap.Height) / meta.DisplayedSensors.Length;
            int endBorder = ((meta.DisplayedSensors.Length - sensorsAtEnd) * bitmap.Height) / meta.DisplayedSensors.Length;

            Graphics g = Graphics.FromImage(bitmap);
            g.DrawLine(Pens.Black, 0, 0, stripWidth, 0);
            
            g.DrawLine(Pens.Black, 0, startBorder, stripWidth, startBorder);
            g.DrawLine(Pens.Black, 0, endBorder, stripWidth, endBorder);

            g.DrawLine(Pens.Black, 0, bitmap.Height - 1, stripWidth, bitmap.Height - 1);

            int stringHeight = (int)(g.MeasureString("2", widthScaleFont).Height + 1);


            IUnitConverter distanceConverter = unitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 2);

            if (sensorsAtStart > 0)
            {
                // Each band width is its share of the paving width. With the numbers above and a
                // paving width of 5, the start band is 0.5, the middle band 3.75 and the end band
                // 0.75.
                double result = (sensorsAtStart * meta.PavingWidth) / meta.DisplayedSensors.Length;
                string stringResult = distanceConverter.Format(result);
                // The start label is centered in the start band and clamped so that it never goes
                // above the top edge.
                int yPos = Math.Max((startBorder - stringHeight) / 2, 0);

                g.DrawString(stringResult, widthScaleFont, Brushes.Black, new PointF((float)stripWidth, yPos));
            }

            double middleResult = ((meta.DisplayedSensors.Length - sensorsAtStart - sensorsAtEnd) * meta.PavingWidth) / meta.DisplayedSensors.Length;
            string stringMiddleResult = distanceConverter.Format(middleResult);
            int positionOfMiddleResult = (startBorder + endBorder - stringHeight) / 2;
            g.DrawString(stringMiddleResult, widthScaleFont, Brushes.Black, new PointF((float)stripWidth, positionOfMiddleResult));

            if (sensorsAtEnd > 0)
            {
                double endResult = (sensorsAtEnd * meta.PavingWidth) / meta.DisplayedSensors.Length;
                string stringEndResult = distanceConverter.Format(endResult);
                // The end label is centered in the end band and clamped so that it stays inside
                // the bottom edge.
                int yPos = Math.Min((endBorder + bitmap.Height - stringHeight) / 2, bitmap.Height - stringHeight - 1);

                g.DrawString(stringEndResult, widthScaleFont, Brushes.Black, new PointF((float)stripWidth, yPos));
            }
        }

        private static readonly Brush markerIndexBrush = Brushes.White;
        private static readonly Brush ignoreIndexBrush = Brushes.DarkGray;
        private static readonly Font indexFont = new Font("Arial", 20);
        private static readonly Font widthScaleFont = new Font("Arial", 10);

        /// <summary>
        /// Maps each marker from distance and sensor index into pixels as fractions of the total
        /// distance and the sensor count. The rectangle is clipped horizontally to the visible
        /// width. Rectangles are drawn only for Index markers when marked areas are enabled.
        /// Numbers are drawn for every marker when area numbers are enabled.
        /// </summary>
        private static void RenderAreas(Graphics g, ProjectMetaInformation meta, ProfileRenderingOptions options)
        {
            foreach (ProfileMarker marker in meta.Markers)
            {
                float startX = (float)((marker.StartDistance - meta.StartDistance) / meta.TotalDistance);
                float endX = (float)((marker.EndDistance - meta.StartDistance) / meta.TotalDistance);

                float startY = (float)marker.FirstSensorIndex / meta.DisplayedSensors.Length;
                // The height runs from the first to the last sensor index as fractions of the
                // sensor count. For example, sensors 2 to 6 out of 20 give 20% of the height.
                float endY = (float)marker.LastSensorIndex / meta.DisplayedSensors.Length;

                float width = (endX - startX);
                float height = (endY - startY);

                int x = (int)(startX * g.VisibleClipBounds.Width);
                int y = (int)(startY * g.VisibleClipBounds.Height);
                int width2 = (int)(width * g.VisibleClipBounds.Width);
                int height2 = (int)(height * g.VisibleClipBounds.Height);
                // A marker that starts before the visible range is shortened by the overflow and
                // then starts at 0.
                if (x < 0)
                {
                    width2 += x;
                    x = 0;
                }
                if ((x + width2) > g.VisibleClipBounds.Width)
                {
                    width2 = (int)(g.VisibleClipBounds.Width) - x;
                }

                if (marker.MarkerType == ProfileMarkerType.Index && options.IsMarkedAreasVisble)
                {
                    g.DrawRectangle(Pens.White, x, y, width2, height2);
                    // A black outline one pixel larger surrounds the white one, so the frame shows
                    // on both light and dark colors.
                    g.DrawRectangle(Pens.Black, x - 1, y - 1, width2 + 2, height2 + 2);
                }

                if (options.IsAreaNumbersVisible)
                {
                    SizeF numberSize = g.MeasureString(marker.Index.ToString(), indexFont);
                    // A black copy drawn 1 px down and to the right serves as a shadow. The
                    // colored number is then drawn 1 px up and to the left, centered in the area.
                    g.DrawString(marker.Index.ToString(), indexFont, Brushes.Black, x + 1 + (width2 - numberSize.Width) / 2, y + 1 + (height2 - numberSize.Height) / 2);

                    Brush numberBrush = Brushes.White;
                    switch (marker.MarkerType)
                    {
                        case ProfileMarkerType.Index:
                            numberBrush = markerIndexBrush;
                            break;
                        case ProfileMarkerType.Ignore:
                            numberBrush = ignoreIndexBrush;
                            break;
                    }
                    g.DrawString(marker.Index.ToString(), indexFont, numberBrush, x - 1 + (width2 - numberSize.Width) / 2, y - 1 + (height2 - numberSize.Height) / 2);
                }
            }
        }

        private static readonly Font STATION_FONT = new Font(FontFamily.GenericSerif, 11, FontStyle.Bold);
        private static readonly SolidBrush STATION_BACKGROUND_BRUSH = new SolidBrush(Color.Orange);
        private static readonly SolidBrush STATION_NUMBER_BRUSH = new SolidBrush(Color.Black);
        private static readonly Pen STATION_BOUNDS_PEN = new Pen(Color.Black);
        /// <summary>
        /// Draws an orange numbered box at the top of the image for each station inside the
        /// project's distance range, with a small black pointer below it. The method returns early
        /// when the total distance is zero, which avoids dividing by zero.
        /// </summary>
        private static void RenderStations(Graphics graph, IProjectDataProvider currentProject)
        {
            if (currentProject.MetaInformation.TotalDistance == 0) return;

            DistanceRange distanceRange = DistanceRange.FromMeta(currentProject.MetaInformation);
            // Zero means no label has been drawn yet, so the first label is only checked against
            // the left edge.
            float oldRight = 0;

            foreach (ProfileStation station in currentProject.MetaInformation.Stations.Where(distanceRange.Contains))
            {
                double stationX = (station.Distance - currentProject.MetaInformation.StartDistance) / currentProject.MetaInformation.TotalDistance;

                SizeF stringSize = graph.MeasureString(station.Number.ToString(), STATION_FONT);
                RectangleF stationRect = new RectangleF(
                    new PointF((float)stationX * graph.VisibleClipBounds.Width - stringSize.Width / 2, 0),
                    stringSize);

                // Labels cut off at the left edge, or closer than the minimum gap to the previous
                // drawn label, are skipped. The next label is then still measured against the last
                // one actually drawn.
                if (stationRect.Left <= 0 || (oldRight != 0 && stationRect.Left < (oldRight + MIN_STATION_RECT_DISTANCE))) continue;

                oldRight = stationRect.Right;

                PointF[] stationFrame =
                {
                    new PointF(stationRect.Left, 1),
                    new PointF(stationRect.Left + stationRect.Width, 1),
                    new PointF(stationRect.Left + stationRect.Width, 1 + stationRect.Height),
                    new PointF(stationRect.Left, 1 + stationRect.Height)
                };

                graph.FillPolygon(STATION_BACKGROUND_BRUSH, stationFrame);
                graph.DrawPolygon(STATION_BOUNDS_PEN, stationFrame);

                graph.DrawString(
                    station.Number.ToString(),
                    STATION_FONT,
                    STATION_NUMBER_BRUSH,
                    stationRect);

                int stationMid = (int)(stationRect.Left + stationRect.Width / 2);

                // A 6 px wide triangle, 4 px tall, directly below the box, pointing at the
                // station's exact position.
                Point[] stationIndicator =
                {
                    new Point(stationMid - 3, (int)(1 + stationRect.Height)),
                    new Point(stationMid + 3, (int)(1 + stationRect.Height)),
                    new Point(stationMid, (int)(5 + stationRect.Height))
                };

                graph.FillPolygon(STATION_NUMBER_BRUSH, stationIndicator);
            }
        }

        /// <summary>
        /// Paints the band between two rows. The band spans rowPixelDistance columns from
        /// firstRowX, and the height is split evenly among the first row's values.
        /// </summary>
        private static void RenderRows(int[,] profilePixels, double[] firstRow, double[] secondRow, ColorMapping mapping, float height, float firstRowX, float rowPixelDistance, bool[] visibleSensors, bool interpolate)
        {
            float rowHeight = height / firstRow.Length;

            if (!interpolate)
            {
                for (int i = 0; i < firstRow.Length; i++)
                {
                    float upperY = i * rowHeight;

                    bool isDisabled = false;
                    if(i < visibleSensors.Length)
                    {
                        // The color flag passed below is the negation of this sensor's
                        // visibleSensors entry. Sensors past the end of that array get a flag of
                        // true.
                        isDisabled = visibleSensors[i];
                    }
                    Color colorForPixel = mapping.GetColorForValue(firstRow[i], !isDisabled);

                    int colorArgb = colorForPixel.ToArgb();

                    // Columns outside the pixel array are skipped, so bands that start left of 0
                    // or run past the right edge are clipped.
                    for (float x = firstRowX; x < firstRowX + rowPixelDistance; x++)
                    {
                        if (x < 0) continue;
                        if (x >= profilePixels.GetLength(1)) continue;

                        for (float y = upperY; y < upperY + rowHeight; y++)
                        {
                            profilePixels[(int)y, (int)x] = colorArgb;
                        }
                    }
                }
            }
            else
            {
                int minSensors = Math.Min(firstRow.Length, secondRow.Length);
                // Starting at -1 covers the half band above the first sensor's center, with both
                // indices clamped to 0. Each pass fills the area from the center of sensor i to
                // the center of sensor i + 1. For example, 4 sensors on 100 px give a row height
                // of 25 and centers at -12.5, 12.5 and so on, up to 87.5.
                for (int i = -1; i < minSensors; i++)
                {
                    int firstIndex = Math.Max(0, i);
                    int secondIndex = Math.Max(0, Math.Min(minSensors - 1, i + 1));

                    float centerY = i * rowHeight + rowHeight / 2;
                    Rectangle interpolateArea = new Rectangle((int)firstRowX, (int)centerY, (int)rowPixelDistance, (int)rowHeight);
                    // The corners are given in the order top-left, top-right, bottom-right,
                    // bottom-left, which is the order RenderInterpolatedRectangle expects.
                    double[] temperatures = new double[] { firstRow[firstIndex], secondRow[firstIndex], secondRow[secondIndex], firstRow[secondIndex] };

                    bool topVisible = false;
                    bool bottomVisible = false;

                    if(secondIndex < visibleSensors.Length)
                    {
                        bottomVisible = visibleSensors[secondIndex];
                    }

                    if(firstIndex < visibleSensors.Length)
                    {
                        topVisible = visibleSensors[firstIndex];
                    }

                    RenderInterpolatedRectangle(interpolateArea, temperatures, profilePixels, mapping, topVisible, bottomVisible);
                }
            }
        }
        /// <summary>
        /// Returns faultValue when the row or its spots are null, the index is out of range, or the
        /// spot itself is null. Otherwise it returns the spot's temperature.
        /// </summary>
        private static double GetRowTemperatureChecked(ProfileRow row, int index, double faultValue = 0)
        {
            if (row?.Spots == null) return faultValue;
            if (index < 0) return faultValue;
            if (row.Spots.Length <= index) return faultValue;
            ThermalSpot point = row.Spots[index];
            if (point == null) return faultValue;
            return point.Temperature;
        }


        /// <summary>
        /// Blends the four corner values bilinearly over the rectangle, clipped to the pixel array.
        /// The color flag is true in the upper half when topVisible is false and in the lower half
        /// when bottomVisible is false. For example, corners 10, 20, 30 and 40 at 25% across and
        /// 50% down give 12.5 and 37.5, which blend to 25.
        /// </summary>
        private static void RenderInterpolatedRectangle(Rectangle rect, double[] temperatures, int[,] profilePixels, ColorMapping mapping, bool topVisible, bool bottomVisible)
        {
            float top = Math.Max(0, rect.Top);
            float bottom = Math.Min(profilePixels.GetLength(0) - 1, rect.Bottom);

            float left = Math.Max(0, rect.Left);
            float right = Math.Min(profilePixels.GetLength(1) - 1, rect.Right);

            for (float row = top; row <= bottom; row++)
            {
                float verticalPercentage = (row - rect.Top) / rect.Height;

                bool isVisible = false;
                if (!topVisible && verticalPercentage <= 0.5)
                {
                    isVisible = true;
                }
                else if (!bottomVisible && verticalPercentage >= 0.5)
                {
                    isVisible = true;
                }

                for (float column = left; column <= right; column++)
                {
                    float horizontalPercentage = (column - rect.Left) / rect.Width;
                    double firstRowTemperature = temperatures[0] * (1 - horizontalPercentage) + temperatures[1] * horizontalPercentage;
                    double secondRowTemperature = temperatures[2] * horizontalPercentage + temperatures[3] * (1 - horizontalPercentage);
                    double temperature = firstRowTemperature * (1 - verticalPercentage) + secondRowTemperature * verticalPercentage;

                    profilePixels[(int)row, (int)column] = mapping.GetColorValueForValue(temperature, isVisible);
                }
            }
        }

        /// <summary>
        /// Returns a copy of the displayed-sensor flags. When ignored areas are visible, it sets to
        /// false the sensors of every Ignore marker that contains either end distance of the
        /// current step. Sensor indices past the array's end are left alone.
        /// </summary>
        private static bool[] ApplyIgnoredAreasToDisplayedSensors(bool[] displayedSensors, ProfileMarker[] markers, double lastDistance, double distance, bool isIgnoredAreasVisible)
        {
            bool[] newSensors = (bool[])displayedSensors.Clone();
            if(!isIgnoredAreasVisible)
            {
                return newSensors;
            }

            foreach (ProfileMarker m in markers)
            {
                if (m.MarkerType == ProfileMarkerType.Ignore)
                {
                    if ((m.StartDistance <= lastDistance && lastDistance <= m.EndDistance)
                        || (m.StartDistance <= distance && distance <= m.EndDistance))
                    {
                        for (int i = m.FirstSensorIndex; i <= m.LastSensorIndex && i < displayedSensors.Length; i++)
                        {
                            newSensors[i] = false;
                        }
                    }
                }
            }

            return newSensors;
        }

        /// <summary>
        /// Rows with null spots or fewer than two spots are dropped before conversion.
        /// </summary>
        private static RenderableSegment ConvertTemperatureSegment(ProfileSegment segment)
        {
            return new RenderableSegment(
                    segment.ProfileRows
                        .Where(row => row?.Spots != null)
                        .Where(row => row.Spots.Length >= 2)
                        .Select(row => ConvertTemperatureRow(row)));
        }

        private static RenderableRow ConvertTemperatureRow(ProfileRow row)
        {
            double[] temperatures = new double[row.Spots.Length];
            for (int i = 0; i < temperatures.Length; i++)
            {
                temperatures[i] = GetRowTemperatureChecked(row, i, 0);
            }

            return new RenderableRow()
            {
                Distance = row.Distance,
                Values = temperatures
            };
        }

        /// <summary>
        /// Thickness rows always have three values, which fill the profile height as three
        /// horizontal bands.
        /// </summary>
        private static RenderableRow ConvertThicknessData(TMData data)
        {
            return new RenderableRow()
            {
                Distance = data.Distance,
                Values = new double[] {data.ThicknessLeft, data.ThicknessAverage, data.ThicknessRight}
            };
        }
    }

    /// <summary>
    /// One profile column: its distance along the road and one value per band from top to bottom.
    /// </summary>
    internal class RenderableRow
    {
        public double Distance { get; set; }
        public double[] Values { get; set; }
    }
}
