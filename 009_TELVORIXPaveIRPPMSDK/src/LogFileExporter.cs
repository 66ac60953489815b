/*
 * Writes a paving log, or a project's data, as a text file with values split by a separator. The
 * file has a [HEADER] section of name/value lines and a [DATA] section made of one heading row and
 * many data rows. Both overloads hand their measurement streams to a ProfileDataOrganizer builder,
 * then call FindNextDate on the built organizer in a loop. For each event it yields, they print
 * the current time, distance, GPS position, each single-sensor value, optional weather values and
 * the spots of the current row. The log file overload uses sample rows. The project overload uses
 * profile rows and skips consecutive duplicate rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK.Data;
using SerTypes;

namespace TELVORIX.PaveIR.PPM.SDK
{
    public class LogFileExporter
    {
        /// <summary>
        /// Writes header lines for each of the V4, V6 and V7 interfaces the log file implements, in
        /// that order. The checks are independent, so an object that matches several interfaces
        /// gets every matching block. Single IR spots and weather data come only from the V6
        /// interface, and sample rows only from ILogfileData.
        /// </summary>
        public static void ExportToCSV(ILogfile logFile, string fileName, char separator = ';')
        {
            // Passing false as the append flag overwrites any existing file. The using block
            // flushes and closes the writer even if a later step throws.
            using (StreamWriter w = new StreamWriter(fileName, false))
            {
                // The builder only collects stream references here. The organizer itself is built
                // later by Create, after all inputs have been added.
                ProfileDataOrganizer.Builder builder = new ProfileDataOrganizer.Builder();
                w.WriteLine("[HEADER]");
                if (logFile is ILogfileV4 v4File)
                {
                    // Each header line is the name, the separator and the value. With the default
                    // separator, a comment "North lane" becomes "Comment;North lane". The value is
                    // formatted through its string form.
                    w.WriteLine("{1}{0}{2}", separator, "Comment", v4File.Comment);
                    w.WriteLine("{1}{0}{2}", separator, "CreationDate", v4File.CreationDate);
                    w.WriteLine("{1}{0}{2}", separator, "LayerThickness", v4File.LayerThickness);
                    w.WriteLine("{1}{0}{2}", separator, "Lift", v4File.Lift);
                    w.WriteLine("{1}{0}{2}", separator, "MeasureHeight", v4File.MeasureHeight);
                    w.WriteLine("{1}{0}{2}", separator, "NumberOfSensors", v4File.NumberOfSensors);
                    w.WriteLine("{1}{0}{2}", separator, "OperatorName", v4File.OperatorName);
                    w.WriteLine("{1}{0}{2}", separator, "PavingWidth", v4File.PavingWidth);
                    w.WriteLine("{1}{0}{2}", separator, "RoadwayID", v4File.RoadwayID);
                    w.WriteLine("{1}{0}{2}", separator, "RollingRadius", v4File.RollingRadius);
                    w.WriteLine("{1}{0}{2}", separator, "SampleRate", v4File.SampleRate);
                    w.WriteLine("{1}{0}{2}", separator, "SegmentLength", v4File.SegmentLength);
                    w.WriteLine("{1}{0}{2}", separator, "SensorDistance", v4File.SensorDistance);
                    w.WriteLine("{1}{0}{2}", separator, "StartLocation", v4File.StartLocation);
                    w.WriteLine("{1}{0}{2}", separator, "StartStation", v4File.StartStation);
                    w.WriteLine("{1}{0}{2}", separator, "StartStationOffset", v4File.StartStationOffset);
                    w.WriteLine("{1}{0}{2}", separator, "StartTime", v4File.StartTime);
                    w.WriteLine("{1}{0}{2}", separator, "StationsAscending", v4File.StationsAscending);
                    w.WriteLine("{1}{0}{2}", separator, "StationDistance", v4File.StationDistance);
                    w.WriteLine("{1}{0}{2}", separator, "Version", v4File.Version);
                }
                if (logFile is ILogfileV6 v6File)
                {
                    w.WriteLine("{1}{0}{2}", separator, "DeviceID", v6File.DeviceID);
                    w.WriteLine("{1}{0}{2}", separator, "ProjectLatitude", v6File.GPSCoordinates.GPSLatitude);
                    w.WriteLine("{1}{0}{2}", separator, "ProjectLongitude", v6File.GPSCoordinates.GPSLongitude);
                    w.WriteLine("{1}{0}{2}", separator, "PaverID", v6File.PaverID);

                    builder.AddSingleIRSpots(v6File.SingleIRSpots);
                    builder.AddWeatherData(v6File.WeatherSnapshots);
                }
                if (logFile is ILogfileV7 v7File)
                {
                    w.WriteLine("{1}{0}{2}", separator, "CrewID", v7File.CrewID);
                    w.WriteLine("{1}{0}{2}", separator, "GeneratedBy", v7File.GeneratedBy);
                    w.WriteLine("{1}{0}{2}", separator, "JobID", v7File.JobID);
                    w.WriteLine("{1}{0}{2}", separator, "TimeZoneID", v7File.TimeZoneID);
                    w.WriteLine("{1}{0}{2}", separator, "TimeZoneBias", v7File.TimeZoneBias);
                }
                // Sample rows supply the scanner columns. Through FindNextDate they also supply
                // the distance and GPS columns.
                if (logFile is ILogfileData logData)
                {
                    builder.AddSampleRows(logData.Data);
                }
                w.WriteLine("[DATA]");
                StringBuilder headerRow = new StringBuilder();
                // These are the fixed leading columns. Every column is followed by a separator,
                // including the last one, and the data rows below use the same layout so the
                // columns line up.
                headerRow.Append("Time")
                         .Append(separator)
                         .Append("Distance")
                         .Append(separator)
                         .Append("Latitude")
                         .Append(separator)
                         .Append("Longitude")
                         .Append(separator)
                         .Append("Altitude")
                         .Append(separator);

                ProfileDataOrganizer organizer = builder.Create();
                // Sensor columns appear in ascending sensor id order. The same array is reused for
                // every data row, so each value stays under its heading. For example, spots from
                // sensors 3 and 1 give the columns Sensor[1];Sensor[3];.
                byte[] sensorIds = organizer.GetOrderedSensorIds();
                foreach (byte id in sensorIds)
                {
                    headerRow.Append("Sensor[" + id + "]").Append(separator);
                }

                // Weather columns exist only when at least one weather record was supplied. The
                // data rows test the same flag, because the organizer's weather properties index
                // straight into its weather list.
                if (organizer.HasWeatherData)
                {
                    headerRow.Append("Humidity").Append(separator)
                             .Append("Pressure").Append(separator)
                             .Append("AirTemperature").Append(separator)
                             .Append("WindSpeed").Append(separator);
                }

                // The number of scanner columns comes from the spot count of the first row,
                // numbered from 1. A first row with 3 spots gives
                // Scanner[1];Scanner[2];Scanner[3];.
                for (int i = 0; i < organizer.NumberOfSpotsInRow; i++)
                {
                    headerRow.Append("Scanner[" + (i + 1) + "]").Append(separator);
                }

                w.WriteLine(headerRow);

                // Each true result is one event from any stream, taken earliest timestamp first.
                // The row then prints the latest known value of every stream, so a stream that did
                // not change repeats its previous value.
                while (organizer.FindNextDate())
                {
                    StringBuilder row = new StringBuilder();
                    // Time is the timestamp of the event just consumed, which may be a sensor or
                    // weather event rather than a row. Dates and numbers are appended with the
                    // current culture's formatting.
                    row.Append(organizer.CurrentDate.ToString()).Append(separator)
                       .Append(organizer.CurrentDistance).Append(separator)
                       .Append(organizer.CurrentGPSLatitude).Append(separator)
                       .Append(organizer.CurrentGPSLongitue).Append(separator)
                       .Append(organizer.CurrentGPSHeight).Append(separator);
                    foreach (byte id in sensorIds)
                    {
                        // Stored single-sensor values are divided by 10, so 853 prints as 85.3. A
                        // sensor whose first reading has not yet been reached shows that first
                        // reading.
                        row.Append(organizer.GetCurrentIRSpotValue(id)/10.0).Append(separator);
                    }

                    if (organizer.HasWeatherData)
                    {
                        // Humidity and wind speed are divided by 100 and air temperature by 10,
                        // while pressure prints as stored. For example, a humidity of 6550 prints
                        // as 65.5.
                        row.Append(organizer.CurrentHumidity/100.0).Append(separator)
                                  .Append(organizer.CurrentPressure).Append(separator)
                                  .Append(organizer.CurrentAirTemperature/10.0).Append(separator)
                                  .Append(organizer.CurrentWindSpeed/100.0).Append(separator);
                    }

                    // The scanner columns hold the spots of the most recently consumed sample row,
                    // or of the first row before any row event has been consumed.
                    foreach (var thermalSpot in organizer.CurrentThermalRow.Spots)
                    {
                        row.Append(thermalSpot.IRValue).Append(separator);
                    }

                    w.WriteLine(row);
                }
            }
        }

        /// <summary>
        /// Writes the same format from a project. Header values come from the project settings and
        /// meta information, and single spots are gathered from every entry of SingleTemperatures.
        /// Profile rows take the place of sample rows as the row stream.
        /// </summary>
        public static void ExportToCSV(IProjectDataProvider dataProvider, string fileName, char separator = ';')
        {
            using (StreamWriter w = new StreamWriter(fileName, false))
            {
                ProfileDataOrganizer.Builder builder = new ProfileDataOrganizer.Builder();
                w.WriteLine("[HEADER]");
                // The latitude and longitude header lines come from the meta information's project
                // location; all other header values come from the settings.
                ProjectMetaInformation projAndDeviceId = dataProvider.MetaInformation;
                ProjectSettings settings = dataProvider.ProjectFile.ProjectSettings;
                w.WriteLine("{1}{0}{2}", separator, "Comment", settings.Comment);
                w.WriteLine("{1}{0}{2}", separator, "CreationDate", settings.CreationDate);
                w.WriteLine("{1}{0}{2}", separator, "LayerThickness", settings.LayerThickness);
                w.WriteLine("{1}{0}{2}", separator, "Lift", settings.Lift);
                // The MeasureHeight header line is filled from the settings' BeamLength.
                w.WriteLine("{1}{0}{2}", separator, "MeasureHeight", settings.BeamLength);
                w.WriteLine("{1}{0}{2}", separator, "NumberOfSensors", settings.NumberOfSensors);
                w.WriteLine("{1}{0}{2}", separator, "OperatorName", settings.OperatorName);
                w.WriteLine("{1}{0}{2}", separator, "PavingWidth", settings.PavingWidth);
                w.WriteLine("{1}{0}{2}", separator, "RoadwayID", settings.RoadwayID);
                w.WriteLine("{1}{0}{2}", separator, "RollingRadius", settings.RollingRadius);
                w.WriteLine("{1}{0}{2}", separator, "SampleRate", settings.SampleRate);
                w.WriteLine("{1}{0}{2}", separator, "SegmentLength", settings.SegmentLength);
                w.WriteLine("{1}{0}{2}", separator, "StartLocation", settings.StartLocation);
                w.WriteLine("{1}{0}{2}", separator, "StartStation", settings.StartStation);
                w.WriteLine("{1}{0}{2}", separator, "StartStationOffset", settings.StartStationOffset);
                w.WriteLine("{1}{0}{2}", separator,"StartTime", settings.StartTime);
                w.WriteLine("{1}{0}{2}", separator, "StationsAscending", settings.StationsAscending);
                w.WriteLine("{1}{0}{2}", separator, "StationDistance", settings.StationDistance);
                w.WriteLine("{1}{0}{2}", separator, "Version", settings.Version);
                w.WriteLine("{1}{0}{2}", separator, "DeviceID", settings.DeviceID);
                w.WriteLine("{1}{0}{2}", separator, "ProjectLatitude", projAndDeviceId.ProjectLocation.Latitude);
                w.WriteLine("{1}{0}{2}", separator, "ProjectLongitude", projAndDeviceId.ProjectLocation.Longitude);
                w.WriteLine("{1}{0}{2}", separator, "PaverID", settings.PaverID);

                // Flattens the per-key spot lists into one list. The organizer regroups the spots
                // by SensorID and sorts the column ids, so the key order here does not change the
                // columns.
                var ls = new System.Collections.Generic.List<SerTypes.SingleIRSpot>();
                foreach (var item in dataProvider.ProjectFile.SingleTemperatures.Values)
                {
                    ls.AddRange(item);
                }

                builder.AddSingleIRSpots(ls);
                builder.AddWeatherData(dataProvider.ProjectFile.WeatherData);

                // V7 fields are added only when the settings object is a ProjectSettingsV7. They
                // follow the PaverID line, matching the order of the log file overload.
                if (settings is ProjectSettingsV7 v7Info)
                {
                    w.WriteLine("{1}{0}{2}", separator, "CrewID", v7Info.CrewID);
                    w.WriteLine("{1}{0}{2}", separator, "GeneratedBy", v7Info.GeneratedBy);
                    w.WriteLine("{1}{0}{2}", separator, "JobID", v7Info.JobID);
                    w.WriteLine("{1}{0}{2}", separator, "TimeZoneID", v7Info.TimeZoneID);
                    w.WriteLine("{1}{0}{2}", separator, "TimeZoneBias", v7Info.TimeZoneBias);
                }
                // Profile rows must reach the builder before Create, because the organizer copies
                // its inputs at that point.
                builder.AddProfileRows(dataProvider.ProfileRows);

                w.WriteLine("[DATA]");
                StringBuilder headerRow = new StringBuilder();
                headerRow.Append("Time")
                         .Append(separator)
                         .Append("Distance")
                         .Append(separator)
                         .Append("Latitude")
                         .Append(separator)
                         .Append("Longitude")
                         .Append(separator)
                         .Append("Altitude")
                         .Append(separator);

                ProfileDataOrganizer organizer = builder.Create();
                byte[] sensorIds = organizer.GetOrderedSensorIds();
                foreach (byte id in sensorIds)
                {
                    headerRow.Append("Sensor[" + id + "]").Append(separator);
                }

                if (organizer.HasWeatherData)
                {
                    headerRow.Append("Humidity").Append(separator)
                             .Append("Pressure").Append(separator)
                             .Append("AirTemperature").Append(separator)
                             .Append("WindSpeed").Append(separator);
                }

                for (int i = 0; i < organizer.NumberOfSpotsInRow; i++)
                {
                    headerRow.Append("Scanner[" + (i + 1) + "]").Append(separator);
                }

                w.WriteLine(headerRow);
                // Holds the text of the previous data row for the duplicate check below. Starting
                // at null means the first row is always written.
                string lastRow = null;
                while (organizer.FindNextDate())
                {
                    StringBuilder row = new StringBuilder();
                    row.Append(organizer.CurrentDate.ToString()).Append(separator)
                       .Append(organizer.CurrentDistance).Append(separator)
                       .Append(organizer.CurrentGPSLatitude).Append(separator)
                       .Append(organizer.CurrentGPSLongitue).Append(separator)
                       .Append(organizer.CurrentGPSHeight).Append(separator);
                    foreach (byte id in sensorIds)
                    {
                        row.Append(organizer.GetCurrentIRSpotValue(id)/10.0).Append(separator);
                    }

                    if (organizer.HasWeatherData)
                    {
                        row.Append(organizer.CurrentHumidity/100.0).Append(separator)
                           .Append(organizer.CurrentPressure).Append(separator)
                           .Append(organizer.CurrentAirTemperature/10.0).Append(separator)
                           .Append(organizer.CurrentWindSpeed/100.0).Append(separator);
                    }

                    // Profile row spots print their Temperature unscaled, unlike the single-sensor
                    // values.
                    foreach (var thermalSpot in organizer.CurrentProfileRow.Spots)
                    {
                        row.Append(thermalSpot.Temperature).Append(separator);
                    }

                    // Skips a row whose text equals the previous one, for example when two events
                    // share a timestamp and leave every printed value unchanged. lastRow is
                    // updated either way.
                    if (lastRow != row.ToString())
                    {
                        w.WriteLine(row);
                    }
                    lastRow = row.ToString();
                }
            }
        }
    }
}
