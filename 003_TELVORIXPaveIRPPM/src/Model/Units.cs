using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Model
{
    /// <summary>
    /// Unit labels and conversions between the stored metric values (m, cm, °C) and the unit
    /// system chosen for display: metric (m, cm, °C) or imperial (ft, in, °F).
    /// </summary>
    public class Units : IUnits
    {
        private const double MetersPerFoot = 0.3048;
        private const double CentimetersPerInch = 2.54;
        private static Units instance;

        public static Units getInstance()
        {
            return instance ?? (instance = new Units());
        }

        /// <summary>
        /// Set from the application settings; true until then.
        /// </summary>
        public bool IsMetric { get; set; } = true;

        public string LowSpeed => IsMetric ? "km/h" : "mph";
        public string HighSpeed => IsMetric ? "m/s" : "ft/s";
        public string HighDistance => IsMetric ? "m" : "ft";
        public string LowDistance => IsMetric ? "cm" : "in";
        public string Degree => IsMetric ? "°C" : "°F";
        public string SpecialSpeed => IsMetric ? "km/h" : "mph";

        public double ConvertRelativeDegreesToCurrent(double metricDegrees) => IsMetric ? metricDegrees : metricDegrees * 1.8;
        public double ConvertDegreesToCurrent(double metricDegrees) => IsMetric ? metricDegrees : metricDegrees * 1.8 + 32.0;
        public short ConvertDegreesToCurrent(short metricDegrees) => (short)System.Math.Round(ConvertDegreesToCurrent((double)metricDegrees));
        public float ConvertDegreesToCurrent(float metricDegrees) => (float)ConvertDegreesToCurrent((double)metricDegrees);
        public double ConvertHighDistanceToCurrent(double metricHighDistance) => IsMetric ? metricHighDistance : metricHighDistance / MetersPerFoot;
        public double ConvertLowDistanceToCurrent(double metricLowDistance) => IsMetric ? metricLowDistance : metricLowDistance / CentimetersPerInch;
        public double ConvertRelativeDegreesFromCurrent(double degrees) => IsMetric ? degrees : degrees / 1.8;
        public double ConvertDegreesFromCurrent(double degrees) => IsMetric ? degrees : (degrees - 32.0) / 1.8;
        public double ConvertHighDistanceFromCurrent(double highDistance) => IsMetric ? highDistance : highDistance * MetersPerFoot;
        public double ConvertLowDistanceFromCurrent(double lowDistance) => IsMetric ? lowDistance : lowDistance * CentimetersPerInch;

        /// <summary>
        /// A stored high distance (m) in the current low unit (cm or in).
        /// </summary>
        public double ConvertHighDistanceToLowCurrent(double metricHighDistance) => ConvertLowDistanceToCurrent(metricHighDistance * 100.0);

        /// <summary>
        /// A distance in the current low unit (cm or in) as a stored high distance (m).
        /// </summary>
        public double ConvertHighDistanceFromLowCurrent(double lowDistance) => ConvertLowDistanceFromCurrent(lowDistance) / 100.0;

        /// <summary>
        /// A high distance in the current unit (m or ft) in the current low unit (cm or in).
        /// </summary>
        public static double ConvertDistanceToLow(double highDistance) => getInstance().IsMetric ? highDistance * 100.0 : highDistance * 12.0;
    }
}
