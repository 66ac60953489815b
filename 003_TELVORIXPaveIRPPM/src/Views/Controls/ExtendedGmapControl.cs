/*
 * A WinForms map control built on GMap.NET's GMapControl that layers a project's profile track,
 * optional direction marks, points of interest, a hover marker and job-site markers over the map,
 * and paints edge arrows toward project locations outside the view. SetDataProviders rebuilds the
 * marker, area and direction overlays from a data provider's profile segments, drawing outlines or
 * plain routes depending on IsGpsSmoothed. SetProjectLocations fills the job-site overlay and the
 * location list that OnPaint reads. The Show* properties only toggle visibility, so data must be
 * set through the methods. ReloadMapAndWait depends on the tile-load-complete handler setting
 * reloadDone.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK.Data;
using CybeNor.SDK.WCF.Contracts;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    public class ExtendedGmapControl : GMapControl
    {
        /// <summary>
        /// Distances compared with GeoCoordinate.GetDistanceTo results, so in metres:
        /// CreateDirectionArrows skips more than 10 before starting an arrow, and an arrow must be
        /// longer than 2.
        /// </summary>
        private const double DIRECTION_ARROW_LENGTH = 2;
        private const double DIRECTION_SPACING_LENGTH = 10;

        /// <summary>
        /// Points that OnPaint turns into edge arrows; the add, clear and set methods lock this
        /// list while changing it.
        /// </summary>
        private readonly List<PointLatLng> projectLocations = new List<PointLatLng>();
        /// <summary>
        /// PointLatLng.Empty means there is no current project, and DrawProjectLocationPointer then
        /// draws nothing for it.
        /// </summary>
        private PointLatLng currentProjectLocation = PointLatLng.Empty;

        /// <summary>
        /// Four orientations of one image, made in the constructor by rotating or flipping separate
        /// clones.
        /// </summary>
        private readonly Bitmap arrowRight;
        private readonly Bitmap arrowTop;
        private readonly Bitmap arrowLeft;
        private readonly Bitmap arrowBottom;

        /// <summary>
        /// For this set the unrotated image serves as the left arrow, so its flips and rotations
        /// mirror those of the set above.
        /// </summary>
        private readonly Bitmap currentArrowLeft;
        private readonly Bitmap currentArrowRight;
        private readonly Bitmap currentArrowTop;
        private readonly Bitmap currentArrowBottom;

        /// <summary>
        /// The overlays are added to the map in the constructor, with the marker overlay added
        /// last.
        /// </summary>
        private readonly GMapOverlay markerOverlay = new GMapOverlay();
        private readonly GMapOverlay areaOverlay = new GMapOverlay();
        private readonly GMapOverlay projectsOverlay = new GMapOverlay();
        private readonly GMapOverlay directionOverlay = new GMapOverlay();
        /// <summary>
        /// Holds the data provider, colour mapping, data mode and hovered distance that the
        /// properties below forward to.
        /// </summary>
        private readonly ProfileOverlay profileOverLay = new ProfileOverlay();
        private readonly Bitmap mapMarkerImage;
        private readonly Bitmap jobSiteImage;

        /// <summary>
        /// Created in InitializeComponent, which must run before the constructor sets its image.
        /// </summary>
        private PictureBox mapCenterButton;

        /// <summary>
        /// One marker reused for every hover position; SetDataProviders re-adds it after clearing
        /// markerOverlay.
        /// </summary>
        private readonly GMarkerGoogle distanceHoverMarker;

        private bool showProjects;
        private bool showTrace;
        private bool showProfile;
        private bool showDirection;
        /// <summary>
        /// Set false by ReloadMapAndWait before reloading and true by the tile-load-complete
        /// handler.
        /// </summary>
        private bool reloadDone;

        public PointLatLng CurrentProjectLocation
        {
            get => currentProjectLocation;
            set => currentProjectLocation = value;
        }

        public event EventHandler OnCenterMap;

        public ColorMapping ColorMapping
        {
            get => profileOverLay.ColorMapping;
            set
            {
                profileOverLay.ColorMapping = value;
                Invalidate();
            }
        }

        public DataMode DataMode
        {
            get => profileOverLay.DataMode;
            set
            {
                profileOverLay.DataMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Setting this also moves the hover marker to the profile row at that distance; a negative
        /// value hides it.
        /// </summary>
        public double HoveredDistance
        {
            get => profileOverLay.HoveredDistance;
            set
            {
                profileOverLay.HoveredDistance = value;
                SetDistanceHoverMarker(value);
                Invalidate();
            }
        }

        public bool ShowProjects
        {
            get => showProjects;
            set
            {
                showProjects = value;
                projectsOverlay.IsVisibile = value;
            }
        }

        public bool ShowTrace
        {
            get => showTrace;
            set
            {
                showTrace = value;
                areaOverlay.IsVisibile = value;
            }
        }

        public bool ShowDirection
        {
            get => showDirection;
            set
            {
                showDirection = value;
                directionOverlay.IsVisibile = value;
            }
        }

        public bool ShowProfile
        {
            get => showProfile;
            set
            {
                showProfile = value;
                profileOverLay.IsVisibile = value;
            }
        }

        /// <summary>
        /// Read only when SetDataProviders runs, so a change takes effect on the next call to it.
        /// </summary>
        public bool IsGpsSmoothed { get; set; }

        public ExtendedGmapControl()
        {
            InitializeComponent();
            arrowRight = MapImages.ProjectArrow;
            // RotateFlip changes a bitmap in place, so each orientation needs its own clone or all
            // four would share one rotated image.
            arrowLeft = (Bitmap)arrowRight.Clone();
            arrowTop = (Bitmap)arrowRight.Clone();
            arrowBottom = (Bitmap)arrowRight.Clone();

            // From the image used unrotated for the right arrow, 270 degrees gives up, 90 degrees
            // gives down and a horizontal flip gives left.
            arrowTop.RotateFlip(RotateFlipType.Rotate270FlipNone);
            arrowLeft.RotateFlip(RotateFlipType.RotateNoneFlipX);
            arrowBottom.RotateFlip(RotateFlipType.Rotate90FlipNone);

            currentArrowLeft = MapImages.CurrentProjectArrow;
            currentArrowRight = (Bitmap)MapImages.CurrentProjectArrow.Clone();
            currentArrowTop = (Bitmap)MapImages.CurrentProjectArrow.Clone();
            currentArrowBottom = (Bitmap)MapImages.CurrentProjectArrow.Clone();

            currentArrowRight.RotateFlip(RotateFlipType.RotateNoneFlipX);
            currentArrowTop.RotateFlip(RotateFlipType.Rotate90FlipNone);
            currentArrowBottom.RotateFlip(RotateFlipType.Rotate270FlipNone);

            mapMarkerImage = MapImages.MapMarker;
            jobSiteImage = MapImages.PPM_POI_32;

            // Starts hidden at an empty point until a hovered distance resolves to a row with a
            // valid location.
            distanceHoverMarker = new GMarkerGoogle(PointLatLng.Empty, MapImages.HoverMarker) { IsVisible = false };

            mapCenterButton.Image = MapImages.CenterMapIcon;
            mapCenterButton.BackColor = Color.Transparent;

            Overlays.Add(profileOverLay);
            Overlays.Add(areaOverlay);
            Overlays.Add(directionOverlay);
            Overlays.Add(projectsOverlay);
            Overlays.Add(markerOverlay);

            // The tile-load-complete event is the signal ReloadMapAndWait polls for.
            OnTileLoadComplete += ExtendedGmapControl_OnTileLoadComplete;
        }

        public void ClearProjectLocations()
        {
            lock (projectLocations)
                projectLocations.Clear();
        }

        /// <summary>
        /// Projects missing either latitude or longitude are ignored.
        /// </summary>
        public void AddProjectLocation(ProjectInfo project)
        {
            if (!project.GPSLatitude.HasValue || !project.GPSLongitude.HasValue)
                return;

            lock (projectLocations)
                projectLocations.Add(new PointLatLng(project.GPSLatitude.Value, project.GPSLongitude.Value));
        }

        public void AddProjectLocation(double latitude, double longitude)
        {
            lock (projectLocations)
                projectLocations.Add(new PointLatLng(latitude, longitude));
        }

        /// <summary>
        /// Re-runs itself on the UI thread when needed, then replaces both the job-site markers and
        /// the location list together so they stay in step.
        /// </summary>
        public void SetProjectLocations(IList<ProjectMetaInformation> projects)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { SetProjectLocations(projects); }));
                return;
            }

            lock (projectLocations)
            {
                projectLocations.Clear();
                projectsOverlay.Markers.Clear();
                foreach (ProjectMetaInformation info in projects)
                {
                    // Only projects with a known location get a marker; each carries its metadata
                    // in Tag and shows a tooltip built from it.
                    if (info.ProjectLocation != null && info.ProjectLocation != GeoCoordinate.Unknown)
                    {
                        GMarkerGoogle marker = new GMarkerGoogle(new PointLatLng(info.ProjectLocation.Latitude, info.ProjectLocation.Longitude),
                            jobSiteImage)
                        {
                            Tag = info
                        };
                        marker.ToolTip = new GMapToolTip(marker);
                        marker.ToolTipText = CreateTooltipTextFromProjectMeta(info);
                        projectsOverlay.Markers.Add(marker);
                        projectLocations.Add(marker.Position);
                    }
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds every track overlay from scratch; the current project location becomes the
        /// centre of the bounding area, which OnPaint draws with the current-project arrows.
        /// </summary>
        public void SetDataProviders(IProjectDataProvider currentProject)
        {
            profileOverLay.DataProvider = currentProject;
            if (currentProject == null || currentProject.BoundingArea == null)
                currentProjectLocation = PointLatLng.Empty;
            else
                currentProjectLocation = new PointLatLng(
                    currentProject.BoundingArea.Center.Latitude,
                    currentProject.BoundingArea.Center.Longitude);

            // Clearing also removes the shared hover marker, so it is added back at once.
            markerOverlay.Clear();
            markerOverlay.Markers.Add(distanceHoverMarker);

            // currentProject is null when the current project is cleared, and then has no points of
            // interest.
            if (currentProject != null && currentProject.MetaInformation != null)
            {
                foreach (PointOfInterest pointOfInterest in currentProject.MetaInformation.PointsOfInterest)
                {
                    if (pointOfInterest.Location != GeoCoordinate.Unknown)
                    {
                        markerOverlay.Markers.Add(new GMarkerGoogle(new PointLatLng(pointOfInterest.Location.Latitude,
                            pointOfInterest.Location.Longitude), mapMarkerImage)
                        { Tag = pointOfInterest });
                    }
                }
            }

            areaOverlay.Clear();
            directionOverlay.Clear();
            ProfileSegment lastSegment = null;

            // The builder is chosen once: outlines when smoothed, centre-line routes otherwise.
            Func<ProfileSegment, MapRoute> createMapMarker;
            if (IsGpsSmoothed)
                createMapMarker = (s) => CreateSegmentPolygon(s);
            else
                createMapMarker = (s) => CreateSegmentRouteNotSmoothed(s);

            // A null provider leaves the area and direction overlays empty after the clears above.
            if (currentProject != null)
            foreach (ProfileSegment segment in currentProject.ProfileSegments)
            {
                // A null route means the segment had no usable points; lastSegment is then not
                // updated, so the next connector joins the last segment that did produce a shape.
                MapRoute route = createMapMarker(segment);
                if (route != null)
                {
                    // Only outlines get direction arrows; routes from the unsmoothed builder go to
                    // Routes without them.
                    GMapPolygon polygon = route as GMapPolygon;
                    if (polygon != null)
                    {
                        areaOverlay.Polygons.Add(polygon);
                        foreach (GMapPolygon arrow in CreateDirectionArrows(segment))
                        {
                            directionOverlay.Polygons.Add(arrow);
                        }
                    }
                    else
                    {
                        GMapRoute route2 = route as GMapRoute;
                        if (route2 != null)
                            areaOverlay.Routes.Add(route2);
                    }

                    // Joins the end of the previous drawn segment to the start of this one.
                    if (lastSegment != null)
                    {
                        GMapPolygon connector = CreateSegmentConnector(lastSegment, segment);
                        if (connector != null)
                            areaOverlay.Polygons.Add(connector);
                    }

                    lastSegment = segment;
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Walks rows with at least two spots and a known location in two alternating phases: first
        /// it waits for a row more than 10 m from the anchor and makes it the new anchor, then for
        /// a row more than 2 m away, draws an arrow to it and makes it the anchor. With rows every
        /// 1 m from 0, the anchor moves to 11, an arrow is drawn from 11 to 14, and the next anchor
        /// is 25.
        /// </summary>
        private IEnumerable<GMapPolygon> CreateDirectionArrows(ProfileSegment segment)
        {
            bool moveFirst = true;

            ProfileRow lastValidRow = null;
            List<GMapPolygon> results = new List<GMapPolygon>();

            foreach (ProfileRow row in segment.ProfileRows)
            {
                if (row.Spots.Length < 2 || row.Location == GeoCoordinate.Unknown)
                    continue;

                if (lastValidRow == null)
                {
                    lastValidRow = row;
                    continue;
                }

                double distance = lastValidRow.Location.GetDistanceTo(row.Location);
                if (moveFirst && distance > DIRECTION_SPACING_LENGTH)
                {
                    lastValidRow = row;
                    moveFirst = false;
                }
                else if (!moveFirst && distance > DIRECTION_ARROW_LENGTH)
                {
                    // The outline goes first spot, tip, last spot, tip, so with a transparent fill
                    // only a V pointing along the direction of travel is stroked.
                    GMapPolygon gMapPolygon = new GMapPolygon(new List<PointLatLng>()
                    {
                        new PointLatLng(lastValidRow.Spots.First().Location.Latitude, lastValidRow.Spots.First().Location.Longitude),
                        new PointLatLng(row.Location.Latitude, row.Location.Longitude),
                        new PointLatLng(lastValidRow.Spots.Last().Location.Latitude, lastValidRow.Spots.Last().Location.Longitude),
                        new PointLatLng(row.Location.Latitude, row.Location.Longitude)
                    }, "Arrow")
                    {
                        Fill = Brushes.Transparent,
                    };
                    gMapPolygon.Stroke.Width = 1;
                    gMapPolygon.Stroke.Color = Color.FromArgb(80, Color.Black);
                    results.Add(gMapPolygon);
                    lastValidRow = row;
                    moveFirst = true;
                }
            }

            return results;
        }

        /// <summary>
        /// Walks rows with spots and builds an outline from each row's first spot and last spot.
        /// </summary>
        private GMapPolygon CreateSegmentPolygon(ProfileSegment segment)
        {
            List<PointLatLng> points = new List<PointLatLng>();
            // First spots are appended and last spots inserted at the front, so rows A, B, C give
            // CL, BL, AL, AR, BR, CR and the outline runs down one edge and back up the other.
            foreach (ProfileRow row in segment.ProfileRows.Where(r => r.Spots.Length > 0))
            {
                GeoCoordinate right = row.Spots.First().Location;
                GeoCoordinate left = row.Spots.Last().Location;

                // A row with either edge unknown is left out entirely, keeping both edges the same
                // length.
                if (right == GeoCoordinate.Unknown || left == GeoCoordinate.Unknown)
                    continue;

                points.Add(new PointLatLng(right.Latitude, right.Longitude));
                points.Insert(0, new PointLatLng(left.Latitude, left.Longitude));
            }

            // Null tells SetDataProviders the segment has nothing to draw.
            if (points.Count == 0)
                return null;

            return new GMapPolygon(points, "Segment")
            {
                Fill = Brushes.Transparent,
                Stroke = new Pen(segment.Color, 2)
            };
        }

        /// <summary>
        /// A black line through the centre locations of rows whose location is known; null when
        /// there are none.
        /// </summary>
        private GMapRoute CreateSegmentRouteNotSmoothed(ProfileSegment segment)
        {
            List<PointLatLng> points = new List<PointLatLng>();
            foreach (ProfileRow row in segment.ProfileRows.Where(r => r.Location != GeoCoordinate.Unknown))
            {
                GeoCoordinate geoCoordinate = row.Location;
                points.Add(new PointLatLng(geoCoordinate.Latitude, geoCoordinate.Longitude));
            }

            if (points.Count == 0)
                return null;

            return new GMapRoute(points, "Segment")
            {
                Stroke = new Pen(Color.Black, 3)
            };
        }

        /// <summary>
        /// A two-point outline from the end of one segment to the start of the next, with an arrow
        /// cap at its start; null if either end is unknown.
        /// </summary>
        private GMapPolygon CreateSegmentConnector(ProfileSegment first, ProfileSegment last)
        {
            if (first.LastValidLocation == GeoCoordinate.Unknown)
                return null;

            if (last.FirstValidLocation == GeoCoordinate.Unknown)
                return null;

            List<PointLatLng> points = new List<PointLatLng>();
            points.Add(new PointLatLng(first.LastValidLocation.Latitude, first.LastValidLocation.Longitude));
            points.Add(new PointLatLng(last.FirstValidLocation.Latitude, last.FirstValidLocation.Longitude));

            return new GMapPolygon(points, "Connector")
            {
                Stroke = new Pen(Color.FromArgb(70, Color.DarkBlue), 2)
                {
                    StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor
                }
            };
        }

        /// <summary>
        /// Re-runs itself on the UI thread when needed; the marker is hidden for a negative
        /// distance, no data provider, or a row without a valid location.
        /// </summary>
        private void SetDistanceHoverMarker(double hoveredDistance)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    SetDistanceHoverMarker(hoveredDistance);
                }));
                return;
            }

            if (hoveredDistance < 0 || profileOverLay.DataProvider == null)
            {
                distanceHoverMarker.IsVisible = false;
                return;
            }

            ProfileRow lastRow = profileOverLay.DataProvider.GetRowAtDistance(hoveredDistance);

            if (lastRow == null || !lastRow.Location.IsValid())
            {
                distanceHoverMarker.IsVisible = false;
                return;
            }

            distanceHoverMarker.Position = new PointLatLng(lastRow.Location.Latitude, lastRow.Location.Longitude);
            distanceHoverMarker.IsVisible = true;
        }

        /// <summary>
        /// Start date, paver, roadway and operator, one per line in that order.
        /// </summary>
        private string CreateTooltipTextFromProjectMeta(ProjectMetaInformation info)
        {
            StringBuilder tooltipBuilder = new StringBuilder();

            tooltipBuilder.AppendLine(info.StartDate.ToString());
            tooltipBuilder.AppendLine(info.PaverId);
            tooltipBuilder.AppendLine(info.RoadWayId);
            tooltipBuilder.AppendLine(info.Operator);
            return tooltipBuilder.ToString();
        }

        /// <summary>
        /// Paints after the base map and only when projects are shown; other locations come first
        /// and the current one last so its arrow is drawn on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!showProjects)
                return;
            Graphics g = e.Graphics;
            try
            {
                foreach (PointLatLng projectLocation in projectLocations)
                {
                    // The current location is skipped here so it is drawn only once, with its own
                    // arrows.
                    if (projectLocation != currentProjectLocation)
                        DrawProjectLocationPointer(g, projectLocation, arrowLeft, arrowRight, arrowTop, arrowBottom);
                }

                DrawProjectLocationPointer(g, currentProjectLocation, currentArrowLeft, currentArrowRight, currentArrowTop, currentArrowBottom);
            }
            catch (Exception exception)
            {
                string message = exception.Message;
            }
        }

        /// <summary>
        /// Draws nothing for an empty location or one inside the view; otherwise places an arrow on
        /// the control's edge in the direction of the location from the view centre.
        /// </summary>
        private void DrawProjectLocationPointer(Graphics g, PointLatLng location, Bitmap left, Bitmap right, Bitmap top, Bitmap bottom)
        {
            if (location == PointLatLng.Empty)
                return;

            if (!ViewArea.Contains(location))
            {
                // Offset from the view centre in degrees, positive to the north and east.
                double middleLat = location.Lat - ViewArea.LocationMiddle.Lat;
                double middleLng = location.Lng - ViewArea.LocationMiddle.Lng;

                // The scaled ratio of latitude to longitude offset is compared with the control's
                // height-to-width ratio to choose an edge.
                double middleSlope = 1.7 * middleLat / middleLng;

                // Start with the arrow pinned toward both the side and the top or bottom matching
                // the offset's signs, half the free space from the centre.
                int arrowX = (int)Math.Sign(middleLng) * (Width - left.Width) / 2;
                int arrowY = (int)Math.Sign(middleLat) * (Height - left.Width) / 2;

                Bitmap arrowImg = right;

                // A steep offset pins to the top or bottom edge and slides x along the slope,
                // otherwise to the left or right edge and slides y. In a 300x200 control with
                // 20-pixel arrows and offset lat 1, lng 1: slope 1.7 exceeds 0.667, arrowY is 90,
                // arrowX is 52, giving x 192 and y 0.
                if (Math.Abs(middleSlope) > (double)Height / Width)
                {
                    arrowX = (int)(arrowY / middleSlope);
                    arrowImg = middleLat > 0 ? top : bottom;
                }
                else
                {
                    arrowY = (int)(middleSlope * arrowX);
                    arrowImg = middleLng > 0 ? right : left;
                }

                // Screen y grows downward, so arrowY is subtracted while arrowX is added.
                int x = (Width - left.Width) / 2 + arrowX;
                int y = (Height - left.Width) / 2 - arrowY;

                g.DrawImage(arrowImg, x, y);
            }
        }

        private void InitializeComponent()
        {
            this.mapCenterButton = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mapCenterButton)).BeginInit();
            this.SuspendLayout();
            // 
            // mapCenterButton
            // 
            this.mapCenterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mapCenterButton.Location = new System.Drawing.Point(272, 225);
            this.mapCenterButton.Name = "mapCenterButton";
            this.mapCenterButton.Size = new System.Drawing.Size(34, 34);
            this.mapCenterButton.TabIndex = 0;
            this.mapCenterButton.TabStop = false;
            this.mapCenterButton.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MapCenterButton_MouseClick);
            // 
            // ExtendedGmapControl
            // 
            this.Controls.Add(this.mapCenterButton);
            this.Name = "ExtendedGmapControl";
            this.Size = new System.Drawing.Size(309, 262);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ExtendedGmapControl_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.mapCenterButton)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only a left click raises OnCenterMap; centering is left to the subscribers.
        /// </summary>
        private void MapCenterButton_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                OnCenterMap?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears the flag, starts a reload and polls every 10 ms until tile loading completes; -1
        /// waits with no limit, otherwise it returns false once the timeout passes. It blocks the
        /// calling thread while polling.
        /// </summary>
        public bool ReloadMapAndWait(long timeOutMs = -1)
        {
            reloadDone = false;

            ReloadMap();

            Stopwatch sw = new Stopwatch();
            sw.Start();
            while (!reloadDone)
            {
                Thread.Sleep(10);
                if (timeOutMs > -1 && sw.ElapsedMilliseconds > timeOutMs)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Tries up to retries full reloads, each with its own timeout; zero retries returns false
        /// without reloading.
        /// </summary>
        public bool ReloadMapAndWait(long timeOutMs, int retries)
        {
            for (int i = 0; i < retries; i++)
                if (ReloadMapAndWait(timeOutMs))
                    return true;

            return false;
        }

        private void ExtendedGmapControl_OnTileLoadComplete(long ElapsedMilliseconds)
        {
            reloadDone = true;
        }

        /// <summary>
        /// Pressing the lowercase r key reloads the map tiles.
        /// </summary>
        private void ExtendedGmapControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 'r')
                ReloadMap();
        }

        /// <summary>
        /// Maps a pixel linearly across the visible area: x runs from Left over WidthLng and y runs
        /// down from Top over HeightLat, so the centre pixel of the control gives the centre of the
        /// view area.
        /// </summary>
        public GeoCoordinate GetCoordinateAtPoint(Point p)
        {
            double relativeX = (double)p.X / Width;
            double relativeY = (double)p.Y / Height;

            double lng = (relativeX * ViewArea.WidthLng + ViewArea.Left);

            return new GeoCoordinate(ViewArea.Top - relativeY * ViewArea.HeightLat, lng);
        }
    }
}
