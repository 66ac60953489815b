/*
 * Copies an existing ScrollEventArgs' type, old value, new value and orientation into a subclass
 * that also carries a caller-supplied integer RemainingRange.
 */
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.Events
{
  internal class ExtendedScrollEventArgs : ScrollEventArgs
  {
    public int RemainingRange { get; private set; }

    public ExtendedScrollEventArgs(ScrollEventArgs args, int remainingRange)
      : base(args.Type, args.OldValue, args.NewValue, args.ScrollOrientation)
    {
      RemainingRange = remainingRange;
    }
  }
}
