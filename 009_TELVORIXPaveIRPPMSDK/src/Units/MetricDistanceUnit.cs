using DraraRen.SDK.Common;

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
    Millimeter,
    /// <summary>
    /// Centimeters
    /// </summary>
    [LocalizedDisplayName("DistanceUnitCentimeter", ResourceTable = "UnitStrings")]
    CM,
    /// <summary>
    /// Meters
    /// </summary>
    [LocalizedDisplayName("DistanceUnitMeter", ResourceTable = "UnitStrings")]
    Meter,
    /// <summary>
    /// Kilometers
    /// </summary>
    [LocalizedDisplayName("DistanceUnitKilometer", ResourceTable = "UnitStrings")]
    Kilometer
  }
}
