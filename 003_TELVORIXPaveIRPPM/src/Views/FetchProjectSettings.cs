/*
 * Stores three values with no logic: a fleet name, a last selected date and window bounds.
 */
using System;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.Views
{
    public class FetchProjectSettings
    {
        public string Fleet { get; set; }
        public DateTime LastSelectedDate { get; set; }
        public Rectangle WindowBounds { get; set; }
    }
}
