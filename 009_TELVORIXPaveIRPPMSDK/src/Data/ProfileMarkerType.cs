namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Profile marker type
  /// </summary>
  public enum ProfileMarkerType
  {
    /// <summary>Comment</summary>
    Marker,
    /// <summary>'nicht ber√ºcksichtigte Bereiche'</summary>
    Ignored,
  }
}
