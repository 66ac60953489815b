namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Marker / Comment assigned to a profile
  /// </summary>
  public class ProfileMarker
  {
    /// <summary>
    /// Start distance inside assigned project meta information
    /// </summary>
    public double StartDistance { get; }

    /// <summary>
    /// End distance inside assigned project meta information
    /// </summary>
    public double EndDistance { get; }

    /// <summary>
    /// First affected sensor
    /// </summary>
    public int FirstSensorIndex { get; }

    /// <summary>
    /// Last affected sensor
    /// </summary>
    public int LastSensorIndex { get; }

    /// <summary>
    /// Marker or 'nicht ber√ºcksichtigte Bereiche'
    /// </summary>
    public ProfileMarkerType MarkerType { get; }

    /// <summary>
    /// Marker text.
    /// </summary>
    public string Comment { get; }

  }
}
