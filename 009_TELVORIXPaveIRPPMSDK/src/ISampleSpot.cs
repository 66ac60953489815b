/*
 * One spot of a sample row, with its IR value, index and owning row.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK {
  public interface ISampleSpot {
    float IRValue { get; }
    int Index { get; }
    ISampleRow SampleRow { get; }
  }
}
