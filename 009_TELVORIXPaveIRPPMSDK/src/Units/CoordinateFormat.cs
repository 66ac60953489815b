/*
 * Selects latitude, longitude or both as a coordinate format.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  public enum CoordinateFormat
  {
    LATITUDE,
    LONGITUDE,
    LAT_LNG,
  }
}
