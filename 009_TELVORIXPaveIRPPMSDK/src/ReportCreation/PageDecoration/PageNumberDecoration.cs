/*
 * Draws page number text built from a format string chosen by mode, filled with a fixed prefix,
 * separator and postfix.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class PageNumberDecoration : PageDecorationElement
    {
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        public string PostFix
        {
            get { return _postFix; }
            set { _postFix = value; }
        }

        public string Separator
        {
            get { return _separator; }
            set { _separator = value; }
        }

        public Anchor Anchor
        {
            get { return _anchor; }
            set { _anchor = value; }
        }

        public PageNumberingMode NumberingMode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private Anchor _anchor = Anchor.TopRight;
        private string _prefix = "";
        private string _postFix = "";
        private string _separator = "/";
        private PointF _location;
        private PageNumberingMode _mode;

        public PageNumberDecoration(PointF location)
        {
            _location = location;
        }


        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            // Format slots are 0 prefix, 1 current page, 2 separator, 3 total and 4 postfix.
            // Example: prefix "Page ", current page 2, total 5, separator "/" and mode
            // PageNumberAndAmount give "Page 2/5"; in PageAmount mode the same values give "Page
            // 5".
            var str = string.Format(getPageNumberRenderingString(_mode), _prefix, currentPageNumber, _separator, totalPageAmount, _postFix);

            renderer.DrawString(str, _font, _location, _anchor, 0.0);
        }

        /// <summary>
        /// An unrecognised mode yields the literal text unknown, which has no placeholders and so
        /// renders as it is.
        /// </summary>
        private string getPageNumberRenderingString(PageNumberingMode mode)
        {
            switch (mode)
            {
                case PageNumberingMode.PageNumber:
                    return "{0}{1}{4}";
                case PageNumberingMode.PageAmount:
                    return "{0}{3}{4}";
                case PageNumberingMode.PageNumberAndAmount:
                    return "{0}{1}{2}{3}{4}";
                default:
                    return "unknown";
            }
        }
    }
}
