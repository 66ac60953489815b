/*
 * Draws a date, with an optional prefix, at a fixed page location using the inherited font.
 */
using System;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class DateDecoration : PageDecorationElement
    {
        public Anchor Anchor
        {
            get { return _anchor; }
            set { _anchor = value; }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        private string _prefix = "";
        private string _dateFormat = "dd.MM.yyyy";
        private readonly DateTime _date;
        private PointF _location;

        /// <summary>
        /// Stays true with the first constructor, so each Render shows the time of rendering; the
        /// second constructor fixes the date instead.
        /// </summary>
        private readonly bool _useCurrentDate = true;
        private Anchor _anchor;

        public DateDecoration(PointF relativeLocation)
        {
            _location = relativeLocation;
        }

        public DateDecoration(PointF relativeLocation, DateTime displayedDate)
        {
            _location = relativeLocation;
            _date = displayedDate;
            _useCurrentDate = false;
        }

        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            var date = _useCurrentDate ? DateTime.Now : _date;

            // Uses DateTime custom format patterns under the current culture. The default
            // dd.MM.yyyy gives a two-digit day and month and a four-digit year, separated by dots,
            // placed after the prefix.
            var text = _prefix + date.ToString(_dateFormat);

            renderer.DrawString(text, _font, _location, _anchor, 0.0);
        }
    }
}
