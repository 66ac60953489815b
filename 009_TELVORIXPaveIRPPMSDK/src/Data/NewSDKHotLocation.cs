/*
 * Marks a stretch of profile rows as hot. It opens at one row with a temperature, and its setters
 * let a caller move the end row and raise the peak temperature while the start row stays fixed.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class NewSDKHotLocation
    {
        public static readonly float TempThreshold = 176.66667f;
        /// <summary>
        /// MinWidth is that foot expressed in metres, at 0.3048 m per foot.
        /// </summary>
        public static readonly double MinWidth = 1 * 0.3048; // 1 Foot

        private readonly ProfileRow _BeginningSampleRow;

        private ProfileRow _EndingSampleRow;

        private float _TemperatureMax;

        public float TemperatureMax
        {
            get { return _TemperatureMax; }
            set { _TemperatureMax = value; }
        }

        public ProfileRow EndingLocation
        {
            get { return _EndingSampleRow; }
            set { _EndingSampleRow = value; }
        }

        public ProfileRow BeginningLocation
        {
            get { return _BeginningSampleRow; }
        }

        public NewSDKHotLocation(ProfileRow beginning, float temperature)
        {
            _BeginningSampleRow = beginning;
            // Start and end begin as the same row, so a location that is never extended covers a
            // single row.
            _EndingSampleRow = beginning;
            _TemperatureMax = temperature;
        }
    }
}
