/*
 * Immutable chart input for one error pattern: a name, a color, a ChartPrintType and its spots.
 */
using System.Collections.Generic;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.Modules.Data
{
    internal class RecognizedErrorPatternChartData
    {
        public string PatternName => _patternName;

        /// <summary>
        /// Exposes the list as read-only, so callers cannot add or remove spots.
        /// </summary>
        public IReadOnlyList<ErrorPatternSpot> Spots => _spots;

        public Color Color => _color;

        public ChartPrintType PrintType => _printType;

        private readonly List<ErrorPatternSpot> _spots = new List<ErrorPatternSpot>();

        private readonly string _patternName;
        private readonly Color _color;
        private readonly ChartPrintType _printType;

        public RecognizedErrorPatternChartData(string patternName, Color color, ChartPrintType printType, IEnumerable<ErrorPatternSpot> spots)
        {
            _patternName = patternName;
            _color = color;
            _printType = printType;
            // Copies the spots into a private list, so later changes to the caller's sequence do
            // not show here. A null sequence throws ArgumentNullException.
            _spots = new List<ErrorPatternSpot>(spots);
        }
    }
}
