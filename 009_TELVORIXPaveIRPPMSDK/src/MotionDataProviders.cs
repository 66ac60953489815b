using System.Linq;

namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// Source of the distance data.
  /// </summary>
  public enum MotionDataProviders {
    /// <summary>
    /// No distance source is available.
    /// </summary>
    None = 0,

    /// <summary>
    /// Legacy data provider (PaveTM v3 and above)
    /// </summary>
    Odo = 1,

    /// <summary>
    /// Legacy data provider (PaveTM v3 and above)
    /// </summary>
    GPS = 2,

    /// <summary>
    /// Generated from IRProductivity signals
    /// </summary>
    Odo_Dummy,

    /// <summary>
    /// A distance data source.
    /// </summary>
    DF135,
  }
}
