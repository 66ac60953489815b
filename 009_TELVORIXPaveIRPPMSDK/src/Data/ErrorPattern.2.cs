namespace TELVORIX.PaveIR.PPM.SDK.Data {
  /// <summary>
  /// Error pattern (broken sensor, ...)
  /// </summary>
  public class ErrorPattern : IHasDistance {
    /// <summary>
    /// First affected sensor
    /// </summary>
    public int SensorBegin { get; }

    /// <summary>
    /// Last affected sensor
    /// </summary>
    public int SensorEnd { get; }

    /// <summary>
    /// Distance start
    /// </summary>
    public double DistanceBegin { get; }

    /// <summary>
    /// Distance end
    /// </summary>
    public double DistanceEnd { get; }

    /// <summary>
    /// The begin distance serves as the lookup key for distance searches.
    /// </summary>
    public double Distance => DistanceBegin;

    /// <summary>
    /// Stores values as given; begin and end are not ordered or checked.
    /// </summary>
    public ErrorPattern(int sensorBegin, int sensorEnd, double distanceBegin, double distanceEnd) {
      this.SensorBegin = sensorBegin;
      this.SensorEnd = sensorEnd;
      this.DistanceBegin = distanceBegin;
      this.DistanceEnd = distanceEnd;
    }
  }
}
