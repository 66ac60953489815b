using System;
using System.Collections.Generic;
using System.Globalization;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    /// <summary>
    /// A segment contains all rows of a certain paving segment on the road.
    /// </summary>
    public class TsiSegment
    {
        internal const String PersistenceTag = "Segment";

        public IList<TsiDataRow> Rows
        {
            get { return _rows; }
        }
    
        public double StartDistance { get; private set; }

        public uint SpotCount { get; private set; }

        /// <summary>
        /// How long the segment is
        /// Needed to calculate the end-distance of the segment
        /// </summary>
        public double Length { get; private set; }

        private readonly List<TsiDataRow> _rows = new List<TsiDataRow>();

        public TsiSegment(uint spotCount, double startDistance, double length)
        {
            SpotCount = spotCount;
            StartDistance = startDistance;
            Length = length;
        }

        /// <summary>
        /// Rows must have the segment's spot count and must not go backwards in time or distance;
        /// equal values are allowed. Either order check can be turned off in TsiOptions.
        /// </summary>
        public void AddRow(TsiDataRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (row.SpotCount != SpotCount)
            {
                throw new Exception("Number of spots in added row does not match number of spots in segment");
            }

            if (_rows.Count > 0)
            {
                if (_rows[_rows.Count - 1].TimeStamp > row.TimeStamp && TsiOptions.IsTimeStampOrderChecked)
                {
                    throw new Exception("Added row has timestamp before last row");
                }

                if (_rows[_rows.Count - 1].Distance > row.Distance && TsiOptions.IsDistanceOrderChecked)
                {
                    throw new Exception("Added row has distance before last row");
                }
            }

            _rows.Add(row);
        }

        public override string ToString()
        {
            // The fields are written in the order tag, start distance, length, spot count, and
            // Parse reads them in that same order.
            return String.Format("{0};{1};{2};{3}", PersistenceTag, StartDistance, Length, SpotCount);
        }

        public static TsiSegment Parse(string text)
        {
            var split = text.Split(new[] { ';' });
            // These numbers go through the same comma replacement that rows use and are parsed
            // with the invariant culture.
            var startDistance = double.Parse(split[1].Replace(',', '.'), CultureInfo.InvariantCulture);
            var length = double.Parse(split[2].Replace(',', '.'), CultureInfo.InvariantCulture);
            return new TsiSegment(UInt32.Parse(split[3]), startDistance, length);
        }
    }
}
