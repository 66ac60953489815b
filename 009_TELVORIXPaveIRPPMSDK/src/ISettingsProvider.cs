using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK
{
  /// <summary>
  /// Provides access to application settings
  /// </summary>
  public interface ISettingsProvider
  {
    /// <summary>
    /// Application settings
    /// </summary>
    ApplicationSettings ApplicationSettings { get; }

    /// <summary>
    /// User settings
    /// </summary>
    UserPreferences UserPreferences { get; }
  }
}
