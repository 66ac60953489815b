/*
 * Pave event built from a raw tick count and an event type.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK {
  public partial class PaveEvent {
    public PaveEvent(long utc, PaveEvents evtType) {
      // DateTime(long) reads ticks and leaves Kind Unspecified.
      this.Timestamp = new DateTime(utc);
      this.PaveEventType = evtType;
    }

    public DateTime Timestamp { get; private set; }
    public PaveEvents PaveEventType { get; private set; }
  }
}
