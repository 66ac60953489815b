using DraraRen.SDK.Common;
using DraraRen.SDK.Common.UI;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Imperial distance unit
  /// </summary>
  public enum ImperialDistanceUnit
  {
    /// <summary>
    /// Inch
    /// </summary>
    [LocalizedDisplayName("DistanceUnitInch", ResourceTable = "UnitStrings")]
    INCH,
    /// <summary>
    /// Foot
    /// </summary>
    [LocalizedDisplayName("DistanceUnitFoot", ResourceTable = "UnitStrings")]
    FOOT,
    /// <summary>
    /// Miles
    /// </summary>
    [LocalizedDisplayName("DistanceUnitMiles", ResourceTable = "UnitStrings")]
    MILES,
  }
}
