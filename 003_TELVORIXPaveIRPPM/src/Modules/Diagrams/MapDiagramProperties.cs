/*
 * Supplies the editable settings of the map diagram and the type converters behind its
 * property-grid drop-downs. MapDiagramProviderConverter maps enum members to localized Description
 * texts and filters the offered providers by two switches. MapDiagramFleetConverter lists a
 * localized local entry followed by the fleet names read from the access file.
 * MapDiagramProperties holds display flags, the provider, a project date window and the selected
 * fleet. Every setter except Fleet raises FirePropertiesChanged, and the date and fleet-name
 * setters raise ProjectSearchSettingsChanged first. The IFormattedProperties members turn the four
 * show flags into the localized Show or Hide texts and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using TelvorixAccessFileFormat.SDK;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    /// <summary>
    /// TypeConverter for diagram MapDiagramProvider to display enum descriptions in combo boxes
    /// </summary>
    public class MapDiagramProviderConverter : EnumConverter
    {
        /// <summary>
        /// The enum type is kept for the reflection lookups in ConvertTo and ConvertFrom.
        /// </summary>
        private readonly Type _enumType;

        /// <summary>
        /// A static switch shared by every converter instance. GetStandardValues reads it on each
        /// call, so changing it affects lists built afterwards.
        /// </summary>
        public static bool IsGsiJapanProviderEnabled
        {
            get;
            set;
        }

        public MapDiagramProviderConverter(Type type)
            : base(type)
        {
            _enumType = type;
        }

        /// <inheritdoc />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(String);
        }

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Finds the enum field named after the value and reads its DescriptionAttribute. The
            // attribute text is used as a resource key resolved through Strings; members without
            // the attribute fall back to ToString.
            FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value));
            DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

            if (dna != null)
                return Strings.Strings.GetInstance().GetString(dna.Description);
            else
                return value.ToString();
        }

        /// <inheritdoc />
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        /// <inheritdoc />
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Scans the enum's public fields for one whose localized description equals the input
            // text and returns that member.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if ((dna != null) && ((string)value == Strings.Strings.GetInstance().GetString(dna.Description)))
                    return Enum.Parse(_enumType, fi.Name);
            }

            // No description matched, so the text is parsed as a member name; Enum.Parse throws
            // ArgumentException if no member has that name.
            return Enum.Parse(_enumType, (string)value);
        }

        /// <inheritdoc />
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // OSM is always offered first, and the other providers are appended when their
            // switches are on. With both switches on the list is OSM, GSI_Japan, Google.
            List<MapDiagramProvider> availableProviders = new List<MapDiagramProvider>() { MapDiagramProvider.OSM };
            if (IsGsiJapanProviderEnabled)
            {
                availableProviders.Add(MapDiagramProvider.GSI_Japan);
            }
            // The Google switch comes from the DefaultParameters singleton rather than from a
            // static flag on this converter.
            if (DefaultParameters.GetInstance().IsGoogleMapsProviderEnabled)
                availableProviders.Add(MapDiagramProvider.Google);

            return new TypeConverter.StandardValuesCollection(availableProviders);
        }
    }

    /// <summary>
    /// Offers fleet names as a fixed drop-down for FleetName.
    /// </summary>
    public class MapDiagramFleetConverter : StringConverter
    {
        private readonly List<MaffEntry> fleets;
        private readonly StandardValuesCollection defaults;

        public MapDiagramFleetConverter() : base()
        {
            // Fleets are read once per converter instance. A missing access file, signalled by
            // NoMaffFileException, leaves only the local entry; any other exception propagates.
            try
            {
                fleets = CybeNorController.getInstance().ReadFleetsFromAccessFile();
            }
            catch (NoMaffFileException)
            {
                fleets = new List<MaffEntry>();
            }

            // The localized local entry always comes first, so fleets A and B give the list local,
            // A, B. This text matches what FleetName returns when no fleet is selected.
            var items = new List<String>()
            {
                Strings.Strings.GetLocalizedString("MD_FleetNameLocal")
            };
            foreach (var fleet in fleets)
            {
                items.Add(fleet.Name);
            }
            defaults = new StandardValuesCollection(items);
        }

        /// <inheritdoc />
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive values restrict the editor to the listed names, so free text cannot be
            // entered.
            return true;
        }

        /// <inheritdoc />
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Returns the list built in the constructor, so fleets added to the file later appear
            // only in a new converter instance.
            return defaults;
        }
    }

    public class MapDiagramProperties : DiagramPropertiesBase, IFormattedProperties
    {
        /// <summary>
        /// Raised for changes to the project date window or the fleet name, always before the
        /// general properties-changed notification.
        /// </summary>
        public event EventHandler ProjectSearchSettingsChanged;

        private MapDiagramProvider _Provider;
        [Model.PropertyAttributes.Category("MD_CategoryGeneral")]
        [Model.PropertyAttributes.Description("MD_ProviderAttributeDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ProviderAttributeName")]
        [TypeConverter(typeof(MapDiagramProviderConverter))]
        public MapDiagramProvider Provider
        {
            get { return _Provider; }
            set
            {
                // The event fires even when the value is unchanged.
                _Provider = value;
                FirePropertiesChanged();
            }
        }

        /// <summary>
        /// Starts as true, set in the constructor.
        /// </summary>
        private bool showArrow;
        /// <summary>
        /// Specify if direction should be displayed in map.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryDisplay")]
        [Model.PropertyAttributes.Description("MD_ShowArrowAttributeDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ShowArrowAttributeName")]
        [TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowArrow
        {
            get
            {
                return showArrow;
            }
            set
            {
                showArrow = value;
                FirePropertiesChanged();
            }
        }

        private bool showTrace;
        /// <summary>
        /// Specify if distance dots should be distplayed in map.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryDisplay")]
        [Model.PropertyAttributes.Description("MD_ShowTraceAttributeDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ShowTraceAttributeName")]
        [TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowTrace
        {
            get
            {
                return showTrace;
            }
            set
            {
                showTrace = value;
                FirePropertiesChanged();
            }
        }

        private bool showProfile;
        /// <summary>
        /// Specify if position dot should be displayed as profile.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryDisplay")]
        [Model.PropertyAttributes.Description("MD_ShowProfileAttributeDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ShowProfileAttributeName")]
        [TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowProfile
        {
            get
            {
                return showProfile;
            }
            set
            {
                showProfile = value;
                FirePropertiesChanged();
            }
        }

        /// <summary>
        /// Not set in the constructor, so it starts false, unlike the other three display flags.
        /// </summary>
        private bool showProjects;
        /// <summary>
        /// Specify if selected project should be highlighted in map.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryDisplay")]
        [Model.PropertyAttributes.Description("MD_ShowProjectsDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ShowProjectsAttributeName")]
        [TypeConverter(typeof(FormattedBoolConverter))]
        public bool ShowProjects
        {
            get
            {
                return showProjects;
            }
            set
            {
                showProjects = value;
                FirePropertiesChanged();
            }
        }

        /// <summary>
        /// Holds DateTime's default value until assigned. The setter accepts any date, including
        /// one after the end date.
        /// </summary>
        private DateTime projectLoadStartDate;
        /// <summary>
        /// Specifies the start date for loading projects.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryProjects")]
        [Model.PropertyAttributes.Description("MD_ProjectStartDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ProjectStartAttributeName")]
        public DateTime ProjectLoadStartDate
        {
            get
            {
                return projectLoadStartDate;
            }
            set
            {
                projectLoadStartDate = value;
                FireProjectSearchSettingsChanged();
            }
        }

        private DateTime projectLoadEndDate;
        /// <summary>
        /// Specifies the end Date for loading projects.
        /// </summary>
        [Model.PropertyAttributes.Category("MD_CategoryProjects")]
        [Model.PropertyAttributes.Description("MD_ProjectEndDescription")]
        [Model.PropertyAttributes.DisplayName("MD_ProjectEndAttributeName")]
        public DateTime ProjectLoadEndDate
        {
            get
            {
                return projectLoadEndDate;
            }
            set
            {
                projectLoadEndDate = value;
                FireProjectSearchSettingsChanged();
            }
        }

        /// <summary>
        /// A null fleet stands for the local entry. Browsable(false) hides this property from the
        /// grid, so users choose a fleet through FleetName.
        /// </summary>
        private MaffEntry fleet;
        [Browsable(false)]
        public MaffEntry Fleet
        {
            get { return fleet; }
            // Assigning here raises neither event, unlike FleetName.
            set { fleet = value; }
        }

        private readonly string fleetNameLocalDirectory;
        /// <summary>
        /// A separate copy of the fleet list, read in this class's constructor and used to resolve
        /// names in the FleetName setter.
        /// </summary>
        private readonly List<MaffEntry> fleets;

        [Model.PropertyAttributes.Category("MD_CategoryProjects")]
        [Model.PropertyAttributes.Description("MD_FleetDescription")]
        [Model.PropertyAttributes.DisplayName("MD_FleetAttributeName")]
        [TypeConverter(typeof(MapDiagramFleetConverter))]
        public String FleetName
        {
            get
            {
                // No selected fleet shows as the localized local entry, the same text the
                // converter lists first.
                if (fleet is null)
                {
                    return fleetNameLocalDirectory;
                }

                return fleet.Name;
            }
            set {
                // Resets the selection, then takes the first fleet whose name matches exactly. A
                // name that matches no fleet, including the local text, leaves the fleet null,
                // meaning local. With duplicate names the first one wins.
                fleet = null;
                // The loop variable shadows the field, so the assignment below needs this.fleet.
                foreach (MaffEntry fleet in fleets)
                {
                    if (value == fleet.Name) {
                        this.fleet = fleet;
                        break;
                    }
                }
                // Fires even when the selection did not change.
                FireProjectSearchSettingsChanged();
            }
        }

        [Model.PropertyAttributes.Category("MD_CategoryDisplay")]
        internal MapDiagramProperties()
        {
            // Arrow, trace and profile are shown by default; ShowProjects stays false.
            showArrow = true;
            showTrace = true;
            showProfile = true;
            // Uses the same fallback as the converter: without an access file the list is empty,
            // and only the local selection is possible.
            try
            {
                fleets = CybeNorController.getInstance().ReadFleetsFromAccessFile();
            }
            catch (NoMaffFileException)
            {
                fleets = new List<MaffEntry>();
            }

            // The localized local text is read once here and not refreshed if the language changes
            // later.
            fleetNameLocalDirectory = Strings.Strings.GetLocalizedString("MD_FleetNameLocal");
        }

        private void FireProjectSearchSettingsChanged()
        {
            // The search-specific event fires before the general change notification.
            ProjectSearchSettingsChanged?.Invoke(this, EventArgs.Empty);
            FirePropertiesChanged();
        }

        #region IFormattedProperties Members

        /// <inheritdoc />
        public string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // The four show flags become the localized Show or Hide text. Any other property name
            // returns the name itself rather than the value. A non-bool value for a flag name
            // throws InvalidCastException on unboxing.
            switch (propertyName)
            {
                case "ShowArrow":
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
                case "ShowTrace":
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
                case "ShowProfile":
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
                case "ShowProjects":
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Show") : Strings.Strings.GetInstance().GetString("Hide");
                default:
                    return propertyName;
            }
        }

        /// <inheritdoc />
        public object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            // A null value throws NullReferenceException here, before the switch.
            string stValue = value.ToString();
            switch (propertyName)
            {
                // Exact matches against the localized Show or Hide text become true or false. Any
                // other text is returned unchanged, so the string "true" stays a string.
                case "ShowArrow":
                    if (stValue == Strings.Strings.GetInstance().GetString("Show"))
                    {
                        return true;
                    }
                    else if (stValue == Strings.Strings.GetInstance().GetString("Hide"))
                    {
                        return false;
                    }
                    return value;
                case "ShowTrace":
                    if (stValue == Strings.Strings.GetInstance().GetString("Show"))
                    {
                        return true;
                    }
                    else if (stValue == Strings.Strings.GetInstance().GetString("Hide"))
                    {
                        return false;
                    }
                    return value;
                case "ShowProfile":
                    if (stValue == Strings.Strings.GetInstance().GetString("Show"))
                    {
                        return true;
                    }
                    else if (stValue == Strings.Strings.GetInstance().GetString("Hide"))
                    {
                        return false;
                    }
                    return value;
                case "ShowProjects":
                    if (stValue == Strings.Strings.GetInstance().GetString("Show"))
                    {
                        return true;
                    }
                    else if (stValue == Strings.Strings.GetInstance().GetString("Hide"))
                    {
                        return false;
                    }
                    return value;
                default:
                    // Properties other than the four flags pass the value through untouched.
                    return value;
            }
        }

        #endregion
    }
}
