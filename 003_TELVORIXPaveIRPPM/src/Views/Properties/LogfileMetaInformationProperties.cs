/*
 * Supplies the data shown for an opened logfile in a properties grid.
 * ProjectMetaInformationProperties holds the logfile's metadata as settable properties whose
 * category, description and display-name attributes carry resource keys, and
 * SingleIRSensorInfosConverter turns its sensor array into a one-line summary. MeasureHeight and
 * SegmentLength are hidden from the grid and shown instead through read-only formatted strings
 * built by unit converters created in the constructor. GetFormattedProperty, the
 * IFormattedProperties member, turns other numeric and boolean values into text with units taken
 * from the Units singleton. Comment carries no ReadOnly attribute and raises OnCommentChanged on
 * each set.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using CategoryAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.CategoryAttribute;
using DescriptionAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DescriptionAttribute;
using DisplayNameAttribute = TELVORIX.PaveIR.PPM.Model.PropertyAttributes.DisplayNameAttribute;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
    /// <summary>
    /// Gives the grid a short text for an array of sensor entries instead of the default array
    /// text; sub-entries for the elements still come from the ArrayConverter base.
    /// </summary>
    public class SingleIRSensorInfosConverter : ArrayConverter
    {
        /// <summary>
        /// Reports object[] as a supported target in addition to whatever the base accepts; string
        /// output is produced by ConvertTo below or by the base.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(object[]))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // An array is summarized by whether any element is a SingleIRSensorProperties: one
            // match gives the localized 'contains' text followed by a semicolon, while no match,
            // including an empty array, gives an empty string.
            if (destinationType == typeof(string) && value is object[])
            {
                bool containsSensors = false;
                // The loop keeps scanning after a match; the flag only records that at least one
                // element qualifies, so element order and count do not change the result.
                foreach (object item in value as object[])
                {
                    if (item is SingleIRSensorProperties)
                        containsSensors = true;
                }

                StringBuilder stringBuilder = new StringBuilder();

                if (containsSensors)
                {
                    stringBuilder.Append(Strings.Strings.GetInstance().GetString("logV8_ContainsSingleIRSensorInfos"));
                    stringBuilder.Append(";");
                }

                return stringBuilder.ToString();
            }

            // A null array, as when SingleIRSensorInfos was never assigned, is described by the
            // separate 'contains no' resource text rather than an empty string.
            if (destinationType == typeof(string) && value == null)
                return Strings.Strings.GetInstance().GetString("logV8_ContainsNoSingleIRSensorInfos");

            // Every other pairing, such as a non-string destination or a value that is neither an
            // object array nor null, falls back to ArrayConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Module for meta impormations of the logfile in the properties window
    /// </summary>
    public class ProjectMetaInformationProperties : IFormattedProperties
    {
        /// <summary>
        /// Created once in the constructor and returned unchanged by Stations, so callers fill and
        /// read the same instance for the lifetime of this object.
        /// </summary>
        private readonly Model.Properties.LogfileV4Station stationProperties;
        /// <summary>
        /// Converters for the two hidden raw distances, each built from a metric and an imperial
        /// unit pair: millimetres and thousandths of an inch for measure height, metres and inches
        /// for segment length.
        /// </summary>
        private readonly IUnitConverter measureHeightConverter;
        private readonly IUnitConverter segmentLengthConverter;

        /// <summary>
        /// Backing field for Comment, kept separate so the setter can raise OnCommentChanged after
        /// storing the value.
        /// </summary>
        private string comment;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public ProjectMetaInformationProperties(IUnitConverterFactory factory)
        {
            // The factory is dereferenced immediately, so a null factory fails here; the trailing
            // 0 and 1 arguments are passed to the factory unchanged.
            measureHeightConverter = factory.CreateDistanceConverter(SDK.Units.MetricDistanceUnit.Millimeter,
                SDK.Units.ImperialDistanceUnit.ThousandthOfAnInch, 0);
            segmentLengthConverter = factory.CreateDistanceConverter(SDK.Units.MetricDistanceUnit.Meter,
                SDK.Units.ImperialDistanceUnit.Inch, 1);
            stationProperties = new Model.Properties.LogfileV4Station();
        }

        /// <summary>
        /// Measure height
        /// </summary>
        [Browsable(false)]
        public double MeasureHeight { get; set; }

        /// <summary>
        /// Segment length
        /// </summary>
        [Browsable(false)]
        public double SegmentLength { get; set; }

        /// <summary>
        /// File name of the logfile
        /// </summary>
        [Category("File"),
        Description("LogV4_FileNameAttributeDescription"),
        DisplayName("LogV4_FileName"),
        ReadOnly(true)]
        public string FileName { get; set; }

        /// <summary>
        /// File version
        /// </summary>
        [Category("File"),
        Description("LogV4_VersionAttributeDescription"),
        DisplayName("LogV4_Version"),
        ReadOnly(true)]
        public Version Version { get; set; }

        /// <summary>
        /// CreationDate of the logfile
        /// </summary>
        [Category("File"),
        Description("LogV4_CreationDateAttributeDescription"),
        DisplayName("LogV4_CreationDate"),
        ReadOnly(true)]
        public virtual DateTime CreationDate { get; set; }

        /// <summary>
        /// StartTime of the logfile
        /// </summary>
        [Category("System"),
        Description("LogV4_StartTimeAttributeDescription"),
        DisplayName("LogV4_StartTime"),
        ReadOnly(true)]
        public virtual string StartTime { get; set; }

        /// <summary>
        /// OperatorName
        /// </summary>
        [Category("Project"),
        Description("LogV4_OperatorNameAttributeDescription"),
        DisplayName("LogV4_OperatorName"),
        ReadOnly(true)]
        public string OperatorName { get; set; }

        /// <summary>
        /// RoadwayID of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_RoadwayIDAttributeDescription"),
        DisplayName("LogV4_RoadwayID"),
        ReadOnly(true)]
        public string RoadwayID { get; set; }

        /// <summary>
        /// StartLocation of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_StartLocationAttributeDescription"),
        DisplayName("LogV4_StartLocation"),
        ReadOnly(true)]
        public string StartLocation { get; set; }

        /// <summary>
        /// Comment of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_CommentAttributeDescription"),
        DisplayName("LogV4_Comment")]
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                // The event fires on every assignment, including one that stores the same text
                // again, and only after the field is updated, so handlers read the new value
                // through Comment.
                if (OnCommentChanged != null)
                    OnCommentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lift of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_LiftAttributeDescription"),
        DisplayName("LogV4_Lift"),
        ReadOnly(true)]
        public int Lift { get; set; }

        /// <summary>
        /// LayerThickness of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_LayerThicknessAttributeDescription"),
        DisplayName("LogV4_LayerThickness"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double LayerThickness { get; set; }

        /// <summary>
        /// PavingWidth of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_PavingWidthAttributeDescription"),
        DisplayName("LogV4_PavingWidth"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double PavingWidth { get; set; }

        /// <summary>
        /// SampleRate of the logfile
        /// </summary>
        [Category("System"),
        Description("LogV4_SampleRateAttributeDescription"),
        DisplayName("LogV4_SampleRate"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double SampleRate { get; set; }

        /// <summary>
        /// RollingRadius of the logfile
        /// </summary>
        [Category("System"),
        Description("LogV4_RollingRadiusAttributeDescription"),
        DisplayName("LogV4_RollingRadius"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double RollingRadius { get; set; }

        /// <summary>
        /// SensorDistance of the logfile
        /// </summary>
        [Category("System"),
        Description("LogV4_SensorDistanceAttributeDescription"),
        DisplayName("LogV4_SensorDistance"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        private double SensorDistance { get; set; }

        /// <summary>
        /// MeasureHeight of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV4_MeasureHeightAttributeDescription"),
        DisplayName("LogV4_MeasureHeight")]
        public string MeasureHeightFormatted
        {
            get
            {
                // Formatting happens on each read, so a later change to MeasureHeight shows up the
                // next time the grid asks; no formatted text is cached.
                return measureHeightConverter.Format(MeasureHeight);
            }
        }

        /// <summary>
        /// Number of sensors of the logfile
        /// </summary>
        [Category("System"),
        Description("LogV4_NumberOfSensorsAttributeDescription"),
        DisplayName("LogV4_NumberOfSensors"),
        ReadOnly(true)]
        public int NumberOfSensors { get; set; }

        /// <summary>
        /// Segment length of the logfile
        /// </summary>
        [Category("Project"),
        Description("LogV6_SegmentLengthAttributeDescription"),
        DisplayName("LogV6_SegmentLength")]
        public string SegmentLengthFormatted
        {
            get
            {
                // Same on-read formatting as MeasureHeightFormatted, using the segment-length
                // converter.
                return segmentLengthConverter.Format(SegmentLength);
            }
        }

        /// <summary>
        /// Station informations of the logfile
        /// </summary>
        public Model.Properties.LogfileV4Station Stations
        {
            get { return stationProperties; }
        }

        /// <summary>
        /// returns infos about sensor, which are ignored by data logging
        /// </summary>
        [Category("Project"),
        Description("LogV5_IgnoredSensorsAttributeDescription"),
        DisplayName("LogV5_IgnoredSensors"),
        ReadOnly(true)]
        public string SensorsIgnored { get; set; }

        [Category("System"),
        Description("LogV6_DeviceIDAttributeDescription"),
        DisplayName("LogV6_DeviceID"),
        ReadOnly(true)]
        public string DeviceID { get; set; }

        [Category("System"),
        Description("LogV6_PaverIDAttributeDescription"),
        DisplayName("LogV6_PaverID"),
        ReadOnly(true)]
        public string PaverID { get; set; }

        [Category("Project"),
        Description("LogV6_UniqueIDAttributeDescription"),
        DisplayName("LogV6_UniqueID"),
        ReadOnly(true)]
        public Guid UniqueID { get; set; }

        [Category("Project"),
        Description("LogV6_ShouldIgnoreSensorsAttributeDescription"),
        DisplayName("LogV6_ShouldIgnoreSensors"),
        TypeConverter(typeof(FormattedBoolConverter)),
        ReadOnly(true)]
        public bool ShouldIgnoreSensors { get; set; }

        [Category("System"),
        Description("LogV6_MotionDataProviderUsedAttributeDescription"),
        DisplayName("LogV6_MotionDataProviderUsed"),
        ReadOnly(true)]
        public string MotionDataProviderUsed { get; set; }

        [Category("System"),
        Description("LogV6_ThermalDataProviderUsedAttributeDescription"),
        DisplayName("LogV6_ThermalDataProviderUsed"),
        ReadOnly(true)]
        public string ThermalDataProviderUsed { get; set; }

        [Category("Project"),
        Description("LogV6_UseMindsUploadAttributeDescription"),
        DisplayName("LogV6_UseMindsUpload"),
        TypeConverter(typeof(FormattedBoolConverter)),
        ReadOnly(true)]
        public bool UseMINDSUpload { get; set; }

        [Category("System"),
        Description("LogV7_GPSOffsetXAttributeDescription"),
        DisplayName("LogV7_GPSOffsetX"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double GPSAntennaOffsetFromOuterLeftSensorX { get; set; }

        [Category("System"),
        Description("LogV7_GPSOffsetYAttributeDescription"),
        DisplayName("LogV7_GPSOffsetY"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double GPSAntennaOffsetFromOuterLeftSensorY { get; set; }

        [Category("System"),
        Description("logV7_AdditionalSensorInfoAttributeDescription"),
        DisplayName("logV7_AdditionalSensorInfo"),
        TypeConverter(typeof(LogfileV7AdditionalSensorInfoConverter)),
        ReadOnly(true)]
        public object[] AdditionalSensorInfo { get; set; }

        [Category("Project"),
        Description("logV7_ReportNameAttributeDescription"),
        DisplayName("logV7_ReportName"),
        ReadOnly(true)]
        public string ReportName { get; set; }

        [Category("Project"),
        Description("logV7_QualityModerateAttributeDescription"),
        DisplayName("logV7_QualityModerate"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double QualityModerate { get; set; }

        [Category("Project"),
        Description("logV7_QualityNoSegregationAttributeDescription"),
        DisplayName("logV7_QualityNoSegregation"),
        TypeConverter(typeof(FormattedDoubleConverter)),
        ReadOnly(true)]
        public double QualityNoSegregation { get; set; }

        [Category("Project"),
        Description("logV7_TimeZoneIDAttributeDescription"),
        DisplayName("logV7_TimeZoneID"),
        ReadOnly(true)]
        public string TimeZoneID { get; set; }

        [Category("Project"),
        Description("logV7_TimeZoneBiasAttributeDescription"),
        DisplayName("logV7_TimeZoneBias"),
        ReadOnly(true)]
        public int TimeZoneBias { get; set; }

        /// <summary>
        /// Shown through SingleIRSensorInfosConverter, so a null array reads as the localized
        /// 'contains no' text.
        /// </summary>
        [Category("System"),
        Description("logV8_SingleIRSensorInfosAttributeDescription"),
        DisplayName("logV8_SingleIRSensorInfos"),
        TypeConverter(typeof(SingleIRSensorInfosConverter)),
        ReadOnly(true)]
        public SingleIRSensorProperties[] SingleIRSensorInfos { get; set; }

        /// <summary>
        /// Raised by the Comment setter with this object as sender and empty event args; the other
        /// setters in this class raise nothing.
        /// </summary>
        public event EventHandler OnCommentChanged;

        /// <summary>
        /// Gets a string representation of an propertie
        /// </summary>
        /// <param name="propertyName">propertie name</param>
        /// <param name="value">value of the propertie</param>
        /// <param name="culture">culture informations to format</param>
        /// <returns>string representation of an propertie</returns>
        public virtual string GetFormattedProperty(string propertyName, object value, CultureInfo culture)
        {
            // Matching is by exact, case-sensitive property name, and each case unboxes value to
            // the type it expects, so a value of another boxed type (an int for a double property,
            // say) throws InvalidCastException. The culture argument is not used; string.Format
            // and the interpolated string below use the current thread culture.
            switch (propertyName)
            {
                // Layer thickness is converted from the high distance unit into the low one and
                // printed with no fixed pattern, e.g. a converted 40 gives '40' followed by the
                // LowDistance label.
                case nameof(LayerThickness):
                    return string.Format("{0}{1}",
                        Units.getInstance().ConvertHighDistanceToLowCurrent((double)value),
                        Units.getInstance().LowDistance);
                // Paving width, like sensor distance below, stays in the high distance unit, is
                // only converted to the current unit system, and gets the HighDistance label.
                case nameof(PavingWidth):
                    return string.Format("{0}{1}",
                        Units.getInstance().ConvertHighDistanceToCurrent((double)value),
                        Units.getInstance().HighDistance);
                // Sample rate goes through the low-distance conversion and is labelled with
                // LowDistance.
                case nameof(SampleRate):
                    return string.Format("{0}{1}",
                        Units.getInstance().ConvertLowDistanceToCurrent((double)value),
                        Units.getInstance().LowDistance);
                // The only case here with a '0.00' pattern: a converted 12.5 prints as '12.50'
                // followed by the LowDistance label.
                case nameof(RollingRadius):
                    return string.Format("{0:0.00}{1}",
                        Units.getInstance().ConvertHighDistanceToLowCurrent((double)value),
                        Units.getInstance().LowDistance);
                case nameof(SensorDistance):
                    return string.Format("{0}{1}",
                        Units.getInstance().ConvertHighDistanceToCurrent((double)value),
                        Units.getInstance().HighDistance);
                // Both flags map true and false to the localized texts whose resource keys are the
                // literal words Yes and No.
                case nameof(ShouldIgnoreSensors):
                case nameof(UseMINDSUpload):
                    return Strings.Strings.GetInstance().GetString((bool)value ? "Yes" : "No");
                // F2 rounds to two decimals, so a converted offset of 1.234 becomes '1.23'
                // followed by the HighDistance label.
                case nameof(GPSAntennaOffsetFromOuterLeftSensorX):
                case nameof(GPSAntennaOffsetFromOuterLeftSensorY):
                    return $"{Units.getInstance().ConvertHighDistanceToCurrent((double)value):F2}{Units.getInstance().HighDistance}";
                // 'LayerThickness2' names no property declared in this class; its value is printed
                // as-is with no unit conversion and only the LowDistance label appended, and it
                // need not be a double.
                case "LayerThickness2":
                    return string.Format("{0}{1}",
                            value,
                            Units.getInstance().LowDistance);
                // Quality limits are converted as relative degrees and shown with one decimal,
                // e.g. 2.46 becomes '2.5' followed by the Degree label.
                case nameof(QualityModerate):
                case nameof(QualityNoSegregation):
                    return string.Format("{0:F1}{1}",
                        Units.getInstance().ConvertRelativeDegreesToCurrent((double)value),
                        Units.getInstance().Degree);
                // Any unlisted name, including every string property, returns the name itself
                // rather than the value, so only the listed names yield formatted values.
                default:
                    return propertyName;
            }
        }

        /// <summary>
        /// Gets the casted value of an propertie from a string representation
        /// </summary>
        /// <param name="propertyName">propertie name</param>
        /// <param name="value">value of the propertie</param>
        /// <param name="culture">culture informations to format</param>
        /// <returns>the casted value of the propertie</returns>
        public virtual object GetCastedValue(string propertyName, object value, CultureInfo culture)
        {
            // Returns null for every property name, value and culture; this class converts no grid
            // text back into a value.
            return null;
        }
    }
}
