/*
 * Draws one image into a fixed rectangle on each render, ignoring the page numbers; both
 * constructors only set the image and its bounds.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
    public class ImageDecoration : PageDecorationElement
    {
        private RectangleF _bounds;
        private readonly Image _image;

        public ImageDecoration(Image image, float x, float y, float width, float height)
        {
            _image = image;
            _bounds = new RectangleF(x, y, width, height);
        }

        public ImageDecoration(Image image, RectangleF bounds)
        {
            _image = image;
            _bounds = bounds;
        }

        public override void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount)
        {
            renderer.AddImage(_image, _bounds);
        }
    }
}
