namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// Temperature information source
  /// </summary>
  public enum ThermalDataProviders {
    /// <summary>
    /// No temperature source is available.
    /// </summary>
    None,
    Bars,
    MTPS,
    MTPS_Dummy,
    /// <summary>
    /// A temperature data source.
    /// </summary>
    DigitalSensors,
  }
}
