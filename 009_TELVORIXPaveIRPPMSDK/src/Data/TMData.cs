/*
 * Carries one paving sample of layer thickness, temperature, paved quantity and screed width,
 * together with where and when it was taken. It is built either from explicit values or from a
 * SerTypes.Thickness record. The measured values have protected setters, so only this class and
 * its subclasses change them, while distance, timestamps and location can be set publicly.
 */
using System;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class TMData : IHasDistance
    {
        
        public double ThicknessLeft { get; protected set; }
        public double ThicknessRight { get; protected set; }
        public double ThicknessAverage { get; protected set; }
        public double TemperatureLeft { get; protected set; }
        public double TemperatureRight { get; protected set; }
        public double PavedArea { get; protected set; }
        public double PavedMass { get; protected set; }
        public double ScreedWidthLeft { get; protected set; }
        public double ScreedWidthRight { get; protected set; }
        public double ScreedWidthFixed { get; protected set; }

        public double Distance { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime GpsTimeStamp { get; set; }
        public GeoCoordinate Location { get; set; }
        
        /// <summary>
        /// This constructor is private, so outside code cannot create an instance without values.
        /// </summary>
        private TMData()
        {
        }

        /// <summary>
        /// This constructor leaves the screed widths at 0, and leaves Distance, the timestamps and
        /// Location at their defaults. Callers set the public ones afterwards.
        /// </summary>
        public TMData(double thicknessLeft, double thicknessRight, double thicknessAverage,
            double temperatureLeft, double temperatureRight, double pavedArea, double pavedMass)
        {
            ThicknessLeft = thicknessLeft;
            ThicknessRight = thicknessRight;
            ThicknessAverage = thicknessAverage;
            TemperatureLeft = temperatureLeft;
            TemperatureRight = temperatureRight;
            PavedArea = pavedArea;
            PavedMass = pavedMass;
        }

        public TMData(SerTypes.Thickness thickness)
        {
            try {
                // GeoCoordinate throws for a latitude outside -90..90 or a longitude outside
                // -180..180. In that case the fix becomes GeoCoordinate.Unknown instead of failing
                // the whole sample.
                Location = new GeoCoordinate(thickness.Latitude, thickness.Longitude, thickness.Altitude);
            } catch (Exception) {
                Location = GeoCoordinate.Unknown;
            }
            PavedArea = thickness.Area;
            Distance = thickness.Distance;
            ScreedWidthFixed = thickness.ScreedWidthFixed;
            ScreedWidthLeft = thickness.ScreedWidthLeft;
            ScreedWidthRight = thickness.ScreedWidthRight;
            TemperatureLeft = thickness.TemperatureLeft;
            TemperatureRight = thickness.TemperatureRight;
            ThicknessAverage = thickness.ThicknessAverage;
            ThicknessLeft = thickness.ThicknessLeft;
            ThicknessRight = thickness.ThicknessRight;
            TimeStamp = thickness.TimeStamp;
            GpsTimeStamp = thickness.TimeStampGPS;
        }
    }
}
