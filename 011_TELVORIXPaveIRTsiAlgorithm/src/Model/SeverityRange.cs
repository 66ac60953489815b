/*
 * Holds the two thresholds that sort a value into low, moderate or severe. A value equal to a
 * threshold gets the higher category.
 */
namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    public class SeverityRange
    {
        public double ModerateStart { get; set; }

        public double SevereStart { get; set; }

        public SeverityRange(double moderate, double severe)
        {
            ModerateStart = moderate;
            SevereStart = severe;
        }
    }
}
