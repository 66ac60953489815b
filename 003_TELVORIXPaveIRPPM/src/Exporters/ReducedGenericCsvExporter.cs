/*
 * Writes a project as separated text: a [HEADER] block of key/value lines from the project
 * settings and meta information, then a [DATA] table. The table comes from a ProfileDataOrganizer
 * built from the profile rows, all single IR spots, the weather data and, for newer settings, the
 * time zone bias and sensor infos. It is sampled every 0.5 distance units through
 * FindNextDistance. Each sample writes time, distance, position, altitude, air temperature when
 * weather data exists, and the row's average scanner temperature. A line identical to the one
 * before it is skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using SerTypes;

namespace TELVORIX.PaveIR.PPM.Exporters
{
    /// <summary>
    /// This exporter exports profile data into a .csv-file. Rows will include time, distance, latitude, longitude
    /// and altitude. If weather data is present the air temperature is added, followed by the average
    /// temperature of the scanner row.
    /// </summary>
    class ReducedGenericCsvExporter : IProjectExporter
    {
        /// <summary>
        /// Used between every header key and value and between data columns; changed through
        /// Separator.
        /// </summary>
        private char separator = ';';
        /// <summary>
        /// Day-first, 24-hour format; also written into the time column heading.
        /// </summary>
        private const string ROW_TIME_FORMAT = "dd.MM.yyyy HH:mm:ss";

        #region IExporterExt interface
        public string FileExtension
        {
            get
            {
                return "csv";
            }
        }

        public string FileFormatDescription
        {
            get
            {
                return "Reduced Generic csv";
            }
        }

        public char Separator
        {
            get
            {
                return separator;
            }
            set
            {
                separator = value;
            }
        }

        public string Name
        {
            get
            {
                return "csv-reduced-generic";
            }
        }
        #endregion 
        #region IProjectExporter interface

        /// <summary>
        /// Exports Pave IR file to a csv-file at the location specified in fileName
        /// </summary>
        /// <param name="dataProvider">The Pave IR file to export</param>
        /// <param name="fileName">Save location</param>
        public void ExportProject(IProjectDataProvider dataProvider, String fileName)
        {
            // The second argument false means an existing file is overwritten, not appended to.
            using (StreamWriter file = new StreamWriter(fileName, false, Encoding.Default))
            {
                ProfileDataOrganizer.Builder dataOrganizerBuilder = new ProfileDataOrganizer.Builder();
                
                file.WriteLine("[HEADER]");
                ProjectMetaInformation metaInformation = dataProvider.MetaInformation;
                ProjectSettings settings = dataProvider.ProjectFile.ProjectSettings;
                // Each header line is key, separator, value; with ';' this reads Comment;text.
                file.WriteLine("{1}{0}{2}", separator, "Comment", settings.Comment);
                file.WriteLine("{1}{0}{2}", separator, "CreationDate", settings.CreationDate);
                file.WriteLine("{1}{0}{2}", separator, "LayerThickness", settings.LayerThickness);
                file.WriteLine("{1}{0}{2}", separator, "Lift", settings.Lift);
                file.WriteLine("{1}{0}{2}", separator, "MeasureHeight", settings.BeamLength);
                file.WriteLine("{1}{0}{2}", separator, "NumberOfSensors", settings.NumberOfSensors);
                file.WriteLine("{1}{0}{2}", separator, "OperatorName", settings.OperatorName);
                file.WriteLine("{1}{0}{2}", separator, "PavingWidth", settings.PavingWidth);
                file.WriteLine("{1}{0}{2}", separator, "RoadwayID", settings.RoadwayID);
                file.WriteLine("{1}{0}{2}", separator, "RollingRadius", settings.RollingRadius);
                file.WriteLine("{1}{0}{2}", separator, "SampleRate", settings.SampleRate);
                file.WriteLine("{1}{0}{2}", separator, "SegmentLength", settings.SegmentLength);
                file.WriteLine("{1}{0}{2}", separator, "StartLocation", settings.StartLocation);
                file.WriteLine("{1}{0}{2}", separator, "StartStation", settings.StartStation);
                file.WriteLine("{1}{0}{2}", separator, "StartStationOffset", settings.StartStationOffset);
                file.WriteLine("{1}{0}{2}", separator, "StartTime", settings.StartTime);
                file.WriteLine("{1}{0}{2}", separator, "StationsAscending", settings.StationsAscending);
                file.WriteLine("{1}{0}{2}", separator, "StationDistance", settings.StationDistance);
                file.WriteLine("{1}{0}{2}", separator, "Version", settings.Version);
                file.WriteLine("{1}{0}{2}", separator, "DeviceID", settings.DeviceID);
                file.WriteLine("{1}{0}{2}", separator, "ProjectLatitude", metaInformation.ProjectLocation.Latitude);
                file.WriteLine("{1}{0}{2}", separator, "ProjectLongitude", metaInformation.ProjectLocation.Longitude);
                file.WriteLine("{1}{0}{2}", separator, "PaverID", settings.PaverID);

                // Spots of all sensors are flattened into one list; the organizer regroups them by
                // SensorID.
                List<SingleIRSpot> allSpots = new List<SingleIRSpot>();
                foreach (var spots in dataProvider.ProjectFile.SingleTemperatures.Values)
                    allSpots.AddRange(spots);
                dataOrganizerBuilder.AddSingleIRSpots(allSpots);
                dataOrganizerBuilder.AddWeatherData(dataProvider.ProjectFile.WeatherData);
                // Time zone keys and bias are written only for V7 settings. Otherwise the bias
                // stays 0 and spot and weather times are not shifted.
                if (settings is ProjectSettingsV7)
                {
                    ProjectSettingsV7 settingsV7 = settings as ProjectSettingsV7;
                    file.WriteLine("{1}{0}{2}", separator, "CrewID", settingsV7.CrewID);
                    file.WriteLine("{1}{0}{2}", separator, "GeneratedBy", settingsV7.GeneratedBy);
                    file.WriteLine("{1}{0}{2}", separator, "JobID", settingsV7.JobID);
                    file.WriteLine("{1}{0}{2}", separator, "TimeZoneID", settingsV7.TimeZoneID);
                    file.WriteLine("{1}{0}{2}", separator, "TimeZoneBias", settingsV7.TimeZoneBias);
                    dataOrganizerBuilder.SetTimeZoneBias(settingsV7.TimeZoneBias);
                }

                ProjectSettingsV8 settingsV8 = settings as ProjectSettingsV8;
                if (settingsV8 != null)
                {
                    // Screed widths are written only when at least one is non-zero, divided by
                    // 1000, so 2500 appears as 2.5.
                    if (settingsV8.BaseScreedWidth != 0 || settingsV8.FixScreedWidthLeft != 0 || settingsV8.FixScreedWidthRight != 0)
                    {
                        file.WriteLine("{1}{0}{2}", separator, "BaseScreedWidth", settingsV8.BaseScreedWidth / 1000.0);
                        file.WriteLine("{1}{0}{2}", separator, "FixedScreedWidthLeft", settingsV8.FixScreedWidthLeft / 1000.0);
                        file.WriteLine("{1}{0}{2}", separator, "FixedScreedWidthRight", settingsV8.FixScreedWidthRight / 1000.0);
                    }
                    // Sensor infos are added for any V8 settings, even when no screed widths were
                    // written.
                    dataOrganizerBuilder.AddSensorInfo(settingsV8.SingleSensorInfos);
                }

                dataOrganizerBuilder.AddProfileRows(dataProvider.ProfileRows);
                file.WriteLine("[DATA]");

                StringBuilder sb = new StringBuilder();
                // Column headings. The last heading has no trailing separator, while each data row
                // ends with one.
                sb.AppendFormat("Time [{0}]", ROW_TIME_FORMAT).Append(separator)
                    .Append("Distance [m]").Append(separator)
                    .Append("Latitude").Append(separator)
                    .Append("Longitude").Append(separator)
                    .Append("Altitude [m]").Append(separator);

                // Created before the optional heading because HasWeatherData decides whether the
                // air temperature column exists.
                ProfileDataOrganizer dataOrganizer = dataOrganizerBuilder.Create();

                if (dataOrganizer.HasWeatherData)
                {
                    sb.Append("AirTemperature [°C]").Append(separator);
                }

                sb.Append("Average Temp. Scanner [°C]");

                file.WriteLine(sb.ToString());

                String oldOutputString = null;
                // Each pass lands at or past the next 0.5 multiple of distance. The loop ends when
                // FindNextDistance returns false, and that last partial stretch gets no row.
                while (dataOrganizer.FindNextDistance(0.5))
                {
                    StringBuilder builder = new StringBuilder();
                    // Numbers are appended using the current culture's formatting, so the decimal
                    // mark depends on the machine's settings.
                    builder.Append(dataOrganizer.CurrentDate.ToString(ROW_TIME_FORMAT)).Append(separator)
                        .Append(dataOrganizer.CurrentDistance).Append(separator)
                        .Append(dataOrganizer.CurrentGPSLatitude).Append(separator)
                        .Append(dataOrganizer.CurrentGPSLongitue).Append(separator)
                        .Append(dataOrganizer.CurrentGPSHeight).Append(separator);

                    if (dataOrganizer.HasWeatherData)
                    {
                        // Stored air temperature is divided by 10, so 215 is written as 21.5.
                        builder.Append(dataOrganizer.CurrentAirTemperature / 10.0).Append(separator);
                    }    

                    builder.Append(dataOrganizer.CurrentScannerAverageTemperature).Append(separator);

                    // A row is written only if its text differs from the previous row's, so
                    // consecutive duplicates appear once.
                    if (oldOutputString != builder.ToString())
                    {
                        file.WriteLine(builder);
                    }
                    oldOutputString = builder.ToString();
                }
            }
        }
        #endregion
    }
}
