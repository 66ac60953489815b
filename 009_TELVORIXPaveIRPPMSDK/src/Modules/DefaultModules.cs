namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
  /// <summary>
  /// Built-in analysis module kinds.
  /// </summary>
  public enum DefaultModules
  {
    Area,
    ScreedWidth,
    SingleTemperature,
    Speed,
    Thickness,
    TemperatureClasses,
    ThermalHomogeneity,
    Weather,
    Time,
  }
}
