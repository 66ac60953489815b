/*
 * LogfileV7 extends the version 6 logfile with job, crew, time zone, quality threshold, report,
 * GPS antenna offset and per-sensor status data. Serialized objects come in through FromSerTypes,
 * which does a full load, or through AddData, which appends and then raises DataReceived. Project
 * settings are read in through ApplyProjectSettings and rebuilt for writing by
 * PopulateProjectSettingsToBeWritten. Weather and single IR spot records are stored twice: once as
 * read, and once as a copy whose distance is scaled by DistanceCorrectionFactor.
 * ExportHeaderToExcel writes the V7 header lines after the base header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using TELVORIX.PaveIR.PPM.SDK;
using DraraRen.SDK;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// The debugger shows the Version property, which the constructor sets to 7.0.
    /// </summary>
    [DebuggerDisplay("LogfileV7 (file version = {Version})")]
    public class LogfileV7 : LogfileV6, ILogfileV7
    {
        #region Fields
        String m_JobID = String.Empty;
        String m_CrewID = String.Empty;
        /// <summary>
        /// Exported through the low-distance unit conversion, in the same way as the base layer
        /// thickness.
        /// </summary>
        double m_LayerThickness2;
        /// <summary>
        /// Offset in minutes that GetLocalTime adds to UTC values and that GetTimeZoneBias hands to
        /// the base class.
        /// </summary>
        int m_TimeZoneBias;
        String m_TimeZoneID = String.Empty;
        String m_ReportName = String.Empty;
        /// <summary>
        /// Stored in tenths of a degree, because the export divides it by 10; for example, 35 is
        /// written as 3.5 before unit conversion.
        /// </summary>
        short m_QualityNoSegregation;
        short m_QualityModerate;
        /// <summary>
        /// Stays null until a V7 settings object with at least one sensor entry is applied or the
        /// property is set.
        /// </summary>
        TELVORIX.PaveIR.PPM.SDK.ThermalSensorInfo[] m_SensorInfos;
        String m_GeneratedBy = String.Empty;
        double m_GPSAntennaOffsetFromOuterLeftSensorX;
        double m_GPSAntennaOffsetFromOuterLeftSensorY;
        #endregion

        #region Construction
        public LogfileV7()
        {
            // The constructor body runs after the base constructor, so any version the base sets
            // is replaced here.
            Version = new System.Version(7, 0);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Event that indicates, that new Data was received
        /// </summary>
        public event System.EventHandler<DataReceivedEventArgs> DataReceived;
        #endregion

        #region ILogfileV7 Members
        public double GPSAntennaOffsetFromOuterLeftSensorY
        {
            get { return m_GPSAntennaOffsetFromOuterLeftSensorY; }
            set { m_GPSAntennaOffsetFromOuterLeftSensorY = value; }
        }

        public double GPSAntennaOffsetFromOuterLeftSensorX
        {
            get { return m_GPSAntennaOffsetFromOuterLeftSensorX; }
            set { m_GPSAntennaOffsetFromOuterLeftSensorX = value; }
        }

        public TELVORIX.PaveIR.PPM.SDK.ThermalSensorInfo[] SensorInfos
        {
            get { return m_SensorInfos; }
            set { m_SensorInfos = value; }
        }

        public String GeneratedBy
        {
            get { return m_GeneratedBy; }
            set { m_GeneratedBy = value; }
        }

        public String ReportName
        {
            get { return m_ReportName; }
            set { m_ReportName = value; }
        }

        public short QualityModerate
        {
            get { return m_QualityModerate; }
            set { m_QualityModerate = value; }
        }

        public short QualityNoSegregation
        {
            get { return m_QualityNoSegregation; }
            set { m_QualityNoSegregation = value; }
        }

        public String TimeZoneID
        {
            get { return m_TimeZoneID; }
            set { m_TimeZoneID = value; }
        }

        public String CrewID
        {
            get { return m_CrewID; }
            set { m_CrewID = value; }
        }

        public String JobID
        {
            get { return m_JobID; }
            set { m_JobID = value; }
        }

        public double LayerThickness2
        {
            get { return m_LayerThickness2; }
            set { m_LayerThickness2 = value; }
        }

        public int TimeZoneBias
        {
            get { return m_TimeZoneBias; }
            set { m_TimeZoneBias = value; }
        }

        /// <summary>
        /// The input is rebuilt with DateTimeKind.Unspecified, which drops ticks below one
        /// millisecond, and then the bias is added; for example, 12:00:00 UTC with a bias of -300
        /// gives 07:00:00.
        /// </summary>
        public DateTime GetLocalTime(DateTime utc)
        {
            return new DateTime(utc.Year, utc.Month, utc.Day, utc.Hour, utc.Minute, utc.Second, utc.Millisecond, DateTimeKind.Unspecified).AddMinutes(m_TimeZoneBias);
        }

        /// <summary>
        /// The bias is added without wrapping around midnight; for example, 23:30 with a bias of 60
        /// gives 1.00:30:00, and a negative bias can give a negative span.
        /// </summary>
        public TimeSpan GetLocalTime(TimeSpan utc)
        {
            return utc.Add(TimeSpan.FromMinutes(m_TimeZoneBias));
        }

        /// <summary>
        /// initialzes the classes value from the passed value
        /// </summary>
        /// <param name="draraRenSettings"></param>
        public override void ApplyProjectSettings(SerTypes.ProjectSettings draraRenSettings)
        {
            // The base fields are filled first, so a settings object older than V7 still updates
            // them while leaving every V7 field at its current value.
            base.ApplyProjectSettings(draraRenSettings);

            if (draraRenSettings is SerTypes.ProjectSettingsV7)
            {
                SerTypes.ProjectSettingsV7 mindsSettings = (draraRenSettings as SerTypes.ProjectSettingsV7);

                m_TimeZoneBias = mindsSettings.TimeZoneBias;
                m_LayerThickness2 = mindsSettings.LayerThickness2;
                m_JobID = mindsSettings.JobID;
                m_CrewID = mindsSettings.CrewID;
                m_TimeZoneID = mindsSettings.TimeZoneID;
                m_QualityNoSegregation = mindsSettings.QualityNoSegregation;
                m_QualityModerate = mindsSettings.QualityModerate;
                m_ReportName = mindsSettings.ReportName;
                m_GeneratedBy = mindsSettings.GeneratedBy;
                m_GPSAntennaOffsetFromOuterLeftSensorX = mindsSettings.GPSAntennaOffsetFromOuterLeftSensorX;
                m_GPSAntennaOffsetFromOuterLeftSensorY = mindsSettings.GPSAntennaOffsetFromOuterLeftSensorY;

                // A null or empty sensor list leaves m_SensorInfos as it was, so info from an
                // earlier call is not cleared.
                if (mindsSettings.SensorInfos != null && mindsSettings.SensorInfos.Length > 0)
                {
                    m_SensorInfos = new TELVORIX.PaveIR.PPM.SDK.ThermalSensorInfo[mindsSettings.SensorInfos.Length];

                    for (int i = 0; i < mindsSettings.SensorInfos.Length; i++)
                    {
                        // Each entry is copied into a new SDK object, so later changes to the
                        // serialized settings do not reach this logfile.
                        m_SensorInfos[i] = new TELVORIX.PaveIR.PPM.SDK.ThermalSensorInfo()
                        {
                            Address = mindsSettings.SensorInfos[i].Address,
                            IndexInThermalRow = mindsSettings.SensorInfos[i].IndexInThermalRow,
                        };

                        switch (mindsSettings.SensorInfos[i].SensorStatus)
                        {
                            case DraraRen.SDK.SensorStatus.Unknown:
                                m_SensorInfos[i].SensorStatus = DraraRen.SDK.SensorStatus.Unknown;
                                break;
                            case DraraRen.SDK.SensorStatus.OK:
                                m_SensorInfos[i].SensorStatus = DraraRen.SDK.SensorStatus.OK;
                                break;
                            case DraraRen.SDK.SensorStatus.Defect:
                                m_SensorInfos[i].SensorStatus = DraraRen.SDK.SensorStatus.Defect;
                                break;
                            // On reading, any status other than the three named ones becomes
                            // Unknown.
                            default:
                                m_SensorInfos[i].SensorStatus = DraraRen.SDK.SensorStatus.Unknown;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the logfile from the passed serialized types
        /// </summary>
        /// <param name="serTypes"></param>
        public virtual void FromSerTypes(Object[] serTypes)
        {
            // A null array throws; null elements inside the array match no type test and are
            // skipped.
            if (serTypes == null) { throw new ArgumentNullException("Parameter: serTypes"); }

            List<ISampleRow> rows = new List<ISampleRow>();
            // Row index counter that increases only for thermal rows, so indexes run 0, 1, 2… no
            // matter where other record types sit in the array.
            int i = 0;

            foreach (var type in serTypes)
            {
                if (type is SerTypes.ThermalRow)
                {
                    SampleRow row = ConvertToSampleRow(type as SerTypes.ThermalRow, i++);
                    rows.Add(row);
                }
                else if (type is SerTypes.ProjectSettings)
                {
                    // Settings take effect where they appear in the array, so a value they set
                    // applies only to the records that follow them.
                    ApplyProjectSettings(type as SerTypes.ProjectSettings);
                }
                else if (type is SerTypes.PaveEventV2)
                {
                    TELVORIX.PaveIR.PPM.SDK.PaveEvent paveEvent = ConvertToPPMPaveEvent(type as SerTypes.PaveEventV2);
                    // Pave events are appended to the existing collection and never cleared, so
                    // calling this twice duplicates them.
                    PaveEvents.Add(paveEvent);
                }
                else if (type is SerTypes.WeatherData)
                {
                    // The original list keeps the record as read; a copy gets the corrected distance.
                    m_WeatherSnapshots_Original.Add(type as SerTypes.WeatherData);
                    // The copy is made before scaling, so the record in the original list keeps
                    // the distance as read.
                    SerTypes.WeatherData weatherData = (SerTypes.WeatherData)((SerTypes.WeatherData)type).Clone();
                    // The cast truncates toward zero; for example, 1000 × 0.9985 = 998.5, which is
                    // stored as 998.
                    weatherData.Distance = (int)(weatherData.Distance * DistanceCorrectionFactor);
                    WeatherSnapshots.Add(weatherData);
                }
                else if (type is SerTypes.SingleIRSpot)
                {
                    // Handled the same way as weather data: the unscaled record goes to the
                    // original list and a scaled clone goes to SingleIRSpots.
                    m_SingleIRSpots_Original.Add(type as SerTypes.SingleIRSpot);
                    SerTypes.SingleIRSpot singleIRSpot = (SerTypes.SingleIRSpot)((SerTypes.SingleIRSpot)type).Clone();
                    singleIRSpot.Distance = (int)(singleIRSpot.Distance * DistanceCorrectionFactor);
                    SingleIRSpots.Add(singleIRSpot);
                }
            }

            // Data is replaced outright, so rows from any earlier load are dropped, while the
            // other collections keep what they already held.
            Data = rows;
        }

        /// <summary>
        /// Appends incoming records to the existing logfile; ProjectSettings objects are ignored
        /// here, unlike in FromSerTypes.
        /// </summary>
        public void AddData(Object[] serTypes)
        {
            if (serTypes == null) { throw new ArgumentNullException("Parameter: serTypes"); }

            List<ISampleRow> rows = new List<ISampleRow>();
            // Numbering continues from the rows already loaded; for example, with 500 existing
            // rows the first new row gets index 500.
            int i = Data.Count;

            foreach (var type in serTypes)
            {
                if (type is SerTypes.ThermalRow)
                {
                    // Data must be an ICollection<ISampleRow>; if it is not, the as-cast on the
                    // next line gives null and Add throws NullReferenceException.
                    SampleRow row = ConvertToSampleRow(type as SerTypes.ThermalRow, i++);
                    (Data as ICollection<ISampleRow>).Add(row);
                    // Only thermal rows are counted here, so the event reports rows and ignores
                    // events, weather and spot records.
                    rows.Add(row);
                }
                else if (type is SerTypes.PaveEventV2)
                {
                    TELVORIX.PaveIR.PPM.SDK.PaveEvent paveEvent = ConvertToPPMPaveEvent(type as SerTypes.PaveEventV2);
                    PaveEvents.Add(paveEvent);
                }
                else if (type is SerTypes.WeatherData)
                {
                    m_WeatherSnapshots_Original.Add(type as SerTypes.WeatherData);
                    SerTypes.WeatherData weatherData = (SerTypes.WeatherData)((SerTypes.WeatherData)type).Clone();
                    weatherData.Distance = (int)(weatherData.Distance * DistanceCorrectionFactor);
                    WeatherSnapshots.Add(weatherData);
                }
                else if (type is SerTypes.SingleIRSpot)
                {
                    m_SingleIRSpots_Original.Add(type as SerTypes.SingleIRSpot);
                    SerTypes.SingleIRSpot singleIRSpot = (SerTypes.SingleIRSpot)((SerTypes.SingleIRSpot)type).Clone();
                    singleIRSpot.Distance = (int)(singleIRSpot.Distance * DistanceCorrectionFactor);
                    SingleIRSpots.Add(singleIRSpot);
                }
            }

            // The event is raised, synchronously, even when the batch held no thermal rows, in
            // which case the reported count is 0.
            if (DataReceived != null)
                DataReceived(this, new DataReceivedEventArgs(rows.Count));
        }

        /// <summary>
        /// The bias is returned in minutes as a double for the base class to use.
        /// </summary>
        protected override double GetTimeZoneBias()
        {
            return m_TimeZoneBias;
        }

        /// <summary>
        /// Builds the V7 settings object to be written, converting several values on the way out:
        /// LayerThickness and RollingRadius are divided by 100, SegmentLength is multiplied by 100
        /// and truncated (2.5 becomes 250), and SampleRate is also written truncated as RowSpace.
        /// </summary>
        protected override Object PopulateProjectSettingsToBeWritten()
        {
            SerTypes.ProjectSettingsV7 projSettings = new SerTypes.ProjectSettingsV7
            {
                Comment = this.Comment,
                CreationDate = this.CreationDate,
                DeviceID = this.DeviceID,
                DistanceCorrectionFactor = this.DistanceCorrectionFactor,
                LayerThickness = this.LayerThickness / 100.0,
                Lift = this.Lift,
                BeamLength = this.MeasureHeight,
                MotionDataProviderUsed = this.MotionDataProviderUsed,
                NumberOfSensors = this.NumberOfSensors,
                OperatorName = this.OperatorName,
                PaverID = this.PaverID,
                PavingWidth = this.PavingWidth,
                RollingRadius = this.RollingRadius / 100.0,
                RowSpace = (int)this.SampleRate,
                SampleRate = this.SampleRate,
                SegmentLength = (int)(this.SegmentLength * 100),
                ShouldIgnoreSensors = this.ShouldIgnoreSensors,
                SpotSpace = this.SensorDistance,
                StartTime = this.StartTime,
                ThermalDataProviderUsed = this.ThermalDataProviderUsed,
                UniqueID = this.UniqueID,
                UseMINDSUpload = this.UseMINDSUpload,

                RoadwayID = this.RoadwayID,
                StartLocation = this.StartLocation,
                StartStation = (int)this.StartStation,
                StartStationOffset = this.StartStationOffset,
                StationDistance = this.StationDistance,
                StationsAscending = this.StationsAscending,

                SensorsOffMat = new bool[this.NumberOfSensors]
            };

            // The flag array always has NumberOfSensors entries, and it stays all false when there
            // is no off-mat list.
            if (this.SensorsOffMat != null)
            {
                foreach (ISensorOffMat value in this.SensorsOffMat)
                {
                    // Each item must be a SensorOffMat, otherwise the cast throws
                    // InvalidCastException.
                    int index = ((SensorOffMat)value).Index;

                    // Indexes outside the range 0 to NumberOfSensors−1 are dropped silently.
                    if (index >= 0 && index < projSettings.SensorsOffMat.Length)
                        projSettings.SensorsOffMat[index] = true;
                }
            }

            //V7
            projSettings.TimeZoneBias = this.TimeZoneBias;
            projSettings.LayerThickness2 = this.LayerThickness2;
            projSettings.JobID = this.JobID;
            projSettings.CrewID = this.CrewID;
            projSettings.TimeZoneID = this.TimeZoneID;
            projSettings.QualityNoSegregation = this.QualityNoSegregation;
            projSettings.QualityModerate = this.QualityModerate;
            projSettings.ReportName = this.ReportName;
            projSettings.GeneratedBy = this.GeneratedBy;
            projSettings.GPSAntennaOffsetFromOuterLeftSensorX = this.GPSAntennaOffsetFromOuterLeftSensorX;
            projSettings.GPSAntennaOffsetFromOuterLeftSensorY = this.GPSAntennaOffsetFromOuterLeftSensorY;

            // When there are no sensor infos, projSettings.SensorInfos is not assigned here.
            if (SensorInfos != null && SensorInfos.Length > 0)
            {
                projSettings.SensorInfos = new SerTypes.ThermalSensorInfo[SensorInfos.Length];

                for (int i = 0; i < SensorInfos.Length; i++)
                {
                    // A new serialized object is built for each entry, so the written settings
                    // share no instances with this logfile.
                    SerTypes.ThermalSensorInfo info = new SerTypes.ThermalSensorInfo()
                    {
                        Address = SensorInfos[i].Address,
                        IndexInThermalRow = SensorInfos[i].IndexInThermalRow,
                    };

                    switch (SensorInfos[i].SensorStatus)
                    {
                        case DraraRen.SDK.SensorStatus.Unknown:
                            info.SensorStatus = DraraRen.SDK.SensorStatus.Unknown;
                            break;
                        case DraraRen.SDK.SensorStatus.OK:
                            info.SensorStatus = DraraRen.SDK.SensorStatus.OK;
                            break;
                        case DraraRen.SDK.SensorStatus.Defect:
                            info.SensorStatus = DraraRen.SDK.SensorStatus.Defect;
                            break;
                        default:
                            // On writing, any status other than the three named ones is stored as
                            // OK.
                            info.SensorStatus = DraraRen.SDK.SensorStatus.OK;
                            break;
                    }

                    projSettings.SensorInfos[i] = info;
                }
            }

            return projSettings;
        }

        #endregion

        #region Export
        /// <summary>
        /// The base header lines are written first; each V7 line then holds a localized label, the
        /// separator, the value and, for measured values, a second separator and the unit.
        /// </summary>
        public override void ExportHeaderToExcel(StreamWriter sw, IUnits units)
        {
            base.ExportHeaderToExcel(sw, units);

            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_CrewID") + LogfileV4Bin.s_ValueSeperator +
                         m_CrewID);
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_JobID") + LogfileV4Bin.s_ValueSeperator +
                         m_JobID);

            // The value is converted to the current low-distance unit and formatted to two
            // decimals.
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_LayerThickness2") +
                         LogfileV4Bin.s_ValueSeperator +
                         units.ConvertLowDistanceToCurrent(m_LayerThickness2).ToString("0.00") +
                         LogfileV4Bin.s_ValueSeperator +
                         units.LowDistance);

            // The threshold is converted from tenths to degrees and then into the current
            // relative-degree unit; for example, 50 becomes 5.0 before conversion.
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_QualityModerate") +
                LogfileV4Bin.s_ValueSeperator +
                units.ConvertRelativeDegreesToCurrent(m_QualityModerate / 10.0).ToString("0.00") +
                LogfileV4Bin.s_ValueSeperator +
                units.Degree);
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_QualityNoSegregation") +
                LogfileV4Bin.s_ValueSeperator +
                units.ConvertRelativeDegreesToCurrent(m_QualityNoSegregation / 10.0).ToString("0.00") +
                LogfileV4Bin.s_ValueSeperator +
                units.Degree);

            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_ReportName") + LogfileV4Bin.s_ValueSeperator +
                         m_ReportName);
            // The bias is written as raw minutes, with no unit column.
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_TimeZoneBias") +
                         LogfileV4Bin.s_ValueSeperator + m_TimeZoneBias.ToString());
            sw.WriteLine(Strings.Strings.GetInstance().GetString("logV7_TimeZoneID") + LogfileV4Bin.s_ValueSeperator +
                         m_TimeZoneID);

            // The GPS offsets use the high-distance unit, unlike layer thickness, which uses the
            // low-distance unit.
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV7_GPSOffsetX") + LogfileV4Bin.s_ValueSeperator +
                         units.ConvertHighDistanceToCurrent(m_GPSAntennaOffsetFromOuterLeftSensorX).ToString("0.00") +
                         LogfileV4Bin.s_ValueSeperator + units.HighDistance);

            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV7_GPSOffsetY") + LogfileV4Bin.s_ValueSeperator +
                         units.ConvertHighDistanceToCurrent(m_GPSAntennaOffsetFromOuterLeftSensorY).ToString("0.00") +
                         LogfileV4Bin.s_ValueSeperator + units.HighDistance);

            // Nothing is written for sensors when the array is null or empty.
            if (m_SensorInfos != null && m_SensorInfos.Length > 0)
            {
                foreach (TELVORIX.PaveIR.PPM.SDK.ThermalSensorInfo i in m_SensorInfos)
                {
                    // The format places the label first, then the sensor number in parentheses,
                    // then the separator and the status; IndexInThermalRow is 0-based, so index 0
                    // is shown as "ID 1".
                    sw.WriteLine("{1} (ID {2}){0}{3}", LogfileV4Bin.s_ValueSeperator,
                                 Strings.Strings.GetInstance().GetString("logV7_DigitalSensorInfo"),
                                 i.IndexInThermalRow + 1, i.SensorStatus);
                }
            }
        }
        #endregion
    }

    #region DataReceived EventArgs
    /// <summary>
    /// Carries the number of thermal rows that one AddData call appended.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        readonly int m_NumberOfRowsAdded;

        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments.
        /// </summary>
        internal DataReceivedEventArgs(int numberOfRowsAdded)
        {
            m_NumberOfRowsAdded = numberOfRowsAdded;
        }

        public int NumberOfRowsAdded { get { return m_NumberOfRowsAdded; } }
    }
    #endregion
}
