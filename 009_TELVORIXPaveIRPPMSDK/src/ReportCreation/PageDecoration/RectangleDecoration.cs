/*
 * Outlines a fixed rectangle with the given pen on each render, ignoring the page numbers; the two
 * constructors differ only in taking the bounds as four floats or as one RectangleF.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class RectangleDecoration : PageDecorationElement
    {
        private RectangleF _bounds;
        private readonly Pen _pen;

        public RectangleDecoration(Pen pen, float x, float y, float width, float height)
        {
            _pen = pen;
            _bounds = new RectangleF(x, y, width, height);
        }

        public RectangleDecoration(Pen pen, RectangleF bounds)
        {
            _pen = pen;
            _bounds = bounds;
        }

        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            renderer.DrawRect(_pen, _bounds);
        }
    }
}
