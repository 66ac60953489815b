/*
 * Holds temperature class values and their magnitudes as two arrays, kept by reference as given;
 * the getters return those same arrays, so later changes by the caller show through.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Modules.Data
{
    public class TemperatureClassesData
    {
        public TemperatureClassesData(double[] classes, double[] magnitudes)
        {
            _temperatureClasses = classes;
            _magnitude = magnitudes;
        }

        public double[] TemperatureClasses
        {
            get { return _temperatureClasses; }
        }

        public double[] Magnitudes
        {
            get { return _magnitude; }
        }

        private readonly double[] _temperatureClasses;
        private readonly double[] _magnitude;
    }
}
