using DraraRen.SDK.Common;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Metric speed unit
  /// </summary>
  public enum MetricSpeedUnit
  {
    /// <summary>
    /// Meter per minute
    /// </summary>
    [LocalizedDisplayName("SpeedUnitMeterPerMin", ResourceTable = "UnitStrings")]
    METER_PER_MINUTE,
    /// <summary>
    /// Centimeter per minute
    /// </summary>
    [LocalizedDisplayName("SpeedUnitCentimeterPerMin", ResourceTable = "UnitStrings")]
    CM_PER_MINUTE,
    /// <summary>
    /// km/h / SpecialKmH
    /// </summary>
    [LocalizedDisplayName("SpeedUnitKmH", ResourceTable = "UnitStrings")]
    KilometerPerHour,
    /// <summary>
    /// Meter per second
    /// </summary>
    [LocalizedDisplayName("SpeedUnitMeterPerSec", ResourceTable = "UnitStrings")]
    MeterPerSecond
  }
}
