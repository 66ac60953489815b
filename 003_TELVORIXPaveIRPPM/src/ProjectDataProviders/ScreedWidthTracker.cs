/*
 * Keeps the last plausible left and right screed widths across thermal rows; both start at 0 until
 * a valid row arrives.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    internal class ScreedWidthTracker
    {
        private const double INVALID_VARIO_SCREED_WIDTH_THRESHOLD = 10;

        public double ScreedWidthLeft { get; private set; }

        public double ScreedWidthRight { get; private set; }

        public void TrackRow(SerTypes.ThermalRow row)
        {
            // Raw values are divided by 1000, so 2500 becomes 2.5; a value above 10, such as
            // 12000, is dropped and the previous width is kept.
            double newWidthLeft = (double)row.VarioScreedWidthLeft / 1000.0;
            if (newWidthLeft > 10.0)
            {
                newWidthLeft = ScreedWidthLeft;
            }
            else
            {
                ScreedWidthLeft = newWidthLeft;
            }

            double newWidthRight = (double)row.VarioScreedWidthRight / 1000.0;
            if (newWidthRight > 10.0)
            {
                newWidthRight = ScreedWidthRight;
            }
            else
            {
                ScreedWidthRight = newWidthRight;
            }
        }
    }
}
