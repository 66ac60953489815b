using System.Globalization;

namespace TELVORIX.PaveIR.PPM.SDK.Modules {
#pragma warning disable CA1716 // Identifiers should not match keywords
#pragma warning disable SA1649 // File name should match first type name
  /// <summary>
  /// Analysed module data with unit converter and culture sensitive property accessors
  /// </summary>
  public interface IFormattedProperties {
    /// <summary>
    /// Get formatted property value
    /// </summary>
    /// <param name="propertyName">Property name</param>
    /// <param name="value">Property values</param>
    /// <param name="culture">Culture</param>
    /// <returns>Formatted string</returns>
    string GetFormattedProperty(string propertyName, object value, CultureInfo culture);

    /// <summary>
    /// Get localized string casted from formatted string property value
    /// </summary>
    /// <param name="propertyName">Property name</param>
    /// <param name="value">Property value</param>
    /// <param name="culture">Culture</param>
    /// <returns>Casted string</returns>
    object GetCastedValue(string propertyName, object value, CultureInfo culture);
  }
#pragma warning restore SA1649 // File name should match first type name
#pragma warning restore CA1716 // Identifiers should not match keywords
}
