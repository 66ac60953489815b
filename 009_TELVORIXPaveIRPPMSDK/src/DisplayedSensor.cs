/*
 * Holds a sensor index that is fixed when the object is built and a visibility flag that starts as
 * true. Clone returns a new instance with the same index and the current visibility.
 */
using System;
using System.Diagnostics;

namespace TELVORIX.PaveIR.PPM.SDK
{
    [DebuggerDisplay("Visible = {Visible}")]
    public class DisplayedSensor : ICloneable
    {
        private readonly int _Index;
        private bool _Visible = true;

        public DisplayedSensor(int index)
        {
            _Index = index;
        }

        public int Index => _Index;

        public bool Visible
        {
            get => _Visible;
            set => _Visible = value;
        }

        public object Clone() => new DisplayedSensor(_Index) {Visible = _Visible};
    }
}
