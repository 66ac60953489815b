/*
 * Draws one straight line between two fixed points with the given pen. Render ignores its page
 * number arguments, so the line is the same on each page. The pen is kept by reference, so any
 * change to it shows in later renders.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class LineDecoration : PageDecorationElement
    {
        private PointF _startPoint;
        private PointF _endPoint;
        private readonly Pen _pen;

        public LineDecoration(Pen pen, float xStart, float yStart, float xEnd, float yEnd)
        {
            _pen = pen;
            _startPoint = new PointF(xStart, yStart);
            _endPoint = new PointF(xEnd, yEnd);
        }

        public LineDecoration(Pen pen, PointF startPoint, PointF endPoint)
        {
            _pen = pen;
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            renderer.DrawLine(_pen, _startPoint, _endPoint);
        }
    }
}
