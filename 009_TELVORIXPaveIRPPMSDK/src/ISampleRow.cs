/*
 * One sampled row: distance, which is the only settable member, plus GPS position, speed, spots,
 * index and timing values.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK {
  public interface ISampleRow {
    /// <summary>
    /// Sampled data access
    /// </summary>
    double Distance { get;set; }
    double GPSLatitude { get; }
    double GPSLongitude { get; }
    double Speed { get; }
    ISampleSpot[] Spots { get;}
    TimeSpan TimeStamp { get; }
    int Index { get; }
    DateTime UtcDateTime { get; }
  }
}
