using DraraRen.SDK.Common;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Metric area unit
  /// </summary>
  public enum MetricAreaUnit
  {
    /// <summary>
    /// Square meter
    /// </summary>
    [LocalizedDisplayName("AreaUnitSquareMeter", ResourceTable = "UnitStrings")]
    SquareMeter,
  }
}
