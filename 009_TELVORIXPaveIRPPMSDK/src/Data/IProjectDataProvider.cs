using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Project
  /// </summary>
  public interface IProjectDataProvider
  {
    /// <summary>
    /// Project changed event
    /// </summary>
    event ProjectsChangedEventHandler OnProjectDataChanged;

    /// <summary>
    /// Geographic bounding area
    /// </summary>
    GeoFence BoundingArea { get; }

    /// <summary>
    /// User settings
    /// </summary>
    ProjectUserSettings ProjectUserSettings { get; }

    /// <summary>
    /// Meta-information
    /// </summary>
    ProjectMetaInformation MetaInformation { get; }

    /// <summary>
    /// Project file information
    /// </summary>
    DraraRen.SDK.Formatting.ProjectFile ProjectFile { get; }

    /// <summary>
    /// Profile profileSegments
    /// </summary>
    ProfileSegment[] ProfileSegments { get; }

    /// <summary>
    /// Complete project profile data
    /// </summary>
    ProfileRow[] ProfileRows { get; }

    /// <summary>
    /// Distance and temperature data for external IR sensors
    /// </summary>
    SingleIRSensor[] Sensors { get; }

    /// <summary>
    /// Weather profile (for every 0.1 NM)
    /// </summary>
    WeatherInfo[] WeatherData { get; }

    /// <summary>
    /// Paver standstill data
    /// </summary>
    PaverStop[] PaverStops { get; }

    /// <summary>
    /// Additional thickness measuring
    /// </summary>
    TMData[] ThicknessData { get; }

    /// <summary>
    /// Data errors (broken sensors, IR disturbed, ...)
    /// </summary>
    ErrorPattern[] ErrorPatterns { get; }

    /// <summary>
    /// Row for desired relative distance over complete (zoomed) project
    /// </summary>
    /// <param name="relativeDistance">Relative distance 0 .. 1</param>
    /// <returns>Project row</returns>
    ProfileRow GetRowForRelativeDistance(double relativeDistance);

    /// <summary>
    /// Row for desired distance over complete (zoomed) project
    /// </summary>
    /// <param name="distance">Distance</param>
    /// <returns>Project row</returns>
    ProfileRow GetRowAtDistance(double distance);

    /// <summary>
    /// Replaces the user-editable comment.
    /// </summary>
    void SetUserComment(string p);
  }
}
