/*
 * Builds a semicolon-separated text table in memory and writes it to a file on Save. Each line
 * holds a row's time, distance, raw position and corrected position. The constructor writes the
 * header first, so Save with no printed rows gives a header-only file. PrintNonSmoothedRows reuses
 * the row's own location as the corrected one, so both coordinate pairs match.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Globalization;
using System.IO;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    internal class DebugGpsSmoothingPrinter
    {
        private readonly StringBuilder _builder;
        private readonly string _tableHeader = "Time;Distance;Lat;Lon;Lat(cor);Lon(cor)";
        private readonly string _lineFormat = "{0};{1};{2};{3};{4};{5}";

        public DebugGpsSmoothingPrinter()
        {
            _builder = new StringBuilder(_tableHeader).AppendLine();
        }

        internal void PrintNonSmoothedRows(IEnumerable<ProfileRow> rows)
        {
            foreach (ProfileRow row in rows)
            {
                PrintSmoothedLocation(row, row.Location);
            }
        }

        internal void PrintSmoothedLocation(ProfileRow originalRow, GeoCoordinate smoothedLocation)
        {
            // German culture writes a decimal comma, for example 49.5 as "49,5", so numbers don't
            // clash with the ';' column separator. The invariant culture in string.Format only
            // affects the format string, because every argument is already a string.
            IFormatProvider formatProvider = new CultureInfo("de");
            object[] args = new object[6]
            {
                originalRow.TimeStamp.ToString("yyyy.MM.dd HH:mm:ss"),
                originalRow.Distance.ToString(formatProvider),
                originalRow.Location.Latitude.ToString(formatProvider),
                originalRow.Location.Longitude.ToString(formatProvider),
                smoothedLocation.Latitude.ToString(formatProvider),
                smoothedLocation.Longitude.ToString(formatProvider)
            };
            string value = string.Format(CultureInfo.InvariantCulture, _lineFormat, args);
            _builder.AppendLine(value);
        }

        internal void Save(string fileName)
        {
            // Overwrites any existing file with everything printed since construction.
            File.WriteAllText(fileName, _builder.ToString(), Encoding.UTF8);
        }
    }
}
