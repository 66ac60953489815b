/*
 * Bundles a RecognizedPatternViewData with a System.Drawing Rectangle; the constructor sets both,
 * and code outside the class can only read them.
 */
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    internal class RecognizedPatternMarker
    {
        public RecognizedPatternViewData PatternData { get; private set; }
        public Rectangle Bounds { get; private set; }

        public RecognizedPatternMarker(RecognizedPatternViewData patternData, Rectangle bounds)
        {
            PatternData = patternData;
            Bounds = bounds;
        }
    }
}
