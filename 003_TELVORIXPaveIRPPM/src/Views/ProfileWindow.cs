/*
 * Hosts the profile view in a dockable window and feeds it from a project data provider.
 * SetDataProvider turns the provider's metadata into normalized view objects: markers, points of
 * interest and error patterns are placed on a 0..1 grid, with x taken from distance and y from the
 * fraction of sensors. The meta it stores is later used by SetHoveredDistance to map a distance to
 * a pixel column. Resizes are debounced on a background thread, which raises RedrawRequired about
 * 300 ms after the last resize. Context-menu calls are marshalled onto the UI thread before they
 * reach the inner profile control.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    public class ProfileWindow : DockContent, IWindowProperties, IProfileWindow
	{
        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by SetToolTip; the constructor sets it to show at once and to stay visible as
        /// long as possible.
        /// </summary>
        private readonly ProfileTooltip profileToolTip = new ProfileTooltip();

        private const long REDRAW_NOTIFIER_DEFAULT_DELAY = 300;
        /// <summary>
        /// Milliseconds left before RedrawRequired fires. Each resize sets it back to 300, and
        /// RedrawNotifier counts it down in 10 ms steps.
        /// </summary>
        private long redrawNotifierDelay = 0;
        /// <summary>
        /// Held while a resize resets the delay and checks whether a notifier thread must be
        /// started, so that each burst of resizes starts at most one thread from this handler.
        /// </summary>
        private readonly object notifierSemaphore = new object();
        private Thread notifier;
		/// <summary>
		/// Kept from the last SetDataProvider call, even when that call returns early, so
		/// SetHoveredDistance can convert distances to pixels.
		/// </summary>
		private ProjectMetaInformation lastKnownMeta;
        /// <summary>
        /// Explicit interface event that forwards subscriptions to the window's own Scroll event,
        /// which ProfileParentControl_Scroll raises.
        /// </summary>
        event System.Windows.Forms.ScrollEventHandler TELVORIX.PaveIR.PPM.Views.Contract.IProfileWindow.Scroll
		{
			add
			{
				this.Scroll += value;
			}
			remove
			{
				this.Scroll -= value;
			}
		}

        public ProfileProperties Properties { get; }

		public Size ProfileControlSize
		{
			get { return profileParentControl.Profile.Size; }
		}

		public ProfileWindow(IUnitConverterFactory unitConverterFactory)
        {
			InitializeComponent();
			Text = Strings.Strings.GetInstance().GetString("WindowName_Profile");
			base.TabText = Strings.Strings.GetInstance().GetString("WindowName_Profile");
            profileToolTip.ShowAlways = true;
            profileToolTip.InitialDelay = 0;
            profileToolTip.AutoPopDelay = int.MaxValue;
            Properties = new ProfileProperties(unitConverterFactory);
            profileParentControl.Scroll += ProfileParentControl_Scroll;
        }

        /// <summary>
        /// Re-raises the inner control's scroll through OnScroll, so handlers on the window or on
        /// IProfileWindow.Scroll see scrolling of the inner control.
        /// </summary>
        private void ProfileParentControl_Scroll(object sender, ScrollEventArgs e)
        {
            this.OnScroll(e);
        }

        public IProfileControl ProfileControl => profileParentControl.Profile;

		/// <summary>
		/// Debounces redraws: every resize pushes the deadline back to 300 ms, and a notifier
		/// thread is started only when none is running. The profile is still invalidated at once,
		/// so it repaints as the window resizes.
		/// </summary>
		private void ProfileWindow_Resize(object sender, EventArgs e)
		{
			lock(notifierSemaphore)
			{
				redrawNotifierDelay = 300;
				if (notifier == null)
				{
					notifier = new Thread(RedrawNotifier)
					{
						Name = "ProfileWindow Redraw notifier"
					};
					notifier.Start();
				}
			}
			profileParentControl.Profile.Invalidate();
		}

        public object GetProperties()
        {
            return Properties;
        }

        public string WindowDisplayName => Strings.Strings.GetInstance().GetString("WindowName_Profile");

        public event EventHandler PropertiesChanged;
		public event EventHandler RedrawRequired;

		#region persist settings
		public void ReadPropertiesFromFile(string fileName)
		{
		}

		public void PersistProperties(string fileName)
		{
			
		}
        #endregion

        public void ActivateMarkerMode()
        {
            profileParentControl.Profile.ActivateMarkerMode();
        }

        public void ActivateIgnoreSensorsMode()
        {
            profileParentControl.Profile.ActivateIgnoreSensorsMode();
        }

        public void ActivateMeasureMode()
        {
            profileParentControl.Profile.ActivateMeasureMode();
        }

        public void ActivateNormalMode()
        {
            profileParentControl.Profile.ResetNormalMode();
        }

        public void SetDataProvider(IProjectDataProvider provider, ISettingsProvider settingsProvider)
        {
            bool isGpsPostProcessingUsed = settingsProvider.ApplicationSettings.IsGpsPostProcessingUsed;

            profileParentControl.SetDistanceRange(provider.MetaInformation.StartDistance, provider.MetaInformation.EndDistance, isGpsPostProcessingUsed);
            profileParentControl.PaverStopsBar.UpdatePaverMoves(provider.ProfileSegments);
            profileParentControl.PaverStopsBar.UpdatePaverStops(provider.PaverStops, settingsProvider.UserPreferences, provider.MetaInformation.StartDistance, provider.MetaInformation.TotalDistance);

            // Flags the case where a project file is loaded but has no profile segments, as
            // opposed to no project at all.
            profileParentControl.Profile.IsNoDataAvailable = provider.ProfileSegments.Length == 0 && provider.ProjectFile != null;

            // Cloned so that later changes to the meta's array do not alter the control's
            // visibility flags.
            profileParentControl.Profile.VisibleSensors = (bool[])provider.MetaInformation.DisplayedSensors.Clone();


            var markerViewAreas = new List<ProfileMarkerViewArea>();

            var meta = provider.MetaInformation;
			lastKnownMeta = meta;
            // When this returns, the markers, points of interest and patterns set by an earlier
            // call stay in place.
            if (meta.TotalDistance == 0)
                return; // no data available or empty data set. Cannot draw anything meaningful so skip drawing parts to avoid errors
            var range = DistanceRange.FromMeta(meta);
			foreach (var marker in meta.Markers)
			{
				var start = range.GetRelativeDistance(marker.StartDistance);
				var end = range.GetRelativeDistance(marker.EndDistance);

				// Sensor rows map to a 0..1 vertical band. With 8 sensors and a marker on sensors
				// 2 to 3, y runs from 2/8 = 0.25 to 4/8 = 0.5, so the height is 0.25. The +1
				// includes the last sensor's row.
				var firstSensor = ((float)marker.FirstSensorIndex) / meta.DisplayedSensors.Length;
				var lastSensor = ((float)marker.LastSensorIndex + 1) / meta.DisplayedSensors.Length;

				var area = new RectangleF(start, firstSensor, end - start, lastSensor - firstSensor);

				var markerViewArea = new ProfileMarkerViewArea(marker.Index, marker.MarkerType, area)
				{
					Tag = marker
				};
				markerViewAreas.Add(markerViewArea);
			}
			profileParentControl.Profile.Markers = markerViewAreas.ToArray();

            //Points of Interest
            var pois = new List<POIViewData>();
            // Points that lack a Row or a Spot, or that lie outside the distance range, are
            // dropped. When the feature is disabled, an empty array is assigned.
            if (Properties.SPoIProperties.Enabled)
                pois = meta.PointsOfInterest.Where(poi => poi.Row != null && poi.Spot != null)
                                            .Where(poi => range.Contains(poi.Row.Distance))
                                            .Select(poi => CreatePointOfInterestView(meta, poi))
                                            .ToList();
            profileParentControl.Profile.PointsOfInterest = pois.ToArray();

            //Error Patterns
            if (Properties.ShowErrorPatterns)
            {
                // Only patterns that lie inside the current range are shown. When the option is
                // off, an empty array is assigned.
                profileParentControl.Profile.RecognizedPatterns = provider.ErrorPatterns.Where(range.Contains)
                    .Select(p => CreateErrorPatternView(range, p))
                    .ToArray();
            }
            else
            {
                profileParentControl.Profile.RecognizedPatterns = new RecognizedPatternViewData[0];
            }
		}

		/// <summary>
		/// double.MinValue means "no hover" and clears the indicator by passing -1. Otherwise the
		/// distance maps linearly across the control's width: with start 100, total 50, distance
		/// 125 and width 800, x = 0.5 * 800 = 400.
		/// </summary>
		public void SetHoveredDistance(double distance)
		{
			if (distance == double.MinValue)
			{
				profileParentControl.Profile.UpdateHoveredDistancePosition(-1);
				return;
			}

			if (lastKnownMeta == null)
				return;

			var relativeDistance = (distance - lastKnownMeta.StartDistance) / lastKnownMeta.TotalDistance;
			int xPosition = (int)(profileParentControl.Profile.Width * relativeDistance);

			profileParentControl.Profile.UpdateHoveredDistancePosition(xPosition);
		}

		public void SetProfileDataImage(Bitmap dataImage)
		{
			profileParentControl.Profile.ProfileDataImage = dataImage;
		}

        public void SetScrollFactor(double zoomFactor, double offset)
        {
            profileParentControl.SetScrollBarPosition(zoomFactor, offset);
        }

		public void UpdateProperties()
		{
			PropertiesChanged?.Invoke(this, EventArgs.Empty);
		}

        /// <summary>
        /// Off the UI thread, this calls itself again through a synchronous Invoke. The nested call
        /// then takes the direct path, and its rectangle is captured and returned once Invoke
        /// completes.
        /// </summary>
        public Rectangle OpenProfileContextMenu(int x, int y)
        {
            if (InvokeRequired)
            {
                Rectangle rect = new Rectangle();
                Invoke(new MethodInvoker(() =>
                {
                    rect = OpenProfileContextMenu(x, y);
                }));
                return rect;
            }

            return profileParentControl.Profile.OpenProfileContextMenu(x, y);
        }

        /// <summary>
        /// Uses the same UI-thread marshalling as OpenProfileContextMenu, but has nothing to
        /// return.
        /// </summary>
        public void CloseProfileContextMenu()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    CloseProfileContextMenu();
                }));
                return;
            }

            profileParentControl.Profile.CloseProfileContextMenu();
        }

		/// <summary>
		/// Builds the tooltip text line by line. The temperature, in the current unit with no
		/// decimals, always comes first. Distance (one decimal) and GPS follow, each only when
		/// enabled. The point sits at the row's relative distance and at the sensor's share of the
		/// displayed sensors.
		/// </summary>
		private POIViewData CreatePointOfInterestView(ProjectMetaInformation meta, PointOfInterest poi)
		{
            StringBuilder description = new StringBuilder();

            description.Append(Units.getInstance().ConvertDegreesToCurrent(poi.Spot.Temperature).ToString("0") + Units.getInstance().Degree);

            if (Properties.SPoIProperties.ShowDistance)
                description.Append("\r\n" + Units.getInstance().ConvertHighDistanceToCurrent(poi.Row.Distance).ToString("0.0") + Units.getInstance().HighDistance);

            if (Properties.SPoIProperties.ShowGPS)
            {
                description.Append("\r\n");
                // The hemisphere comes from the sign and the absolute value is printed, so a
                // latitude of -33.5 becomes "33.50000000°S".
                if (poi.Row.Location.Latitude < 0)
                {
                    description.Append((poi.Row.Location.Latitude * (-1)).ToString("0.00000000"));
                    description.Append("°S");
                }
                else
                {
                    description.Append(poi.Row.Location.Latitude.ToString("0.00000000"));
                    description.Append("°N");
                }
                description.Append(", ");
                if (poi.Row.Location.Longitude < 0)
                {
                    description.Append((poi.Row.Location.Longitude * (-1)).ToString("0.00000000"));
                    description.Append("°W");
                }
                else
                {
                    description.Append(poi.Row.Location.Longitude.ToString("0.00000000"));
                    description.Append("°E");
                }

                // The satellite count is appended only when the spot's location carries the
                // detailed GPS data.
                if ((poi.Spot.Location is DetailedGeoCoordinate details))
                {
                    string signalQuality = String.Empty;
                    string satellitesUsed = String.Empty;

                    if (details.SignalQuality >= 210)
                        Strings.Strings.GetInstance().GetString("GPS_Poor");
                    else if (details.SignalQuality >= 90)
                        Strings.Strings.GetInstance().GetString("GPS_Fair");
                    else if (details.SignalQuality >= 70)
                        Strings.Strings.GetInstance().GetString("GPS_Moderate");
                    else if (details.SignalQuality >= 40)
                        Strings.Strings.GetInstance().GetString("GPS_Good");
                    else if (details.SignalQuality >= 20)
                        Strings.Strings.GetInstance().GetString("GPS_Excellent");
                    else if (details.SignalQuality > 0)
                        Strings.Strings.GetInstance().GetString("GPS_Ideal");
                    else
                        Strings.Strings.GetInstance().GetString("GPS_NoFix");
                    satellitesUsed = details.NumberOfSatellites.ToString();

                    description.Append(string.Format("\r\n ({0}: {1})", Strings.Strings.GetInstance().GetString("ProfileTooltip_SatCount"), satellitesUsed));
                }

            }

            // Horizontal position uses the same DistanceRange conversion as markers and error
            // patterns.
            var x = DistanceRange.FromMeta(meta).GetRelativeDistance(poi.Row.Distance);
            var y = ((float)poi.Spot.SensorIndex) / meta.DisplayedSensors.Length;

            return new POIViewData(new PointF(x, y), description.ToString())
            {
                Tag = poi
            };
		}

		private RecognizedPatternViewData CreateErrorPatternView(DistanceRange range, ErrorPattern pattern)
		{
			return new RecognizedPatternViewData(range.GetRelativeDistance(pattern.Distance), pattern.Name, pattern.Description);
		}

		/// <summary>
		/// Runs on the notifier thread. It counts down until no resize has reset the delay for its
		/// full length, then clears the thread reference so the next resize starts a new one.
		/// RedrawRequired is raised on this background thread, not on the UI thread.
		/// </summary>
		private void RedrawNotifier()
		{
			while (redrawNotifierDelay > 0)
			{
				Thread.Sleep(10);
				redrawNotifierDelay -= 10;
			}
			notifier = null;
			RedrawRequired?.Invoke(this, EventArgs.Empty);
		}


        public void SetToolTip(string text)
        {
            profileToolTip.SetToolTip(profileParentControl.Profile, text);
        }

        /// <summary>
        /// Gives the window focus only when the cursor is inside its client area, so the wheel goes
        /// to the window under the mouse.
        /// </summary>
        public void NotifyMouseWheel()
        {
            //Workaround: set focus if the window itself is hovered
            Point mousePosition = this.PointToClient(Control.MousePosition);
            if (this.ClientRectangle.Contains(mousePosition))
            {
                Focus();
            }
        }

		#region Windows Form-Designer


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private IContainer components = null;

		/// <summary>
		/// HideOnClose makes closing the docked window hide it instead of disposing it. The Resize
		/// hookup drives the redraw debounce.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileWindow));
            profileParentControl = new Controls.NewSDKProfileParentControl();
            SuspendLayout();
            // 
            // profileParentControl
            // 
            profileParentControl.Dock = DockStyle.Fill;
            profileParentControl.Location = new Point(0, 0);
            profileParentControl.Name = "profileParentControl";
            profileParentControl.Size = new Size(292, 166);
            profileParentControl.TabIndex = 0;
            // 
            // ProfileWindow
            // 
            ClientSize = new Size(292, 166);
            Controls.Add(profileParentControl);
            DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            HideOnClose = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ProfileWindow";
            ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockTop;
            TabText = "Profile";
            Text = "Profile";
            Resize += ProfileWindow_Resize;
            ResumeLayout(false);
        }

        #endregion
        private Controls.NewSDKProfileParentControl profileParentControl;
    }
}
