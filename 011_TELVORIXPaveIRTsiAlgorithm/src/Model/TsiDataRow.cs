using System;
using System.Globalization;
using System.Text;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    /// <summary>
    /// A data row contains the temperature data for all temperature sensors which were at that distance
    /// </summary>
    public class TsiDataRow
    {
        /// <summary>
        /// Each line starts with this tag; TsiProject uses it to tell rows apart from segment
        /// lines.
        /// </summary>
        internal const String PersistenceTag = "Row";

        const String _dateTimeFormat = "dd.MM.yyyy HH:mm:ss";

        public double Distance { get; private set; }

        public uint SpotCount { get; private set; }

        public double[] Spots { get; private set; }

        public bool[] IsSpotUsed { get; private set; }

        public DateTime TimeStamp { get; private set; }

        internal bool IsInPaverStop { get; set; }

        public TsiDataRow(double distance, DateTime time, uint spotCount)
        {
            SpotCount = spotCount;
            Spots = new double[spotCount];
            IsSpotUsed = new bool[spotCount];
            for (var i = 0; i < spotCount; i++)
            {
                IsSpotUsed[i] = true;
            }

            Distance = distance;
            TimeStamp = time;
        }

        /// <summary>
        /// NaN readings are stored as 0 and marked as unused, so every reader has to check
        /// IsSpotUsed before taking the value.
        /// </summary>
        public TsiDataRow(double distance, DateTime time, double[] spotData)
        {
            SpotCount = (uint)spotData.Length;
            Spots = new double[SpotCount];
            IsSpotUsed = new bool[SpotCount];
            for (var i = 0; i < SpotCount; i++)
            {
                if (!double.IsNaN(spotData[i]))
                {
                    Spots[i] = spotData[i];
                    IsSpotUsed[i] = true;
                }
                else
                {
                    Spots[i] = 0;
                    IsSpotUsed[i] = false;
                }
            }

            Distance = distance;
            TimeStamp = time;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("Row;");
            // The distance and spot values are written with the current culture, while the
            // timestamp uses the invariant culture; Parse accepts both a comma and a period as the
            // decimal separator. Unused spots are saved as NaN and read back as unused.
            sb.Append(Distance).Append(";");
            sb.Append(TimeStamp.ToString(_dateTimeFormat, CultureInfo.InvariantCulture));

            for (var i = 0; i < Spots.Length; i++)
            {
                sb.Append(";").Append(IsSpotUsed[i] ? Spots[i].ToString() : double.NaN.ToString(CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        public static TsiDataRow Parse(string text)
        {
            var split = text.Split(new[] { ';' });

            var distance = double.Parse(split[1].Replace(',', '.'), CultureInfo.InvariantCulture);
            var time = DateTime.ParseExact(split[2], _dateTimeFormat, CultureInfo.InvariantCulture);

            // Every field after the tag, the distance and the timestamp is read as a spot value.
            var measurements = new double[split.Length - 3];

            for (int i = 0; i < measurements.Length; i++)
            {
                measurements[i] = double.Parse(split[i + 3].Replace(',', '.'), CultureInfo.InvariantCulture);
            }

            return new TsiDataRow(distance, time, measurements);
        }
    }
}
