/*
 * Writes a profile as one semicolon-separated file with a line per thermal spot rather than per
 * row. The whole text is built in memory and written in a single call. The row index counts
 * profile rows, so all spots of one row share the same RowNumber.
 */
using System;
using System.IO;
using System.Text;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Exporters
{
    class BelgiumExporter : IProjectExporter
    {
        public string FileExtension => "csv";
        public string FileFormatDescription => "Belgium";
        public string Name => "belgium";

        private const string EXPORT_HEADER = "DateTime;RowNumber;TileNumber;Altitude;Heading;Latitude;Longitude;Temperature";
        private const string DATE_TIME_FORMAT = "d-M-yyyy HH:mm";

        public void ExportProject(IProjectDataProvider dataProvider, string fileName)
        {
            var exportString = new StringBuilder();
            exportString.AppendLine(EXPORT_HEADER);

            var rowIndex = 0;
            foreach (var row in dataProvider.ProfileRows)
            {
                PrintRow(exportString, row, rowIndex);

                rowIndex++;
            }

            File.WriteAllText(fileName, exportString.ToString());
        }

        private void PrintRow(StringBuilder builder, ProfileRow row, int rowIndex)
        {
            foreach (var spot in row.Spots)
            {
                builder.AppendLine(FormatLine(spot, rowIndex));
            }
        }

        private string FormatLine(ThermalSpot spot, int rowIndex)
        {
            // The timestamp is kept to the minute; its seconds are dropped.
            var time = spot.ParentRow.TimeStamp.ToString(DATE_TIME_FORMAT);
            var location = spot.Location;
            // The cast truncates toward zero: 145.9 becomes 145 and -3.7 becomes -3.
            var temperature = (int)spot.Temperature;

            // Heading is always written as N/A, and the coordinates use the current culture's
            // number format.
            return $"{time};{rowIndex};{spot.SensorIndex};{location.Altitude};N/A;{location.Latitude};{location.Longitude};{temperature}";
        }
    }
}
