/*
 * Exports a project as a CSV file with a [HEADER] section of name/value pairs and a [DATA] section
 * made of a column header plus one row per time step. Single IR spots, weather data, the time zone
 * bias, sensor infos and profile rows are fed into a ProfileDataOrganizer.Builder. Create must
 * follow all of those calls. The resulting organizer is then stepped with FindNextDate, and its
 * current values fill each row. The separator comes from the Separator property and defaults to a
 * semicolon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Exporters
{
  internal class GenericCsvExporter :
    IProjectExporter
  {
    public string FileExtension
    {
      get { return "csv"; }
    }

    public string FileFormatDescription
    {
      get { return "Generic csv"; }
    }

    /// <summary>
    /// The separator is read while ExportProject runs, for the header pairs and for every data
    /// column.
    /// </summary>
    public char Separator
    {
      get { return separator; }
      set { separator = value; }
    }

    public string Name
    {
      get { return "csv-generic"; }
    }

    public void ExportProject(IProjectDataProvider dataProvider, string fileName)
    {
      // Append is false, so an existing file is replaced; the text is written in Encoding.Default.
      using (var writer = new StreamWriter(fileName, false, Encoding.Default))
      {
        var profileBuilder = new ProfileDataOrganizer.Builder();

        writer.WriteLine("[HEADER]");
        var metaInfo    = dataProvider.MetaInformation;
        // Each header line is a name and a value joined by the separator. WriteLine's composite
        // formatting formats the values, so numbers and dates follow the current culture.
        var outputPattern =
        "{0}" + separator.ToString() + "{1}";
        var projectSettings = dataProvider.ProjectFile.ProjectSettings;

        writer.WriteLine(outputPattern, "Comment", projectSettings.Comment);
        writer.WriteLine(outputPattern, "CreationDate", projectSettings.CreationDate);
        writer.WriteLine(outputPattern, "LayerThickness", projectSettings.LayerThickness);
        writer.WriteLine(outputPattern, "Lift", projectSettings.Lift);
        writer.WriteLine(outputPattern, "MeasureHeight", projectSettings.BeamLength);
        writer.WriteLine(outputPattern, "NumberOfSensors", projectSettings.NumberOfSensors);
        writer.WriteLine(outputPattern, "OperatorName", projectSettings.OperatorName);
        writer.WriteLine(outputPattern, "PavingWidth", projectSettings.PavingWidth);
        writer.WriteLine(outputPattern, "RoadwayID", projectSettings.RoadwayID);
        writer.WriteLine(outputPattern, "RollingRadius", projectSettings.RollingRadius);
        writer.WriteLine(outputPattern, "SampleRate", projectSettings.SampleRate);
        writer.WriteLine(outputPattern, "SegmentLength", projectSettings.SegmentLength);
        writer.WriteLine(outputPattern, "StartLocation", projectSettings.StartLocation);
        writer.WriteLine(outputPattern, "StartStation", projectSettings.StartStation);
        writer.WriteLine(outputPattern, "StartStationOffset", projectSettings.StartStationOffset);
        writer.WriteLine(outputPattern, "StartTime", projectSettings.StartTime);
        writer.WriteLine(outputPattern, "StationsAscending", projectSettings.StationsAscending);
        writer.WriteLine(outputPattern, "StationDistance", projectSettings.StationDistance);
        writer.WriteLine(outputPattern, "Version", projectSettings.Version);
        writer.WriteLine(outputPattern, "DeviceID", projectSettings.DeviceID);
        writer.WriteLine(outputPattern, "ProjectLatitude", metaInfo.ProjectLocation.Latitude);
        writer.WriteLine(outputPattern, "ProjectLongitude", metaInfo.ProjectLocation.Longitude);
        writer.WriteLine(outputPattern, "PaverID", projectSettings.PaverID);

        //aggregate and prepare single IR spot list
        var singleTemperatures = new List<SerTypes.SingleIRSpot>();
        // Spots from every list in SingleTemperatures are merged into one list, in the
        // dictionary's enumeration order, before the builder receives them.
        foreach (var spotList in dataProvider.ProjectFile.SingleTemperatures.Values)
        {
          singleTemperatures.AddRange(spotList);
        }
        profileBuilder.AddSingleIRSpots(singleTemperatures);

        //then add weather data
        profileBuilder.AddWeatherData(dataProvider.ProjectFile.WeatherData);

        // Version 7 specific settings
        if (projectSettings is SerTypes.ProjectSettingsV7 projectSettingsV7)
        {
          // The V7 fields are written only for V7 settings. The time zone bias is also handed to
          // the builder, which has to happen before Create.
          writer.WriteLine(outputPattern, "CrewID", projectSettingsV7.CrewID);
          writer.WriteLine(outputPattern, "GeneratedBy", projectSettingsV7.GeneratedBy);
          writer.WriteLine(outputPattern, "JobID", projectSettingsV7.JobID);
          writer.WriteLine(outputPattern, "TimeZoneID", projectSettingsV7.TimeZoneID);
          writer.WriteLine(outputPattern, "TimeZoneBias", projectSettingsV7.TimeZoneBias);
          profileBuilder.SetTimeZoneBias(projectSettingsV7.TimeZoneBias);
        }

        // Version 8 specific settings
        var adaptiveScreedWidthSet = false;
        if (projectSettings is SerTypes.ProjectSettingsV8 projectSettingsV8)
        {
          // The screed width lines here and the two width columns in the data section appear only
          // when at least one of the three widths is non-zero. The stored values are divided by
          // 1000, so 2500 is written as 2.5.
          if (projectSettingsV8.BaseScreedWidth != 0 ||
              projectSettingsV8.FixScreedWidthLeft != 0 ||
              projectSettingsV8.FixScreedWidthRight != 0)
          {
            adaptiveScreedWidthSet = true;
            writer.WriteLine(outputPattern, "BaseScreedWidth", projectSettingsV8.BaseScreedWidth / 1000.0);
            writer.WriteLine(outputPattern, "FixedScreedWidthLeft", projectSettingsV8.FixScreedWidthLeft / 1000.0);
            writer.WriteLine(outputPattern, "FixedScreedWidthRight", projectSettingsV8.FixScreedWidthRight / 1000.0);
          }
          // Sensor infos reach the builder for any V8 settings, even when no screed width is set.
          profileBuilder.AddSensorInfo(projectSettingsV8.SingleSensorInfos);
        }

        // Profile rows are added last, so all builder input is in place before Create.
        profileBuilder.AddProfileRows(dataProvider.ProfileRows);

        // Data
        const string rowTimeFormat = "dd.MM.yyyy HH:mm:ss";
        // The column header is built in the same order each row appends its values: time,
        // distance, latitude, longitude, altitude, single IR sensors, weather, scanner spots and
        // screed widths. Changing one side requires changing the other.
        writer.WriteLine("[DATA]");
        var headerBuilder = new StringBuilder();
        // The time column title embeds the row date format, giving Time [dd.MM.yyyy HH:mm:ss].
        headerBuilder.AppendFormat("Time [{0}]", rowTimeFormat).Append(separator)
          .Append("Distance [m]").Append(separator)
          .Append("Latitude").Append(separator)
          .Append("Longitude").Append(separator)
          .Append("Altitude [m]").Append(separator);

        var dataOrganizer = profileBuilder.Create();
        // first add all single IR sensors
        foreach (var sensorId in dataOrganizer.GetOrderedSensorIds())
        {
          // GetOrderedSensorIds fixes the sensor column order, and the same call orders the values
          // in every row.
          var name = dataOrganizer.GetSensorName(sensorId);
          headerBuilder.Append("Sensor[" + name + "] [°C]").Append(separator);
        }
        // then add weather data if available
        if (dataOrganizer.HasWeatherData)
        {
          headerBuilder.Append("Humidity [%]").Append(separator)
            .Append("Pressure [hPa]").Append(separator)
            .Append("AirTemperature [°C]").Append(separator)
            .Append("WindSpeed [km/h]").Append(separator);
        }
        // then add all infrared screed sensors
        for (int i = 0; i < dataOrganizer.NumberOfSpotsInRow; ++i)
        {
          // Scanner columns are numbered from 1. Their count comes from NumberOfSpotsInRow, while
          // each row writes one value per spot in CurrentProfileRow.Spots.
          headerBuilder.Append("Scanner[" + (i + 1) + "] [°C]").Append(separator);
        }

        if (adaptiveScreedWidthSet)
        {
          headerBuilder.Append("ScreedWidthLeft [m]").Append(separator)
                       .Append("ScreedWidthRight [m]").Append(separator);
        }

        writer.WriteLine(headerBuilder.ToString());
        
        // Holds the previous row's text so that consecutive identical rows are written once.
        // Because the time has whole-second resolution, two steps in the same second with equal
        // values collapse into one line.
        var lastLine = (string)null;
        // FindNextDate advances the organizer, and the loop ends when it returns false. The
        // Current properties then describe the step just reached.
        while (dataOrganizer.FindNextDate())
        {
          var builder = new StringBuilder();

          builder.Append(dataOrganizer.CurrentDate.ToString(rowTimeFormat))
            .Append(separator)
            .Append(dataOrganizer.CurrentDistance)
            .Append(separator)
            .Append(dataOrganizer.CurrentGPSLatitude)
            .Append(separator)
            .Append(dataOrganizer.CurrentGPSLongitue)
            .Append(separator)
            .Append(dataOrganizer.CurrentGPSHeight)
            .Append(separator);
          
          // add single IR spots
          foreach (var sensorId in dataOrganizer.GetOrderedSensorIds())
          {
            // Single IR values are divided by 10, so 1234 is written as 123.4.
            builder.Append(dataOrganizer.GetCurrentIRSpotValue(sensorId) / 10.0).Append(separator);
          }
          // add weather values
          if (dataOrganizer.HasWeatherData)
          {
            // Humidity and wind speed are divided by 100 and air temperature by 10, so a humidity
            // of 4550 is written as 45.5. Pressure is written unchanged.
            builder.Append(dataOrganizer.CurrentHumidity / 100.0).Append(separator)
                   .Append(dataOrganizer.CurrentPressure).Append(separator)
                   .Append(dataOrganizer.CurrentAirTemperature / 10.0).Append(separator)
                   .Append(dataOrganizer.CurrentWindSpeed / 100.0).Append(separator);
          }
          // add infrared scanner values
          foreach (var spot in dataOrganizer.CurrentProfileRow.Spots)
          {
            // Scanner temperatures are written as stored, with no scaling or validity check.
            builder.Append(spot.Temperature).Append(separator);
          }

          // add screed width if available
          if (adaptiveScreedWidthSet)
          {
            // Screed widths are rounded to three decimals, so 1.23456 becomes 1.235.
            var roundedScreedWidthLeft = Math.Round(dataOrganizer.CurrentProfileRow.VarioScreedLeft, 3);
            var roundedScreedWidthRight = Math.Round(dataOrganizer.CurrentProfileRow.VarioScreedRight, 3);

            builder.Append(roundedScreedWidthLeft).Append(separator);
            builder.Append(roundedScreedWidthRight).Append(separator);
          }

          // add line only if it changed
          if (lastLine != builder.ToString())
            writer.WriteLine(builder);
          
          lastLine = builder.ToString();
        }
      }
    }

    /// <summary>
    /// Default separator, which the Separator property can replace.
    /// </summary>
    private char separator = ';';
  }
}
