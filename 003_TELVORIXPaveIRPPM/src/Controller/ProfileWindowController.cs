/*
 * Connects the profile window to the project manager: it loads saved settings into the window's
 * properties panel, turns mouse, scroll, zoom and marker events from the profile control into
 * calls on the project manager and its data section, and redraws the profile bitmap whenever data,
 * size or settings change. Every redraw goes through DrawDataImage, which renders into one shared
 * bitmap under a lock and then copies the settings and section state back into the panel. Panel
 * edits flow the other way through OnProfilePropertiesChanged into the data section and
 * ApplicationSettings. Hover positions are exchanged with the charts through the project manager's
 * distance hover transmitter, converted between relative ratios and absolute distances.
 */
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.Controls;
using TELVORIX.PaveIR.PPM.Views.Events;
using TELVORIX.PaveIR.PPM.Views.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class ProfileWindowController
    {
        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IProjectManagerInternal _projectManager;

        private readonly IProfileWindow _profileWindow;

        private readonly IMainForm _mainForm;

        /// <summary>
        /// Shared with the charts: it reports distances hovered there and receives distances
        /// hovered in the profile.
        /// </summary>
        private readonly DistanceHoverTransmitter _distanceHoverTransmitter;

        /// <summary>
        /// Reused across redraws and recreated only when the profile control size changes; guarded
        /// by _imageSemaphore.
        /// </summary>
        private Bitmap _dataImage;

        private readonly object _imageSemaphore = new object();

        private bool interpolateFast;

        public bool InterpolateFast
        {
            get
            {
                return interpolateFast;
            }
            set
            {
                // Redraws only on a real change, so setting the same value twice does not render
                // again.
                if (interpolateFast != value)
                {
                    interpolateFast = value;
                    DrawDataImage();
                }
            }
        }

        public ProfileWindowController(IMainForm mainForm, IProfileWindow profileWindow, IProjectManagerInternal projectManager)
        {
            _profileWindow = profileWindow;
            _projectManager = projectManager;
            _distanceHoverTransmitter = projectManager.DistanceHoverTransmitter;
            _mainForm = mainForm;
            // The panel's change handler is subscribed here, before the saved settings are loaded
            // below, which is why the loading is wrapped in SuspendEvents and ResumeEvents.
            projectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
            profileWindow.Properties.OnPropertiesChanged += OnProfilePropertiesChanged;
            profileWindow.Properties.OnMarkerPropertiesChanged += Properties_OnMarkerPropertiesChanged;
            profileWindow.Properties.SetBadSpotFilterPropertyVisible(DefaultParameters.GetInstance().IsBadSpotfilterEnabled);
            profileWindow.Properties.SetProjectRelatedPropertiesVisible(visible: false);
            _distanceHoverTransmitter.OnDistanceHoveredInChart += DistanceHoverTransmitter_OnDistanceHoveredInChart;
            _distanceHoverTransmitter.OnTransmissionDisabled += DistanceHoverTransmitter_OnTransmissionDisabled;
            ApplicationSettings settings = projectManager.ApplicationSettings;
            // Events stay suspended while the saved settings are copied in, so the change handler
            // subscribed above is not run for each single assignment and does not write
            // half-loaded values back.
            profileWindow.Properties.SuspendEvents();
            profileWindow.Properties.IsMetric = Units.getInstance().IsMetric;
            profileWindow.Properties.Is24hTimeFormat = settings.IsTimeFormat24h;
            profileWindow.Properties.Interpolation = settings.IsProfileInterpolated;
            profileWindow.Properties.ShowStations = settings.IsStationsVisible;
            profileWindow.Properties.FilterBadSpots = settings.IsBadSpotFilterActive;
            profileWindow.Properties.ToolTipProperties.Visible = settings.IsToolTipVisible;
            profileWindow.Properties.ToolTipProperties.ShowDistance = settings.IsToolTipDistanceVisible;
            profileWindow.Properties.ToolTipProperties.ShowFractionalStation = settings.IsToolTipStationVisible;
            profileWindow.Properties.ToolTipProperties.ShowGPS = settings.IsToolTipGpsVisible;
            profileWindow.Properties.ToolTipProperties.ShowTimeStamp = settings.IsToolTipTimeStampVisible;
            profileWindow.Properties.SPoIProperties.Enabled = settings.IsProfileDetailsVisible;
            profileWindow.Properties.SPoIProperties.ShowDistance = settings.IsProfileDistanceVisible;
            profileWindow.Properties.SPoIProperties.ShowFractionalStation = settings.IsProfileStationVisible;
            profileWindow.Properties.SPoIProperties.ShowGPS = settings.IsProfileGpsVisible;
            profileWindow.Properties.ResumeEvents();
            profileWindow.UpdateProperties();
            profileWindow.RedrawRequired += ProfileWindow_RedrawRequired;
            profileWindow.ProfileControl.MouseLeave += ProfileControl_MouseLeave;
            profileWindow.ProfileControl.OnPointOfInterestCreated += ProfileControl_OnPointOfInterestCreated;
            profileWindow.ProfileControl.OnPointOfInterestDeleted += ProfileControl_OnPointOfInterestDeleted;
            profileWindow.ProfileControl.OnShowBingRequested += ProfileControl_OnShowBingRequested;
            profileWindow.ProfileControl.OnCommentRequested += ProfileControl_OnCommentRequested;
            profileWindow.ProfileControl.OnAreaClicked += ProfileControl_OnAreaClicked;
            profileWindow.ProfileControl.OnAreaCreated += ProfileControl_OnAreaCreated;
            profileWindow.ProfileControl.OnAreaDeleted += ProfileControl_OnAreaDeleted;
            profileWindow.ProfileControl.OnProfileMeasured += ProfileControl_OnProfileMeasured;
            profileWindow.ProfileControl.OnVisibleSensorsChanged += ProfileControl_OnVisibleSensorsChanged;
            profileWindow.ProfileControl.OnProfileZoomed += ProfileControl_OnProfileZoomed;
            profileWindow.ProfileControl.OnCopyCoordinatesRequested += ProfileControl_OnCopyCoordinatesRequested;
            profileWindow.ProfileControl.OnToolTipRequested += ProfileControl_OnToolTipRequested;
            profileWindow.ProfileControl.PatternMarkerHovered += ProfileControl_PatternMarkerHovered;
            profileWindow.Scroll += ProfileWindow_Scroll;
            mainForm.ProfileEditorModeChanged += MainForm_ProfileEditorModeChanged;
            mainForm.MouseWheel += MainForm_MouseWheel;
        }

        private void MainForm_MouseWheel(object sender, MouseEventArgs e)
        {
            _profileWindow.NotifyMouseWheel();
        }

        private void MainForm_ProfileEditorModeChanged(object sender, EventArgs e)
        {
            // Editor mode values other than the four listed leave the window's mode unchanged.
            switch (_mainForm.EditorMode)
            {
                case Views.Contract.Data.EProfileEditorMode.Normal:
                    _profileWindow.ActivateNormalMode();
                    break;
                case Views.Contract.Data.EProfileEditorMode.Marker:
                    _profileWindow.ActivateMarkerMode();
                    break;
                case Views.Contract.Data.EProfileEditorMode.Ignore:
                    _profileWindow.ActivateIgnoreSensorsMode();
                    break;
                case Views.Contract.Data.EProfileEditorMode.Measure:
                    _profileWindow.ActivateMeasureMode();
                    break;
            }
        }

        private void ProfileWindow_Scroll(object sender, ScrollEventArgs e)
        {
            // Button and page steps become first, last, small or large steps on the data section;
            // the remaining types (thumb tracking and the like) fall through to the ratio
            // calculation below.
            switch (e.Type)
            {
                case ScrollEventType.First:
                    _projectManager.DataProviderSection.Scroll(0.0);
                    return;
                case ScrollEventType.LargeDecrement:
                    _projectManager.DataProviderSection.Scroll(largeIncrement: true, forward: false);
                    return;
                case ScrollEventType.LargeIncrement:
                    _projectManager.DataProviderSection.Scroll(largeIncrement: true, forward: true);
                    return;
                case ScrollEventType.Last:
                    _projectManager.DataProviderSection.Scroll(1.0);
                    return;
                case ScrollEventType.SmallDecrement:
                    _projectManager.DataProviderSection.Scroll(largeIncrement: false, forward: false);
                    return;
                case ScrollEventType.SmallIncrement:
                    _projectManager.DataProviderSection.Scroll(largeIncrement: false, forward: true);
                    return;
            }
            // The thumb position is turned into a ratio of the scrollable range, for example
            // NewValue 300 with RemainingRange 1200 gives 0.25. Plain ScrollEventArgs without the
            // extended range are ignored.
            if (e.NewValue != e.OldValue && e is ExtendedScrollEventArgs extendedScrollEventArgs)
            {
                double scrollOffsetRatio = (double)e.NewValue / (double)extendedScrollEventArgs.RemainingRange;
                _projectManager.DataProviderSection.Scroll(scrollOffsetRatio);
            }
        }

        private void ProfileWindow_RedrawRequired(object sender, EventArgs e)
        {
            DrawDataImage();
        }

        private void ProfileControl_OnToolTipRequested(object source, ProfileClickedEventArgs args)
        {
            // Charts are told about the hovered distance even when the tooltip itself is switched
            // off.
            NotifyChartsOfDistanceHover(args.RelativeLocation.X);
            if (_profileWindow.Properties.ToolTipProperties.Visible)
            {
                string tooltipText = GetTooltipText(args.RelativeLocation.X, args.RelativeLocation.Y, _profileWindow.Properties.ToolTipProperties);
                // A null text means no row or segment lies under the cursor, so the previous
                // tooltip is kept.
                if (tooltipText != null)
                {
                    _profileWindow.SetToolTip(tooltipText);
                }
            }
        }

        private void ProfileControl_PatternMarkerHovered(object sender, PatternMarkerHoveredEventArgs e)
        {
            _profileWindow.SetToolTip(e.PatternData.PatternType + "\n" + e.PatternData.Description);
        }

        private void ProfileControl_OnCopyCoordinatesRequested(object source, ProfileClickedEventArgs args)
        {
            CopyCoordinatesToClipBoard(args.RelativeLocation);
        }

        private void ProfileControl_OnProfileZoomed(object source, ProfileZoomedEventArgs args)
        {
            ZoomProfile(args.ZoomCenterRatio, args.ZoomedOut);
        }

        private void ProfileControl_OnVisibleSensorsChanged(object sender, EventArgs e)
        {
            // The control's array is cloned so the project manager receives its own copy rather
            // than the array the control keeps changing.
            ChangeVisibleSensors((bool[])_profileWindow.ProfileControl.VisibleSensors.Clone());
        }

        private void ProfileControl_OnProfileMeasured(object source, ProfileMeasureEventArgs args)
        {
            // Both fractions are turned into formatted lengths that the control reads back from
            // the event arguments after the handler returns.
            args.AbsoluteDistance = MeasureDistance(args.RelativeDistance, isDistance: true);
            args.AbsoluteWidth = MeasureDistance(args.RelativeWidth, isDistance: false);
        }

        private void ProfileControl_OnAreaDeleted(object source, ProfileAreaEventArgs args)
        {
            // Areas shown in the profile carry their ProfileMarker in Tag; areas without one are
            // ignored.
            if (args.Area.Tag is ProfileMarker marker)
            {
                DeleteProfileMarker(marker);
            }
        }

        private void ProfileControl_OnAreaCreated(object source, ProfileAreaEventArgs args)
        {
            CreateProfileArea(args.Area.VisibleBounds, args.Area.MarkerType);
        }

        private void ProfileControl_OnAreaClicked(object source, ProfileAreaEventArgs args)
        {
        }

        private void ProfileControl_OnCommentRequested(object source, ProfileAreaEventArgs args)
        {
            OpenCommentInput(args.Area);
        }

        private void ProfileControl_OnShowBingRequested(object source, ProfileClickedEventArgs args)
        {
            ShowLocationAtBingMaps(args.RelativeLocation);
        }

        private void ProfileControl_OnPointOfInterestCreated(object source, ProfileClickedEventArgs args)
        {
            CreatePointOfInterest(args.RelativeLocation);
        }

        private void ProfileControl_OnPointOfInterestDeleted(object source, PointOfInterestEventArgs args)
        {
            if (args.POI.Tag is PointOfInterest poi)
            {
                DeletePointOfInterest(poi);
            }
        }

        private void ProfileControl_MouseLeave(object sender, EventArgs e)
        {
            // Passing -1 moves the hovered distance one full profile length before the start, for
            // example start 100 and total 400 give -300, which lies outside the displayed section.
            NotifyChartsOfDistanceHover(-1f);
        }

        private void DistanceHoverTransmitter_OnTransmissionDisabled(object sender, EventArgs e)
        {
            // double.MinValue is passed as the value for no hovered distance.
            _profileWindow.SetHoveredDistance(double.MinValue);
        }

        private void DistanceHoverTransmitter_OnDistanceHoveredInChart(object sender, DistanceHoverEventArgs e)
        {
            _profileWindow.SetHoveredDistance(e.HoveredDistance);
        }

        private void Properties_OnMarkerPropertiesChanged(object sender, MarkerPropertyChangedEventArgs e)
        {
            // Tag is the ProfileMarker that CreateMarkerProperties stored on each marker's
            // properties.
            ProfileMarker profileMarker = e.Tag as ProfileMarker;
            if (profileMarker != null)
            {
                _projectManager.SetMarkerComment(profileMarker, e.Comment);
            }
        }

        private void OnProfilePropertiesChanged(object sender, EventArgs e)
        {
            ProfileProperties profileProperties = _profileWindow.Properties;
            ApplicationSettings applicationSettings = _projectManager.ApplicationSettings;
            IProjectDataProvider currentProjectFilterView = _projectManager.CurrentProjectFilterView;
            if (currentProjectFilterView != null && currentProjectFilterView.MetaInformation != null)
            {
                // Zoom is shown as a percentage of the full view: a ZoomFactor of 4 is displayed
                // as 25. Only the first differing value among zoom, length and start is applied,
                // and the method returns without writing the settings back in that call.
                if (profileProperties.Zoom != 100.0 / _projectManager.DataProviderSection.ZoomFactor)
                {
                    _projectManager.DataProviderSection.ZoomTo(100.0 / profileProperties.Zoom);
                    return;
                }
                // A changed length is applied by zooming to that distance; a changed start only
                // scrolls.
                if (profileProperties.ProfileLength != currentProjectFilterView.MetaInformation.TotalDistance)
                {
                    _projectManager.DataProviderSection.ZoomToDistance(profileProperties.ProfileLength);
                    return;
                }
                if (profileProperties.ProfileStart != currentProjectFilterView.MetaInformation.StartDistance)
                {
                    _projectManager.DataProviderSection.ScrollToDistance(profileProperties.ProfileStart);
                    return;
                }
            }
            // Suspending the settings' events batches all the writes below, so listeners see them
            // as one change when ResumeEvents runs.
            applicationSettings.SuspendEvents();
            applicationSettings.IsProfileInterpolated = profileProperties.Interpolation;
            applicationSettings.UnitsMetric = profileProperties.IsMetric;
            applicationSettings.IsTimeFormat24h = profileProperties.Is24hTimeFormat;
            applicationSettings.IsDateFormatGerman = profileProperties.IsDateFormatGerman;
            applicationSettings.IsBadSpotFilterActive = profileProperties.FilterBadSpots;
            applicationSettings.IsStationsVisible = profileProperties.ShowStations;
            applicationSettings.IsProfileDetailsVisible = profileProperties.SPoIProperties.Enabled;
            applicationSettings.IsProfileDistanceVisible = profileProperties.SPoIProperties.ShowDistance;
            applicationSettings.IsProfileGpsVisible = profileProperties.SPoIProperties.ShowGPS;
            applicationSettings.IsProfileStationVisible = profileProperties.SPoIProperties.ShowFractionalStation;
            applicationSettings.IsToolTipVisible = profileProperties.ToolTipProperties.Visible;
            applicationSettings.IsToolTipDistanceVisible = profileProperties.ToolTipProperties.ShowDistance;
            applicationSettings.IsToolTipGpsVisible = profileProperties.ToolTipProperties.ShowGPS;
            applicationSettings.IsToolTipStationVisible = profileProperties.ToolTipProperties.ShowFractionalStation;
            applicationSettings.IsToolTipTimeStampVisible = profileProperties.ToolTipProperties.ShowTimeStamp;
            // The displayed sensor selection is stored through the project manager rather than
            // directly in the settings.
            _projectManager.SetVisibleSensors(profileProperties.DisplayedSensorsArray);
            applicationSettings.ResumeEvents();
        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            // Other kinds of project change do not trigger a redraw.
            if (evt.ProjectChanged || evt.DataChanged)
            {
                DrawDataImage();
            }
        }

        /// <summary>
        /// Renders the profile bitmap and then copies the current settings and section state back
        /// into the properties panel, on the UI thread. This also runs on resize, on setting
        /// changes and on project or data changes.
        /// </summary>
        public void DrawDataImage()
        {
            // The section worker and the redraw notifier hand the redraw to the UI thread, which
            // owns the profile control, its bars and the properties panel.
            if (_profileWindow.InvokeRequired)
            {
                // The call re-enters this method on the UI thread and returns, so the rest of the
                // body only runs there.
                _profileWindow.Invoke(new MethodInvoker(DrawDataImage), null);
                return;
            }
            // A control of zero size (such as a minimised window) cannot be drawn into, so the
            // redraw is skipped.
            if (_profileWindow.ProfileControlSize == Size.Empty)
            {
                return;
            }
            _profileWindow.Properties.SetProjectRelatedPropertiesVisible(_projectManager.CurrentProject != null);
            IProjectDataProvider projectDataProvider = _projectManager.CurrentProjectFilterView;
            ApplicationSettings applicationSettings = _projectManager.ApplicationSettings;
            lock (_imageSemaphore)
            {
                // The bitmap is only replaced when the control size changed; the old one is
                // disposed first. Math.Max keeps both sides at least one pixel.
                if (_dataImage == null || _dataImage.Size != _profileWindow.ProfileControlSize)
                {
                    _dataImage?.Dispose();
                    _dataImage = new Bitmap(Math.Max(1, _profileWindow.ProfileControlSize.Width), Math.Max(1, _profileWindow.ProfileControlSize.Height));
                }
                // Data modes other than Temperature and Thickness leave colorMapping null and the
                // render options at their default data source.
                ColorMapping colorMapping = null;
                ProfileRenderingOptions options = ProfileRenderingOptions.Default;
                options.IsProfileInterpolated = applicationSettings.IsProfileInterpolated;
                options.IsStationsVisible = applicationSettings.IsStationsVisible;
                switch (applicationSettings.DataMode)
                {
                    case DataMode.Temperature:
                        options.DataSource = ProfileRenderDataSource.Temperature;
                        // Temperatures are mapped onto the chosen color scheme between the
                        // configured minimum and maximum; thickness below uses a scheme built from
                        // its own minimum and maximum.
                        colorMapping = new ColorMapping(applicationSettings.ColorScheme, applicationSettings.ProfileMinTemperature, applicationSettings.ProfileMaxTemperature, 100);
                        break;
                    case DataMode.Thickness:
                        options.DataSource = ProfileRenderDataSource.ThicknessData;
                        colorMapping = new ColorMapping(ColorScheme.CreateThicknessScheme(applicationSettings.ProfileMinThickness, applicationSettings.ProfileMaxThickness, false), applicationSettings.ProfileMinThickness, applicationSettings.ProfileMaxThickness, 100);
                        break;
                }
                GraphicUtils.RenderProfile(_dataImage, colorMapping, projectDataProvider, options);
                // Without meta information there is no section to describe: the method returns
                // here, before paver stops are drawn, before the bitmap is handed to the window
                // and before the panel is updated.
                if (projectDataProvider.MetaInformation == null)
                {
                    return;
                }
                using (Graphics graphics = Graphics.FromImage(_dataImage))
                {
                    RenderPaverStops(graphics, projectDataProvider);
                }
                // The bitmap is passed while the lock is still held, so no other redraw can
                // replace or dispose it during the handover.
                _profileWindow.SetProfileDataImage(_dataImage);
            }
            // The panel is refreshed from the current settings and section with events suspended,
            // so these writes do not come back through OnProfilePropertiesChanged as user edits.
            _profileWindow.Properties.SuspendEvents();
            _profileWindow.Properties.AnalysedWidth = CalculateAnalysedWidth(projectDataProvider.MetaInformation);
            _profileWindow.Properties.Zoom = 100.0 / _projectManager.DataProviderSection.ZoomFactor;
            _profileWindow.Properties.IsMetric = Units.getInstance().IsMetric;
            _profileWindow.Properties.Is24hTimeFormat = applicationSettings.IsTimeFormat24h;
            _profileWindow.Properties.IsDateFormatGerman = applicationSettings.IsDateFormatGerman;
            _profileWindow.Properties.Interpolation = applicationSettings.IsProfileInterpolated;
            _profileWindow.Properties.ProfileLength = projectDataProvider.MetaInformation.TotalDistance;
            _profileWindow.Properties.ProfileStart = projectDataProvider.MetaInformation.StartDistance;
            _profileWindow.Properties.ShowStations = applicationSettings.IsStationsVisible;
            _profileWindow.Properties.DisplayedSensorsArray = projectDataProvider.MetaInformation.DisplayedSensors;
            _profileWindow.Properties.FilterBadSpots = applicationSettings.IsBadSpotFilterActive;
            _profileWindow.Properties.ToolTipProperties.Visible = applicationSettings.IsToolTipVisible;
            _profileWindow.Properties.ToolTipProperties.ShowDistance = applicationSettings.IsToolTipDistanceVisible;
            _profileWindow.Properties.ToolTipProperties.ShowFractionalStation = applicationSettings.IsToolTipStationVisible;
            _profileWindow.Properties.ToolTipProperties.ShowGPS = applicationSettings.IsToolTipGpsVisible;
            _profileWindow.Properties.ToolTipProperties.ShowTimeStamp = applicationSettings.IsToolTipTimeStampVisible;
            _profileWindow.Properties.SPoIProperties.Enabled = applicationSettings.IsProfileDetailsVisible;
            _profileWindow.Properties.SPoIProperties.ShowDistance = applicationSettings.IsProfileDistanceVisible;
            _profileWindow.Properties.SPoIProperties.ShowFractionalStation = applicationSettings.IsProfileStationVisible;
            _profileWindow.Properties.SPoIProperties.ShowGPS = applicationSettings.IsProfileGpsVisible;
            List<ProfileMarkerProperties> ignoredAreas = new List<ProfileMarkerProperties>();
            List<ProfileMarkerProperties> markers = new List<ProfileMarkerProperties>();
            // Markers are split by type: Ignore markers go to the ignored-areas list, every other
            // type to the markers list.
            foreach (ProfileMarker marker in projectDataProvider.MetaInformation.Markers)
            {
                ProfileMarkerProperties item = CreateMarkerProperties(marker);
                if (marker.MarkerType == ProfileMarkerType.Ignore)
                {
                    ignoredAreas.Add(item);
                }
                else
                {
                    markers.Add(item);
                }
            }
            _profileWindow.Properties.SetIgnoredAreas(ignoredAreas.ToArray());
            _profileWindow.Properties.SetMarkers(markers.ToArray());
            _profileWindow.Properties.ResumeEvents();
            _profileWindow.UpdateProperties();
            // The data provider and scroll state are handed over last, after the panel has been
            // updated.
            _profileWindow.SetDataProvider(projectDataProvider, _projectManager);
            _profileWindow.SetScrollFactor(_projectManager.DataProviderSection.ZoomFactor, _projectManager.DataProviderSection.ScrollOffset);
        }

        private double CalculateAnalysedWidth(ProjectMetaInformation meta)
        {
            // Both indices stay -1 until a displayed sensor is found; num ends as the first
            // displayed index and num2 as the last.
            int num = -1;
            int num2 = -1;
            for (int i = 0; i < meta.DisplayedSensors.Length; i++)
            {
                if (meta.DisplayedSensors[i])
                {
                    if (num == -1)
                    {
                        num = i;
                    }
                    num2 = i;
                }
            }
            // Covers both no displayed sensor (both -1) and a single one, which span no width.
            if (num == num2)
            {
                return 0.0;
            }
            // The width is the number of gaps between the outermost displayed sensors times the
            // spacing between spots, for example sensors 2 to 7 with SpotDistance 0.25 give 5 ×
            // 0.25 = 1.25.
            int num3 = num2 - num;
            return meta.SpotDistance * (double)num3;
        }

        private ProfileMarkerProperties CreateMarkerProperties(ProfileMarker marker)
        {
            // Tag links the panel entry back to its marker so later edits can find it; the width
            // comes from the sensor index range of the marker.
            ProfileMarkerProperties profileMarkerProperties = new ProfileMarkerProperties(_projectManager.UnitConverterFactory, marker.MarkerType)
            {
                Tag = marker,
                StartDistance = marker.StartDistance,
                EndDistance = marker.EndDistance,
                Width = SDK.Utils.GetProfileWidth(_projectManager.CurrentProject.MetaInformation, marker.FirstSensorIndex, marker.LastSensorIndex),
                Comment = marker.Comment
            };
            // Running minimum, maximum, sum and sample count of the temperatures inside the
            // marker; min and max start at the opposite extremes so the first sample replaces
            // them.
            double num = double.MaxValue;
            double num2 = double.MinValue;
            double num3 = 0.0;
            double num4 = 0.0;
            bool flag = false;
            // Rows are read from the current project itself, not from the filtered view used for
            // drawing.
            foreach (ProfileSegment profileSegment in _projectManager.CurrentProject.ProfileSegments)
            {
                foreach (ProfileRow profileRow in profileSegment.ProfileRows)
                {
                    // Only rows strictly between the marker's start and end distances are used;
                    // rows lying exactly on a boundary are skipped.
                    if (!(marker.StartDistance < profileRow.Distance) || !(profileRow.Distance < marker.EndDistance))
                    {
                        continue;
                    }
                    // The first row inside the marker that has a known location supplies the
                    // marker's coordinate.
                    if (!flag && profileRow.Location != null && profileRow.Location != System.Device.Location.GeoCoordinate.Unknown)
                    {
                        profileMarkerProperties.Coordinate = profileRow.Location;
                        flag = true;
                    }
                    for (int i = marker.FirstSensorIndex; i <= marker.LastSensorIndex; i++)
                    {
                        // Sensor indices beyond the spots this row holds are skipped instead of
                        // read.
                        if (i < profileRow.Spots.Length)
                        {
                            double temperature = profileRow.Spots[i].Temperature;
                            num = Math.Min(temperature, num);
                            num2 = Math.Max(temperature, num2);
                            num3 += temperature;
                            num4 += 1.0;
                        }
                    }
                }
            }
            // With no sample inside the marker the temperatures are left unset rather than
            // reporting a division by zero.
            if (num4 > 0.0)
            {
                profileMarkerProperties.setTemperatures(num, num2, num3 / num4);
            }
            return profileMarkerProperties;
        }

        public string GetTooltipText(double distanceFactor, double heightFactor, ProfileToolTipProperties properties)
        {
            IProjectDataProvider currentProjectFilterView = _projectManager.CurrentProjectFilterView;
            if (currentProjectFilterView == null || currentProjectFilterView.MetaInformation == null)
            {
                return null;
            }
            // The horizontal fraction is mapped onto the visible section, for example start 100,
            // total 400 and factor 0.25 give 200.
            double distance = currentProjectFilterView.MetaInformation.StartDistance + currentProjectFilterView.MetaInformation.TotalDistance * distanceFactor;
            // Segment bounds are strict, so a distance exactly on a segment boundary finds no
            // segment and no tooltip.
            ProfileSegment profileSegment = currentProjectFilterView.ProfileSegments.FirstOrDefault((ProfileSegment s) => s.MinDistance < distance && distance < s.MaxDistance);
            if (profileSegment == null)
            {
                return null;
            }
            // Takes the last row before the distance, the row the cursor lies in.
            ProfileRow profileRow = profileSegment.ProfileRows.LastOrDefault((ProfileRow r) => r.Distance < distance);
            if (profileRow == null)
            {
                return null;
            }
            if (!profileRow.Spots.Any())
            {
                return null;
            }
            // The vertical fraction picks a spot across the row, rounded to the nearest index: 32
            // spots and a factor of 0.4 give round(12.4) = 12.
            int num = (int)Math.Round((double)(profileRow.Spots.Length - 1) * heightFactor);
            ThermalSpot thermalSpot = profileRow.Spots[num];
            Units units = Units.getInstance();
            StringBuilder stringBuilder = new StringBuilder();
            switch (_projectManager.ApplicationSettings.DataMode)
            {
                case DataMode.Temperature:
                    // Shows the spot temperature and, after a separator, the average temperature
                    // of the row's displayed sensors, both in the current units.
                    stringBuilder.Append(units.ConvertDegreesToCurrent(thermalSpot.Temperature).ToString("0.0") + units.Degree + "  -  Ø " + units.ConvertDegreesToCurrent(SDK.Utils.CalculateAverageRowTemperature(profileRow, currentProjectFilterView.MetaInformation.DisplayedSensors)).ToString("0.0") + units.Degree);
                    break;
                case DataMode.Thickness:
                    {
                        // Thickness is read from the last thickness sample before the hovered
                        // distance; with none, this part of the text stays empty.
                        TMData tMData = currentProjectFilterView.ThicknessData.LastOrDefault((TMData tm) => tm.Distance < distance);
                        if (tMData != null)
                        {
                            // Left, average and right thickness are converted from the large
                            // distance unit into the current small one.
                            stringBuilder.AppendFormat("T_L: {0:0.00} {1}", units.ConvertHighDistanceToLowCurrent(tMData.ThicknessLeft), units.LowDistance).AppendLine();
                            stringBuilder.AppendFormat("T_A: {0:0.00} {1}", units.ConvertHighDistanceToLowCurrent(tMData.ThicknessAverage), units.LowDistance).AppendLine();
                            stringBuilder.AppendFormat("T_R: {0:0.00} {1}", units.ConvertHighDistanceToLowCurrent(tMData.ThicknessRight), units.LowDistance).AppendLine();
                        }
                        break;
                    }
            }
            if (properties.ShowDistance)
            {
                // The distance line shows the row's distance followed by the paved width found by
                // CalculateValidPaveWidth.
                string value = "    <-> " + Units.getInstance().ConvertHighDistanceToCurrent(CalculateValidPaveWidth(profileRow, currentProjectFilterView.MetaInformation)).ToString("0.0") + Units.getInstance().HighDistance;
                stringBuilder.Append("\r\n" + Units.getInstance().ConvertHighDistanceToCurrent(profileRow.Distance).ToString("0.0") + Units.getInstance().HighDistance + value);
            }
            if (properties.ShowGPS)
            {
                CreateTooltipGpsString(stringBuilder, thermalSpot);
            }
            if (properties.ShowFractionalStation)
            {
                stringBuilder.Append("\r\n" + currentProjectFilterView.MetaInformation.GetStationAtDistance(profileRow.Distance).ToString("0.0"));
            }
            if (properties.ShowTimeStamp)
            {
                // Timestamps use invariant culture, so only the chosen format strings decide how
                // they look.
                string text = (_projectManager.ApplicationSettings.IsTimeFormat24h ? "HH:mm:ss.ffff" : "h:mm:ss.ffff tt");
                string dateFormatString = _projectManager.ApplicationSettings.DateFormatString;
                stringBuilder.Append("\r\n" + profileRow.TimeStamp.ToString(dateFormatString, CultureInfo.InvariantCulture) + " " + profileRow.TimeStamp.ToString(text, CultureInfo.InvariantCulture));
            }
            // The comment of the first marker covering this distance and spot index, if it has
            // one, ends the text after a blank line.
            ProfileMarker profileMarker = currentProjectFilterView.MetaInformation.GetProfileMarkersAt(distance, num).FirstOrDefault();
            if (profileMarker?.Comment != null)
            {
                stringBuilder.Append("\r\n\r\n").Append(profileMarker.Comment);
            }
            return stringBuilder.ToString();
        }

        public string MeasureDistance(double relativeDistance, bool isDistance)
        {
            ProjectMetaInformation meta = _projectManager.CurrentProjectFilterView.MetaInformation;
            IUnitConverter unitConverter = _projectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            // The fraction is taken of the section length for distances and of the paving width
            // for widths, for example 0.5 of a 40 m section gives 20 m.
            double num = (isDistance ? meta.TotalDistance : meta.PavingWidth);
            double number = num * relativeDistance;
            return unitConverter.Format(number);
        }

        public void ChangeVisibleSensors(bool[] visibleSensors)
        {
            _projectManager.SetVisibleSensors(visibleSensors);
        }

        private void CreateTooltipGpsString(StringBuilder builder, ThermalSpot spot)
        {
            builder.Append("\r\n");
            builder.Append(spot.Location.FormatComplete(false));
            // Extended coordinates also add their satellite count on a line of their own.
            if (spot.Location is DetailedGeoCoordinate detailedGeoCoordinate)
            {
                string value = detailedGeoCoordinate.NumberOfSatellites.ToString();
                builder.Append($"\r\n ({Strings.Strings.GetInstance().GetString("ProfileTooltip_SatCount")}: {value})");
            }
        }

        private double CalculateValidPaveWidth(ProfileRow row, ProjectMetaInformation meta)
        {
            if (row.Spots.Length == 0 || meta.DisplayedSensors.Length == 0)
            {
                return 0.0;
            }
            // Scans inward from both edges for the first and last spots that are displayed and
            // warmer than zero.
            int num = 0;
            while (num < row.Spots.Length && (row.Spots[num].Temperature <= 0.0 || !meta.DisplayedSensors[num]))
            {
                num++;
            }
            // The right scan starts at the last index both arrays have, so it does not read past
            // the shorter one.
            int num2 = Math.Min(row.Spots.Length, meta.DisplayedSensors.Length) - 1;
            while (num2 > 0 && (row.Spots[num2].Temperature <= 0.0 || !meta.DisplayedSensors[num2]))
            {
                num2--;
            }
            // The width is the share of spots between the two edges, for example 20 spots with
            // edges at 2 and 17 give 16 spots and, for a paving width of 5, a result of 5 × 16 /
            // 20 = 4.0.
            double num3 = num2 - num + 1;
            return meta.PavingWidth * num3 / (double)row.Spots.Length;
        }

        private void RenderPaverStops(Graphics graph, IProjectDataProvider currentProject)
        {
            if (currentProject.PaverStops == null || currentProject.PaverStops.Length == 0)
            {
                return;
            }
            UserPreferences userPreferences = _projectManager.UserPreferences;
            float width = graph.VisibleClipBounds.Width;
            float height = graph.VisibleClipBounds.Height;
            double startDistance = currentProject.MetaInformation.StartDistance;
            double totalDistance = currentProject.MetaInformation.TotalDistance;
            // A zero section length would divide by zero in the pixel conversion below.
            if (totalDistance == 0.0)
            {
                return;
            }
            PaverStop[] paverStops = currentProject.PaverStops;
            foreach (PaverStop paverStop in paverStops)
            {
                // Only stops lasting longer than the configured next-day duration are drawn.
                if (paverStop.Duration > DefaultParameters.GetInstance().DurationPaverStopNextDay)
                {
                    // The marked band stretches from the ignored length before the stop to the
                    // ignored length after it, and each distance is turned into an x position
                    // relative to the section, for example width 1000, start 100, total 500 and a
                    // stop at 350 give x = 500.
                    double num = paverStop.Distance - userPreferences.LengthIgnoredBeforePaverStop;
                    double num2 = paverStop.Distance + userPreferences.LengthIgnoredAfterPaverStop;
                    int num3 = (int)(width * ((num - startDistance) / totalDistance));
                    int num4 = (int)(width * ((paverStop.Distance - startDistance) / totalDistance));
                    int num5 = (int)(width * ((num2 - startDistance) / totalDistance));
                    // Bands narrower than five pixels are widened by two pixels on each side so
                    // they stay visible.
                    if (num5 - num3 < 5)
                    {
                        num3 -= 2;
                        num5 += 2;
                    }
                    // A half transparent red band marks the ignored stretch and a black line the
                    // stop itself.
                    graph.FillRectangle(new SolidBrush(Color.FromArgb(128, Color.Red)), num3, 0f, num5 - num3, height);
                    graph.DrawLine(System.Drawing.Pens.Black, num4, 0f, num4, height);
                }
            }
        }

        internal void ZoomProfile(double center, bool zoomOut)
        {
            if (zoomOut)
            {
                // The center is the relative position of the zoom, passed on unchanged to the data
                // section.
                _projectManager.DataProviderSection.ZoomOut(center);
            }
            else
            {
                _projectManager.DataProviderSection.ZoomIn(center);
            }
        }

        internal void CreateProfileArea(RectangleF rectangleF, ProfileMarkerType profileMarkerType)
        {
            _projectManager.CreateProfileMarker(rectangleF, profileMarkerType);
        }

        internal void DeleteProfileMarker(ProfileMarker marker)
        {
            _projectManager.DeleteProfileMarker(marker);
        }

        internal void CopyCoordinatesToClipBoard(PointF pointF)
        {
            ProfileRow rowForRelativeDistance = _projectManager.CurrentProjectFilterView.GetRowForRelativeDistance(pointF.X);
            // The spot index truncates instead of rounding as the tooltip does, so Y = 0.99 with
            // 32 spots gives index 30.
            int num = (int)((float)(rowForRelativeDistance.Spots.Length - 1) * pointF.Y);
            Clipboard.SetText(rowForRelativeDistance.Spots[num].Location.FormatComplete(false));
        }

        internal void CreatePointOfInterest(PointF pointF)
        {
            ProfileRow rowForRelativeDistance = _projectManager.CurrentProjectFilterView.GetRowForRelativeDistance(pointF.X);
            int num = (int)((float)(rowForRelativeDistance.Spots.Length - 1) * pointF.Y);
            ThermalSpot spot = rowForRelativeDistance.Spots[num];
            // The point of interest keeps both the row and the chosen spot.
            PointOfInterest value = new PointOfInterest(rowForRelativeDistance, spot);
            _projectManager.AddPointOfInterest(value);
        }

        internal void DeletePointOfInterest(PointOfInterest poi)
        {
            _projectManager.DeletePointOfInterest(poi);
        }

        internal void ShowLocationAtBingMaps(PointF pointF)
        {
            ProfileRow row = _projectManager.CurrentProjectFilterView.GetRowForRelativeDistance(pointF.X);
            // No row at that position means there is nothing to show.
            if (row == null)
            {
                return;
            }
            int index = (int)((float)(row.Spots.Length - 1) * pointF.Y);
            ThermalSpot thermalSpot = row.Spots[index];
            // Spots whose location is unknown do not open the map.
            if (thermalSpot.Location != System.Device.Location.GeoCoordinate.Unknown)
            {
                GPSUtils.OpenBingMapsAtLocation(thermalSpot.Location);
            }
        }

        internal void OpenCommentInput(ProfileMarkerViewArea profileMarkerViewArea)
        {
            // Only areas tagged with a ProfileMarker can take a comment.
            ProfileMarker profileMarker = profileMarkerViewArea.Tag as ProfileMarker;
            if (profileMarker != null)
            {
                CommentInputWindow commentInputWindow = new CommentInputWindow();
                commentInputWindow.CommentText = profileMarker.Comment;
                // The comment is stored only when the modal dialog is confirmed with OK;
                // cancelling leaves it unchanged.
                if (commentInputWindow.ShowDialog() == DialogResult.OK)
                {
                    _projectManager.SetMarkerComment(profileMarker, commentInputWindow.CommentText);
                }
            }
        }

        internal void NotifyChartsOfDistanceHover(float relativeDistance)
        {
            IProjectDataProvider currentProjectFilterView = _projectManager.CurrentProjectFilterView;
            if (currentProjectFilterView != null && currentProjectFilterView.MetaInformation != null)
            {
                ProjectMetaInformation metaInformation = currentProjectFilterView.MetaInformation;
                // The relative position is turned into an absolute distance within the visible
                // section, for example start 100, total 400 and 0.5 give 300; without a project or
                // meta information nothing is sent.
                double hoveredDistance = metaInformation.StartDistance + (double)relativeDistance * metaInformation.TotalDistance;
                _distanceHoverTransmitter.NotifyDistanceHoverInProfile(hoveredDistance);
            }
        }
    }
}
