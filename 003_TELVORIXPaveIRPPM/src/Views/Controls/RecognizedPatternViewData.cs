/*
 * Holds one recognized pattern as three read-only values: a float relative location, a type string
 * and a description, each stored by the constructor exactly as passed.
 */
namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    public class RecognizedPatternViewData
    {
        public float RelativeLocation { get; private set; }
        public string PatternType { get; private set; }
        public string Description { get; private set; }

        public RecognizedPatternViewData(float location, string patternType, string description)
        {
            RelativeLocation = location;
            PatternType = patternType;
            Description = description;
        }
    }
}
