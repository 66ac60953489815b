using DraraRen.SDK.Common;
using DraraRen.SDK.Common.UI;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Metric distance unit
  /// </summary>
  public enum MetricDistanceUnit
  {
    /// <summary>
    /// Millimeters
    /// </summary>
    [LocalizedDisplayName("DistanceUnitMillimeter", ResourceTable = "UnitStrings")]
    MM,
    /// <summary>
    /// Centimeters
    /// </summary>
    [LocalizedDisplayName("DistanceUnitCentimeter", ResourceTable = "UnitStrings")]
    CM,
    /// <summary>
    /// Meters
    /// </summary>
    [LocalizedDisplayName("DistanceUnitMeter", ResourceTable = "UnitStrings")]
    M,
    /// <summary>
    /// Kilometers
    /// </summary>
    [LocalizedDisplayName("DistanceUnitKilometer", ResourceTable = "UnitStrings")]
    KM
  }
}
