using DraraRen.SDK.Common;

namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Imperial area unit
  /// </summary>
  public enum ImperialAreaUnit
  {
    /// <summary>
    /// Square foot
    /// </summary>
    [LocalizedDisplayName("AreaUnitSquareFoot", ResourceTable = "UnitStrings")]
    SQUARE_FOOT,
    /// <summary>
    /// Square yard
    /// </summary>
    [LocalizedDisplayName("AreaUnitSquareYard", ResourceTable = "UnitStrings")]
    SquareYard,
  }
}
