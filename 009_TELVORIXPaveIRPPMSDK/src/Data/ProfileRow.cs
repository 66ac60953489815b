using System;
using System.Collections.Generic;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// One sample across the paving width. Its spots carry a back reference to this row.
  /// </summary>
  public class ProfileRow : IHasDistance
  {
    private readonly ThermalSpot[] spots;

    /// <summary>
    /// Thermal spots in this row
    /// </summary>
    public ThermalSpot[] Spots => spots;

    /// <summary>
    /// GPS location
    /// </summary>
    public GeoCoordinate Location { get; private set; }

    /// <summary>
    /// Smoothed GPS location / position
    /// </summary>
    /// <remarks>Contains the same info as Location if no filter has been applied</remarks>
    public GeoCoordinate SmoothedLocation { get; private set; }

    /// <summary>
    /// Speed
    /// @see PaveIR.ExtensionShared.IExtensionManagerExtensions#CurrentUnit
    /// </summary>
    public double Speed { get; private set; }

    /// <summary>
    /// Distance
    /// </summary>
    public double Distance { get; private set; }

    /// <summary>
    /// Left vario screed
    /// </summary>
    public double VarioScreedLeft { get; private set; }

    /// <summary>
    /// Right vario screed
    /// </summary>
    public double VarioScreedRight { get; private set; }

    /// <summary>
    /// Timestamp
    /// </summary>
    public DateTime TimeStamp { get; private set; }

    /// <summary>
    /// Additional thickness measuring
    /// </summary>
    public TMData TMData { get; set; }

    public ProfileRow(ThermalSpot[] spots, GeoCoordinate location, DateTime timeStamp, double distance, double speed,
      double varioScreedLeft, double varioScreedRight, TMData tmData, GeoCoordinate smoothedLocation = null)
    {
      // The array is kept as given, not copied, so later changes to it show through Spots. A null
      // spots array throws at the foreach.
      this.spots = spots;
      foreach (var spot in spots)
      {
        // Sets the parent row of each spot. A spot reused in another row is moved to that row.
        spot.SetParentRow(this);
      }
      Location = location ?? GeoCoordinate.Unknown;
      // The smoothed location falls back to the raw location, which is itself Unknown when null,
      // so neither property is null.
      SmoothedLocation = smoothedLocation ?? Location;
      Speed = speed;
      Distance = distance;
      TimeStamp = timeStamp;
      VarioScreedLeft = varioScreedLeft;
      VarioScreedRight = varioScreedRight;
      TMData = tmData;
    }
  }

  /// <summary>
  /// An external sensor with its own time series of readings, separate from the bar sensors.
  /// </summary>
  public class SingleIRSensor
  {
    #region Properties

    public byte SensorId { get; }
    public string Name { get; }
    public IList<SingleIRSensorSpot> Spots => spots;
    public SensorStatus Status { get; }

    #endregion Properties

    private readonly List<SingleIRSensorSpot> spots = new List<SingleIRSensorSpot>();

    public SingleIRSensor(byte sensorId, string sensorName, SensorStatus status, IEnumerable<SingleIRSensorSpot> spots = null)
    {
      SensorId = sensorId;
      Name = sensorName;
      Status = status;
      // A null spots argument leaves an empty list, so Spots is never null.
      if (spots != null)
      {
        this.spots.AddRange(spots);
      }
    }
    /// <summary>
    /// This nested enum is distinct from the top-level SDK.SensorStatus, which has different member
    /// names.
    /// </summary>
    public enum SensorStatus
    {
      OK,
      MISSING,
      GENERAL_ERROR,
    }
    public class SingleIRSensorSpot : IHasDistance
    {
      #region Properties

      public DateTime TimeStamp { get; }
      public double Distance { get; }
      public double Temperature { get; }

      #endregion Properties

      #region Constructors

      public SingleIRSensorSpot(DateTime time, double distance, double temperature)
      {
        this.TimeStamp = time;
        this.Distance = distance;
        this.Temperature = temperature;
      }

      /// <summary>
      /// Raw form: the distance is in hundredths and the temperature is in tenths. Example: 12345
      /// and 853 give 123.45 and 85.3.
      /// </summary>
      public SingleIRSensorSpot(DateTime time, int distance, short temperature)
      {
        this.TimeStamp = time;
        this.Distance = distance / 100.0;
        this.Temperature = temperature / 10.0;
      }

      #endregion Constructors
    }
  }

  /// <summary>
  /// One temperature reading at one sensor position inside a ProfileRow.
  /// </summary>
  public class ThermalSpot : ICloneable
  {
    private readonly double temperature;
    private readonly GeoCoordinate location;
    private readonly int sensorIndex;
    private ProfileRow parentRow = null;

    /// <summary>
    /// Temperature in degree celsius
    /// </summary>
    /// <remarks>In Fahrenheit loaded from translated random access TDMS files</remarks>
    public double Temperature => temperature;

    /// <summary>
    /// Location
    /// </summary>
    public GeoCoordinate Location => location;

    /// <summary>
    /// Sensor index
    /// </summary>
    public int SensorIndex => sensorIndex;

    /// <summary>
    /// Parent profile row
    /// </summary>
    public ProfileRow ParentRow => parentRow;

    public ThermalSpot(int sensorIndex, double temperature, GeoCoordinate location = null)
    {
      this.sensorIndex = sensorIndex;
      this.temperature = temperature;
      if (location == null)
      {
        this.location = GeoCoordinate.Unknown;
      }
      else
      {
        this.location = location;
      }
    }

    /// <summary>
    /// Set parent row
    /// </summary>
    /// <param name="row">Row</param>
    public void SetParentRow(ProfileRow row)
    {
      parentRow = row;
    }

    /// <summary>
    /// Perform deep copy
    /// </summary>
    /// <returns>Copy</returns>
    public object Clone()
    {
      // Keeps the parent reference, so the clone points to the original row even though that row's
      // Spots array does not contain the clone.
      return new ThermalSpot(sensorIndex, temperature, location)
      {
        parentRow = parentRow
      };
    }
  }
}
