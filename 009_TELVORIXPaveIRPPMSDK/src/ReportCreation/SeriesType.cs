namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
  /// <summary>
  /// Graph series type
  /// </summary>
  public enum SeriesType {
    /// <summary>
    /// Add a graph line series
    /// </summary>
    Graph,
    /// <summary>
    /// Add a series of individal bars
    /// </summary>
    Bar,
    /// <summary>
    /// Add a series of individal lines
    /// </summary>
    VLine
  }
}
