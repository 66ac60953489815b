/*
 * Builds a German-labelled paving report on pages supplied by a ReportCreator, giving each 100 m
 * segment of the project's travelled distance its own page. For each segment, BuildReport asks the
 * project renderer for a temperature profile image limited to that range and places it with a
 * station scale and a paving-width scale. Beside the profile it draws a paver-stop bar chart and a
 * quality-factor line chart, and below them a colour legend shared by all pages. All positions are
 * fractions of the page area, so the layout constants add up across the page width. Abort sets a
 * flag that BuildReport checks before it starts each page.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using System;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    public class BmviStandardReport : IReportBuilder
    {
        /// <summary>
        /// Created once per builder and reused on every page; GraphicsUnit.World makes the size
        /// follow the page's coordinate transform instead of printer points.
        /// </summary>
        private readonly Font DIAGRAM_AXIS_TITLE_FONT = new Font("Arial", 16, GraphicsUnit.World);

        private readonly Font DIAGRAM_AXIS_TICK_FONT = new Font("Arial", 8, GraphicsUnit.World);

        private readonly Font COLOR_SCALE_FONT = new Font("Arial", 10, GraphicsUnit.World);

        private const float A4_SIDES_FACTOR = 1.414f;
        /// <summary>
        /// Header row and axis-label row heights; each diagram's plot area starts below both, 0.07
        /// below the top of its drawing area.
        /// </summary>
        private const float DIAGRAM_HEADER_HEIGHT = 0.04f;
        private const float DIAGRAM_AXIS_HEIGHT = 0.03f;
        /// <summary>
        /// Horizontal room for axis labels: it is added left of the profile plot and also used as
        /// the gap between the profile and the paver-stop diagram.
        /// </summary>
        private const float DIAGRAM_AXIS_WIDTH = 0.05f;
        private const float DIAGRAM_END_POSITION = 0.9f;
        private const float COLOR_SCALE_TEXT_WIDTH = 0.1f;
        private const float COLOR_SCALE_WIDTH = 0.3f;
        private const float COLOR_SCALE_HEIGHT = 0.02f;
        private const float GAP_WIDTH = 0.01f;
        /// <summary>
        /// Only the first page reserves this band, framed in dark blue, above its diagrams.
        /// </summary>
        private const float TOP_PAGE_HEADER_HEIGHT = 0.2f;
        private const float GAP_BETWEEN_DIAGRAMS = 0.05f;

        /// <summary>
        /// Width of each of the two side diagrams. With a 0.6 profile, the paver-stop diagram spans
        /// 0.65 to 0.8 and the quality diagram 0.85 to 1.0, which leaves the rotated direction
        /// label at 0.825 between them.
        /// </summary>
        private readonly float DIAGRAMS_WIDTH = 0.14999999f;
        private const float PROFILE_WIDTH = 0.6f;

        /// <summary>
        /// One instance shared by every page of the report.
        /// </summary>
        private readonly PageSetup _defaultPageSetup = new PageSetup(0.1f);

        private readonly IProjectRenderer _projectRenderer;

        private PageDecorator _defaultPageDecorator;

        /// <summary>
        /// Reset at the start of BuildReport and set by Abort; it is read only in the segment loop
        /// condition, so the page being drawn still completes.
        /// </summary>
        private bool _isAborted;

        public string ReportName { get { return "BMVI Standard"; } }

      
        /// <summary>
        /// Candidate tick spacings for the station scale; RenderDistanceScale takes the first one
        /// that gives fewer than ten intervals per segment and stays at 1 if none does.
        /// </summary>
        private readonly double[] diagramDistanceSteps = new double[]
            {
                1,
                2,
                5,
                10,
                20,
                50,
                100,
                200,
                500,
                1000,
                2000,
                5000
            };

        public BmviStandardReport(IProjectRenderer projectRenderer)
        {
            _projectRenderer = projectRenderer;
        }

        public void BuildReport(IProjectManager projectManger, IModuleManager moduleManager, ReportCreator reportCreator, IReportProgressListener progressListener)
        {
            _isAborted = false;
            IProjectDataProvider data = projectManger.CurrentProject;
            ApplicationSettings settings = projectManger.ApplicationSettings;
            // May be null; RenderQualityFactor then draws only the empty frame.
            QualityResult qualityResult = moduleManager.GetModuleData<QualityResult>(true);

            _defaultPageDecorator = InitDefaultPageDecorator(data);

            progressListener.SetProgressPercentage(0);
            // Rendered once and placed on every page.
            Image colorScale = RenderColorScale();

            double segmentLength = 100;
            int index = 1;
            // Rounds up so a partial last segment still gets a page: a total distance of 250 gives
            // 3 segments, and the last covers 200 to 300 past StartDistance. A distance of zero
            // gives no pages and leaves progress at 0.
            int numberOfSegments = (int)Math.Ceiling(data.MetaInformation.TotalDistance / segmentLength);
            for (double distanceInSegment = 0; distanceInSegment < data.MetaInformation.TotalDistance && !_isAborted; distanceInSegment += segmentLength)
            {
                // The loop counts relative offsets; adding StartDistance turns them into absolute
                // stations.
                double startDistance = data.MetaInformation.StartDistance + distanceInSegment;
                double endDistance = startDistance + segmentLength;

                // Later pages use the full height down to 0.9.
                RectangleF diagramArea = new RectangleF(0, 0, PROFILE_WIDTH, DIAGRAM_END_POSITION);
                // The first page is already current, so it is used as is rather than advanced; its
                // diagrams start below the header band and still end at 0.9 (0.2 + 0.7).
                if (distanceInSegment == 0)
                {
                    reportCreator.CurrentPage.Decorator = _defaultPageDecorator;
                    reportCreator.CurrentPage.Setup = _defaultPageSetup;
                    reportCreator.CurrentPage.DrawRect(Pens.DarkBlue, new RectangleF(0, 0, 1, TOP_PAGE_HEADER_HEIGHT));
                    diagramArea = new RectangleF(0, TOP_PAGE_HEADER_HEIGHT, PROFILE_WIDTH, 0.7f);
                }
                else
                {
                    // Each new page gets the same decorator and setup as the first.
                    reportCreator.GotoNextPage();
                    reportCreator.CurrentPage.Decorator = _defaultPageDecorator;
                    reportCreator.CurrentPage.Setup = _defaultPageSetup;
                }


                RenderProfileOnPage(projectManger, reportCreator.CurrentPage, diagramArea, startDistance, endDistance);


                // Longest stop over the whole project rather than the segment, so stop bars on
                // every page share one scale.
                long maxDuration = 0;
                foreach (PaverStop paverStop in data.PaverStops)
                {
                    maxDuration = Math.Max((long)paverStop.Duration.TotalMilliseconds, maxDuration);
                }

                // Starts DIAGRAM_AXIS_WIDTH to the right of the profile area: 0.6 + 0.05 = 0.65.
                RenderPaverStopDiagram(data.PaverStops, reportCreator.CurrentPage, new RectangleF(diagramArea.Right + DIAGRAM_AXIS_WIDTH, diagramArea.Top, DIAGRAMS_WIDTH, diagramArea.Height), startDistance, endDistance, maxDuration);


                reportCreator.CurrentPage.DrawString("Einbaurichtung", DIAGRAM_AXIS_TITLE_FONT, new PointF(1 - DIAGRAMS_WIDTH - 0.025f, diagramArea.Top + diagramArea.Height / 2), Anchor.Center, -90);
                // The temperature axis is fixed to 0 to 200 °C, independent of the profile's min
                // and max settings.
                RenderQualityFactor(qualityResult, reportCreator.CurrentPage, new RectangleF(1 - DIAGRAMS_WIDTH, diagramArea.Top, DIAGRAMS_WIDTH, diagramArea.Height), startDistance, endDistance, 0, 200);

                // Places the colour bar from 0.14242 to 0.44242 across and at 0.91 down, just
                // under the diagrams' 0.9 bottom; the min and max labels sit one gap outside each
                // end.
                float startOffset = 0.14242f;
                float scaleTop = 0.90999997f;

                reportCreator.CurrentPage.DrawString(settings.ProfileMinTemperature.ToString() + "°C", COLOR_SCALE_FONT,
                new PointF(startOffset - GAP_WIDTH, scaleTop), Anchor.TopRight);

                reportCreator.CurrentPage.AddImage(colorScale, new RectangleF(startOffset, scaleTop, COLOR_SCALE_WIDTH, COLOR_SCALE_HEIGHT));
                reportCreator.CurrentPage.DrawString(settings.ProfileMaxTemperature.ToString() + "°C", COLOR_SCALE_FONT,
                new PointF(startOffset + COLOR_SCALE_WIDTH + GAP_WIDTH, scaleTop), Anchor.TopLeft);

                // Integer percentage after each finished page: with 3 segments it reports 33, 66
                // and 100.
                progressListener.SetProgressPercentage((100 * index) / (numberOfSegments));
                ++index;
            }
        }

        /// <summary>
        /// Builds meta information limited to the segment range from the project's own, renders it
        /// into a 1000×500 bitmap, then rotates it by 90° so the 1000-pixel side runs down the page
        /// like the station scale.
        /// </summary>
        private Image RenderSegmentImage(IProjectManager manager, double startDistance, double endDistance)
        {
            IProjectDataProvider projectData = manager.CurrentProject;
            Bitmap img = new Bitmap(1000, 500);

            ProjectMetaInformationBuilder metaInformationBuilder = new ProjectMetaInformationBuilder(projectData.MetaInformation);
            metaInformationBuilder.SetRange(startDistance, endDistance);
            ProjectMetaInformation metaInformation = metaInformationBuilder.Create();

            _projectRenderer.RenderProfile(img, metaInformation);
            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return img;
        }

        private Image RenderColorScale()
        {
            // Renders 20×300 and rotates to 300×20, a horizontal bar that matches the wide, flat
            // COLOR_SCALE_WIDTH by COLOR_SCALE_HEIGHT slot it is drawn into.
            Bitmap img = new Bitmap(20, 300);
            _projectRenderer.RenderColorScheme(img, false);
            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return img;
        }

        private void RenderProfileOnPage(IProjectManager manager, PageRenderer page, RectangleF drawingArea, double startDistance, double endDistance)
        {
            Image profileImage = RenderSegmentImage(manager, startDistance, endDistance);

            // Leaves 0.05656 + DIAGRAM_AXIS_WIDTH on the left for station labels and the header
            // and axis rows on top. For the first page, drawing area (0, 0.2, 0.6, 0.7) gives plot
            // X 0.10656, width 0.49344, Y 0.27 and height 0.63.
            RectangleF plotArea = new RectangleF
            {
                X = drawingArea.X + 0.05656f + DIAGRAM_AXIS_WIDTH
            };
            plotArea.Width = drawingArea.Right - plotArea.Left;
            plotArea.Y = drawingArea.Y + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT;
            plotArea.Height = drawingArea.Bottom - plotArea.Top;

            // render profile
            page.AddImage(profileImage, plotArea);

            // Both scales repeat the plot-area offsets, so their labels line up with the image
            // edges.
            RenderDistanceScale(page, drawingArea, startDistance, endDistance);
            RenderWidthScale(page, drawingArea, manager.CurrentProject.MetaInformation.PavingWidth);
        }

        private void RenderDistanceScale(PageRenderer page, RectangleF drawingArea, double startDistance, double endDistance)
        {
            PointF titlePosition = new PointF(drawingArea.Left, drawingArea.Top + drawingArea.Height / 2);
            page.DrawString("Station [m]", DIAGRAM_AXIS_TITLE_FONT, titlePosition, Anchor.TopCenter, -90);

            double distanceInSegment = endDistance - startDistance;
            // Example: a 100 m segment divides to exactly 10 at step 10, which is not below 10, so
            // step 20 is chosen.
            double distanceStep = diagramDistanceSteps[0];
            for (int index = 0; index < diagramDistanceSteps.Length; index++)
            {
                if (distanceInSegment / diagramDistanceSteps[index] < 10)
                {
                    distanceStep = diagramDistanceSteps[index];
                    break;
                }
            }


            // Next multiple of the step strictly above startDistance: start 100 with step 20 gives
            // 120, and start 105 also gives 120. The start station itself gets no label.
            double firstScaleDistance = startDistance - (startDistance % distanceStep) + distanceStep;

            // Same height as the profile plot area, so the labels track the image.
            float height = drawingArea.Height - DIAGRAM_AXIS_HEIGHT - DIAGRAM_HEADER_HEIGHT;
            // Right-anchored labels end GAP_WIDTH to the left of the plot edge.
            float x = drawingArea.Left + 0.05656f + DIAGRAM_AXIS_WIDTH - GAP_WIDTH;
            for (double currentDistance = firstScaleDistance; currentDistance < endDistance; currentDistance += distanceStep)
            {
                // Example: start 100, end 200 and tick 120 give 0.2, which places the label a
                // fifth of the way down the plot.
                double distancePercentage = (currentDistance - startDistance) / (endDistance - startDistance);

                float labelPosY = drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT + height * (float)distancePercentage;

                string distanceString = currentDistance.ToString();
                page.DrawString(distanceString, DIAGRAM_AXIS_TICK_FONT, new PointF(x, labelPosY), Anchor.CenterRight);
            }
        }

        private void RenderWidthScale(PageRenderer page, RectangleF drawingArea, double pavingWidth)
        {
            // Equals the profile plot width.
            float width = drawingArea.Width - DIAGRAM_AXIS_WIDTH - 0.05656f;

            // Centres the title over the plot area rather than over the whole drawing area.
            PointF titlePosition = new PointF(drawingArea.Right - width / 2, drawingArea.Top);
            page.DrawString("Einbaubreite [m]", DIAGRAM_AXIS_TITLE_FONT, titlePosition, Anchor.TopCenter);

            double scaleStep = 1;
            float y = drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT - GAP_WIDTH;
            // One label per metre from 0 up to but not including pavingWidth: a 4.5 m width gets
            // labels 0.0 to 4.0 at fractions 0, 0.222 and so on up to 0.889. A width of 0 gets
            // none.
            for (double currentDistance = 0; currentDistance < pavingWidth; currentDistance += scaleStep)
            {
                double distancePercentage = currentDistance / pavingWidth;

                float labelPosX = drawingArea.Left + 0.05656f + DIAGRAM_AXIS_WIDTH + width * (float)distancePercentage;
                string xString = currentDistance.ToString("0.0");
                page.DrawString(xString, DIAGRAM_AXIS_TICK_FONT, new PointF(labelPosX, y), Anchor.BottomCenter);
            }
        }

        private void RenderPaverStopDiagram(PaverStop[] paverStops, PageRenderer page, RectangleF drawingArea,
            double startDistance, double endDistance, double maxDuration)
        {

            // The frame and labels are drawn even for segments with no stops.
            RectangleF plotArea = new RectangleF(
                drawingArea.Left,
                drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT,
                drawingArea.Width,
                drawingArea.Height - DIAGRAM_HEADER_HEIGHT - DIAGRAM_AXIS_HEIGHT);
            page.DrawRect(Pens.Black, plotArea);


            page.DrawString("Fertigerstopps", DIAGRAM_AXIS_TICK_FONT, new PointF(drawingArea.Left + drawingArea.Width / 2, drawingArea.Top + COLOR_SCALE_HEIGHT), Anchor.Center);
            page.DrawString("Zeit [m]", DIAGRAM_AXIS_TICK_FONT, new PointF(drawingArea.Left + drawingArea.Width / 2, drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT - GAP_WIDTH), Anchor.BottomCenter);

            double distanceInSegment = endDistance - startDistance;
            // Add new data to the diagram
            foreach (PaverStop paverStop in paverStops)
            {
                // Stops are expected in ascending distance order: the first one past endDistance
                // ends the method, so no later stop is drawn.
                double distance = paverStop.Distance;
                double duration = paverStop.Duration.TotalMilliseconds;
                if (distance < startDistance)
                {
                    continue; // skip data until we reach the starting point
                }
                if (distance > endDistance)
                {
                    return;
                }

                float y = plotArea.Top + (float)((distance - startDistance) / distanceInSegment) * plotArea.Height;
                // Bar length is the stop's share of the longest stop: 30 s against a 120 s maximum
                // reaches a quarter of the width.
                float x = plotArea.Left + (float)((duration / maxDuration)) * plotArea.Width;

                page.DrawLine(Pens.Red, new PointF(plotArea.Left, y), new PointF(x, y));
            }
        }

        private void RenderQualityFactor(QualityResult qualityResult, PageRenderer page, RectangleF drawingArea,
            double startDistance, double endDistance, double minTemperature, double maxTemperature)
        {

            RectangleF plotArea = new RectangleF(
                drawingArea.Left,
                drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT,
                drawingArea.Width,
                drawingArea.Height - DIAGRAM_HEADER_HEIGHT - DIAGRAM_AXIS_HEIGHT);
            page.DrawRect(Pens.Black, plotArea);

            page.DrawString("Qualitätsfaktor", DIAGRAM_AXIS_TICK_FONT, new PointF(drawingArea.Left + drawingArea.Width / 2, drawingArea.Top + COLOR_SCALE_HEIGHT), Anchor.Center);
            page.DrawString("Temperatur [°C]", DIAGRAM_AXIS_TICK_FONT, new PointF(drawingArea.Left + drawingArea.Width / 2, drawingArea.Top + DIAGRAM_HEADER_HEIGHT + DIAGRAM_AXIS_HEIGHT - GAP_WIDTH), Anchor.BottomCenter);

            // Without quality data only the frame and titles appear.
            if (qualityResult is null)
            {

                return;
            }


            double distanceInSegment = endDistance - startDistance;
            double temperatureRange = maxTemperature - minTemperature;

            // Add new data to the diagram
            float maxX = 0f;
            float upperAvgX = 0f;
            float avgX = 0f;
            float lowerAvgX = 0f;
            float minX = 0f;
            float y2 = 0f;

            // The first in-range sample only records a start point; each later sample draws five
            // segments from the previous point, so the curves begin at the first sample inside the
            // segment.
            bool isFirstIteration = true;

            for (int i = 0; i < qualityResult.DistanceArray.Length; i++)
            {
                double distance = qualityResult.DistanceArray[i];

                if (distance < startDistance)
                {
                    continue; // skip data until we reach the starting point
                }

                // Same ordering expectation as the paver-stop diagram.
                if (distance > endDistance)
                {
                    return;
                }

                float y = plotArea.Top + (float)((distance - startDistance) / distanceInSegment) * plotArea.Height;
                // Values map linearly onto the width: 50 °C on the 0 to 200 range lands a quarter
                // of the way across. The five value arrays are read at the same index i as
                // DistanceArray.
                float newMaxX = plotArea.Left + (float)((qualityResult.MaxValues[i] - minTemperature) / temperatureRange) * plotArea.Width;
                float newUpperAvgX = plotArea.Left + (float)((qualityResult.UpperAverages[i] - minTemperature) / temperatureRange) * plotArea.Width;
                float newAvgX = plotArea.Left + (float)((qualityResult.Average[i] - minTemperature) / temperatureRange) * plotArea.Width;
                float newLowerAvgX = plotArea.Left + (float)((qualityResult.LowerAverages[i] - minTemperature) / temperatureRange) * plotArea.Width;
                float newMinX = plotArea.Left + (float)((qualityResult.MinValues[i] - minTemperature) / temperatureRange) * plotArea.Width;

                if (!isFirstIteration)
                {
                    // Maximum is red, the upper and lower averages light grey, the average black
                    // and the minimum blue.
                    page.DrawLine(Pens.Red, new PointF(maxX, y2), new PointF(newMaxX, y));
                    page.DrawLine(Pens.LightGray, new PointF(upperAvgX, y2), new PointF(newUpperAvgX, y));
                    page.DrawLine(Pens.Black, new PointF(avgX, y2), new PointF(newAvgX, y));
                    page.DrawLine(Pens.LightGray, new PointF(lowerAvgX, y2), new PointF(newLowerAvgX, y));
                    page.DrawLine(Pens.Blue, new PointF(minX, y2), new PointF(newMinX, y));
                }

                y2 = y;
                maxX = newMaxX;
                upperAvgX = newUpperAvgX;
                avgX = newAvgX;
                lowerAvgX = newLowerAvgX;
                minX = newMinX;
                isFirstIteration = false;
            }
        }

        /// <summary>
        /// Page number as "Seite N" in the bottom right corner, and the creation date prefixed with
        /// the roadway id in the bottom left.
        /// </summary>
        private PageDecorator InitDefaultPageDecorator(IProjectDataProvider dataProvider)
        {
            PageDecorator decorator = new PageDecorator();

            decorator.AddDecoration(new PageNumberDecoration(new PointF(1f, 1f))
            {
                Anchor = Anchor.BottomRight,
                Prefix = "Seite ",
                NumberingMode = PageNumberingMode.PageNumber
            });
            decorator.AddDecoration(new DateDecoration(new PointF(0f, 1f))
            {
                Anchor = Anchor.BottomLeft,
                Prefix = dataProvider.MetaInformation.RoadWayId + ", Erstelldatum: "
            });

            return decorator;
        }

        public PluginPreferencesView[] PreferencesViews
        {
            // No preference pages; a new empty array on each call.
            get { return new PluginPreferencesView[0]; }
        }
    
        public void Abort()
        {
            // Only sets the flag; BuildReport stops before its next page.
            _isAborted = true;
        }
    }
}
