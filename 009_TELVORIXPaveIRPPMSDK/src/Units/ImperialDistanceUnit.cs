using DraraRen.SDK.Common;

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
    Inch,
    /// <summary>
    /// Foot
    /// </summary>
    [LocalizedDisplayName("DistanceUnitFoot", ResourceTable = "UnitStrings")]
    Feet,
    /// <summary>
    /// Miles
    /// </summary>
    [LocalizedDisplayName("DistanceUnitMiles", ResourceTable = "UnitStrings")]
    Miles,
    /// <summary>
    /// Yard
    /// </summary>
    [LocalizedDisplayName("DistanceUnitYard", ResourceTable = "UnitStrings")]
    Yard,
    /// <summary>
    /// Thousandth of an inch (mil)
    /// </summary>
    [LocalizedDisplayName("DistanceUnitThousandthOfAnInch", ResourceTable = "UnitStrings")]
    ThousandthOfAnInch,
  }
}
