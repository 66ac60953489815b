using System;
using System.Device.Location;
using System.IO;
using System.Linq;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.UnitConversion;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>Options menu jobs: app.settings and user.preferences, GPS smoothing.</summary>
    public class OptionsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "OptionsTests_" + Guid.NewGuid().ToString("N"));

        public OptionsTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>The project manager over the settings provider that Program binds; it reads app.settings and user.preferences.</summary>
        private static NewSDKProjectManager Manager()
        {
            var settings = new ApplicationSettingsProvider();
            return new NewSDKProjectManager(null, settings, new UnitConverterFactory(settings), null);
        }

        [Fact]
        public void GpsOptionsAndUserPreferencesKeepTheirValuesAcrossSaveAndLoad()
        {
            var first = Manager();
            first.ApplicationSettings.IsGpsSmoothed = true;
            first.ApplicationSettings.IsGpsPostProcessingUsed = true;
            var prefs = first.UserPreferences;
            prefs.PaverStopThreshold = 45;
            prefs.IsGsiJapanProviderEnabled = true;
            prefs.PersistPluginProperties(new AdvancedUserPreferences { IsExportSegmentEnabled = true });
            first.UpdateUserPreferences(prefs);

            var second = Manager();

            Assert.True(second.ApplicationSettings.IsGpsSmoothed);
            Assert.True(second.ApplicationSettings.IsGpsPostProcessingUsed);
            Assert.Equal(45, second.UserPreferences.PaverStopThreshold);
            Assert.True(second.UserPreferences.IsGsiJapanProviderEnabled);
            Assert.True(second.UserPreferences.LoadPluginProperties<AdvancedUserPreferences>().IsExportSegmentEnabled);

            // Options > Preferences shows the stored lengths (m) in feet when the units are imperial, and saves them back in m.
            second.ApplicationSettings.UnitsMetric = false;
            var page = new TELVORIX.PaveIR.PPM.Views.GeneralUserPreferencesControl(
                second.UnitConverterFactory.CreateDistanceConverter(TELVORIX.PaveIR.PPM.SDK.Units.MetricDistanceUnit.Meter, TELVORIX.PaveIR.PPM.SDK.Units.ImperialDistanceUnit.Feet, 1));
            prefs.LengthIgnoredBeforePaverStop = 3.048;
            page.UpdateDisplay(prefs);
            Assert.Equal(10m, Math.Round(((System.Windows.Forms.NumericUpDown)page.Controls.Find("numericUpDownLengthBefore", true).Single()).Value, 6));
            page.Save(prefs);
            Assert.Equal(3.048, prefs.LengthIgnoredBeforePaverStop, 6);
        }

        [Fact]
        public void GpsSmoothingPullsAnOutlyingPointTowardsItsNeighboursAndKeepsOnePointPerRow()
        {
            // Rows 1 m apart due north; row 10 lies 4 m east of the line. Smoothing moves bin 10 halfway to 2 m
            // and bins 9 and 11 to 1 m; the trace runs through midpoints of neighbouring bins: 1.5 m (2 m unsmoothed).
            var rows = Enumerable.Range(0, 21).Select(i => new ProfileRow(new ThermalSpot[0],
                new GeoCoordinate(48 + i / 111320.0, 11 + (i == 10 ? 4 / 74490.0 : 0)), DateTime.MinValue, i, 1, 0, 0, null)).ToArray();

            var smoothed = GPSUtils.SmoothGpsTrace(rows, 0.5, 0.5);

            Assert.Equal(rows.Length, smoothed.Count);
            double offLine = smoothed[10].GetDistanceTo(new GeoCoordinate(smoothed[10].Latitude, 11));
            Assert.InRange(offLine, 1.4, 1.6);

            // A first row without a GPS fix does not turn the whole trace into NaN.
            rows[0] = new ProfileRow(new ThermalSpot[0], GeoCoordinate.Unknown, DateTime.MinValue, 0, 1, 0, 0, null);
            Assert.DoesNotContain(GPSUtils.SmoothGpsTrace(rows, 0.5, 0.5), c => double.IsNaN(c.Latitude));
        }
    }
}
