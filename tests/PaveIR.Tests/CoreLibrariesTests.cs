/*
 * Covers several core libraries. It checks a PasswordCrypt round trip and its null-argument
 * errors, and runs the thermal semivariogram analyser on two tiny projects, one for segment
 * statistics and one for leaving out rows inside a paver stop. It also checks that CommonSettings
 * keeps the language between two instances. The settings test points XDG_CONFIG_HOME at a folder
 * of its own and puts the previous value back in finally, even when the test fails.
 */
using System;
using System.IO;
using TELVORIX.Cryptography;
using TELVORIX.PaveIR.PPM;
using TELVORIX.PaveIR.TsiAlgorithm;
using TELVORIX.PaveIR.TsiAlgorithm.Model;
using Xunit;

namespace PaveIR.Tests
{
    public class CoreLibrariesTests
    {
        [Fact]
        public void PasswordCrypt_EncryptThenDecrypt_GivesTextBack()
        {
            // Non-ASCII letters check that the text survives the encoding used by encryption.
            const string text = "Pässwörd for the paver service 123";
            string cipher = PasswordCrypt.EncryptPassword(text);
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, PasswordCrypt.DecryptPassword(cipher));
        }

        [Fact]
        public void PasswordCrypt_NullArgument_Throws()
        {
            // Each method reports its own parameter name in the exception.
            Assert.Equal("strToEncrypt", Assert.Throws<ArgumentNullException>(() => PasswordCrypt.EncryptPassword(null)).ParamName);
            Assert.Equal("strToDecrypt", Assert.Throws<ArgumentNullException>(() => PasswordCrypt.DecryptPassword(null)).ParamName);
        }

        [Fact]
        public void TsiAnalysis_OfSmallProject_GivesSegmentStatistics()
        {
            var project = new TsiProject(3);
            var segment = new TsiSegment(3, 0, 10);
            var t0 = new DateTime(2020, 5, 1, 10, 0, 0);
            segment.AddRow(new TsiDataRow(0, t0, new double[] { 100, 101, 102 }));
            segment.AddRow(new TsiDataRow(1, t0.AddSeconds(1), new double[] { 100, 101, 102 }));
            project.AddSegment(segment);

            TsiAnalysisResult result = new ThermalSemivariogramAnalyser().Analyse(project);

            Assert.Empty(result.PaverStops);
            var entry = Assert.Single(result.Segments);
            // Two rows of three sensors give six samples.
            Assert.Equal(6u, entry.SampleSize);
            Assert.Equal(100, entry.Min);
            Assert.Equal(102, entry.Max);
            // Both rows hold 100, 101 and 102, so the mean is 101.
            Assert.Equal(101, entry.Mean, 9);
            // bins: gap 1 -> 0.5, gap 2 -> 2; negative slope (0 - 2) / 0.25 = -8 gives TSV 8
            Assert.Equal(8, entry.TSVIndex, 9);
            // Population standard deviation: squared deviations 1, 0, 1 per row sum to 4 over 6
            // samples, giving sqrt(2/3), about 0.8165.
            Assert.Equal(Math.Sqrt(2.0 / 3), entry.StandardDeviation, 9);
            // The index weights the standard deviation by 50/5 and the TSV by 50/25, then scales
            // by 0.77: 0.77 * (8.165 + 16) is about 18.61.
            Assert.Equal(0.77 * (50 * Math.Sqrt(2.0 / 3) / 5 + 50 * 8 / 25.0), entry.ThermalSegregationIndex, 9);
            Assert.Equal(SegregationCategory.Low, entry.TSVIndexCategory);
        }

        [Fact]
        public void TsiAnalysis_LeavesOutRowsWithinAPaverStop()
        {
            var project = new TsiProject(3);
            var segment = new TsiSegment(3, 0, 100);
            var t0 = new DateTime(2020, 5, 1, 10, 0, 0);
            segment.AddRow(new TsiDataRow(0, t0, new double[] { 100, 101, 102 }));
            segment.AddRow(new TsiDataRow(10, t0.AddSeconds(1), new double[] { 100, 101, 102 }));
            // a two-minute gap is a paver stop at distance 11; that row lies inside it
            segment.AddRow(new TsiDataRow(11, t0.AddMinutes(2), new double[] { 150, 150, 150 }));
            project.AddSegment(segment);

            TsiAnalysisResult result = new ThermalSemivariogramAnalyser().Analyse(project);

            // The two-minute gap yields exactly one paver stop.
            Assert.Single(result.PaverStops);
            var entry = Assert.Single(result.Segments);
            // Only the rows at 0 and 10 count, three values each, so the 150 readings of the row
            // at 11 raise neither the count nor the maximum.
            Assert.Equal(6u, entry.SampleSize);
            Assert.Equal(102, entry.Max);
        }

        [Fact]
        public void CommonSettings_KeepsLanguageAcrossSaveAndNewLoad()
        {
            // other tests point the user-data folder elsewhere; this one uses a folder of its own
            string dir = Path.Combine(Path.GetTempPath(), "CommonSettingsTest_" + Guid.NewGuid().ToString("N"));
            // Kept so finally can restore the variable for other tests in the same process.
            string previousHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                // CommonSettings is built through its non-public constructor; the second instance
                // sees the language set on the first without any explicit save call.
                var settings = (CommonSettings)Activator.CreateInstance(typeof(CommonSettings), true);
                settings.Language = "de-de";
                var reloaded = (CommonSettings)Activator.CreateInstance(typeof(CommonSettings), true);
                Assert.Equal("de-de", reloaded.Language);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousHome);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
