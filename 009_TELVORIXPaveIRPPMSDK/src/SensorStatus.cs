namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// Sensor status
  /// </summary>
  public enum SensorStatus : byte {
    /// <summary>
    /// The enum is stored as a byte.
    /// </summary>
    OK,
    Missing,
    GeneralError,
  }
}
