using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    /// <summary>
    /// Temperatures here are in tenths of a degree Celsius, so the threshold 1767 is 176.7 °C.
    /// </summary>
    public class HotLocation
    {
        /// <summary>
        /// The temperature threshold
        /// </summary>
        public static readonly short TempThresholdTenthDegrees = 1767;

        /// <summary>
        /// Minimum with of a temperature differential before it is considered a
        /// hot/cold location.
        /// </summary>
        public static readonly short MinWidthInCM = 30;

        /// <summary>
        /// Keep track of the beginning sample
        /// </summary>
        private ThermalRow _BeginningSampleRow;

        /// <summary>
        /// Keep track of the ending sample
        /// </summary>
        private ThermalRow _EndingSampleRow;

        /// <summary>
        /// Temperature in Tenths of a degree celcius.
        /// </summary>
        private short _TemperatureMax;

        /// <summary>
        /// Gets or sets _TemperatureMax.
        /// </summary>
        public short TemperatureMax
        {
            get { return _TemperatureMax; }
            set { _TemperatureMax = value; }
        }

        /// <summary>
        /// Gets or sets the _EndingSampleRow.
        /// </summary>
        public ThermalRow EndingLocation
        {
            get { return _EndingSampleRow; }
            set { _EndingSampleRow = value; }
        }

        /// <summary>
        /// Gets the BeginningLocation.
        /// </summary>
        public ThermalRow BeginningLocation
        {
            get { return _BeginningSampleRow; }
        }

        /// <summary>
        /// Required constructor.
        /// </summary>
        /// <param name="beginning">_BeginningSampleRow</param>
        /// <param name="temperature">_TemperatureMax</param>
        public HotLocation(ThermalRow beginning, short temperature)
        {
            // A new location starts and ends at the same row; EndingLocation is moved forward as
            // the location grows.
            _BeginningSampleRow = beginning;
            _EndingSampleRow = beginning;
            _TemperatureMax = temperature;
        }
    }
}
