using System;
using System.Linq;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Domain
{
    /// <summary>
    /// Copies a row into a new SampleRow of the merged log file.
    /// </summary>
    class SampleRowCloner : Contract.ISampleRowCloner
    {
        public ISampleRow Clone(ISampleRow row, int newIndex)
        {
            var clone = new SampleRow(newIndex);
            clone.SetDistance(row.Distance);
            clone.SetGPS(row.GPSLongitude, row.GPSLatitude);
            clone.SetSpeed(row.Speed);
            clone.SetTimeStamp(row.UtcDateTime);
            clone.GPSPosition = (row as SampleRow)?.GPSPosition;
            // Spots are kept in tenths of a degree, as read from the file.
            clone.CreateSampleSpots(row.Spots.Select(s => (short)Math.Round(s.IRValue * 10)).ToArray());
            return clone;
        }
    }
}
