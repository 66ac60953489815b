/*
 * Parses a latitude and longitude from two text boxes into a GeoCoordinate, in either decimal
 * degrees or degrees, minutes and seconds, chosen once in the constructor. ValidateInput parses
 * both boxes and stores the result, or null, in EnteredLocation, which the dialog reads only after
 * validation succeeds.
 */
using System;
using System.Device.Location;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput
{
    /// <summary>
    /// Latitude and longitude typed as text, either as decimal degrees ("48.1367", "-11.5") or as
    /// degrees, minutes and seconds with a hemisphere letter ("48° 8' 12.1\" N").
    /// </summary>
    internal partial class GeoCoordinateTextInputControl : UserControl, IGeoCoordinateInputControl
    {
        private readonly bool isDegreesMinutesSeconds;

        public GeoCoordinateTextInputControl(bool degreesMinutesSeconds)
        {
            InitializeComponent();
            isDegreesMinutesSeconds = degreesMinutesSeconds;
            CoordinateTypeNameId = degreesMinutesSeconds ? "GeoInput_DegreesMinutesSeconds" : "GeoInput_DecimalDegrees";
            labelLatitude.Text = Strings.Strings.GetInstance().GetString("GeoInput_Latitude");
            labelLongitude.Text = Strings.Strings.GetInstance().GetString("GeoInput_Longitude");
            labelExample.Text = degreesMinutesSeconds ? "48° 8' 12.1\" N    11° 34' 31.5\" E" : "48.13669    11.57542";
        }

        public GeoCoordinate EnteredLocation { get; private set; }

        public Control AsControl => this;

        public string CoordinateTypeNameId { get; }

        public bool ValidateInput()
        {
            double? latitude = Parse(textBoxLatitude.Text, 90, "NS");
            // For longitude, E and O count as positive, while W as the last letter negates the
            // value.
            double? longitude = Parse(textBoxLongitude.Text, 180, "EOW");
            // Both parts must parse, otherwise no location is stored and validation fails.
            EnteredLocation = latitude.HasValue && longitude.HasValue ? new GeoCoordinate(latitude.Value, longitude.Value) : null;
            return EnteredLocation != null;
        }

        /// <summary>
        /// Null when the text is no valid coordinate or lies outside -limit..limit. hemispheres holds
        /// the positive letter first; the last letter (S, W) makes the value negative.
        /// </summary>
        private double? Parse(string text, double limit, string hemispheres)
        {
            // Upper-casing lets lowercase hemisphere letters match the regex's [A-Z].
            text = text.Trim().ToUpperInvariant();
            double value;
            if (!isDegreesMinutesSeconds)
            {
                // Commas become points, so "48,5" parses as 48.5.
                if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return null;
            }
            else
            {
                // Groups: 1 minus sign, 2 degrees (° optional), 3 minutes before ' or ′, 4 seconds
                // before ", ″ or '', 5 a single letter.
                var match = Regex.Match(text, @"^(-)?\s*(\d+(?:[.,]\d+)?)\s*°?\s*(?:(\d+(?:[.,]\d+)?)\s*['′]\s*)?(?:(\d+(?:[.,]\d+)?)\s*(?:""|″|'')\s*)?([A-Z])?$");
                if (!match.Success || (match.Groups[5].Success && !hemispheres.Contains(match.Groups[5].Value)))
                    return null;
                // Groups 2 to 4 give degrees, minutes and seconds, and a missing part counts as 0.
                var parts = Enumerable.Range(2, 3).Select(i => match.Groups[i].Success ? double.Parse(match.Groups[i].Value.Replace(',', '.'), CultureInfo.InvariantCulture) : 0).ToArray();
                // Degrees are bounded later by limit.
                if (parts[1] >= 60 || parts[2] >= 60)
                    return null;
                // For example, 48° 8' 12.1" gives 48 + 8/60 + 12.1/3600 ≈ 48.13669.
                value = parts[0] + parts[1] / 60 + parts[2] / 3600;
                // A minus sign together with S still negates only once.
                if (match.Groups[1].Success || match.Groups[5].Value == hemispheres.Substring(hemispheres.Length - 1))
                    value = -value;
            }
            // The limit is inclusive, so 90 is accepted and 90.0001 is rejected.
            return Math.Abs(value) <= limit ? value : (double?)null;
        }
    }
}
