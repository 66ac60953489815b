using System;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using System.ComponentModel;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
	/// <summary>
	/// The user customizable properties of the Profile Diagram
	/// </summary>
	public class ProfileProperties : IFormattedProperties
    {
        /// <summary>
        /// Holds the profile diagram settings. Each user-visible setter raises OnPropertiesChanged
        /// unless events are suspended.
        /// </summary>
        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private const string TIME_FORMAT_24H = "24h";
        private const string TIME_FORMAT_AM_PM = "AM/PM";
        private const string DATE_FORMAT_GERMAN = "dd.mm.yyyy";
        private const string DATE_FORMAT_ENGLISH = "mm/dd/yyyy";

        public event EventHandler OnPropertiesChanged;
        public event EventHandler<MarkerPropertyChangedEventArgs> OnMarkerPropertiesChanged;

        // internal fields
        private readonly IUnitConverter distanceConverter;
		private double profileStart;
		private double profileLength;
		private double zoom;
		private double analysedWidth;
		private bool filterBadSpots;
		private bool showStations;
		private bool showErrorPatterns = true;
		/// <summary>
		/// Starts empty. The length of the current array sets how many sensors IgnoredSensors
		/// parses, so assign DisplayedSensorsArray first.
		/// </summary>
		private bool[] displayedSensors = new bool[0];
		private bool eventsEnabled = true;
		private readonly SPoIProperties _SPoIProperties;

		private bool interpolation = true;
		private bool isMetric = true;
		private bool is24hTimeFormat = true;
		private bool isDateFormatGerman = true;
		private readonly ProfileToolTipProperties _ToolTipProperties;
		/// <summary>
		/// Never null by default. The Add and Remove handler helpers iterate these arrays, so
		/// passing null to a Set method throws.
		/// </summary>
		private ProfileMarkerProperties[] markers = new ProfileMarkerProperties[0];
		private ProfileMarkerProperties[] ignoredAreas = new ProfileMarkerProperties[0];

		/// <summary>
		/// Gets and sets the displayed sensors.
		/// </summary>
		/// <value>The displayed sensors.</value>
		[Browsable(false)]
		public bool[] DisplayedSensorsArray
		{
			get { return displayedSensors; }
			// Assigns the array without raising OnPropertiesChanged.
			set { displayedSensors = value; }
		}

		/// <summary>
		/// Gets or sets the zoom as percentage ([0,100]).
		/// </summary>
		/// <value>The zoom as percentage of the maximum (a value between 0 and 100).</value>
		[Browsable(false)]
		public double Zoom
		{
			get { return zoom; }
			// Stores the value unclamped and raises no event. Only ZoomFormatted clamps the value
			// to [0,100].
			set { zoom = value;}
		}

		/// <summary>
		/// Gets or sets the length of the profile.
		/// </summary>
		/// <value>The length of the profile.</value>
		[Browsable(false)]
		public double ProfileLength
		{
			get { return profileLength; }
			set { profileLength = value; }
		}

		/// <summary>
		/// Gets or sets the profile start.
		/// </summary>
		/// <value>The profile start.</value>
		/// <remarks>This should always be the beginning of the drive and not the beginning of measurements (first measured value).</remarks>
		[Browsable(false)]
		public double ProfileStart
		{
			get { return profileStart; }
			set { profileStart = value; }
		}
		
		/// <summary>
		/// Gets or sets the analysed width.
		/// </summary>
		/// <value>The analysed width.</value>
		[Browsable(false)]
		public double AnalysedWidth
		{
			get { return analysedWidth; }
			set { analysedWidth = value; }
		}
		
		/// <summary>
		/// Dictates which sensorIDs that are set to the array are specified to be visible.
		/// </summary>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("Filter"), TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileIgnoredSensorsAttributeDescription"),
		TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileIgnoredSensorsAttributeDisplayName")]
		[EditorAttribute(typeof(IgnoredSensorsConverter), typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
		public string IgnoredSensors
		{
			get { return DisplayedSensorsForm.ConvertToString(displayedSensors); }
			set
			{
				// The current array length is passed so the parsed result keeps the same number of
				// sensors.
				displayedSensors = DisplayedSensorsForm.ConvertToDisplayedSensorArrayBool(value, displayedSensors.Length);
				FirePropertiesChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets the tool tip properties.
		/// </summary>
		/// <value>The tool tip properties.</value>
		public ProfileToolTipProperties ToolTipProperties { get { return _ToolTipProperties; }}

		/// <summary>
		/// Gets or sets whether bad spots should be filtered.
		/// </summary>
		/// <value><c>true</c> if [bad spot filter]; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("Filter")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileFilterAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileFilterAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		[Browsable(true)]
		[ReadOnly(true)]
		public bool FilterBadSpots
		{
			get { return filterBadSpots; }
			set
			{
				filterBadSpots = value;
				FirePropertiesChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets whether stations should be shown.
		/// </summary>
		/// <value><c>true</c> if [show stations]; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileShowStationsAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileShowStationsAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool ShowStations
		{
			get { return showStations; }
			set
			{
				showStations = value;
				FirePropertiesChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets whether profile interpolation should be used.
		/// </summary>
		/// <value><c>true</c> if [interpolation]; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileInterpolationAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileInterpolationAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool Interpolation
		{
			get { return interpolation; }
			set
			{
				interpolation = value;
				FirePropertiesChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets whether the profile should draw the error patterns that
		/// are associated to the current data.
		/// </summary>
		/// <value><c>true</c> if error patterns should be shown; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool ShowErrorPatterns
		{
			get { return showErrorPatterns; }
			set 
			{ 
				showErrorPatterns = value; 
				FirePropertiesChanged();
			}
		}
		
		
		/// <summary>
		/// Gets or sets a value indicating whether to use the metric distance unit.
		/// </summary>
		/// <value><c>true</c> if [is metric]; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileIsMetricAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileIsMetricAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool IsMetric
		{
			get { return isMetric; }
			set
			{
				isMetric = value;
				FirePropertiesChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the metric time is used with 24hours.
		/// </summary>
		/// <value><c>false</c> if AM/PM; otherwise, <c>true</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileIs24hAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileIs24hAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool Is24hTimeFormat
		{
			get { return is24hTimeFormat; }
			set 
			{
				is24hTimeFormat = value;
				FirePropertiesChanged();
			}
		}	
		
		
		/// <summary>
		/// Gets or sets a value indicating whether the metric date is used German format.
		/// </summary>
		/// <value><c>true</c> if German; otherwise, <c>false</c>.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileIsDateGermanAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileIsDateGermanAttributeDisplayName")]
		[TypeConverter(typeof(FormattedBoolConverter))]
		public bool IsDateFormatGerman
		{
			get { return isDateFormatGerman; }
			set 
			{
				isDateFormatGerman = value;
				FirePropertiesChanged();
			}
		}	

		/// <summary>
		/// Gets or sets the zoom in percentage.
		/// </summary>
		/// <value>The zoom in percentage of the maximum.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileZoomAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileZoomAttributeDisplayName")]
		[Browsable(true)]
		public string ZoomFormatted
		{
			get
			{
				return string.Format("{0:0.0}%", zoom);
			}
			set
			{
				// Accepts input with or without "%". For example, "150 %" parses to 150 and is
				// clamped to 100, and "-5" becomes 0.
				string s = value.Replace("%", "").Trim();
				try
				{
					// Uses the current culture, so the decimal separator must match it. Input that
					// does not parse is ignored and the old value is kept, with no event raised.
					double zoomTmp = double.Parse(s);
					zoom = Math.Max(0, Math.Min(100, zoomTmp));
					FirePropertiesChanged();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the profile in current distance units.
		/// </summary>
		/// <value>The length of the profile.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileLengthAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileLengthAttributeDisplayName")]
		[Browsable(true)]
		public string ProfileLengthFormatted
		{
			get { return distanceConverter.Format(profileLength); }
			set
			{
				try
				{
					// If the input cannot be parsed, the old length is kept and no event is
					// raised.
					profileLength = distanceConverter.Parse(value);
					FirePropertiesChanged();
				}
				catch (Exception)
				{}
			}
		}
		
		
		/// <summary>
		/// Gets or sets the start of the profile in current distance units.
		/// </summary>
		/// <value>The start of the profile.</value>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileStartAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileStartAttributeDisplayName")]
		[Browsable(true)]
		public string ProfileStartFormatted
		{
			get { return distanceConverter.Format(profileStart); }
			set
			{
				try
				{
					profileStart = distanceConverter.Parse(value);
					FirePropertiesChanged();
				}
				catch (Exception)
				{}
			}
		}
		
		/// <summary>
		/// Gets the list of extracted markers.
		/// </summary>
		/// <value>The markers.</value>
		/// <remarks>This is a Readonly property to display the
		/// extracted markers in the graphics settings tab and also
		/// to keep the marker list inside the profile settings.</remarks>
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("Markers")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileMarkerAttributeDescription")]
		[TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileMarkerAttributeDisplayName")]
		[TypeConverter(typeof(MarkerArrayConverter))]
		public ProfileMarkerProperties[] Markers
		{
			get { return markers; }
		}

		public void SetMarkers(ProfileMarkerProperties[] markers)
		{
			// The handlers are unhooked from the old array before it is replaced. Otherwise,
			// markers that were removed would keep raising OnMarkerPropertiesChanged.
			RemoveDataUpdateHandler(this.markers);
			this.markers = markers;
			AddDataUpdateHandler(markers);
		}

        /// <summary>
        /// SPoI Properties
        /// </summary>
        public SPoIProperties SPoIProperties { get { return _SPoIProperties; } }

        /// <summary>
        /// Gets a list of ignored areas.
        /// </summary>
        /// <value>The ignored areas.</value>
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("Filter")]
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("ProfileIgnoredAttributeDescription")]
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("ProfileIgnoredAttributeDisplayName")]
        [TypeConverter(typeof(MarkerArrayConverter))]
        public ProfileMarkerProperties[] IgnoredAreas
        {
            get { return ignoredAreas; }
        }

        public void SetIgnoredAreas(ProfileMarkerProperties[] ignored)
        {
            // Works like SetMarkers: the old array is unhooked first so that discarded areas stop
            // raising events. Passing null throws.
            RemoveDataUpdateHandler(ignoredAreas);
            ignoredAreas = ignored;
            AddDataUpdateHandler(ignored);
        }

        /// <summary>
        /// Gets the analysed width in current distance units.
        /// </summary>
        /// <value>The analysed width in current distance units.</value>
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Category("View")]
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.Description("AnalysedWidthAttributeDescription")]
        [TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayName("AnalysedWidthAttributeDisplayName")]
        [Browsable(true)]
        public string AnalysedWidthFormatted
        {
            get { return distanceConverter.Format(analysedWidth); }
        }

        public ProfileProperties(IUnitConverterFactory factory)
        {
            this._SPoIProperties = new SPoIProperties();
            // Changes in the child objects are passed on as this object's own OnPropertiesChanged,
            // so they obey SuspendEvents as well.
            this._SPoIProperties.OnPropertiesChanged += new EventHandler(OnSubPropertiesChanged);

            this._ToolTipProperties = new ProfileToolTipProperties();
            this._ToolTipProperties.OnPropertiesChanged += new EventHandler(OnSubPropertiesChanged);

            // Uses two decimal places, unlike the markers, which use one.
            distanceConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet,		                                                     2);
            logger.Trace("ProfileProperties instantiated.");
        }

		private void RemoveDataUpdateHandler(ProfileMarkerProperties[] props){
			foreach(ProfileMarkerProperties p in props){
				p.OnDataUpdated -= MarkerPropertiesChanged;				
			}
		}
	
		private void AddDataUpdateHandler(ProfileMarkerProperties[] props){
			foreach(ProfileMarkerProperties p in props){
				p.OnDataUpdated += MarkerPropertiesChanged;				
			}
		}

		/// <summary>
		/// Changes the BrowsableAttribute instance through reflection on its private field.
		/// TypeDescriptor caches attribute instances per type, so this likely affects every
		/// ProfileProperties, not only this one.
		/// </summary>
		private void SetPropertyBrowsability(string propertyName, bool visible)
		{
			try
			{
				// Throws if the property has no BrowsableAttribute, for example ShowStations. The
				// error is caught and logged, and visibility stays unchanged.
				BrowsableAttribute myAttribute = (BrowsableAttribute)TypeDescriptor.GetProperties(GetType())[propertyName]
				.Attributes[typeof(BrowsableAttribute)];
		        
				myAttribute.GetType().GetField("Browsable", System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(myAttribute, visible);
			}
			catch (Exception ex)
			{
				logger.Error(ex, "Could not set browsable attribute for property " + propertyName);
			}
		}

		/// <summary>
		/// Sets whether the district quality filter feature should appear in the ProfileProperties.
		/// </summary>
		/// <param name="visible">Whether it should appear in the ProfileProperties.</param>
		public void SetBadSpotFilterPropertyVisible(bool visible)
		{
			SetPropertyBrowsability("FilterBadSpots", visible);
		}

		/// <summary>
		/// Sets whether properties which are related to the project as a whole should appear in the ProfileProperties.
		/// </summary>
		/// <param name="visible">Whether they should appear in the ProfileProperties.</param>
		public void SetProjectRelatedPropertiesVisible(bool visible)
		{
			// All five properties carry [Browsable(true)], so each one has an attribute that can
			// be switched here.
			SetPropertyBrowsability("IgnoredSensors", visible);
			SetPropertyBrowsability("ZoomFormatted", visible);
			SetPropertyBrowsability("ProfileLengthFormatted", visible);
			SetPropertyBrowsability("ProfileStartFormatted", visible);
			SetPropertyBrowsability("AnalysedWidthFormatted", visible);
		}

		private void MarkerPropertiesChanged(object sender, EventArgs e)
		{
			// Raised even while events are suspended, because eventsEnabled only gates
			// FirePropertiesChanged.
			if (sender is ProfileMarkerProperties props && OnMarkerPropertiesChanged != null)
				OnMarkerPropertiesChanged(this, new MarkerPropertyChangedEventArgs(props.Tag, props.Comment));
		}

		private void OnSubPropertiesChanged(object sender, EventArgs e)
		{
			FirePropertiesChanged();
		}

		public void SuspendEvents()
		{
			// There is no nesting count. A single ResumeEvents re-enables events after any number
			// of suspends, and changes made in between are not replayed.
			this.eventsEnabled = false;
		}

		public void ResumeEvents()
		{
			this.eventsEnabled = true;
		}

		private void FirePropertiesChanged()
		{
			if (eventsEnabled && OnPropertiesChanged != null)
				OnPropertiesChanged(this, EventArgs.Empty);
		}
		
		public string GetFormattedProperty(string propertyName, object value, System.Globalization.CultureInfo culture)
		{
			switch (propertyName)
			{
				case "FilterBadSpots":
					// Each case must have a matching branch in GetCastedValue with the same
					// strings, or the displayed text will not parse back.
					return (bool)value ? Strings.Strings.GetInstance().GetString("Enabled") : Strings.Strings.GetInstance().GetString("Disabled");
				case "IsMetric":
					return (bool)value ? Strings.Strings.GetInstance().GetString("Units_Metric") : Strings.Strings.GetInstance().GetString("Units_Feet");
				case "Is24hTimeFormat":
					// These texts are fixed and not localized, so they round-trip in any language.
					return (bool)value ? TIME_FORMAT_24H : TIME_FORMAT_AM_PM;
				case "IsDateFormatGerman":
					return (bool)value ? DATE_FORMAT_GERMAN : DATE_FORMAT_ENGLISH;
                case "Interpolation":
                    // The "None_Female" key is used as it stands.
                    return (bool)value ? Strings.Strings.GetInstance().GetString("Linear") : Strings.Strings.GetInstance().GetString("None_Female");
				case "ShowStations":
					return (bool)value ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
				case "ShowErrorPatterns":
					return (bool)value ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
                // ShowSPoIs is not a property of this class. This case lets the same mapping serve
                // the SPoI grid.
                case "ShowSPoIs": // SPoI visibility
                    return (bool)value ? Strings.Strings.GetInstance().GetString("Enabled") : Strings.Strings.GetInstance().GetString("Disabled");
            }
			return propertyName;
		}
		
		public object GetCastedValue(string propertyName, object value, System.Globalization.CultureInfo culture)
		{
			// Throws if value is null.
			string s = value.ToString();
			
			switch (propertyName)
			{
				case "FilterBadSpots":
					// The text is compared against the localized strings of the current language.
					// If the language changes between display and parse, the text falls through
					// and the raw value is returned.
					if (s == Strings.Strings.GetInstance().GetString("Enabled")) return true;
					if (s == Strings.Strings.GetInstance().GetString("Disabled")) return false;
					break;
				case "IsMetric":
					if (s == Strings.Strings.GetInstance().GetString("Units_Metric")) return true;
					if (s == Strings.Strings.GetInstance().GetString("Units_Feet")) return false;
					break;
				case "Is24hTimeFormat":
					if (s == TIME_FORMAT_24H) return true;
					if (s == TIME_FORMAT_AM_PM) return false;
					break;
				case "IsDateFormatGerman":
					if (s == DATE_FORMAT_GERMAN) return true;
					if (s == DATE_FORMAT_ENGLISH) return false;
					break;
				case "Interpolation":
					if (s == Strings.Strings.GetInstance().GetString("Linear")) return true;
					if (s == Strings.Strings.GetInstance().GetString("None_Female")) return false;
					break;
				case "ShowStations":
					if (s == Strings.Strings.GetInstance().GetString("Show")) return true;
					if (s == Strings.Strings.GetInstance().GetString("Hide")) return false;
					break;
				case "ShowErrorPatterns":
					if (s == Strings.Strings.GetInstance().GetString("Show")) return true;
					if (s == Strings.Strings.GetInstance().GetString("Hide")) return false;
					break;
                case "ShowSPoIs": // SPoI visibility
                    if (s == Strings.Strings.GetInstance().GetString("Enabled")) return true;
                    if (s == Strings.Strings.GetInstance().GetString("Disabled")) return false;
                    break;
			}
			// Unmatched property names and texts are returned unchanged as the original object.
			return value;		
		}
	}	
}
