using System;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    /// <summary>
    /// Class for displaying the header information of a log file (Version 4).
    /// </summary>
    /// <remarks>
    /// Property names must be unique, because names are used to load property values from the resource file.
    /// </remarks>
    public class LogfileV4Properties : LogfileProperties, SDK.Modules.IFormattedProperties
    {
        /// <summary>
        /// Occurs when all properties of the log file header has been loaded.
        /// </summary>
        public override event EventHandler Loaded;

        /// <summary>
        /// Occurs when all properties of the log file header has been saved.
        /// </summary>
        public override event EventHandler Saved;

        /// <summary>
        /// Occurs when a property of the log file header has been changed.
        /// </summary>
        public override event EventHandler Changed;

        private string _FileName;
        private Version _Version;

        protected DateTime _CreationDate;
        protected DateTime _StartTime;

        private string _OperatorName;
        private string _RoadwayID;
        private string _StartLocation;
        private string _Comment;

        /// <summary>
        /// Returns the name of the log file.
        /// </summary>
        [PropertyAttributes.Category("File")]
        [PropertyAttributes.Description("LogV4_FileNameAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_FileName")]
        public string FileName
        {
            get { return _FileName; }
        }

        /// <summary>
        /// Returns the version of the log file.
        /// </summary>
        [PropertyAttributes.Category("File")]
        [PropertyAttributes.Description("LogV4_VersionAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_Version")]
        public Version Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// Returns the creation date of the log file.
        /// </summary>
        [PropertyAttributes.Category("File")]
        [PropertyAttributes.Description("LogV4_CreationDateAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_CreationDate")]
        public virtual DateTime CreationDate
        {
            get { return _CreationDate; }
        }

        /// <summary>
        /// Returns the start time of the measurement.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV4_StartTimeAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StartTime")]
        public virtual string StartTime
        {
            get { return _StartTime.ToShortTimeString(); }
        }

        /// <summary>
        /// Returns the name of the operator.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_OperatorNameAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_OperatorName")]
        public string OperatorName
        {
            get { return _OperatorName; }
            set { _OperatorName = value; EmitChangedEvent(); }
        }

        /// <summary>
        /// Returns the roadway ID.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_RoadwayIDAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_RoadwayID")]
        public string RoadwayID
        {
            get { return _RoadwayID; }
            set { _RoadwayID = value; EmitChangedEvent(); }
        }

        /// <summary>
        /// Returns the start location of the measurement.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_StartLocationAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StartLocation")]
        public string StartLocation
        {
            get { return _StartLocation; }
            set { _StartLocation = value; EmitChangedEvent(); }
        }

        /// <summary>
        /// Returns the comment of the log file.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_CommentAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_Comment")]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; EmitChangedEvent(); }
        }

        /// <summary>
        /// The measurement lift number.
        /// </summary>
        private int _Lift;
        /// <summary>
        /// Returns the measurement lift number.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_LiftAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_Lift")]
        public int Lift
        {
            get { return _Lift; }
            /// <summary>
            /// Sets the measurement lift number.
            /// </summary>
            set { _Lift = value; EmitChangedEvent(); }
        }

        /// <summary>
        /// The layer thickness.
        /// </summary>
        private double _LayerThickness;
        /// <summary>
        /// Returns the layer thickness.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_LayerThicknessAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_LayerThickness")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double LayerThickness
        {
            // The field keeps the stored unit and the grid shows the current unit rounded to 2
            // decimals, for example 4.567 becomes 4.57. The setter stores the unrounded
            // conversion, so reading back a value may differ slightly from what was stored.
            get { return Math.Round(Units.getInstance().ConvertLowDistanceToCurrent(_LayerThickness), 2); }
            /// <summary>
            /// Sets the layer thickness (unit SystemConstants.UnitLowDistance).
            /// </summary>
            set { _LayerThickness = Units.getInstance().ConvertLowDistanceFromCurrent(value); EmitChangedEvent(); }
        }

        /// <summary>
        /// The paving width.
        /// </summary>
        private double _PavingWidth;
        /// <summary>
        /// Returns the width of the paving.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_PavingWidthAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_PavingWidth")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double PavingWidth
        {
            get { return Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(_PavingWidth), 2); }
            /// <summary>
            /// Sets the width of the paving (unit SystemConstants.UnitHighDistance).
            /// </summary>
            set { _PavingWidth = Units.getInstance().ConvertHighDistanceFromCurrent(value); EmitChangedEvent(); }
        }

        /// <summary>
        /// The sample rate.
        /// </summary>
        private double _SampleRate;
        /// <summary>
        /// Returns the sample rate of odometer values.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV4_SampleRateAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_SampleRate")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double SampleRate
        {
            get { return Math.Round(Units.getInstance().ConvertLowDistanceToCurrent(_SampleRate), 2); }
        }

        /// <summary>
        /// The roller rolling radius.
        /// </summary>
        private double _RollingRadius;
        /// <summary>
        /// Returns rolling radius of the roller.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV4_RollingRadiusAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_RollingRadius")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double RollingRadius
        {
            get { return Math.Round(Units.getInstance().ConvertLowDistanceToCurrent(_RollingRadius), 2); }
        }

        /// <summary>
        /// The sensor distance.
        /// </summary>
        private double _SensorDistance;
        /// <summary>
        /// Returns the distance between the sensors of the temperature measurement system.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV4_SensorDistanceAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_SensorDistance")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        private double SensorDistance
        {
            get { return Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(_SensorDistance), 2); }
        }

        /// <summary>
        /// The measurement height.
        /// </summary>
        private double _MeasureHeight;
        /// <summary>
        /// Returns the measurement height of the temperature measurement system.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_MeasureHeightAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_MeasureHeight")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double MeasureHeight
        {
            get { return Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(_MeasureHeight), 2); }
            /// <summary>
            /// Sets the measurement height (unit SystemConstants.UnitHighDistance).
            /// </summary>
            set { _MeasureHeight = Units.getInstance().ConvertHighDistanceFromCurrent(value); EmitChangedEvent(); }
        }

        /// <summary>
        /// The number of temperature sensors per module.
        /// </summary>
        private int _NumberOfSensors;
        /// <summary>
        /// Returns the number of temperature sensors per module.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV4_NumberOfSensorsAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_NumberOfSensors")]
        public int NumberOfSensors
        {
            get { return _NumberOfSensors; }
        }

        /// <summary>
        /// Returns the traversed stations.
        /// </summary>
        private LogfileV4Station _Stations;
        /// <summary>
        /// Returns the traversed stations.
        /// </summary>
        public LogfileV4Station Stations
        {
            get { return _Stations; }
        }

        /// <summary>
        /// The distance per segment.
        /// </summary>
        private double m_SegmentLength;
        /// <summary>
        /// Returns the distance per segment.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV6_SegmentLengthAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_SegmentLength")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double SegmentLength
        {
            // The shown value is read from DefaultParameters on every get, not from
            // m_SegmentLength as loaded in Load.
            get
            {
                double segmentLength = DefaultParameters.GetInstance().LengthSegment;
                return Math.Round(Units.getInstance().ConvertHighDistanceToCurrent(segmentLength), 2);
            }
        }


        public LogfileV4Properties()
        {
            logger.Info("LogfileV4Properties instantiated.");
        }

        public override void Load()
        {
            logger.Trace("BEGIN LogfileV4Properties.Load.");
            SDK.ILogfile logfile = Logging.LogfileManager.GetInstance().Logfile;
            if (logfile == null)
            {
                logger.Warn("END LogfileV4Properties.Load, because log file is null.");
                return;
            }

            _FileName = logfile.FileName;
            _Version = logfile.Version;

            // The cast happens only after the null check, so a missing log file ends Load quietly
            // with no Loaded event, and every field keeps its previous value.
            SDK.ILogfileV4 logfileV4 = (SDK.ILogfileV4)logfile;
            _Comment = logfileV4.Comment;
            _CreationDate = logfileV4.CreationDate;
            _LayerThickness = logfileV4.LayerThickness;
            _Lift = logfileV4.Lift;
            _MeasureHeight = logfileV4.MeasureHeight;
            _NumberOfSensors = logfileV4.NumberOfSensors;
            _OperatorName = logfileV4.OperatorName;
            _PavingWidth = logfileV4.PavingWidth;
            _RoadwayID = logfileV4.RoadwayID;
            _RollingRadius = logfileV4.RollingRadius;
            _SampleRate = logfileV4.SampleRate;
            _SensorDistance = logfileV4.SensorDistance;
            _StartLocation = logfileV4.StartLocation;
            _StartTime = logfileV4.StartTime;
            m_SegmentLength = logfileV4.SegmentLength;

            // A fresh station object is built on every Load, so anything holding the previous
            // Stations instance no longer sees the current values.
            _Stations = new LogfileV4Station(this);
            // Validation is switched off while the file values are copied in, so values stored in
            // the file are taken as they are, even if they lie outside the ranges the editor
            // enforces. Without this, an offset from the file could be refused with a message box
            // before the grid is even shown.
            _Stations.SuspendValidation();
            _Stations.StartStation = logfileV4.StartStation;
            // StationDistance must be set before StartStationOffset, because the offset check
            // compares against _StationDistance. The file values are converted to the current unit
            // here because both setters convert from the current unit back to the stored unit.
            _Stations.StationDistance = Units.getInstance().ConvertHighDistanceToCurrent(logfileV4.StationDistance);
            _Stations.StartStationOffset = Units.getInstance().ConvertHighDistanceToCurrent(logfileV4.StartStationOffset);
            _Stations.StationsAscending = logfileV4.StationsAscending;
            // From here on, user edits are checked again. If this call were skipped, every later
            // out-of-range entry would be accepted without a message.
            _Stations.ResumeValidation();

            logger.Trace("  Firing Loaded event.");
            // Loaded fires only after every field and the stations are filled, so handlers always
            // see a complete header.
            if (Loaded != null) // for details, consult http://msdn.microsoft.com/en-us/library/w369ty8x.aspx
                Loaded(this, EventArgs.Empty);
            logger.Trace("END LogfileV4Properties.Load.");
        }

        public override void Save()
        {
            logger.Trace("BEGIN LogfileV4Properties.Save.");
            // Only the editable fields are written back. Read-only values such as the version,
            // creation date, sample rate and sensor count are left as they are in the file.
            SDK.ILogfileV4 logfileV4 = (SDK.ILogfileV4)Logging.LogfileManager.GetInstance().Logfile;
            if (logfileV4 == null)
            {
                logger.Warn("END LogfileV4Properties.Save, because log file is not ILogfileV4.");
                return;
            }

            logfileV4.Comment = _Comment;
            logfileV4.LayerThickness = _LayerThickness;
            logfileV4.Lift = _Lift;
            logfileV4.MeasureHeight = _MeasureHeight;
            logfileV4.OperatorName = _OperatorName;
            logfileV4.PavingWidth = _PavingWidth;
            logfileV4.RoadwayID = _RoadwayID;
            logfileV4.StartLocation = _StartLocation;
            logfileV4.StartStation = _Stations.StartStation;
            // The station object keeps its offset and distance in the current display unit, so
            // both must be converted back to the stored unit before writing. Skipping the
            // conversion would write feet into a metre field when imperial units are selected.
            logfileV4.StartStationOffset = Units.getInstance().ConvertHighDistanceFromCurrent(_Stations.StartStationOffset);
            logfileV4.StationDistance = Units.getInstance().ConvertHighDistanceFromCurrent(_Stations.StationDistance);
            logfileV4.StationsAscending = _Stations.StationsAscending;

            logger.Trace("  Firing Saved event.");
            if (Saved != null) // for details, consult http://msdn.microsoft.com/en-us/library/w369ty8x.aspx
                Saved(this, EventArgs.Empty);
            logger.Trace("END LogfileV4Properties.Save.");
        }

        /// <summary>
        /// Fires the Changed event of this object.
        /// </summary>
        internal void EmitChangedEvent()
        {
            logger.Trace("Firing LogfileV4Properties.Changed event.");
            if (Changed != null) // for details, consult http://msdn.microsoft.com/en-us/library/w369ty8x.aspx
                Changed(this, EventArgs.Empty);
        }

        #region member of IFormattedProperties
        public virtual string GetFormattedProperty(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            // The switch matches the exact property names as strings. Renaming a property without
            // updating its case makes it fall through to the default branch.
            switch (propertyName)
            {
                case "LayerThickness":
                    // The value is joined directly to the unit text with no space, for example
                    // "4.57" plus the unit symbol.
                    return string.Format("{0}{1}", value, Units.getInstance().LowDistance);
                case "PavingWidth":
                    return string.Format("{0}{1}", value, Units.getInstance().HighDistance);
                case "SampleRate":
                    return string.Format("{0}{1}", value, Units.getInstance().LowDistance);
                case "RollingRadius":
                    return string.Format("{0}{1}", value, Units.getInstance().LowDistance);
                case "SensorDistance":
                    return string.Format("{0}{1}", value, Units.getInstance().HighDistance);
                case "MeasureHeight":
                    // This one differs from the others: it is shown in the low-distance unit with
                    // no decimals, while the property itself reports the high-distance unit.
                    return string.Format("{0:0}{1}", (double)Units.ConvertDistanceToLow((double)value), Units.getInstance().LowDistance);
                case "SegmentLength":
                    return string.Format("{0}{1}", value, Units.getInstance().HighDistance);
                // An unknown property name is returned as the display text itself.
                default:
                    return propertyName;
            }
        }

        public virtual object GetCastedValue(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Class for displaying the stations traversed by the paver.
    /// </summary>
    /// <remarks>
    /// Property names must be unique, because names are used to load property values from the resource file.
    /// </remarks>
    [PropertyAttributes.Category("Project")]
    [PropertyAttributes.Description("LogV4_StationsAttributeDescription")]
    [PropertyAttributes.DisplayName("LogV4_Stations")]
    [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.LogfileV4StationConverter))]
    public class LogfileV4Station : SDK.Modules.IFormattedProperties
    {
        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Edits to any station value raise the parent's Changed event, because this object has no
        /// event of its own.
        /// </summary>
        private readonly LogfileV4Properties _Parent;
        private double _StartStation, _StartStationOffset, _StationDistance;
        private bool _StationsAscending, _ValidationSuspended;

        /// <summary>
        /// Returns the start station of the measurement.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_StartStationNumberAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StartStationNumber")]
        public double StartStation
        {
            get { return _StartStation; }
            /// <summary>
            /// Sets the start station.
            /// </summary>
            set { _StartStation = value; _Parent?.EmitChangedEvent(); }
        }

        /// <summary>
        /// Returns the offset of the position of the traits in relation to the start station.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_StartStationOffsetAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StartStationOffset")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double StartStationOffset
        {
            get { return Units.getInstance().ConvertHighDistanceToCurrent(_StartStationOffset); }
            /// <summary>
            /// Sets the start station offset (unit SystemConstants.UnitHighDistance)
            /// </summary>
            set
            {
                // The check and the stored value both work in the stored unit, whatever unit the
                // user types in.
                double importValue = Units.getInstance().ConvertHighDistanceFromCurrent(value); // convert to m

                // The offset must lie strictly inside plus or minus one station distance. With a
                // station distance of 20 m, 19.9 and -19.9 are accepted, while 20 and -20 are
                // refused.
                if (Math.Abs(importValue) >= _StationDistance && !_ValidationSuspended)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(
                        Strings.Strings.GetInstance().GetString("ValueNotBetweenDetails"),
                        "-" + Units.getInstance().ConvertHighDistanceToCurrent(_StationDistance).ToString() + Units.getInstance().HighDistance,
                        Units.getInstance().ConvertHighDistanceToCurrent(_StationDistance).ToString() + Units.getInstance().HighDistance
                        ), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // A refused value leaves the old offset in place and raises no Changed event,
                    // so the grid keeps showing the previous value.
                    return;
                }

                _StartStationOffset = importValue;
                _Parent?.EmitChangedEvent();
            }
        }

        /// <summary>
        /// Returns the distance between two stations.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_StationDistanceAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StationDistance")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedDoubleConverter))]
        public double StationDistance
        {
            get { return Units.getInstance().ConvertHighDistanceToCurrent(_StationDistance); }
            /// <summary>
            /// Sets the distance between two stations (unit SystemConstants.UnitHighDistance).
            /// </summary>
            set
            {
                double importValue = Units.getInstance().ConvertHighDistanceFromCurrent(value); // convert to m

                // The station distance must be strictly greater than 1 in the stored unit, so 1.0
                // is refused and 1.01 is accepted. This check does not re-check an offset that has
                // already been stored against the new distance.
                if (importValue <= 1.0 && !_ValidationSuspended)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(
                        Strings.Strings.GetInstance().GetString("ValueNotGreaterDetails"),
                        Units.getInstance().ConvertHighDistanceToCurrent(1).ToString() + Units.getInstance().HighDistance
                        ), Strings.Strings.GetInstance().GetString("ValueOutOfRange"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // A refused distance keeps the old value and raises no Changed event.
                    return;
                }

                _StationDistance = importValue;
                _Parent?.EmitChangedEvent();
            }
        }

        /// <summary>
        /// Returns whether the counting of the stations is from low to high.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV4_StationsAscendingAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV4_StationsAscending")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedBoolConverter))]
        public bool StationsAscending
        {
            get { return _StationsAscending; }
            set { _StationsAscending = value; _Parent?.EmitChangedEvent(); }
        }

        /// <summary>
        /// Stations of a project without a logfile header (project properties): values are set
        /// without validation and no Changed event is raised.
        /// </summary>
        public LogfileV4Station()
        {
            _ValidationSuspended = true;
        }

        public LogfileV4Station(LogfileV4Properties parent)
        {
            _Parent = parent;
            logger.Info("LogfileV4Station instantiated.");
        }

        /// <summary>
        /// Suspends value validation.
        /// </summary>
        public void SuspendValidation()
        {
            logger.Trace("LogfileV4Station.SuspendValidation");
            _ValidationSuspended = true;
        }

        /// <summary>
        /// Resumes value validation.
        /// </summary>
        public void ResumeValidation()
        {
            logger.Trace("LogfileV4Station.ResumeValidation");
            _ValidationSuspended = false;
        }

        #region member of IFormattedProperties
        public string GetFormattedProperty(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            switch (propertyName)
            {
                case "StartStationOffset":
                    return string.Format("{0}{1}", value, Units.getInstance().HighDistance);
                case "StationDistance":
                    return string.Format("{0}{1}", value, Units.getInstance().HighDistance);
                case "StationsAscending":
                    // The boolean is shown as localized text, and GetCastedValue maps that same
                    // text back to a bool.
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Ascending") : Strings.Strings.GetInstance().GetString("Descending");
                default:
                    return propertyName;
            }
        }

        public object GetCastedValue(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            string valueString = value.ToString();
            switch (propertyName)
            {
                // Text matching neither localized word is returned unchanged, so the caller
                // receives the raw value rather than a bool.
                case "StationsAscending":
                    if (valueString == Strings.Strings.GetInstance().GetString("Ascending"))
                        return true;
                    else if (valueString == Strings.Strings.GetInstance().GetString("Descending"))
                        return false;
                    else
                        return value;
                default:
                    return value;
            }
        }
        #endregion
    }
}
