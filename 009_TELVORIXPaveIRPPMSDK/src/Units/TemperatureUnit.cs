namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Temperature unit (IUnitConverterFactory.CreateTemperatureConverter)
  /// </summary>
  public enum TemperatureUnit
  {
    Celsius,
    Fahrenheit,
  }
}
