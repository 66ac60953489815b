using System;
using System.Collections.Generic;
using System.IO;

namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// File layout v1
  ///
  /// Binary (read/write)
  /// </summary>
  public interface ILogfile {
    /// <summary>
    /// File path and name
    /// </summary>
    string FileName { get; }

    /// <summary>
    /// Version
    /// </summary>
    Version Version { get; }
  }

  /// <summary>
  /// File layout v2
  ///
  /// Binary (read/write)
  /// </summary>
  /// <remarks>extends ILogfile</remarks>
  public interface ILogfileData {
    /// <summary>
    /// Collection of sampled data
    /// </summary>
    /// <remarks>Read from the file or calculated in the real life application</remarks>
    List<ISampleRow> Data { get; }

    /// <summary>
    /// Minimal temperature (without ignored sensors, in metric units)
    /// </summary>
    /// <remarks>Calculated (not read from the file)</remarks>
    float MinTemperature { get; }

    /// <summary>
    /// Maximal temperature (without ignored sensors, in metric units)
    /// </summary>
    /// <remarks>Calculated (not read from the file)</remarks>
    float MaxTemperature { get; }
  }

  /// <summary>
  /// File layout v4
  ///
  /// Binary (read/write)
  /// </summary>
  /// <remarks>extends ILogfile, ILogfileData</remarks>
  public interface ILogfileV4 : ILogfile, ILogfileData {
    /// <summary>
    /// Raised if the StationInfo has changed. This can occur due to the addition of singleIR Data when the
    /// </summary>
    event EventHandler StationsChanged;

    /// <summary>
    /// Log creation date and time in local format
    /// </summary>
    /// <remarks>Calculated (converted form UTC)</remarks>
    /// <remarks>TMDS as utc</remarks>
    DateTime CreationDate { get; }

    /// <summary>
    /// Log record start date and time in local format
    /// </summary>
    /// <remarks>Calculated (converted form UTC)</remarks>
    /// <remarks>TDMS as utc</remarks>
    DateTime StartTime { get; }

    /// <summary>
    /// Operator name
    /// </summary>
    string OperatorName { get; set; }

    /// <summary>
    /// Roadway identifier
    /// </summary>
    string RoadwayID { get; set; }

    /// <summary>
    /// Job or location identifier
    /// </summary>
    string StartLocation { get; set; }

    /// <summary>
    /// Optional comment
    /// </summary>
    string Comment { get; set; }

    /// <summary>
    /// Paving lift
    /// </summary>
    int Lift { get; set; }

    /// <summary>
    /// Layer (material) thickness
    /// </summary>
    double LayerThickness { get; set; }

    /// <summary>
    /// Pavement or mat width
    /// </summary>
    double PavingWidth { get; set; }

    /// <summary>
    /// Sample rate (output data)
    /// </summary>
    double SampleRate { get; }

    /// <summary>
    /// Roll circumference distance
    /// aka. 'dpm'
    /// </summary>
    double RollingRadius { get; }

    /// <summary>
    /// Distance between sensors
    /// </summary>
    double SensorDistance { get; }

    /// <summary>
    /// Distance between the sensor and the target
    /// </summary>
    double MeasureHeight { get; set; }

    /// <summary>
    /// Total amount of sensors
    /// </summary>
    int NumberOfSensors { get; }

    /// <summary>
    /// Initial station number
    /// </summary>
    double StartStation { get; set; }

    /// <summary>
    /// Initial station offset
    /// </summary>
    double StartStationOffset { get; set; }

    /// <summary>
    /// Distance between stations
    /// </summary>
    double StationDistance { get; set; }

    /// <summary>
    /// Station numbers are ascending or descending
    /// </summary>
    bool StationsAscending { get; set; }

    /// <summary>
    /// Length of the (aggregated) segment in meter
    /// </summary>
    double SegmentLength { get; }

    /// <summary>
    /// Distance correction factor
    /// </summary>
    double DistanceCorrectionFactor { get; }

    /// <summary>
    /// Converts a distance to a station number using the station fields above.
    /// </summary>
    double GetStation(double distance);

    /// <summary>
    /// Export header information to Excel
    /// </summary>
    /// <param name="sw">File stream</param>
    /// <param name="units">Units provider</param>
    void ExportHeaderToExcel(StreamWriter sw, IUnits units);

    /// <summary>
    /// Export thermal rows to Excel
    /// </summary>
    /// <param name="sw">File stream</param>
    /// <param name="units">Units provider</param>
    void ExportThermalRowsToExcel(StreamWriter sw, IUnits units);

    /// <summary>
    /// Writes the single IR sensor readings to the given stream.
    /// </summary>
    void ExportSingleIRValuesToExcel(StreamWriter sw, IUnits units);

    /// <summary>
    /// Export weather to Excel
    /// </summary>
    /// <param name="sw">File stream</param>
    /// <param name="units">Units provider</param>
    void ExportWeatherDataToExcel(StreamWriter sw, IUnits units);
  }

  /// <summary>
  /// File layout v5
  ///
  /// Binary (read/write)
  /// </summary>
  /// <remarks>extends ILogfile, ILogfileData, ILogfileV4</remarks>
  public interface ILogfileV5 : ILogfileV4 {
    /// <summary>
    /// Sensor status (disabled, ignored) for every sample row
    /// </summary>
    List<ISensorOffMat> SensorsOffMat { get; }
  }

  /// <summary>
  /// File layout v6
  ///
  /// Asynchronous reads from file possible
  /// TMDS (read/write)
  /// </summary>
  public interface ILogfileV6 : ILogfileV5 {
    /// <summary>
    /// Non-contact (single IR) sensors temperature spots
    /// </summary>
    List<SerTypes.SingleIRSpot> SingleIRSpots { get; }

    /// <summary>
    /// GPS coordinates according to the sample rows
    /// </summary>
    SerTypes.GPSPosition GPSCoordinates { get; }

    /// <summary>
    /// Weather snapshot
    /// </summary>
    List<SerTypes.WeatherData> WeatherSnapshots { get; }

    /// <summary>
    /// List of keypoints, start/stop events
    /// </summary>
    List<PaveEvent> PaveEvents { get; }

    /// <summary>
    /// Device ID (IMEI)
    /// </summary>
    string DeviceID { get; }

    /// <summary>
    /// Paver (machine) ID
    /// </summary>
    string PaverID { get; }

    /// <summary>
    /// Project unique IDs
    /// </summary>
    Guid UniqueID { get; }

    /// <summary>
    /// Ignore filters
    /// </summary>
    bool ShouldIgnoreSensors { get; }

    /// <summary>
    /// Distance information source
    /// </summary>
    MotionDataProviders MotionDataProviderUsed { get; }

    /// <summary>
    /// Temperature information source
    /// </summary>
    ThermalDataProviders ThermalDataProviderUsed { get; }

    /// <summary>
    /// Upload project to MINDS
    /// Might be removed in the future
    /// </summary>
    bool UseMINDSUpload { get; }
  }

  /// <summary>
  /// File layout v7
  /// </summary>
  public interface ILogfileV7 : ILogfileV6 {
    /// <summary>
    /// A second layer thickness value, read-only, separate from LayerThickness.
    /// </summary>
    double LayerThickness2 { get; }

    /// <summary>
    /// GPS antenna offset from left outer sensor (lateral)
    /// </summary>
    double GPSAntennaOffsetFromOuterLeftSensorY { get; set; }

    /// <summary>
    /// GPS antenna offset from left outer sensor (longitudinal)
    /// </summary>
    double GPSAntennaOffsetFromOuterLeftSensorX { get; set; }

    /// <summary>
    /// Sensor transformation information
    /// </summary>
    ThermalSensorInfo[] SensorInfos { get; }

    /// <summary>
    /// Generated by ... which device
    /// </summary>
    string GeneratedBy { get; }

    /// <summary>
    /// Report name
    /// </summary>
    string ReportName { get; }

    /// <summary>
    /// Quality: Moderate
    /// In degree celsius below standard
    /// </summary>
    short QualityModerate { get; }

    /// <summary>
    /// Quality: No segregation
    /// In degree celsius below standard
    /// </summary>
    short QualityNoSegregation { get; }

    /// <summary>
    /// Timezone ID (Windows standard)
    /// </summary>
    string TimeZoneID { get; }

    /// <summary>
    /// Crew ID
    /// </summary>
    string CrewID { get; }

    /// <summary>
    /// Job ID
    /// </summary>
    string JobID { get; }

    /// <summary>
    /// Timezone bias in minutes
    /// </summary>
    int TimeZoneBias { get; }

    /// <summary>
    /// GPS UTC to local time
    /// </summary>
    DateTime GetLocalTime(DateTime utc);

    /// <summary>
    /// GPS UTC to local time
    /// </summary>
    TimeSpan GetLocalTime(TimeSpan utc);
  }

  /// <summary>
  /// File layout v8
  /// </summary>
  public interface ILogfileV8 : ILogfileV7 {
    /// <summary>
    /// View recorded Single IR sensors and stats here
    /// </summary>
    SerTypes.SingleIRSensorInfo[] SingleIRSensorInfos { get; }
  }
}
