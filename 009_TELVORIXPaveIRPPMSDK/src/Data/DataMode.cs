/*
 * Two data modes, temperature or thickness; Temperature is the zero value.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  public enum DataMode
  {
    Temperature,
    Thickness,
  }
}
