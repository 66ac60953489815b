/*
 * Holds a named minimum and maximum for a diagram's value axis as an immutable value;
 * ProjectUserSettings keeps one per name and replaces it whole when the range changes. Nothing
 * checks that min is below max.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class DiagramRangeSetting
    {
        readonly string _name;
        readonly double _min;
        readonly double _max;

        public string DiagramName
        {
            get { return _name; }
        }

        public double MinValue
        {
            get { return _min; }
        }

        public double MaxValue
        {
            get { return _max; }
        }

        public DiagramRangeSetting(string name, double min, double max)
        {
            _name = name;
            _min = min;
            _max = max;
        }
    }
}
