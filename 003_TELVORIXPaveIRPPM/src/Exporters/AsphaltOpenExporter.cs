/*
 * Writes a profile as two parallel CSV files that share one base name. The .scan.csv file holds
 * one line of spot temperatures per profile row, and the .gps.csv file holds one line of position
 * and timestamp per row. ExportProject walks the rows once, so line n of each file describes the
 * same row. convertGpsDecimalToDegreeMinuteSecond turns each decimal coordinate into a
 * hemisphere-prefixed degree/minute/second string.
 */
using System;
using System.Device.Location;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Exporters
{
    /// <summary>
    /// This exporter can be used to generate log files that can be opened by the AsphaltOpen tools.
    /// </summary>
    class AsphaltOpenExporter : IProjectExporter
    {
        /// <summary>
        /// The GPS file gets the full date with milliseconds, while the scan file keeps only the
        /// time of day.
        /// </summary>
        private static readonly string DateTimeFormatGps = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly string DateTimeFormatScan = "HH:mm:ss";

        public string FileExtension => "scan.csv";
        public string FileFormatDescription => "AsphaltOpen Format";
        public string Name => "asphalt-open";

        public void ExportProject(IProjectDataProvider dataProvider, string fileName)
        {
            // The name is forced to end in .scan.csv so that the .gps.csv name can be derived by
            // replacement; for example, "run1" gives run1.scan.csv and run1.gps.csv. Replace swaps
            // every occurrence in the name, not just the suffix.
            var scanFileName = (string)fileName.Clone();
            if (scanFileName.EndsWith(".scan.csv") == false)
                scanFileName += ".scan.csv";
            var locationFileName = scanFileName.Replace(".scan.csv", ".gps.csv");
            // The GPS file is written as UTF-16 (Encoding.Unicode), while the scan file uses
            // StreamWriter's default UTF-8.
            using (var scanOutput = new StreamWriter(scanFileName))
            using (var locationOutput = new StreamWriter(locationFileName, false, Encoding.Unicode))
            {
                // Write heading for scanned temperatures
                var builder = new StringBuilder();
                // The column count comes from the first row only, and First() throws on a profile
                // with no rows.
                for (var i = 1; i <= dataProvider.ProfileRows.First().Spots.Length; ++i)
                    builder.Append("Zone " + i + ",");
                builder.Append("actual comp time");
                scanOutput.WriteLine(builder.ToString());

                var id = 0;
                foreach (var row in dataProvider.ProfileRows)
                {
                    // Rows without a fix write altitude 0 instead of the Unknown coordinate's
                    // altitude.
                    var altitude = 0.0;
                    if (row.Location != GeoCoordinate.Unknown)
                        altitude = row.Location.Altitude;

                    var timeStamp = row.TimeStamp.ToString(DateTimeFormatGps);
                    locationOutput.WriteLine("{0},{1},{2},{3},,{4}", id,
                        convertGpsDecimalToDegreeMinuteSecond(row.Location.Latitude, false),
                        convertGpsDecimalToDegreeMinuteSecond(row.Location.Longitude, true), altitude.ToString(CultureInfo.InvariantCulture),
                        timeStamp);

                    id++;

                    // Temperatures are formatted with the current culture, so a decimal comma is
                    // swapped for a dot; 145.5 is written as "145.50,".
                    var text = new StringBuilder();
                    foreach (var spot in row.Spots)
                        text.Append(spot.Temperature.ToString("0.00").Replace(",", ".") + ",");

                    text.Append(row.TimeStamp.ToString(DateTimeFormatScan));
                    scanOutput.WriteLine(text.ToString());
                }
            }
        }

        private static string convertGpsDecimalToDegreeMinuteSecond(double value, bool longitude)
        {
            var temp = "";
            // Only strictly positive values get N or E; zero and negatives get S or W, and the
            // sign is dropped below.
            if (value > 0)
            {
                if (longitude)
                {
                    temp = "E";
                }
                else
                {
                    temp = "N";
                }
            }
            else
            {
                if (longitude)
                {
                    temp = "W";
                }
                else
                {
                    temp = "S";
                }
            }

            // Example: -4.25 as a longitude gives W, 4 degrees, 0.25*60 = 15 minutes and 0
            // seconds, printed as "W04°15'0.00000''".
            value = Math.Abs(value);

            var dd = (int)value;
            value -= dd;
            value *= 60;

            var mm = (int)value;
            value -= mm;
            value *= 60;
            return $"{temp}{dd:00}°{mm:00}'{value.ToString("0.00000").Replace(',', '.')}''";
        }
    }
}
