using DraraRen.SDK.Common;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Imperial speed unit
  /// </summary>
  public enum ImperialSpeedUnit
  {
    /// <summary>
    /// Feet per minute
    /// </summary>
    [LocalizedDisplayName("SpeedUnitFootPerMin", ResourceTable = "UnitStrings")]
    FEET_PER_MINUTE,
    /// <summary>
    /// Inch per minute
    /// </summary>
    [LocalizedDisplayName("SpeedUnitInchPerMin", ResourceTable = "UnitStrings")]
    INCH_PER_MINUTE,
    /// <summary>
    /// MPH / SpecialMPH
    /// </summary>
    [LocalizedDisplayName("SpeedUnitMPH", ResourceTable = "UnitStrings")]
    MilesPerHour,
    /// <summary>
    /// Feet per second
    /// </summary>
    [LocalizedDisplayName("SpeedUnitFootPerSec", ResourceTable = "UnitStrings")]
    FeetPerSecond
  }
}
