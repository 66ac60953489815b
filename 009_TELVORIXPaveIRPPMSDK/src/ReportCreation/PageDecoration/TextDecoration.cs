/*
 * Draws a fixed string at a fixed location with the inherited font, anchored bottom-left unless
 * another anchor is passed; the page numbers are ignored.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class TextDecoration : PageDecorationElement
    {
        private readonly Anchor _anchor;
        private readonly string _text;
        private PointF _location;

        public TextDecoration(string text, PointF location, Anchor anchor = Anchor.BottomLeft)
        {
            _anchor = anchor;
            _text = text;
            _location = location;
        }

        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            renderer.DrawString(_text, _font, _location, _anchor, 0.0);
        }
    }
}
