using System;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// One sampled row of a logfile: position, speed, time and one IR value per sensor.
    /// </summary>
    public class SampleRow : ISampleRow, IDisposable
    {
        public SampleRow(int index)
        {
            Index = index;
            Spots = new ISampleSpot[0];
        }

        public int Index { get; }
        public double Distance { get; set; }
        public double GPSLatitude { get; private set; }
        public double GPSLongitude { get; private set; }
        public double Speed { get; private set; }
        public ISampleSpot[] Spots { get; private set; }
        /// <summary>Time of day of the row.</summary>
        public TimeSpan TimeStamp { get; private set; }
        public DateTime UtcDateTime { get; private set; }
        /// <summary>GPS record the row came with; keeps satellite and quality data for a write.</summary>
        public SerTypes.GPSPosition GPSPosition { get; set; }

        public void SetDistance(double distance) => Distance = distance;
        public void SetSpeed(double speed) => Speed = speed;
        public void SetUtcDateTime(DateTime utc) => UtcDateTime = utc;

        public void SetGPS(double longitude, double latitude)
        {
            GPSLongitude = longitude;
            GPSLatitude = latitude;
        }

        /// <summary>
        /// Sets the time of day and the UTC date and time of the row from one UTC time.
        /// </summary>
        public void SetTimeStamp(DateTime utc)
        {
            TimeStamp = utc.TimeOfDay;
            UtcDateTime = utc;
        }

        /// <summary>
        /// Creates one spot per sensor from values in tenths of a degree, e.g. 1453 becomes 145.3.
        /// </summary>
        public void CreateSampleSpots(short[] irValues)
        {
            Spots = irValues.Select((v, i) => (ISampleSpot)new SampleSpot(this, i, v / 10f)).ToArray();
        }

        public void Dispose()
        {
            Spots = new ISampleSpot[0];
            GPSPosition = null;
        }
    }

    /// <summary>
    /// One sensor reading within a sample row.
    /// </summary>
    public class SampleSpot : ISampleSpot
    {
        public SampleSpot(ISampleRow sampleRow, int index, float irValue)
        {
            SampleRow = sampleRow;
            Index = index;
            IRValue = irValue;
        }

        public float IRValue { get; }
        public int Index { get; }
        public ISampleRow SampleRow { get; }
    }

    /// <summary>
    /// A sensor (zero-based index) lying off the mat.
    /// </summary>
    public class SensorOffMat : ISensorOffMat
    {
        public SensorOffMat(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
