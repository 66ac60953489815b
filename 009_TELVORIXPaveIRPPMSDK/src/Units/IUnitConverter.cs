namespace TELVORIX.PaveIR.PPM.SDK.Units
{
  /// <summary>
  /// Provides parsing, formatting between a standard and a converted unit
  /// </summary>
  public interface IUnitConverter
  {
    /// <summary>
    /// Unit
    /// </summary>
    string Unit { get; }

    /// <summary>
    /// Format standard unit value
    /// </summary>
    /// <param name="value">standard</param>
    /// <returns>localized formatted unit value</returns>
    string Format(double value);


    /// <summary>
    /// Parse localized unit value
    /// </summary>
    /// <param name="value">local notation</param>
    /// <returns>standard unit value</returns>
    double Parse(string value);

    /// <summary>
    /// Convert to standard unit value
    /// </summary>
    /// <param name="convertedValue">Converted value</param>
    /// <returns>standard unit value</returns>
    double ToBase(double convertedValue);

    /// <summary>
    /// Convert to current local unit
    /// </summary>
    /// <param name="standardValue">Standard unit value</param>
    /// <returns>Converted value</returns>
    double ToCurrent(double standardValue);
  }
}
