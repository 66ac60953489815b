namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Profile marker type
  /// </summary>
  public enum ProfileMarkerType
  {
    /// <summary>Comment</summary>
    Index,
    /// <summary>'nicht ber√ºcksichtigte Bereiche'</summary>
    Ignore,
  }
}
