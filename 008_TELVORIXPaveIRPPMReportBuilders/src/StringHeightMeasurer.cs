/*
 * Binds a page renderer, font and wrapping width once, so callers pass only the text when asking
 * for its height.
 */
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    internal class StringHeightMeasurer
    {
        private readonly Font font;
        private readonly float width;
        private readonly PageRenderer renderer;

        public StringHeightMeasurer(PageRenderer renderer, Font font, float width)
        {
            this.renderer = renderer;
            this.font = font;
            this.width = width;
        }

        /// <summary>
        /// Delegates to MeasureTextHeightRelative, so the result is in the renderer's relative
        /// units.
        /// </summary>
        public float GetStringHeight(string text)
        {
            return this.renderer.MeasureTextHeightRelative(text, this.font, this.width);
        }
    }
}
