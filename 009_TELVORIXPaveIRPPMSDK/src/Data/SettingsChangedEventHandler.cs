using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Generic SettingsChanged event
  /// </summary>
  /// <param name="source">Source project data view</param>
  /// <param name="args">Arguments</param>
  public delegate void SettingsChangedEventHandler(object source, SettingsChangedEventArgs args);
}
