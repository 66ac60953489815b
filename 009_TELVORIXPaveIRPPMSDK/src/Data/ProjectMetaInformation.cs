using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;
using System.Device.Location;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Project metadata
  /// </summary>
  public class ProjectMetaInformation : ICloneable
  {
    /// <summary>
    /// Fleet entry
    /// </summary>
    internal MaffEntry fleet;
    /// <summary>
    /// Loaded file name
    /// </summary>
    internal string fileName;
    /// <summary>
    /// Project identifier
    /// </summary>
    internal Guid projectId;
    /// <summary>
    /// Project is completed
    /// </summary>
    internal bool isFinished;
    /// <summary>
    /// Project GPS position
    /// </summary>
    internal GeoCoordinate projectLocation;
    /// <summary>
    /// Project start date and time
    /// </summary>
    internal DateTime startDate;
    /// <summary>
    /// Project end date and time
    /// </summary>
    internal DateTime endDate;
    /// <summary>
    /// Project creation date and time
    /// </summary>
    internal DateTime creationDate;
    /// <summary>
    /// Paver identifier
    /// </summary>
    internal string paverId;
    /// <summary>
    /// Crew identifier
    /// </summary>
    internal string crewId;
    /// <summary>
    /// Road identifier
    /// </summary>
    internal string roadWayId;
    /// <summary>
    /// Construction job identifier
    /// </summary>
    internal string locationId;
    /// <summary>
    /// Operator name
    /// </summary>
    internal string operatorName;
    /// <summary>
    /// Automatically generated comments
    /// </summary>
    internal string comment;
    /// <summary>
    /// User editable comments
    /// </summary>
    internal string userComment;
    /// <summary>
    /// Current layer number
    /// </summary>
    internal string layer;
    /// <summary>
    /// Recording distance start
    /// </summary>
    internal double startDistance;
    /// <summary>
    /// Recording distance end
    /// </summary>
    internal double endDistance;
    /// <summary>
    /// Recording total distance (inluding filtered areas)
    /// </summary>
    internal double totalDistance;
    /// <summary>
    /// Pavement width
    /// </summary>
    internal double pavingWidth;
    /// <summary>
    /// Base screed width
    /// </summary>
    internal double screedWidthBase;
    /// <summary>
    /// Left end screed width
    /// </summary>
    internal double screedWidthFixedLeft;
    /// <summary>
    /// Right end screed width
    /// </summary>
    internal double screedWidthFixedRight;
    /// <summary>
    /// Profile segment length
    /// </summary>
    internal double segmentLength;
    /// <summary>
    /// Layer thickness
    /// </summary>
    internal double layerThickness;
    /// <summary>
    /// Filter the profile
    /// </summary>
    internal bool useFilter;
    /// <summary>
    /// Filter start distance
    /// </summary>
    internal double projectStartDistance;
    /// <summary>
    /// Filter end distance
    /// </summary>
    internal double projectEndDistance;
    /// <summary>
    /// Distance between spots (inside segment)
    /// </summary>
    internal double spotDistance;
    /// <summary>
    /// Start station number
    /// </summary>
    internal int startStation;
    /// <summary>
    /// Distance between stations
    /// </summary>
    /// <remarks>Deprecated! Projects should contain their measuring stations</remarks>
    internal double stationDistance;
    /// <summary>
    /// Start station offset
    /// </summary>
    /// <remarks>Deprecated! Projects should contain their measuring stations</remarks>
    internal double startStationOffset;
    /// <summary>
    /// Stations ascending
    /// Station numbers are ascending or descending
    /// </summary>
    internal bool stationsAscending;
    /// <summary>
    /// Array of currently displayed (or not) IR sensors
    /// </summary>
    internal bool[] displayedSensors = new bool[0];
    /// <summary>
    /// Useful for timezone correction
    /// </summary>
    internal int timeZoneBias;
    /// <summary>
    /// Array of measuring stations from the project loadet from file or filter
    /// </summary>
    internal ProfileStation[] stations = new ProfileStation[0];
    /// <summary>
    /// Array of profile markers
    /// </summary>
    internal ProfileMarker[] markers = new ProfileMarker[0];
    /// <summary>
    /// Array of keypoints
    /// </summary>
    internal PointOfInterest[] pointsOfInterest = new PointOfInterest[0];


    /// <summary>
    /// Parameterless constructor used by Clone; every array field starts empty rather than null, so
    /// the width and sensor helpers can read Length without a null check.
    /// </summary>
    internal ProjectMetaInformation()
    {
    }

    /// <summary>
    /// Builds metadata for a fleet entry; fileName stays null. Only these eight fields are set, and
    /// the stations array stays empty because SetupStations is not called here.
    /// </summary>
    private ProjectMetaInformation(MaffEntry fleet, Guid id, GeoCoordinate location, string paverId,
      string roadId, string operatorName, DateTime creationDate, DateTime startTime)
    {
      this.fleet = fleet;
      projectId = id;
      projectLocation = location;
      this.paverId = paverId;
      roadWayId = roadId;
      this.operatorName = operatorName;
      this.creationDate = creationDate;
      startDate = startTime;
    }

    /// <summary>
    /// Builds metadata for a loaded file; fleet stays null. The stations array stays empty because
    /// SetupStations is not called here.
    /// </summary>
    private ProjectMetaInformation(string fileName, Guid id, GeoCoordinate location, string paverId,
      string roadId, string operatorName, DateTime creationDate, DateTime startTime)
    {
      this.fileName = fileName;
      projectId = id;
      projectLocation = location;
      this.paverId = paverId;
      roadWayId = roadId;
      this.operatorName = operatorName;
      this.creationDate = creationDate;
      startDate = startTime;
    }

    /// <summary>
    /// Project unique identifier
    /// </summary>
    public Guid Id => projectId;

    /// <summary>
    /// Project filtered
    /// </summary>
    public bool IsFiltered => useFilter;

    /// <summary>
    /// Project finished
    /// </summary>
    public bool IsFinished => isFinished;

    /// <summary>
    /// Road identifier
    /// </summary>
    public string RoadWayId => roadWayId;

    /// <summary>
    /// Construction job/location identifier
    /// </summary>
    public string LocationId => locationId;

    /// <summary>
    /// Operator name
    /// </summary>
    public string Operator => operatorName;

    /// <summary>
    /// Loaded file name
    /// </summary>
    public string FileName => fileName;

    /// <summary>
    /// Paver identifier
    /// </summary>
    public string PaverId => paverId;

    /// <summary>
    /// Crew identifier
    /// </summary>
    public string CrewId => crewId;

    /// <summary>
    /// Comment
    /// </summary>
    public string Comment => comment;

    /// <summary>
    /// User comment
    /// </summary>
    public string UserComment => userComment;

    /// <summary>
    /// Layer
    /// </summary>
    public string Layer => layer;

    /// <summary>
    /// Project start date and time
    /// </summary>
    public DateTime StartDate => startDate;

    /// <summary>
    /// File creation date and time
    /// </summary>
    public DateTime CreationDate => creationDate;

    /// <summary>
    /// Recorded distance start
    /// </summary>
    public double StartDistance => startDistance;

    /// <summary>
    /// Recorded distance end
    /// </summary>
    public double EndDistance => endDistance;

    /// <summary>
    /// Recorded distance total
    /// </summary>
    public double TotalDistance => totalDistance;

    /// <summary>
    /// Pavement width
    /// </summary>
    public double PavingWidth => pavingWidth;

    /// <summary>
    /// Base screed width
    /// </summary>
    public double ScreedWidthBase => screedWidthBase;

    /// <summary>
    /// Left end screed width
    /// </summary>
    public double ScreedWidthFixedLeft => screedWidthFixedLeft;

    /// <summary>
    /// Right end screed width
    /// </summary>
    public double ScreedWidthFixedRight => screedWidthFixedRight;

    /// <summary>
    /// Length of profile segment
    /// </summary>
    public double SegmentLength => segmentLength;

    /// <summary>
    /// Layer thickness
    /// </summary>
    public double LayerThickness => layerThickness;

    /// <summary>
    /// Distance between sensors
    /// </summary>
    public double SpotDistance => spotDistance;

    /// <summary>
    /// First station number
    /// </summary>
    public int StartStation => startStation;

    /// <summary>
    /// Distance between stations
    /// </summary>
    public double StationDistance => stationDistance;

    /// <summary>
    /// Start station offset
    /// </summary>
    public double StartStationOffset => startStationOffset;

    /// <summary>
    /// Station numbers are ascending or descending
    /// </summary>
    public bool StationsAscending => stationsAscending;

    /// <summary>
    /// Displayed sensors
    /// </summary>
    public bool[] DisplayedSensors => (bool[])displayedSensors.Clone();

    /// <summary>
    /// Timezone bias
    /// </summary>
    public int TimeZoneBias => timeZoneBias;

    /// <summary>
    /// Profile markers
    /// </summary>
    public ProfileMarker[] Markers => markers;

    /// <summary>
    /// Measurement area exceptions / Ignored areas
    /// </summary>
    public ProfileMarker[] IgnoredAreas => markers.Where(item => item.MarkerType == ProfileMarkerType.Ignore).ToArray();

    /// <summary>
    /// Keypoints
    /// </summary>
    public PointOfInterest[] PointsOfInterest => pointsOfInterest;

    /// <summary>
    /// Fleet / Machine
    /// </summary>
    public MaffEntry Fleet => fleet;

    /// <summary>
    /// Project beginning geographic location
    /// </summary>
    public GeoCoordinate ProjectLocation => projectLocation;

    /// <summary>
    /// Measuring stations
    /// </summary>
    public ProfileStation[] Stations => stations;


    /// <summary>
    /// Get station number for a given distance
    /// </summary>
    /// <param name="distance">Distance</param>
    /// <returns>Station number</returns>
    public double GetStationAtDistance(double distance)
    {
      // Descending stations count backwards from startStation, so the offset from the start is
      // negated.
      double asc = stationsAscending ? 1 : -1;
      // Example: distance 250, filter start 50, offset 0, station distance 100, ascending gives
      // 2.0, so with startStation 10 the result is 12. A stationDistance of zero divides by zero
      // and yields infinity or NaN instead of throwing.
      double result = asc * (distance - projectStartDistance - startStationOffset) / stationDistance;
      result = startStation + result;
      return result;
    }

    /// <summary>
    /// Perform deep copy
    /// </summary>
    /// <returns>Copy</returns>
    public object Clone()
    {
      // The arrays displayedSensors, markers and pointsOfInterest are assigned by reference, so
      // the copy shares them with the original. The stations array is taken from the source and is
      // rebuilt below when the filter range and station settings allow it.
      ProjectMetaInformation copy = new ProjectMetaInformation
      {
        comment = comment,
        creationDate = creationDate,
        crewId = crewId,
        displayedSensors = displayedSensors,
        endDate = endDate,
        endDistance = endDistance,
        fileName = fileName,
        fleet = fleet,
        isFinished = isFinished,
        layer = layer,
        layerThickness = layerThickness,
        locationId = locationId,
        markers = markers,
        operatorName = operatorName,
        paverId = paverId,
        pavingWidth = pavingWidth,
        projectId = projectId,
        projectLocation = projectLocation,
        projectStartDistance = projectStartDistance,
        projectEndDistance = projectEndDistance,
        pointsOfInterest = pointsOfInterest,
        roadWayId = roadWayId,
        screedWidthBase = screedWidthBase,
        screedWidthFixedLeft = screedWidthFixedLeft,
        screedWidthFixedRight = screedWidthFixedRight,
        segmentLength = segmentLength,
        spotDistance = spotDistance,
        startDate = startDate,
        startDistance = startDistance,
        startStation = startStation,
        startStationOffset = startStationOffset,
        stationDistance = stationDistance,
        stations = stations,
        stationsAscending = stationsAscending,
        timeZoneBias = timeZoneBias,
        totalDistance = totalDistance,
        useFilter = useFilter,
        userComment = userComment,
      };
      // Stations must be regenerated after all distance and station fields are assigned, because
      // SetupStations reads them.
      copy.SetupStations();
      return copy;
    }

    private void SetupStations()
    {
      double dist = projectEndDistance - projectStartDistance;
      // With an empty filter range or no station spacing, stations keep their previous value,
      // which is the empty array for a new instance.
      if (dist == 0 || stationDistance == 0)
      {
        return;
      }
      // Counts both ends of the range. Example: range 250 with spacing 100 gives (int)2.5 + 1 = 3
      // stations.
      int amount = (int)(dist / stationDistance) + 1;
      ProfileStation[] stations = new ProfileStation[amount];
      // The first station position is the start offset reduced modulo the spacing. Example: offset
      // 30, start 250, spacing 100 gives 80.
      double distance = (startStationOffset + projectStartDistance) % stationDistance;
      // Station numbers step by plus or minus one for each station, starting at startStation.
      int increment = (stationsAscending) ? 1 : -1;
      int num = startStation;
      for (int i = 0; i < amount; i++)
      {
        stations[i] = new ProfileStation(num, distance);
        distance += stationDistance;
        num += increment;
      }
      this.stations = stations;
    }

    /// <summary>
    /// Amount of ignored sensors at project start
    /// </summary>
    /// <returns>Amount of ignored sensors at project start</returns>
    public int GetIgnoredSensorsAtStart()
    {
      // Returns the index of the first displayed sensor, which equals the number of hidden sensors
      // on the left. It also returns 0 when no sensor is displayed or the array is empty.
      for (int i = 0; i < displayedSensors.Length; i++)
      {
        if (displayedSensors[i])
        {
          return i;
        }
      }
      return 0;
    }

    /// <summary>
    /// Amount of ignored sensors at project end
    /// </summary>
    /// <returns>Amount of ignored sensors at project end</returns>
    public int GetIgnoredSensorsAtEnd()
    {
      // Scans from the last sensor backwards and returns how many hidden sensors trail at the
      // right. It returns 0 when none are displayed.
      for (int i = 0; i < displayedSensors.Length; i++)
      {
        int index = displayedSensors.Length - 1 - i;
        if (displayedSensors[index])
        {
          return i;
        }
      }
      return 0;
    }

    /// <summary>
    /// Ignored width at project start
    /// </summary>
    /// <returns>Ignored width at project start</returns>
    public double GetIgnoredWidthAtStart()
    {
      int ignoredSensors = GetIgnoredSensorsAtStart();
      // Example: width 10 with 20 sensors and 2 hidden gives 1.0. An empty displayedSensors array
      // gives 0/0, which is NaN.
      return pavingWidth * ignoredSensors / displayedSensors.Length;
    }

    /// <summary>
    /// Ignored width at project end
    /// </summary>
    /// <returns>Ignored width at project end</returns>
    public double GetIgnoredWidthAtEnd()
    {
      int ignoredSensors = GetIgnoredSensorsAtEnd();
      // Uses the same proportional split as the start side, so it is also NaN when there are no
      // sensors.
      return pavingWidth * ignoredSensors / displayedSensors.Length;
    }

    /// <summary>
    /// Project analysed width
    /// </summary>
    /// <returns>Project analysed width</returns>
    public double GetAnalysedWidth()
    {
      // When no sensor is displayed, both ignored counts are 0, so the full width is reported as
      // analysed.
      int analyzedSensors = displayedSensors.Length - GetIgnoredSensorsAtStart() - GetIgnoredSensorsAtEnd();
      return pavingWidth * analyzedSensors / displayedSensors.Length;
    }

    /// <summary>
    /// The distance bounds are exclusive, so a marker does not match exactly at its start or end
    /// distance; the sensor range includes its first and last sensor index.
    /// </summary>
    public ProfileMarker[] GetProfileMarkersAt(double distance, int sensorIndex)
    {
      return markers
        .Where(m => m.StartDistance < distance && distance < m.EndDistance && m.FirstSensorIndex <= sensorIndex && sensorIndex <= m.LastSensorIndex).ToArray();
    }

    /// <summary>
    /// Half-open range: the start distance is inside and the end distance is outside.
    /// </summary>
    public bool IsInRange(double distance)
    {
      return StartDistance <= distance && distance < EndDistance;
    }
  }
}
