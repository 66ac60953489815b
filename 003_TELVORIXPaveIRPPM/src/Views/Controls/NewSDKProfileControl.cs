/*
 * A Windows Forms user control that paints a profile bitmap supplied from outside and layers
 * several overlays on top of it: sensor-ignore edges with animated splitter handles, a rubber-band
 * rectangle, measurement rulers, recognized-pattern icons, points of interest and a hover line.
 * Mouse input is driven by a mode state machine. The public Activate methods pick a resting mode,
 * OnMouseDown switches to the matching Dragging mode, OnMouseMove updates the drag points or the
 * visible-sensor array, and OnMouseUp returns to the resting mode and raises events. Most
 * positions handed to listeners are fractions of the control's width and height. A lock shared by
 * the ProfileDataImage setter and OnPaint keeps the bitmap from being swapped during a paint, and
 * a 100 ms timer slides the splitter handles in or out one pixel per tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Contract;
using NLog;
using Cursor = System.Windows.Forms.Cursor;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// Every event this control raises passes the control itself as sender.
    /// </summary>
    public class NewSDKProfileControl : UserControl, IProfileControl
    {
        /// <summary>
        /// One image shared by all instances; its size fixes every pattern marker's bounds, and
        /// markers sit 2 pixels above the bottom edge.
        /// </summary>
        private static readonly Image PATTERN_MARKER_IMAGE = ControlResources.Pattern_Error;

        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Fonts, brushes and the string format are created once per instance and reused on every
        /// paint.
        /// </summary>
        private readonly Font FONT_NO_DATA = new Font("Arial", 12);
        private readonly Font POI_FONT = new Font(FontFamily.GenericSerif, 11, FontStyle.Regular);
        private readonly Font MEASURE_FONT = new Font("Arial", 10);
        private const int DragZoneWidth = 60;
        /// <summary>
        /// Fractional position of the last context-menu click, stored by OpenContextMenu and read
        /// by the POI, copy-GPS and map handlers after a menu item is chosen.
        /// </summary>
        private PointF locationOfContextMenuClick;
        private readonly SolidBrush POI_BRUSH_DARK = new SolidBrush(Color.Black);
        private readonly SolidBrush POI_BRUSH_LIGHT = new SolidBrush(Color.LightGray);
        /// <summary>
        /// Used only for the width label, so that its text runs along the vertical ruler.
        /// </summary>
        private readonly StringFormat VERTIVAL_STRING_FORMAT = new StringFormat(StringFormatFlags.DirectionVertical);
        /// <summary>
        /// The control's own copy of the bitmap; the setter disposes it when it is replaced.
        /// </summary>
        private Bitmap profileDataImage;

        /// <summary>
        /// Last seen mouse coordinates, used to drop move events that report an unchanged position,
        /// so no repeated tooltip requests or repaints follow.
        /// </summary>
        private int _MouseX_Old;
        private int _MouseY_Old;

        public event ProfileClickedHandler OnToolTipRequested;
        public event EventHandler<PatternMarkerHoveredEventArgs> PatternMarkerHovered;

        // Movement mode is used for start and end point while measure as well
        private MouseActionMode mouseActionMode;

        /// <summary>
        /// Snapshot taken when a top or bottom splitter drag starts; each move rebuilds the sensor
        /// flags from it, so the band can grow and shrink back during one drag.
        /// </summary>
        private bool[] visibleSensorsBackup;
        /// <summary>
        /// Pixel heights of the hidden top and bottom sensor bands, written by DrawIgnoreEdges and
        /// read by the drag-zone hit tests, so hit tests use the state of the last paint.
        /// </summary>
        private int topAreaHeight;
        private int bottomAreaHeight;
        /// <summary>
        /// Targets for the timer animation: while true the handle grows to full height, while false
        /// it shrinks to zero.
        /// </summary>
        private bool topDragZoneVisible;
        private bool bottomDragZoneVisible;

        public event EventHandler OnVisibleSensorsChanged;

        /// <summary>
        /// True once a measure drag has been released; cleared by a new image, by entering measure
        /// mode and by any click.
        /// </summary>
        private bool rulersSet;

        private readonly Image splitterTop;
        private readonly Image splitterBottom;
        /// <summary>
        /// Current visible height in pixels of each splitter handle, kept between 0 and the handle
        /// image's height by Timer_Tick.
        /// </summary>
        private int topDragExtension;
        private int bottomDragExtension;
        private readonly Timer timer;

        public event ProfileZoomedHandler OnProfileZoomed;
        public event ProfileAreaEditedHandler OnAreaCreated;

        public event ProfileAreaEditedHandler OnAreaClicked;

        public event ProfileAreaEditedHandler OnAreaDeleted;

        public event ProfileAreaEditedHandler OnCommentRequested;
        public event ProfileClickedHandler OnCopyCoordinatesRequested;
        public event ProfileClickedHandler OnShowBingRequested;
        public event ProfileClickedHandler OnPointOfInterestCreated;
        public event PointOfInterestHandler OnPointOfInterestDeleted;

        public event ProfileMeasureHandler OnProfileMeasured;

        /// <summary>
        /// Drag corners in client pixels; the end point is clamped to the client area in
        /// OnMouseMove, the start point is the raw mouse-down location.
        /// </summary>
        private Point dragStartPoint;
        private Point dragEndPoint;
        /// <summary>
        /// Lock object shared by the ProfileDataImage setter and OnPaint.
        /// </summary>
        private readonly object semaphore = new object();

        #region c_view_components

        private System.Windows.Forms.ToolStripMenuItem markerDeleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markerCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addSpoiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeSpoiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyGpsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showBingToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Exposes the context menu so the host can inspect or extend it.
        /// </summary>
        public ContextMenuStrip MarkerContextMenu => contextMenuMarker;
        private ContextMenuStrip contextMenuMarker;
        #endregion

        #region public fields

        public bool IsNoDataAvailable { get; set; }
        public bool IgnoreSensorsInUI    { get; set; }

        /// <summary>
        /// One flag per sensor row, top to bottom; leading and trailing false entries form the
        /// hidden bands drawn by DrawIgnoreEdges. The setter keeps the given array reference, and
        /// splitter drags write into that same array through ApplyTempSensorArray.
        /// </summary>
        private bool[] visibleSensors = new bool[0];
        public bool[] VisibleSensors
        {
            get => visibleSensors;
            set
            {

                visibleSensors = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Each marker's VisibleBounds is in fractions of the control and is tested against
        /// fractional click positions.
        /// </summary>
        private ProfileMarkerViewArea[] viewMarkers = new ProfileMarkerViewArea[0];
        public ProfileMarkerViewArea[] Markers
        {
            get => viewMarkers;
            set
            {

                viewMarkers = value;
                Invalidate();
            }
        }

        /// <summary>
        /// DrawPointsOfInterest writes each POI's pixel DrawingBoundary during paint, and
        /// OpenContextMenu later hit-tests against it.
        /// </summary>
        private POIViewData[] pois = new POIViewData[0];
        public POIViewData[] PointsOfInterest
        {
            get => pois;
            set
            {

                pois = value;
                Invalidate();
            }
        }

        private RecognizedPatternViewData[] recognizedPatterns = new RecognizedPatternViewData[0];
        private RecognizedPatternMarker[] recognizedPatternMarkers = new RecognizedPatternMarker[0];

        /// <summary>
        /// The stored array is sorted by RelativeLocation, while the markers are built from the
        /// value in its incoming order. Their pixel bounds are computed from Width and Height at
        /// the time of assignment.
        /// </summary>
        public RecognizedPatternViewData[] RecognizedPatterns
        {
            get => recognizedPatterns;
            set
            {
                recognizedPatterns = value
                                    .OrderBy(p => p.RelativeLocation)
                                    .ToArray();
                recognizedPatternMarkers = value
                                          .Select(CreatePatternMarker)
                                          .ToArray();
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Pixel x of an externally set vertical hover line; a negative value means no line is
        /// drawn.
        /// </summary>
        private int hoveredDistancePosition = -1;

        #region native

        public NewSDKProfileControl()
        {
            // Must run first, because it creates the menu items whose localized texts are assigned
            // below.
            InitializeComponent();

            // (DoubleBuffered)
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer,
                     true);
            UpdateStyles();

            // The localized strings replace the placeholder texts set in InitializeComponent.
            markerCommentToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ProfileControlContextAddComment");

            addSpoiToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ProfileControlContextAddPOI");
            removeSpoiToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ProfileControlContextRemovePOI");
            markerDeleteToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ProfileControlContextRemoveMarker");

            copyGpsToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ProfileControlContextCopyGps");
            
            showBingToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("ShowLocationAtBingMaps");
            splitterTop = ControlResources.DragSplitterTopBlack;
            splitterBottom = ControlResources.DragSplitterBottomBlack;
            // The timer runs for the control's lifetime. Because each tick moves a handle by one
            // pixel, a handle h pixels tall takes h ticks to slide fully out; a 20-pixel image,
            // for example, would take two seconds.
            timer          = new Timer();
            timer.Tick     += Timer_Tick;
            timer.Interval = 100;
            timer.Start();

            logger.Debug("Profile instantiated.");
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            logger.Trace("User rotated mouse wheel on the Profile.");

            // Fraction of the width under the cursor; for example x = 150 in a 300-pixel-wide
            // control gives 0.5. A negative Delta, meaning the wheel was turned toward the user,
            // requests zoom-out.
            var center = e.X / (double) Width;
            FireProfileZoomed(center, e.Delta < 0);

            base.OnMouseWheel(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.X == _MouseX_Old && e.Y == _MouseY_Old)
                return;
            _MouseX_Old = e.X;
            _MouseY_Old = e.Y;

            // Clears the externally set hover line once the mouse moves over this control itself.
            if (hoveredDistancePosition > 0)
            {
                hoveredDistancePosition = -1;
                Invalidate();
            }

            switch (mouseActionMode)
            {
                case MouseActionMode.Normal:
                    // A hovered pattern marker takes precedence: its event is raised and no
                    // tooltip is requested.
                    var hoveredPatternMarker = GetHoveredPatternMarkerOrDefault(e.Location);
                    if (hoveredPatternMarker != null)
                    { 
                        PatternMarkerHovered?.Invoke(this, new PatternMarkerHoveredEventArgs(hoveredPatternMarker, e.Location));
                        return;
                    }

                    // Fractions are capped at 1, so under mouse capture a point past the right
                    // edge, such as x = 320 in a 300-pixel width, is reported as 1.
                    var xPos = (float) Math.Min(1, e.X / (float)Width);
                    var yPos = (float) Math.Min(1, e.Y / (float)Height);
                    OnToolTipRequested?.Invoke(this, new ProfileClickedEventArgs(new PointF(xPos, yPos)));
                    break;
                case MouseActionMode.DraggingMarker:
                case MouseActionMode.DraggingIgnore:
                case MouseActionMode.DraggingMeasure:
                    // Mouse capture keeps delivering moves outside the control during a drag, so
                    // the end point is clamped to 0..Width and 0..Height.
                    var mouseXMax = Math.Max(0, Math.Min(Width,  e.Location.X));
                    var mouseYMax = Math.Max(0, Math.Min(Height, e.Location.Y));
                    dragEndPoint = new Point(mouseXMax, mouseYMax);
                    Invalidate();
                    break;
                case MouseActionMode.DraggingTop:
                    // Rounds to the nearest row boundary. For example, with Height 100 and 10
                    // sensors each row is 10 pixels; at e.Y = 34 the index is int(3.4 + 0.5) = 3,
                    // so rows 0–2 are hidden and row 3 is forced visible.
                    var heightTopPerSensor = Height / (float) visibleSensors.Length;
                    var lastTopSensorOnScreenIndex = (int) (e.Y / heightTopPerSensor + 0.5f);
                    if (lastTopSensorOnScreenIndex >= visibleSensors.Length || lastTopSensorOnScreenIndex < 0)
                        return;
                    // Starting each move from the backup, rather than from the current flags, lets
                    // the band shrink again when the mouse moves back; forcing the boundary row
                    // visible keeps at least one row shown.
                    var visibleSensorsTopTemp = CreateTempSensorArray();
                    visibleSensorsTopTemp[lastTopSensorOnScreenIndex] = true;
                    for (var i = lastTopSensorOnScreenIndex - 1; i >= 0; i--)
                        visibleSensorsTopTemp[i] = false;
                    ApplyTempSensorArray(visibleSensorsTopTemp);
                    Invalidate();
                    break;
                case MouseActionMode.DraggingBottom:
                    var heightBottomPerSensor = Height / (float) visibleSensors.Length;
                    // Mirror of the top case, rounding the other way. With Height 100 and 10
                    // sensors, e.Y = 66 gives int(6.6 - 0.5) = 6, so row 6 stays visible and rows
                    // 7–9 are hidden.
                    var firstBottomSensorOnScreenIndex = (int) (e.Y / heightBottomPerSensor - 0.5f);

                    if (firstBottomSensorOnScreenIndex < 0 || firstBottomSensorOnScreenIndex >= visibleSensors.Length)
                        return;
                    var visibleSensorsBottomTemp = CreateTempSensorArray();
                    visibleSensorsBottomTemp[firstBottomSensorOnScreenIndex] = true;
                    for (var i = firstBottomSensorOnScreenIndex + 1; i < visibleSensorsBottomTemp.Length; i++)
                        visibleSensorsBottomTemp[i] = false;
                    ApplyTempSensorArray(visibleSensorsBottomTemp);
                    Invalidate();
                    break;
                case MouseActionMode.IgnoreSensors:
                    // The split cursor shows only over a handle while IgnoreSensorsInUI is set;
                    // anywhere else the cross cursor is shown.
                    if ((IsMouseInTopDragZone(e.X, e.Y) || IsMouseInBottomDragZone(e.X, e.Y)) && IgnoreSensorsInUI)
                        Cursor = Cursors.HSplit;
                    else
                        Cursor = Cursors.Cross;
                    break;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button starts a drag, and only from a resting mode other than Normal;
            // all other modes ignore the press.
            if (e.Button == MouseButtons.Left)
                switch (mouseActionMode)
                {

                    case MouseActionMode.IgnoreSensors:
                        if (IsMouseInTopDragZone(e.X, e.Y) && IgnoreSensorsInUI)
                        {
                            // The backup must be stored before the mode change, because
                            // DraggingTop moves read it through CreateTempSensorArray.
                            StoreVisibleSensors(true);
                            mouseActionMode = MouseActionMode.DraggingTop;
                        }
                        else if (IsMouseInBottomDragZone(e.X, e.Y) && IgnoreSensorsInUI)
                        {
                            StoreVisibleSensors(false);
                            mouseActionMode = MouseActionMode.DraggingBottom;
                        }
                        else
                        {
                            // A press outside both handles begins a rectangle for an ignore area.
                            mouseActionMode = MouseActionMode.DraggingIgnore;
                            dragEndPoint = dragStartPoint = e.Location;
                        }
                        break;

                    case MouseActionMode.Markers:
                        mouseActionMode = MouseActionMode.DraggingMarker;
                        dragEndPoint = dragStartPoint = e.Location;
                        break;

                    case MouseActionMode.Measure:
                        mouseActionMode = MouseActionMode.DraggingMeasure;
                        dragEndPoint = dragStartPoint = e.Location;
                        break;

                }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            
            // WinForms raises MouseClick before MouseUp, so OnMouseClick has already seen the
            // Dragging mode by the time this switch runs.
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {

                switch (mouseActionMode)
                {
                    case MouseActionMode.DraggingMarker:
                        // Drags smaller than the IsDraggedAreaBigEnough threshold are discarded,
                        // but the mode returns to Markers in every case.
                        if (IsDraggedAreaBigEnough())
                            FireAreaCreated(ProfileMarkerType.Index);

                        mouseActionMode = MouseActionMode.Markers;

                        Invalidate();
                        break;

                    case MouseActionMode.DraggingIgnore:
                        if (IsDraggedAreaBigEnough())
                            FireAreaCreated(ProfileMarkerType.Ignore);

                        mouseActionMode = MouseActionMode.IgnoreSensors;

                        Invalidate();
                        break;

                    // Sensor changes were applied live during the move, so release only restores
                    // the resting mode.
                    case MouseActionMode.DraggingTop:
                    case MouseActionMode.DraggingBottom:
                        mouseActionMode = MouseActionMode.IgnoreSensors;
                        break;

                    case MouseActionMode.DraggingMeasure:
                        mouseActionMode = MouseActionMode.Measure;

                        // OnMouseClick has just cleared rulersSet for this same button release, so
                        // it is set again here to keep the finished measurement visible.
                        rulersSet = true;
                        Invalidate();
                        break;
                }
            }
        }
        #endregion

        #region public
        public Bitmap ProfileDataImage
        {
            get => profileDataImage;
            set
            {
                // The lock keeps a running OnPaint from drawing a bitmap that is being disposed.
                // Storing a clone leaves the caller's bitmap under the caller's control.
                lock (semaphore)
                {
                    var previousImage = profileDataImage;
                    if (value == null)
                    {
                        profileDataImage = null;
                    }
                    else
                    {
                        profileDataImage = (Bitmap) value.Clone();
                    }
                    // The old bitmap is disposed only after the field already points to the new
                    // one.
                    previousImage?.Dispose();

                    // A new image hides any previous measurement.
                    rulersSet = false;

                    Invalidate();
                }
            }
        }
        #endregion

        #region Activate modes
        public void ActivateMarkerMode()
        {
            // Clearing the zone flags makes the timer retract both handles over the next ticks.
            mouseActionMode = MouseActionMode.Markers;

            topDragZoneVisible    = false;
            bottomDragZoneVisible = false;
            Cursor                = Cursors.Cross;
            Invalidate();
        }

        public void ActivateIgnoreSensorsMode()
        {
            // There is no Invalidate here; the timer invalidates on each tick while the handles
            // grow, and that repaint draws the edges.
            mouseActionMode       = MouseActionMode.IgnoreSensors;
            topDragZoneVisible    = true;
            bottomDragZoneVisible = true;
            Cursor                = Cursors.Cross;
        }

        public void ActivateMeasureMode()
        {
            mouseActionMode = MouseActionMode.Measure;
            rulersSet       = false;

            topDragZoneVisible    = false;
            bottomDragZoneVisible = false;
            Cursor                = Cursors.Cross;
            Invalidate();
        }

        public void ResetNormalMode()
        {
            mouseActionMode = MouseActionMode.Normal;
            Cursor = Cursors.Default;
            topDragZoneVisible = false;
            bottomDragZoneVisible = false;
            Invalidate();
        }
        #endregion

        /// <summary>
        /// The position is in client pixels, and a negative value hides the line.
        /// </summary>
        public void UpdateHoveredDistancePosition(int position)
        {
            hoveredDistancePosition = position;
            Invalidate();
        }

        /// <summary>
        /// Opens the context menu at the given position.
        /// </summary>
        public Rectangle OpenProfileContextMenu(int x, int y)
        {
            //Manually call context menu: Sends always same coordinate "Open-click-AbsoluteLocation" as well as "Open-click-RelativeLocation"
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));

            // The synthetic right-click passes through OnMouseClick, so it also clears the rulers,
            // and during a splitter drag it returns without opening the menu. The bounds are read
            // right after the menu is shown.
            return contextMenuMarker.Bounds;
        }

        public void CloseProfileContextMenu()
        {
            contextMenuMarker.Close();
        }

        #region private methods relicant from control (used extract-method to collect them here)
        private void OpenContextMenu(Point locationAbsolute, PointF locationRelative)
        {
             // Stored for FireCreatePOI, FireCopyGps and FireShowBing, which run later when a menu
             // item is clicked.
             locationOfContextMenuClick = locationRelative;

            // Adding a POI is offered only in Normal mode; copy GPS and the map item stay visible
            // in every mode.
            addSpoiToolStripMenuItem.Visible = mouseActionMode == MouseActionMode.Normal;

            //marker delete and add comment
            ProfileMarkerViewArea selectedMarker = null;
            // The first marker whose fractional bounds contain the click wins. Its reference
            // travels in the menu items' Tag to the click handlers, and the delete and comment
            // items are hidden when there is none.
            foreach (var viewMarker in viewMarkers)
                if (viewMarker.VisibleBounds.Contains(locationRelative))
                {
                    selectedMarker = viewMarker;
                    break;
                }

            markerDeleteToolStripMenuItem.Tag     = selectedMarker;
            markerDeleteToolStripMenuItem.Visible = selectedMarker != null;

            markerCommentToolStripMenuItem.Tag     = selectedMarker;
            markerCommentToolStripMenuItem.Visible = selectedMarker != null;

            //poi delete
            POIViewData poiSelected = null;
            // POIs are hit-tested in pixels against the DrawingBoundary stored by the last paint.
            foreach (var poi in pois)
                if (poi.DrawingBoundary.Contains(locationAbsolute))
                {
                    poiSelected = poi;
                    break;
                }

            removeSpoiToolStripMenuItem.Tag     = poiSelected;
            removeSpoiToolStripMenuItem.Visible = poiSelected != null;

            //Now show the context menu
            contextMenuMarker.Show(this, locationAbsolute);
        }

        /// <summary>
        /// Copies the flags, then marks the hidden band on the dragged side as visible so the drag
        /// starts from an empty band while the other side's band is kept. For example, [F,F,T,T,F]
        /// becomes [T,T,T,T,F] for the top and [F,F,T,T,T] for the bottom.
        /// </summary>
        private void StoreVisibleSensors(bool top)
        {
            visibleSensorsBackup = new bool[visibleSensors.Length];

            for (var i = 0; i < visibleSensors.Length; i++)
                visibleSensorsBackup[i] = visibleSensors[i];

            if (top)
            {
                for (var i = 0; i < visibleSensorsBackup.Length; i++)
                {
                    if (visibleSensorsBackup[i])
                        break;
                    visibleSensorsBackup[i] = true;
                }
            }
            else
            {
                for (var i = visibleSensorsBackup.Length - 1; i >= 0; i--)
                {
                    if (visibleSensorsBackup[i])
                        break;
                    visibleSensorsBackup[i] = true;
                }
            }
        }

        /// <summary>
        /// The top zone is a strip one handle-height tall starting at the top band's edge. The x
        /// coordinate is not used, so the strip spans the full width.
        /// </summary>
        private bool IsMouseInTopDragZone(int mouseX, int mouseY)
        {
            return topAreaHeight <= mouseY && mouseY < topAreaHeight + splitterTop.Height;
        }

        /// <summary>
        /// The bottom zone is a strip one handle-height tall ending at the bottom band's edge; it
        /// includes that edge line and excludes the strip's top row.
        /// </summary>
        private bool IsMouseInBottomDragZone(int mouseX, int mouseY)
        {
            var yPos = Height - bottomAreaHeight;
            return yPos >= mouseY && mouseY > yPos - splitterBottom.Height;
        }

        private void FireVisibleSensorsChanged()
        {
            OnVisibleSensorsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Relies on StoreVisibleSensors having filled the backup at the start of the drag.
        /// </summary>
        private bool[] CreateTempSensorArray()
        {
            return (bool[]) visibleSensorsBackup.Clone();
        }

        private void ApplyTempSensorArray(bool[] temp)
        {
            // If VisibleSensors was replaced by an array of a different length mid-drag, the temp
            // array is ignored.
            if (temp.Length != visibleSensors.Length)
                return;

            // Writes into the current array in place and raises the event only when a flag
            // actually changed, so moves within the same row raise nothing.
            var changed = false;
            for (var i = 0; i < temp.Length; i++)
                if (visibleSensors[i] != temp[i])
                {
                    visibleSensors[i] = temp[i];
                    changed           = true;
                }

            if (changed)
                FireVisibleSensorsChanged();
        }


        private RecognizedPatternViewData GetHoveredPatternMarkerOrDefault(Point location)
        {
            // When markers overlap, the last one wins; it is also the one drawn last, and so on
            // top.
            var marker = recognizedPatternMarkers.LastOrDefault(m => m.Bounds.Contains(location));
            return marker?.PatternData;
        }

        private RecognizedPatternMarker CreatePatternMarker(RecognizedPatternViewData pattern)
        {
            // Example: a control 300 pixels wide, RelativeLocation 0.5 and an image 16 pixels wide
            // give x = 150 - 8 = 142, centring the icon on the location.
            var yPos   = Height - PATTERN_MARKER_IMAGE.Height - 2;
            var xPos   = (int) (Width * pattern.RelativeLocation - PATTERN_MARKER_IMAGE.Width / 2);
            var bounds = new Rectangle(xPos, yPos, PATTERN_MARKER_IMAGE.Width, PATTERN_MARKER_IMAGE.Height);
            return new RecognizedPatternMarker(pattern, bounds);
        }
        #endregion

        #region private Event handlers
        private void MarkerDeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag was set by OpenContextMenu when the menu opened, so this deletes the marker
            // that was under that click.
            var marker = markerDeleteToolStripMenuItem.Tag as ProfileMarkerViewArea;

            if (marker != null)
                FireAreaDeleted(marker);
        }

        private void MarkerCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selectedArea = markerCommentToolStripMenuItem.Tag as ProfileMarkerViewArea;

            if (selectedArea == null)
                return;

            FireAreaCommentRequested(selectedArea);
        }

        private void AddSpoiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireCreatePOI();
        }

        private void RemoveSpoiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag is null when no POI was under the click, in which case nothing is raised.
            if (removeSpoiToolStripMenuItem.Tag is POIViewData)
            {
                var poi = removeSpoiToolStripMenuItem.Tag as POIViewData;
                OnPointOfInterestDeleted?.Invoke(this, new PointOfInterestEventArgs(poi));
            }
        }

        private void CopyGpsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireCopyGps();
        }

        private void ShowBingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowBing();
        }

        /// <summary>
        /// Each tick moves each handle one pixel toward its target and repaints only when something
        /// changed, so idle ticks cause no repaint.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (topDragZoneVisible)
            {
                if (topDragExtension < splitterTop.Height)
                {
                    topDragExtension++;
                    Invalidate();
                }
            }
            else if (topDragExtension > 0)
            {
                topDragExtension--;
                Invalidate();
            }

            if (bottomDragZoneVisible)
            {
                if (bottomDragExtension < splitterBottom.Height)
                {
                    bottomDragExtension++;
                    Invalidate();
                }
            }
            else if (bottomDragExtension > 0)
            {
                bottomDragExtension--;
                Invalidate();
            }
        }
        #endregion

        #region Fire
        private void FireProfileZoomed(double center, bool zoomOut)
        {
            OnProfileZoomed?.Invoke(this, new ProfileZoomedEventArgs(center, zoomOut));
        }

        /// <summary>
        /// Does nothing when no listener is attached. Otherwise it normalizes the dragged pixel
        /// rectangle to fractions for any drag direction; for example, start (30,20) and end
        /// (90,60) in a 300×100 control give (0.1, 0.2, 0.2, 0.4).
        /// </summary>
        private void FireAreaCreated(ProfileMarkerType type)
        {
            if (OnAreaCreated == null)
                return;

            //mouse interaction range limted to the control itselfe
            var xMin = Math.Min(dragStartPoint.X, dragEndPoint.X) / (float) Width;
            var yMin = Math.Min(dragStartPoint.Y, dragEndPoint.Y) / (float) Height;

            var width  = Math.Abs(dragStartPoint.X - dragEndPoint.X) / (float) Width;
            var height = Math.Abs(dragStartPoint.Y - dragEndPoint.Y) / (float) Height;

            var recPosition = new RectangleF(xMin, yMin, width, height);

            OnAreaCreated(this, new ProfileAreaEventArgs(recPosition, type));
        }

        private void FireAreaDeleted(ProfileMarkerViewArea area)
        {
            OnAreaDeleted?.Invoke(this, new ProfileAreaEventArgs(area));
        }

        private void FireAreaSelected(ProfileMarkerViewArea area)
        {
            OnAreaClicked?.Invoke(this, new ProfileAreaEventArgs(area));
        }

        private void FireAreaCommentRequested(ProfileMarkerViewArea area)
        {
            OnCommentRequested?.Invoke(this, new ProfileAreaEventArgs(area));
        }

        private void FireCreatePOI()
        {
            OnPointOfInterestCreated?.Invoke(this, new ProfileClickedEventArgs(locationOfContextMenuClick));
        }

        private void FireCopyGps()
        {
            OnCopyCoordinatesRequested?.Invoke(this, new ProfileClickedEventArgs(locationOfContextMenuClick));
        }

        private void FireShowBing()
        {
            OnShowBingRequested?.Invoke(this, new ProfileClickedEventArgs(locationOfContextMenuClick));
        }

        /// <summary>
        /// Fills the control black and centres the localized message using its measured size.
        /// </summary>
        private void DrawNoDataMessage(Graphics g)
        {
            var txt   = Strings.Strings.GetLocalizedString("ProjectContainsNoData");
            var size  = g.MeasureString(txt, FONT_NO_DATA);
            var posX  = (Width  - size.Width)  / 2;
            var posY  = (Height - size.Height) / 2;

            g.FillRectangle(Brushes.Black, ClientRectangle);
            g.DrawString(txt, FONT_NO_DATA, Brushes.DarkGray, posX, posY);
        }

        private void DrawProfileImage(Graphics g)
        {
            if (profileDataImage != null)
                g.DrawImage(profileDataImage, ClientRectangle);
        }

        /// <summary>
        /// Draws only in the ignore-sensor modes. It counts the leading and trailing hidden rows
        /// and turns them into band heights; with Height 100, 10 sensors and 3 hidden at the top,
        /// topAreaHeight = 100 * 3 / 10 = 30. It also updates topAreaHeight and bottomAreaHeight
        /// for the hit tests, which keep their last values outside these modes.
        /// </summary>
        private void DrawIgnoreEdges(Graphics g)
        {
            if (mouseActionMode != MouseActionMode.IgnoreSensors &&
                mouseActionMode != MouseActionMode.DraggingBottom &&
                mouseActionMode != MouseActionMode.DraggingTop
            )
                return;

            //prevents errors and improves startup performance
            if (visibleSensors == null || visibleSensors.Length == 0)
                return;
            var sensAmount    = visibleSensors.Length;

            var topAmount = 0;
            for (var i = 0; i < sensAmount; i++)
                if (visibleSensors[i])
                    break;
                else
                    topAmount++;

            var bottomAmount = 0;
            for (var i = sensAmount - 1; i >= 0; i--)
                if (visibleSensors[i])
                    break;
                else
                    bottomAmount++;

            int sensorOffset;

            if (topAmount > 0)
            {
                topAreaHeight = Height * topAmount / sensAmount;

                g.DrawLine(Pens.Black, 0, topAreaHeight, Width, topAreaHeight);
                g.DrawLine(Pens.Gray, 0, topAreaHeight - 1, Width, topAreaHeight - 1);
            }
            else
            {
                topAreaHeight = 0;
            }

            // Horizontal start for both handles, centring a 60-pixel span; each handle is drawn
            // from this x at its image's width.
            sensorOffset = Width / 2 - 60 / 2;

            if (topDragExtension > 0)
            {
                // The top handle hangs just below the band line, or at the top edge when nothing
                // is hidden. The source rectangle takes the image's bottom rows, so the handle
                // seems to slide out of the line; with a 20-pixel image and an extension of 5,
                // rows 15–19 are drawn.
                var splitterTopY = topAreaHeight + 1;
                if (topAreaHeight == 0)
                    splitterTopY = 0;
                var destRectangleSplitter = new Rectangle(sensorOffset, splitterTopY, splitterTop.Width, topDragExtension);
                var srcRectangleSplitter  = new Rectangle(0, splitterTop.Height - topDragExtension, splitterTop.Width, topDragExtension);
                g.DrawImage(splitterTop, destRectangleSplitter, srcRectangleSplitter, GraphicsUnit.Pixel);
            }

            //same as above
            if (bottomAmount > 0)
            {
                bottomAreaHeight = Height * bottomAmount / sensAmount;

                var yPos = Height - bottomAreaHeight;
                g.DrawLine(Pens.Black, 0, yPos, Width, yPos);
                g.DrawLine(Pens.Gray, 0, yPos + 1, Width, yPos + 1);
            }
            else
            {
                bottomAreaHeight = 0;
            }

            //same as above
            
            if (bottomDragExtension > 0)
            {
                // The bottom handle grows upward from the band line using the image's top rows.
                var yPos = Height - bottomAreaHeight;
                var destRectangleSplitter = new Rectangle(sensorOffset, yPos - bottomDragExtension, splitterBottom.Width, bottomDragExtension);
                var srcRectangleSplitter  = new Rectangle(0, 0, splitterBottom.Width, bottomDragExtension);
                g.DrawImage(splitterBottom, destRectangleSplitter, srcRectangleSplitter, GraphicsUnit.Pixel);
            }
        }

        private void DrawDraggedRect(Graphics g)
        {
            // The rectangle is drawn in pixels and normalized so it looks the same for any drag
            // direction.
            if (mouseActionMode == MouseActionMode.DraggingMarker || mouseActionMode == MouseActionMode.DraggingIgnore)
            {
                var width  = Math.Abs(dragEndPoint.X - dragStartPoint.X);
                var height = Math.Abs(dragEndPoint.Y - dragStartPoint.Y);

                var minX = Math.Min(dragStartPoint.X, dragEndPoint.X);
                var minY = Math.Min(dragStartPoint.Y, dragEndPoint.Y);

                g.DrawRectangle(Pens.White, minX, minY, width, height);
            }
        }

        /// <summary>
        /// Draws the measurement arrows and values
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawRulers(Graphics g)
        {
            // Rulers show during a measure drag and, after release, while rulersSet holds.
            if (mouseActionMode != MouseActionMode.DraggingMeasure &&
                (mouseActionMode != MouseActionMode.Measure || !rulersSet))
                return;

            if (dragStartPoint == dragEndPoint)
                return;

            // up places the horizontal ruler above (-1) or below (1) the start line, and flip
            // places the vertical ruler right (1) or left (-1) of the corner, with 30 pixels of
            // edge room. Dragging down from y = 10 moves the ruler below, so it is not cut off at
            // the top edge.
            var up   = -1;
            var flip = 1;

            var dimBlackDistance       = 5;
            var dimBlackArrow          = 10;
            var dimWhiteDistance       = 12;
            var dimWhiteMeasureText    = 22;
            var dimTriangularMarkeSize = 30;


            if (dragEndPoint.Y >= dragStartPoint.Y && dragStartPoint.Y < dimTriangularMarkeSize)
                up = 1;
            if (dragEndPoint.Y < dragStartPoint.Y && dragStartPoint.Y < Height - dimTriangularMarkeSize)
                up = 1;

            if (dragStartPoint.X < dragEndPoint.X && dragEndPoint.X > Width - dimTriangularMarkeSize)
                flip = -1;
            if (dragEndPoint.X < dragStartPoint.X && dragEndPoint.X > dimTriangularMarkeSize)
                flip = -1;

            //Values measured between start and enpoint
            var widthOfMeasuredArea  = Math.Abs(dragEndPoint.X - dragStartPoint.X) / (float) Width;
            var heightOfMeasuredArea = Math.Abs(dragEndPoint.Y - dragStartPoint.Y) / (float) Height;
            
            var args = new ProfileMeasureEventArgs(widthOfMeasuredArea, heightOfMeasuredArea);
            OnProfileMeasured?.Invoke(this, args);
            
            var lengthMeasureText = args.AbsoluteDistance ?? "L";
            var widthMeasureText  = args.AbsoluteWidth ?? "W";

            var lengthTextSize = g.MeasureString(lengthMeasureText, MEASURE_FONT);
            var widthTextSize  = g.MeasureString(widthMeasureText, MEASURE_FONT);

            //measured arrows
            var corner = new Point(dragEndPoint.X, dragStartPoint.Y);
            
            // Tick marks run from 5 to 15 pixels off the segment, the dimension line sits at 12
            // pixels, and the label is centred at 22 pixels, each in the direction chosen by up or
            // flip.
            var lengthArrowBlackStart = dragStartPoint.Y + up * dimBlackDistance;
            var lengthArrowBlackEnd   = lengthArrowBlackStart + up * dimBlackArrow;
            var lengthArrowWhiteEnd   = corner.Y + up * dimWhiteDistance;
            var lengthArrowWhiteText  = corner.Y + up * dimWhiteMeasureText;
            var lengthPosX            = (dragStartPoint.X + dragEndPoint.X) / 2;

            var widthArrowBlackStart = corner.X + flip * dimBlackDistance;
            var widthArrowBlackEnd   = widthArrowBlackStart + flip * dimBlackArrow;
            var widthArrowWhiteEnd   = corner.X + flip * dimWhiteDistance;
            var widthArrowWhiteText  = corner.X + flip * dimWhiteMeasureText;
            var widthPosY            = (dragStartPoint.Y + dragEndPoint.Y) / 2;

            // use corner to connect to edges. Select up and right or down and left for edges.
            g.DrawLine(Pens.White, dragStartPoint, corner);
            g.DrawLine(Pens.White, corner, dragEndPoint);
            // length
            g.DrawLine(Pens.White, dragStartPoint.X, lengthArrowBlackStart, dragStartPoint.X, lengthArrowBlackEnd);
            g.DrawLine(Pens.White, corner.X, lengthArrowBlackStart, corner.X, lengthArrowBlackEnd);
            g.DrawLine(Pens.White, dragStartPoint.X, lengthArrowWhiteEnd, corner.X, lengthArrowWhiteEnd);

            // shadow of text
            g.DrawString(lengthMeasureText, MEASURE_FONT, Brushes.Black,
                         lengthPosX - lengthTextSize.Width                  / 2 + 1,
                         lengthArrowWhiteText - lengthTextSize.Height / 2 + 1);
            // text
            g.DrawString(lengthMeasureText, MEASURE_FONT, Brushes.White,
                         lengthPosX                        - lengthTextSize.Width  / 2,
                         lengthArrowWhiteText - lengthTextSize.Height / 2);


            // width
            g.DrawLine(Pens.White, widthArrowBlackStart, corner.Y, widthArrowBlackEnd, corner.Y);
            g.DrawLine(Pens.White, widthArrowBlackStart, dragEndPoint.Y, widthArrowBlackEnd,   dragEndPoint.Y);
            g.DrawLine(Pens.White, widthArrowWhiteEnd, corner.Y, widthArrowWhiteEnd, dragEndPoint.Y);

            // shadow of text
            g.DrawString(widthMeasureText, MEASURE_FONT, Brushes.Black,
                         widthArrowWhiteText - widthTextSize.Height  / 2 + 1,
                         widthPosY     - widthTextSize.Width   / 2 + 1,
                         VERTIVAL_STRING_FORMAT);
            // text
            g.DrawString(widthMeasureText, MEASURE_FONT, Brushes.White,
                         widthArrowWhiteText - widthTextSize.Height  / 2,
                         widthPosY     - widthTextSize.Width   / 2,
                         VERTIVAL_STRING_FORMAT);
        }

        /// <summary>
        /// Only X is range-checked; POIs outside 0..1 horizontally are skipped. Each POI gets a
        /// white 5×5 square and a label that flips left or up when it would overflow; for example,
        /// at x = 0.9 of 300 with a label 60 pixels wide, 270 + 60 &gt; 300 moves the label to 210.
        /// </summary>
        private void DrawPointsOfInterest(Graphics g)
        {
            foreach (var poi in pois)
            {
                //Invisble raw points
                if (poi.RelativeLocation.X < 0 || 1 < poi.RelativeLocation.X)
                    continue;

                g.FillRectangle(Brushes.White, poi.RelativeLocation.X * Width, poi.RelativeLocation.Y * Height, 5,5);

                var stringSize = g.MeasureString(poi.Text, POI_FONT);
                var xPos       = g.VisibleClipBounds.Width * poi.RelativeLocation.X;
                var yPos       = g.VisibleClipBounds.Height * poi.RelativeLocation.Y;

                var point = new PointF(xPos, yPos);
                // correct position if not enough width
                if (point.X + stringSize.Width > g.VisibleClipBounds.Width)
                    point = new PointF(point.X - stringSize.Width, point.Y);
                // correct position if not enough height
                if (point.Y + stringSize.Height > g.VisibleClipBounds.Height)
                    point = new PointF(point.X, point.Y - stringSize.Height);

                // The final label rectangle is written back into the caller's POI object as
                // DrawingBoundary, which is what OpenContextMenu hit-tests.
                var bounds = new RectangleF(point, stringSize);

                // outlined text for readability
                g.DrawString(poi.Text, POI_FONT, POI_BRUSH_DARK, bounds.Left + 1, bounds.Top + 1);
                g.DrawString(poi.Text, POI_FONT, POI_BRUSH_DARK, bounds.Left - 1, bounds.Top - 1);
                g.DrawString(poi.Text, POI_FONT, POI_BRUSH_DARK, bounds.Left - 1, bounds.Top + 1);
                g.DrawString(poi.Text, POI_FONT, POI_BRUSH_DARK, bounds.Left + 1, bounds.Top - 1);
                g.DrawString(poi.Text, POI_FONT, POI_BRUSH_LIGHT, bounds.Left, bounds.Top);

                // save in element for OnMouseClick()
                poi.DrawingBoundary = bounds;
            }
        }

        /// <summary>
        /// Markers are drawn in array order, so a later marker covers an earlier one.
        /// </summary>
        private void DrawRecognizedPatterns(Graphics g)
        {
            foreach (var marker in recognizedPatternMarkers)
            {
                g.DrawImage(PATTERN_MARKER_IMAGE, marker.Bounds);
            }
        }

        /// <summary>
        /// Draws a full-height line in the hover colour when a position has been set.
        /// </summary>
        private void DrawHoveredDistanceIndicator(Graphics g)
        {
            if (hoveredDistancePosition < 0)
                return;
            
            g.DrawLine(new Pen(TELVORIX.PaveIR.PPM.Controller.DistanceHoverTransmitter.HOVER_LINE_COLOR), new Point(hoveredDistancePosition, 0), new Point(hoveredDistancePosition, (int)g.VisibleClipBounds.Height));
        }

        /// <summary>
        /// The width must be at least 10 pixels and the height more than 10, so 10×10 is rejected
        /// while 10×11 is accepted.
        /// </summary>
        private bool IsDraggedAreaBigEnough()
        {
            if (Math.Abs(dragStartPoint.X - dragEndPoint.X) < 10)
                return false;

            if (Math.Abs(dragStartPoint.Y - dragEndPoint.Y) <= 10)
                return false;

            return true;
        }

        #endregion
        #region superclass methods

        /// <summary>
        /// Any click hides the rulers, including the click that WinForms raises at the end of a
        /// drag. Clicks that end a splitter drag do nothing else. A right click opens the menu with
        /// both pixel and fractional positions, and a left click selects the first marker whose
        /// fractional bounds contain the point.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            //hide measurement on click
            rulersSet = false;

            if (mouseActionMode == MouseActionMode.DraggingTop || mouseActionMode == MouseActionMode.DraggingBottom)
                return;
            //pos in ratio of mouselocation over profile
            var pos = new PointF(e.X / (float) Width, e.Y / (float) Height);

            if (e.Button == MouseButtons.Right)
            {
                OpenContextMenu(e.Location, pos);
                return;
            }

            foreach (var viewMarker in viewMarkers)
            {
                if (viewMarker.VisibleBounds.Contains(pos))
                {
                    FireAreaSelected(viewMarker);
                    return;
                }
            }
        }
        
        /// <summary>
        /// The call order sets the layering: image, hover line, ignore edges, drag rectangle,
        /// rulers, pattern icons, and POIs on top. It runs under the same lock as the image setter,
        /// and with no data available only the message is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            lock (semaphore)
            {
                if (IsNoDataAvailable)
                {
                    DrawNoDataMessage(e.Graphics);
                    return;
                }

                DrawProfileImage(e.Graphics);
                DrawHoveredDistanceIndicator(e.Graphics);
                DrawIgnoreEdges(e.Graphics);
                DrawDraggedRect(e.Graphics);
                DrawRulers(e.Graphics);
                DrawRecognizedPatterns(e.Graphics);
                DrawPointsOfInterest(e.Graphics);
            }
        }

        /// <summary>
        /// The components container owns the context menu created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region unchanged Designers Generated Components Instance
        /// <summary>
        /// Builds the context menu in the item order shown; the texts set here are placeholders
        /// that the constructor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSDKProfileControl));
            this.contextMenuMarker = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addSpoiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeSpoiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markerDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markerCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyGpsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showBingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuMarker.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuMarker
            // 
            this.contextMenuMarker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSpoiToolStripMenuItem,
            this.removeSpoiToolStripMenuItem,
            this.markerDeleteToolStripMenuItem,
            this.markerCommentToolStripMenuItem,
            this.copyGpsToolStripMenuItem,
            this.showBingToolStripMenuItem});
            this.contextMenuMarker.Name = "contextMenuMarker";
            this.contextMenuMarker.Size = new System.Drawing.Size(153, 158);
            // 
            // addSpoiToolStripMenuItem
            // 
            this.addSpoiToolStripMenuItem.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.POI16x16;
            this.addSpoiToolStripMenuItem.Name = "addSpoiToolStripMenuItem";
            this.addSpoiToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.addSpoiToolStripMenuItem.Text = "addPoi";
            this.addSpoiToolStripMenuItem.Click += new System.EventHandler(this.AddSpoiToolStripMenuItem_Click);
            // 
            // removeSpoiToolStripMenuItem
            // 
            this.removeSpoiToolStripMenuItem.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.Delete16x16;
            this.removeSpoiToolStripMenuItem.Name = "removeSpoiToolStripMenuItem";
            this.removeSpoiToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.removeSpoiToolStripMenuItem.Text = "removePoi";
            this.removeSpoiToolStripMenuItem.Click += new System.EventHandler(this.RemoveSpoiToolStripMenuItem_Click);
            // 
            // markerDeleteToolStripMenuItem
            // 
            this.markerDeleteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("markerDeleteToolStripMenuItem.Image")));
            this.markerDeleteToolStripMenuItem.Name = "markerDeleteToolStripMenuItem";
            this.markerDeleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.markerDeleteToolStripMenuItem.Text = "deleteMarker";
            this.markerDeleteToolStripMenuItem.Click += new System.EventHandler(this.MarkerDeleteToolStripMenuItem_Click);
            // 
            // markerCommentToolStripMenuItem
            // 
            this.markerCommentToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("markerCommentToolStripMenuItem.Image")));
            this.markerCommentToolStripMenuItem.Name = "markerCommentToolStripMenuItem";
            this.markerCommentToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.markerCommentToolStripMenuItem.Text = "addComment";
            this.markerCommentToolStripMenuItem.Click += new System.EventHandler(this.MarkerCommentToolStripMenuItem_Click);
            // 
            // copyGpsToolStripMenuItem
            // 
            this.copyGpsToolStripMenuItem.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.CopyGps16x16;
            this.copyGpsToolStripMenuItem.Name = "copyGpsToolStripMenuItem";
            this.copyGpsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.copyGpsToolStripMenuItem.Text = "copyGps";
            this.copyGpsToolStripMenuItem.Click += new System.EventHandler(this.CopyGpsToolStripMenuItem_Click);
            // 
            // showBingToolStripMenuItem
            // 
            this.showBingToolStripMenuItem.Name = "showBingToolStripMenuItem";
            this.showBingToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.showBingToolStripMenuItem.Text = "showBing";
            this.showBingToolStripMenuItem.Click += new System.EventHandler(this.ShowBingToolStripMenuItem_Click);
            // 
            // NewSDKProfileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Location = new System.Drawing.Point(10, 10);
            this.Name = "NewSDKProfileControl";
            this.Size = new System.Drawing.Size(300, 100);
            this.contextMenuMarker.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Forwards the interface's MouseLeave subscription to the control's own MouseLeave event.
        /// </summary>
        event EventHandler IProfileControl.MouseLeave
        {
            add => MouseLeave += value;
            remove => MouseLeave -= value;
        }

        /// <summary>
        /// Markers, IgnoreSensors and Measure are resting modes. Each Dragging mode is entered on
        /// left press and returns on release: DraggingMarker to Markers, DraggingIgnore,
        /// DraggingTop and DraggingBottom to IgnoreSensors, and DraggingMeasure to Measure.
        /// </summary>
        private enum MouseActionMode
        {
            Normal           = 0,
            Markers          = 1,
            DraggingMarker   = 2,
            IgnoreSensors    = 3,
            DraggingIgnore   = 4,
            DraggingTop      = 5,
            DraggingBottom   = 6,
            Measure          = 7,
            DraggingMeasure  = 8
        }
    }
}
