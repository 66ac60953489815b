/*
 * Contract exposing a single integer Index and nothing else.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK {
  public interface ISensorOffMat {
    int Index { get; }
  }
}
