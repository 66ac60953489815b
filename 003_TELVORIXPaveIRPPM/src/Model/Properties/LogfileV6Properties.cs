/*
 * Extends the version 5 header view with version 6 header values that are shown read-only in the
 * property grid. Load reads the current log file from LogfileManager and, when it is an
 * ILogfileV6, copies the device, paver, provider, unique ID and flag values into fields before
 * calling base.Load. Base.Load then fills the ignored sensor list and the version 4 header values,
 * and raises Loaded only when a log file exists. The two provider getters turn stored enum values
 * into localized text. Formatting adds Yes/No text for the two flags and hands every other
 * property to the version 4 formatter.
 */
using System;
using System.Globalization;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.Strings;
using DraraRen.SDK;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    /// <summary>
    /// Class for displaying the header information of a log file (Version 6).
    /// </summary>
    /// <remarks>
    /// Property names must be unique, because names are used to load property values from the resource file.
    /// </remarks>
    public class LogfileV6Properties : LogfileV5Properties, SDK.Modules.IFormattedProperties
    {
        /// <summary>
        /// These fields have no setters and are written only in Load. Until Load sees a version 6
        /// log file, they hold their default values.
        /// </summary>
        private Guid m_UniqueID;
        private string m_PaverID;
        private string m_DeviceID;
        private MotionDataProviders m_MotionDataProviderUsed;
        private ThermalDataProviders m_ThermalDataProviderUsed;
        private bool m_ShouldIgnoreSensors;
        private bool m_UseMINDSUpload;

        /// <summary>
        /// Returns the device ID.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV6_DeviceIDAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_DeviceID")]
        public string DeviceID
        {
            get { return m_DeviceID; }
        }

        /// <summary>
        /// Returns the paver ID.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV6_PaverIDAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_PaverID")]
        public string PaverID
        {
            get { return m_PaverID; }
        }

        /// <summary>
        /// Returns the unique ID.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV6_UniqueIDAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_UniqueID")]
        public Guid UniqueID
        {
            get { return m_UniqueID; }
        }

        /// <summary>
        /// Returns whether the sensors specified in the log file should be ignored.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV6_ShouldIgnoreSensorsAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_ShouldIgnoreSensors")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedBoolConverter))]
        public bool ShouldIgnoreSensors
        {
            get { return m_ShouldIgnoreSensors; }
        }

        /// <summary>
        /// Returns the motion data provider that was used for the measurement.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV6_MotionDataProviderUsedAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_MotionDataProviderUsed")]
        public string MotionDataProviderUsed
        {
            get
            {
                // Each known motion provider maps to its own resource key. Any other value returns
                // an empty string, so a provider added to the enum without a case here shows as a
                // blank cell.
                switch (m_MotionDataProviderUsed)
                {
                    case MotionDataProviders.None:
                        return Strings.Strings.GetInstance().GetString("MotionDataProvider_None");

                    case MotionDataProviders.Odo:
                        return Strings.Strings.GetInstance().GetString("MotionDataProvider_Odo");

                    case MotionDataProviders.GPS:
                        return Strings.Strings.GetInstance().GetString("MotionDataProvider_GPS");

                    case MotionDataProviders.OdoDummy:
                        return Strings.Strings.GetInstance().GetString("MotionDataProvider_OdoDummy");

                    case MotionDataProviders.DF135:
                        return Strings.Strings.GetInstance().GetString("MotionDataProvider_DF135");

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the thermal data provider that was used for the measurement.
        /// </summary>
        [PropertyAttributes.Category("System")]
        [PropertyAttributes.Description("LogV6_ThermalDataProviderUsedAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_ThermalDataProviderUsed")]
        public string ThermalDataProviderUsed
        {
            get
            {
                // This uses the same mapping as the motion provider getter. Values with no case,
                // including any later enum additions, display as an empty string.
                switch (m_ThermalDataProviderUsed)
                {
                    case ThermalDataProviders.None:
                        return Strings.Strings.GetInstance().GetString("ThermalDataProvider_None");

                    case ThermalDataProviders.BARS:
                        return Strings.Strings.GetInstance().GetString("ThermalDataProvider_Bars");

                    case ThermalDataProviders.MTPS:
                        return Strings.Strings.GetInstance().GetString("ThermalDataProvider_MTPS");

                    case ThermalDataProviders.MTPSDummy:
                        return Strings.Strings.GetInstance().GetString("ThermalDataProvider_MTPSDummy");

                    case ThermalDataProviders.MTSC:
                        return Strings.Strings.GetInstance().GetString("ThermalDataProvider_MTSC");

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns whether the MINDS upload was activated.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV6_UseMindsUploadAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV6_UseMindsUpload")]
        [System.ComponentModel.TypeConverter(typeof(PropertyAttributes.FormattedBoolConverter))]
        public bool UseMINDSUpload
        {
            get { return m_UseMINDSUpload; }
        }

        public LogfileV6Properties()
        {
            logger.Info("LogfileV6Properties instantiated.");
        }

        public override void Load()
        {
            logger.Trace("BEGIN LogfileV6Properties.Load.");

            SDK.ILogfileV6 logfileV6 = Logging.LogfileManager.GetInstance().Logfile as SDK.ILogfileV6;
            // The as cast gives null when there is no log file or when the file is an older
            // version. In that case these fields keep whatever they already hold, and only the
            // base classes load data.
            if (logfileV6 != null)
            {
                m_DeviceID = logfileV6.DeviceID;
                m_MotionDataProviderUsed = logfileV6.MotionDataProviderUsed;
                m_PaverID = logfileV6.PaverID;
                m_ShouldIgnoreSensors = logfileV6.ShouldIgnoreSensors;
                m_ThermalDataProviderUsed = logfileV6.ThermalDataProviderUsed;
                m_UniqueID = logfileV6.UniqueID;
                m_UseMINDSUpload = logfileV6.UseMINDSUpload;
            }

            // The V6 fields are copied before this call because the version 4 Load raises Loaded
            // as its last step. That order means Loaded handlers already see the V6 values. If no
            // log file is open, the version 4 Load returns early and Loaded is not raised.
            base.Load();

            logger.Trace("END LogfileV6Properties.Load.");
        }

        #region member of IFormattedProperties
        public override string GetFormattedProperty(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            switch (propertyName)
            {
                // Both flags share one branch. The value is unboxed as bool, so it must be a boxed
                // bool; for example, true gives the localized "Yes" text and false gives "No".
                case "ShouldIgnoreSensors":
                case "UseMINDSUpload":
                    return ((bool)value) ? Strings.Strings.GetInstance().GetString("Yes") : Strings.Strings.GetInstance().GetString("No");
                default:
                    // Other names go to the version 4 formatter, which appends the current unit
                    // label. For example, PavingWidth with value 3.5 becomes "3.5" followed by the
                    // high distance unit label. A name that no formatter knows is returned
                    // unchanged as the display text.
                    return base.GetFormattedProperty(propertyName, value, culture);
            }
        }

        /// <summary>
        /// Every property name goes to the version 4 implementation, which returns null regardless
        /// of name or value.
        /// </summary>
        public override object GetCastedValue(string propertyName, object value, System.Globalization.CultureInfo culture)
        {
            return base.GetCastedValue(propertyName, value, culture);
        }
        #endregion
    }
}
