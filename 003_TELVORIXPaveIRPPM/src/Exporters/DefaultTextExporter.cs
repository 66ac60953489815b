/*
 * Exports a project as a semicolon-separated text file in four sections, all written in order to
 * one StreamWriter: localized key/value header lines, a thermal profile table, one block per
 * single IR sensor, and a weather table when weather data exists. Keys and column titles are
 * looked up through the Strings singleton, and distances, speeds and temperatures are converted to
 * the current unit system with the Units singleton. Each table line is built on a CsvLineBuilder
 * by one of the Format methods, so it ends with a trailing semicolon; the header key/value lines
 * are joined without one.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Text;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Strings;

namespace TELVORIX.PaveIR.PPM.Exporters
{
  internal class DefaultTextExporter :
    IProjectExporter
  {
    /// <summary>
    /// Separator shared by the key/value lines and by every CsvLineBuilder row in this exporter.
    /// </summary>
    private const char s_ValueSeperator = ';';

    public string FileExtension => "txt";
    public string FileFormatDescription => "Semicolon-separated values text file";
    public string Name => "csv-default";

    public void ExportProject(IProjectDataProvider dataProvider, string fileName)
    {
      var meta = dataProvider.MetaInformation;

      var projectSettings = dataProvider.ProjectFile.ProjectSettings;
      var units = Units.getInstance();

      using (var sw = new StreamWriter(fileName))
      {
        void writeLine(string line) => sw.WriteLine(line);
        // Only the key goes through Resolve, and the values are written exactly as passed. Callers
        // that need a localized value, such as the station direction, resolve it themselves.
        void writeKeyValue(string key, params string[] values)
        {
          var entries = new List<string> { Resolve(key) };
          entries.AddRange(values);
          sw.WriteLine(string.Join(s_ValueSeperator.ToString(), entries));
        }

        // Converts the distance to the current unit and writes it with two decimals, followed by
        // the unit label as a third field.
        void writeDistanceKeyValueHigh(string key, double dist) =>
          writeKeyValue(key, units.ConvertHighDistanceToCurrent(dist).ToString("0.00"), units.HighDistance);
        void writeDistanceKeyValueLow(string key, double dist) =>
          writeKeyValue(key, units.ConvertLowDistanceToCurrent(dist).ToString("0.00"), units.LowDistance);

        // Shifts a thermal row time stamp by the project's time zone bias in minutes, so a bias of
        // 60 turns 10:00 into 11:00. Sensor spot and weather lines use ToLocalTime instead.
        DateTime convertTimeStamp(DateTime dateTime) => dateTime.Add(TimeSpan.FromMinutes(meta.TimeZoneBias));


        // write project and header infos
        writeKeyValue("LogV4_FileName", Path.GetFileName(meta.FileName));
        writeKeyValue("LogV4_CreationDate", meta.CreationDate.ToLongDateString());
        writeKeyValue("LogV4_Version", projectSettings.Version.ToString());
        writeKeyValue("LogV4_Comment", projectSettings.Comment);
        writeKeyValue("LogV4_OperatorName", meta.Operator);
        writeKeyValue("LogV4_RoadwayID", meta.RoadWayId);
        writeKeyValue("LogV4_StartLocation", projectSettings.StartLocation);
        writeKeyValue("LogV4_StartTime", meta.StartDate.ToShortTimeString());
        writeKeyValue("LogV4_Lift", projectSettings.Lift.ToString());
        writeDistanceKeyValueHigh("LogV4_PavingWidth", meta.PavingWidth);
        writeDistanceKeyValueHigh("LogV4_MeasureHeight", projectSettings.BeamLength);
        writeDistanceKeyValueLow("LogV4_LayerThickness", projectSettings.LayerThickness);
        writeDistanceKeyValueLow("LogV4_SampleRate", projectSettings.SampleRate);
        writeDistanceKeyValueLow("LogV4_RollingRadius", projectSettings.RollingRadius);
        writeKeyValue("LogV4_NumberOfSensors", projectSettings.NumberOfSensors.ToString());

        // The four station lines are written only when the start station is zero or more; a
        // negative start station leaves them out.
        if (projectSettings.StartStation >= 0)
        {
          writeKeyValue("LogV4_StartStationNumber", projectSettings.StartStation.ToString("0"));
          writeDistanceKeyValueHigh("LogV4_StationDistance", projectSettings.StationDistance);
          writeDistanceKeyValueHigh("LogV4_StartStationOffset", projectSettings.StartStationOffset);
          writeKeyValue("LogV4_StationsAscending", Resolve(projectSettings.StationsAscending ? "Ascending" : "Descending"));
        }

        // Ignored sensors are listed as one-based numbers, so flags [false, true, true] give "2,
        // 3". A null or empty flag array leaves the value field empty.
        var ignored = FormatIgnoredString(projectSettings);
        writeKeyValue("LogV5_IgnoredSensors", ignored);
        writeKeyValue("LogV6_ShouldIgnoreSensors", projectSettings.ShouldIgnoreSensors.ToString());
        writeKeyValue("LogV6_ThermalDataProviderUsed", projectSettings.ThermalDataProviderUsed.ToString());
        writeKeyValue("LogV6_MotionDataProviderUsed", projectSettings.MotionDataProviderUsed.ToString());
        writeKeyValue("LogV6_UniqueID", meta.Id.ToString());
        writeKeyValue("LogV6_PaverID", meta.PaverId);
        writeKeyValue("LogV6_DeviceID", projectSettings.DeviceID);
        writeKeyValue("LogV6_UseMindsUpload", projectSettings.UseMINDSUpload.ToString());

        var thermalHeader = FormatThermalRowHeader(units, meta);
        writeLine (thermalHeader);

        // ToIndexedList numbers the rows before null rows are filtered out, so the written data
        // index keeps gaps: rows [a, null, b] come out with indices 1 and 3.
        dataProvider.ProfileRows
          .ToIndexedList ()
          .Where (i => i.Item != null)
          .Select(e => FormatThermalRowLine(e.Index, e.Item, convertTimeStamp))
          .ToList()
          .ForEach(writeLine);

        // Each sensor gets a title line with its ID, its own column header and one line per spot.
        // A blank line then separates it from the next block.
        foreach(var sensor in dataProvider.Sensors)
        {
          writeLine($"{Resolve("LogV6_SingleIRSensor")} (ID {sensor.SensorId})");
          var sensorHeaderLine = FormatSensorHeader(units);
          writeLine(sensorHeaderLine);
          sensor.Spots
            .ToIndexedList()
            .Select(FormatSensorSpotLine)
            .ToList().ForEach(writeLine);
          sw.WriteLine();
        }

        //if any weatherdata available then also export this here
        if (dataProvider.WeatherData.Any())
        {
          // Called with a key only, so this line holds just the resolved heading text.
          writeKeyValue("LogV6_WeatherData");
          var weatherHeaderLine = FormatWeatherHeader(units);
          writeLine(weatherHeaderLine);
          dataProvider.WeatherData
          .ToIndexedList()
          .Select(FormatWeatherLine)
          .ToList().ForEach(writeLine);
        }
      }
    }

    /// <summary>
    /// Looks up the localized text for a key in the Strings singleton; every header key and column
    /// title passes through here.
    /// </summary>
    private string Resolve(string key) => Strings.Strings.GetInstance().GetString(key);

    /// <summary>
    /// Joins the one-based positions of the true entries in SensorsOffMat with a comma and a space;
    /// null or empty arrays give an empty string.
    /// </summary>
    private string FormatIgnoredString(SerTypes.ProjectSettings settings)
    {
      string s = string.Empty;
      bool bFirst = true;
      if (settings.SensorsOffMat != null && settings.SensorsOffMat.Length > 0)
      {
        // The loop starts at index 0, so every flag is listed.
        for (int i = 0; i < settings.SensorsOffMat.Length; i++)
        {
          if (settings.SensorsOffMat[i])
          {
            // The first match is written without a leading comma, and each later one is prefixed
            // with ", ".
            if (bFirst)
            {
              s += string.Format("{0}", i + 1);
              bFirst = false;
            }
            else
            {
              s += string.Format(", {0}", i + 1);
            }
          }
        }
      }
      return s;
    }

    /// <summary>
    /// Thermal table header with eight fixed columns, followed by one column per entry of
    /// meta.DisplayedSensors, numbered from 1.
    /// </summary>
    private string FormatThermalRowHeader(IUnits units, ProjectMetaInformation meta)
    {
      var header = new CsvLineBuilder(s_ValueSeperator);
      header.AppendWithSeparator(Resolve("CSV_DataIndex"));
      header.AppendWithSeparator(Resolve("CSV_Distance") + " [" + units.HighDistance + "]");
      header.AppendWithSeparator(Resolve("CSV_Speed") + " [" + units.LowSpeed + "]");
      header.AppendWithSeparator(Resolve("CSV_TimeStamp"));
      header.AppendWithSeparator(Resolve("CSV_GPSLongitude"));
      header.AppendWithSeparator(Resolve("CSV_GPSLatitude"));
      header.AppendWithSeparator(Resolve("CSV_GPSQuality"));
      header.AppendWithSeparator(Resolve("CSV_GPSSatCount"));

      var sensorText = Resolve("CSV_Sensor");
      // For three displayed sensors this gives the sensor label with 1, 2 and 3 plus the degree
      // unit, and only number 1 gets the resolved outer-left text in parentheses.
      Enumerable.Range(1, meta.DisplayedSensors.Length)
        .Select(i => $"{sensorText} {i} {units.Degree}" + (i == 1 ? $" ({Resolve("CSV_OuterLeft")})" : ""))
        .ToList()
        .ForEach(h => header.AppendWithSeparator(h));

      return header.ToString();
    }

    /// <summary>
    /// Writes one thermal row in the header's column order: one-based index, distance with two
    /// decimals, speed, time, longitude, latitude, GPS quality, satellite count, then one value per
    /// spot.
    /// </summary>
    private string FormatThermalRowLine(int index, ProfileRow row, Func<DateTime, DateTime> convertTimeStamp)
    {
      var rowString = new CsvLineBuilder(s_ValueSeperator);
      rowString.AppendWithSeparator(index + 1);
      rowString.AppendWithSeparator(Units.getInstance().ConvertHighDistanceToCurrent(row.Distance).ToString("0.00"));
      // Speed is multiplied by 100 before the low-distance conversion and written without
      // decimals, so a speed of 1.25 enters the conversion as 125.
      rowString.AppendWithSeparator(Units.getInstance().ConvertLowDistanceToCurrent(row.Speed * 100.0).ToString("0"));

      DateTime dateTime = convertTimeStamp(row.TimeStamp);
      // The time parts are not zero-padded, so 09:05:03 is written as 9:5:3.
      rowString.AppendWithSeparator($"{dateTime.Hour}:{dateTime.Minute}:{dateTime.Second}");

      var unknown = Resolve("Unknown");
      // A null or unknown location fills both coordinate columns with the resolved Unknown text,
      // which keeps the column count the same.
      if (row.Location == null || row.Location == GeoCoordinate.Unknown)
      {
        rowString.AppendWithSeparator(unknown);
        rowString.AppendWithSeparator(unknown);
      }
      else
      {
        rowString.AppendWithSeparator(row.Location.Longitude.ToString("0.00000000"));
        rowString.AppendWithSeparator(row.Location.Latitude.ToString("0.00000000"));
      }

      // Quality and satellite count exist only on DetailedGeoCoordinate; any other location,
      // including null, gets Unknown in both columns. Quality is divided by 10 and written with
      // one decimal, so 45 becomes 4.5.
      var detailedLocation = row.Location as DetailedGeoCoordinate;
      if (detailedLocation != null)
      {
        rowString.AppendWithSeparator((detailedLocation.SignalQuality / 10.0).ToString("0.0"));
        rowString.AppendWithSeparator(detailedLocation.NumberOfSatellites.ToString());
      }
      else
      {
        rowString.AppendWithSeparator(unknown);
        rowString.AppendWithSeparator(unknown);
      }

      // A row without spots ends after the GPS columns. Otherwise each spot is converted to the
      // current temperature unit with one decimal, or replaced by the resolved Invalid text when
      // ScreedSensorValueIsValid rejects it.
      if (row.Spots == null) return rowString.ToString();
      row.Spots.Select(spot => ScreedSensorValueIsValid(spot.Temperature) ? Units.getInstance().ConvertDegreesToCurrent(spot.Temperature).ToString("0.0") : Resolve("Invalid"))
        .ToList().ForEach(s => rowString.AppendWithSeparator(s));
      return rowString.ToString();
    }

    /// <summary>
    /// Header for a single IR sensor block; its four columns match the order of
    /// FormatSensorSpotLine.
    /// </summary>
    private string FormatSensorHeader(IUnits units)
    {
      var headerBuilder = new CsvLineBuilder(s_ValueSeperator);
      headerBuilder.AppendWithSeparator(Resolve("CSV_DataIndex"));
      headerBuilder.AppendWithSeparator(Resolve("CSV_TimeStamp"));
      headerBuilder.AppendWithSeparator(Resolve("CSV_Distance") + " [" + units.HighDistance + "]");
      headerBuilder.AppendWithSeparator(Resolve("LogV6_SingleIRSensorTemperature") + " [" + units.Degree + "]");
      return headerBuilder.ToString();
    }

    private string FormatSensorSpotLine(IndexedEntry<SingleIRSensor.SingleIRSensorSpot> entry)
    {
      var spotLine = new CsvLineBuilder(s_ValueSeperator);
      spotLine.AppendWithSeparator(entry.Index + 1);
      // Sensor and weather time stamps use ToLocalTime and the default DateTime format, not the
      // project time zone bias.
      spotLine.AppendWithSeparator(entry.Item.TimeStamp.ToLocalTime().ToString());
      // The raw distance is scaled by 0.01 and the raw temperature by 0.1 before conversion, so
      // 1250 and 1234 become 12.5 and 123.4. The distance is appended as a plain double with no
      // format string.
      spotLine.AppendWithSeparator(Units.getInstance().ConvertHighDistanceToCurrent(0.01 * entry.Item.Distance));
      spotLine.AppendWithSeparator(Units.getInstance().ConvertDegreesToCurrent(0.1 * entry.Item.Temperature).ToString("0.0"));
      return spotLine.ToString();
    }

    /// <summary>
    /// Weather header of eight columns in the order FormatWeatherLine writes them; the wind speed
    /// unit follows units.IsMetric.
    /// </summary>
    private string FormatWeatherHeader(IUnits units)
    {
      var builder = new CsvLineBuilder(s_ValueSeperator);
      builder.AppendWithSeparator(Resolve("CSV_DataIndex"));
      builder.AppendWithSeparator(Resolve("CSV_TimeStamp"));
      builder.AppendWithSeparator(Resolve("CSV_Distance") + "[" + units.HighDistance + "]");
      builder.AppendWithSeparator(Resolve("LogV6_WeatherData_GPSPosition"));
      builder.AppendWithSeparator(Resolve("LogV6_WeatherData_AirTemperature") + " [" + units.Degree + "]");
      builder.AppendWithSeparator(Resolve("LogV6_WeatherData_AirPressure") + " [hPa]");
      builder.AppendWithSeparator(Resolve("LogV6_WeatherData_AirHumidity") + " [%]");
      builder.AppendWithSeparator(Resolve("LogV6_WeatherData_WindSpeed") + " [" + (units.IsMetric ? "km/h" : "mph") + "]");
      return builder.ToString();
    }

    private string FormatWeatherLine(IndexedEntry<WeatherInfo> weatherEntry)
    {
      var index = weatherEntry.Index;
      var weather = weatherEntry.Item;
      var units = Units.getInstance();

      var builder = new CsvLineBuilder(s_ValueSeperator);
      builder.AppendWithSeparator(index + 1);
      builder.AppendWithSeparator(weather.TimeStamp.ToLocalTime().ToString());
      builder.AppendWithSeparator(units.ConvertHighDistanceToCurrent(weather.Distance));
      // The location is written through its own ToString. Pressure and humidity are written
      // unconverted, while distance and temperature go through Units.
      builder.AppendWithSeparator(weather.Location.ToString());
      builder.AppendWithSeparator(units.ConvertDegreesToCurrent(weather.Temperature));
      builder.AppendWithSeparator(weather.Pressure);
      builder.AppendWithSeparator(weather.Humidity);
      // Wind speed is stored in m/s: 1 m/s is 3.6 km/h or 1 / 0.44704 mph.
      builder.AppendWithSeparator(units.IsMetric ? weather.WindSpeed * 3.6 : weather.WindSpeed / 0.44704);
      return builder.ToString();
    }

    /// <summary>
    /// Scales a temperature to tenths, truncates it to short and compares it with the
    /// ThermalRow.InvalidIRValue sentinel, so 123.45 is compared as 1234.
    /// </summary>
    internal static bool ScreedSensorValueIsValid(double temp)
    {
      return (short)(temp * 10.0) != SerTypes.ThermalRow.InvalidIRValue;
    }
  }
}
