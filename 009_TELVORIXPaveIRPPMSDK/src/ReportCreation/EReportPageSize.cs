namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
  /// <summary>
  /// Report page size
  /// </summary>
  public enum EReportPageSize {
    /// <summary>
    /// Report page size DIN A4
    /// </summary>
    A4,
    /// <summary>
    /// Report page size Letter (US Standard)
    /// </summary>
    Letter,
  }
}
