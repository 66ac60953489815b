namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Unit converter factory interface
  /// </summary>
  public interface IUnitConverterFactory
  {
    /// <summary>
    /// Create distance converter
    /// </summary>
    /// <param name="metricDistance">Metric distance unit</param>
    /// <param name="imperialDistance">Imperial distance unit</param>
    /// <param name="precision">Precision (number of decimals)</param>
    /// <returns>Converter</returns>
    IUnitConverter CreateDistanceConverter(MetricDistanceUnit metricDistance, ImperialDistanceUnit imperialDistance, int precision = 1);

    /// <summary>
    /// Create temperature converter
    /// </summary>
    /// <param name="unit">Temperature unit the converter shows</param>
    /// <param name="precision">Precision (number of decimals)</param>
    /// <returns>Converter</returns>
    IUnitConverter CreateTemperatureConverter(TemperatureUnit unit, int precision = 1);

    /// <summary>
    /// Create temperature range converter
    /// </summary>
    /// <param name="unit">Temperature unit the converter shows</param>
    /// <param name="precision">Precision (number of decimals)</param>
    /// <returns>Converter</returns>
    IUnitConverter CreateTemperatureRangeConverter(TemperatureUnit unit, int precision = 1);

    /// <summary>
    /// Create speed converter
    /// </summary>
    /// <param name="metricSpeed">Metric speed unit</param>
    /// <param name="imperialSpeed">Imperial speed unit</param>
    /// <param name="precision">Precision (number of decimals)</param>
    /// <returns>Converter</returns>
    IUnitConverter CreateSpeedConverter(MetricSpeedUnit metricSpeed, ImperialSpeedUnit imperialSpeed, int precision);

    /// <summary>
    /// Create area converter
    /// </summary>
    /// <param name="metricArea">Metric area</param>
    /// <param name="imperialArea">Imperial area unit</param>
    /// <param name="precision">Precision (number of decimals)</param>
    /// <returns>Converter</returns>
    IUnitConverter CreateAreaConverter(MetricAreaUnit metricArea, ImperialAreaUnit imperialArea, int precision);
  }
}
