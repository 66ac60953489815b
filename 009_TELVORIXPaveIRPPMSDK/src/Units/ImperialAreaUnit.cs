using DraraRen.SDK.Common;
using DraraRen.SDK.Common.UI;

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
  }
}
