/*
 * Tests three SDK pieces on their own: a report built with ReportBuilder is laid out on a
 * ReportCreator page and saved as a PDF; a ProfileManager view request is checked after it has
 * been validated and raised through ProfileChanged; and a pattern-recognition plugin resolved
 * through ServiceRegistrator reports that it is not installed. The profile test supplies its log
 * through MadeLogfile, whose Row type carries only a distance. ProfileManager is a process-wide
 * instance, so its Logfile and InitStructure calls replace whatever another test left in it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Ninject;
using TELVORIX.PaveIR.PPM.PatternRecognition;
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Profile;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using Xunit;

namespace PaveIR.Tests
{
    public class PpmSdkTests
    {
        [Fact]
        public void ReportCreator_RendersReportDataToPdf()
        {
            // Only the report's data is built here. The page layout below reads
            // builder.Report.Items back and positions every item by hand.
            var builder = new ReportBuilder();
            builder.AddLabel("title", "Thermal profile");
            var table = new TableElement { key = "stops" };
            var row = new TableRow();
            row.entry.Add(ReportBuilder.CreateTextElement("location", "12.5"));
            row.entry.Add(ReportBuilder.CreateTextElement("duration", "00:01:30"));
            table.row.Add(row);
            builder.Report.Items.Add(table);
            builder.Report.Items.Add(ReportBuilder.CreateImageElement("map", new Bitmap(40, 30)));

            var creator = new ReportCreator();
            var page = creator.CurrentPage;
            var font = new Font(FontFamily.GenericSansSerif, 10);
            page.Decorator = new PageDecorator();
            // Decorations are only registered at this point. They reach the page when
            // RenderDecorations is called after all content is drawn.
            page.Decorator.AddDecoration(new TextDecoration("PaveIR", new PointF(0, 1)));
            page.Decorator.AddDecoration(new PageNumberDecoration(new PointF(1, 1)) { Anchor = Anchor.BottomRight });
            float y = 0;
            foreach (var item in builder.Report.Items)
            {
                // Each item gets one band 0.1 high. A table's entries sit side by side in 0.3-wide
                // cells at i × 0.3, and every row of the table shares the same band. An image
                // element's Value is Base64 text, which is decoded back into an Image before it is
                // placed.
                if (item is TextElement text)
                    page.DrawString(text.Value, font, new PointF(0, y));
                else if (item is TableElement t)
                    foreach (var r in t.row)
                        for (int i = 0; i < r.entry.Count; i++)
                            page.DrawTextField(r.entry[i].Value, font, new RectangleF(i * 0.3f, y, 0.3f, 0.05f), false);
                else if (item is ImageElement image)
                    page.AddImage(Image.FromStream(new MemoryStream(Convert.FromBase64String(image.Value))), new RectangleF(0, y, 0.4f, 0.3f));
                y += 0.1f;
            }
            // This must run before Save, or the text and page-number decorations would be missing
            // from the file.
            creator.RenderDecorations();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                creator.Save(file);
                // ASCII is enough to find the PDF header and the /Image and /Font names, even
                // though the rest of the bytes are binary.
                string pdf = Encoding.ASCII.GetString(File.ReadAllBytes(file));
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("/Image", pdf);
                Assert.Contains("/Font", pdf);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ProfileManager_SetView_DispatchesValidatedProfile()
        {
            // GetInstance returns a shared manager. Setting Logfile and calling InitStructure
            // reset it for this test.
            var manager = ProfileManager.GetInstance();
            // This gives 101 rows whose distances are 0, 1, …, 100.
            manager.Logfile = new MadeLogfile(Enumerable.Range(0, 101).Select(i => (double)i));
            manager.InitStructure();
            IProfileInfo received = null;
            var changed = new ManualResetEventSlim();
            manager.ProfileChanged += (s, e) => { received = e.ProfileInfo; changed.Set(); };
            // Actions queued before the processor thread runs are dropped, so repeat until one lands.
            for (int i = 0; i < 50 && !changed.IsSet; i++)
            {
                manager.SetView(99, 1);
                changed.Wait(100);
            }
            // Validate raises the length to the 3 m minimum and pulls the start back into the log.
            Assert.NotNull(received);
            // Worked example: a start of 99 with the raised length of 3 would end at 102, past the
            // log's end of 100. The start therefore moves to 97, and the view covers rows 97, 98
            // and 99.
            Assert.Equal(3, received.ProfileLength);
            Assert.Equal(97, received.StartLocation);
            Assert.Equal(97, received.DataIndexStart);
            Assert.Equal(3, received.DataIndexCount);
            Assert.Equal(99, received.GetProfileSampleRows().Last().Distance);
            // The start of the view is its own first row, not a row counted from the log's start.
            Assert.Equal(97, received.GetSampleRow(0).Distance);

            // A view that ends on the log's last row, as the only view of a one-row log does, has its rows.
            manager.Logfile = new MadeLogfile(new[] { 5.0 });
            manager.InitStructure();
            // Without the reset, the loop would see the earlier event as already set and would not
            // wait for the new view.
            changed.Reset();
            for (int i = 0; i < 50 && !changed.IsSet; i++)
            {
                manager.SetView(5, 1);
                changed.Wait(100);
            }
            // received now holds the profile from the event raised for the one-row log.
            Assert.Equal(5, received.GetSampleRow(0).Distance);
        }

        [Fact]
        public void PatternRecognitionPlugin_WithoutProgram_ReportsNotInstalled()
        {
            var kernel = new StandardKernel();
            ServiceRegistrator.RegisterServices(kernel);
            // With no external recognition program present, IsInstalled is false.
            var plugin = kernel.Get<IPatternRecognitionPlugin>();
            Assert.False(plugin.IsInstalled);
            // The null arguments show that the installation check comes before either argument is
            // used.
            var ex = Assert.Throws<InvalidOperationException>(() => plugin.RecognizePatterns(null, null));
            Assert.Contains("not installed", ex.Message);
        }

        /// <summary>
        /// One object serves as both log and log data. Data is built once from the given distances,
        /// and the other members return fixed values.
        /// </summary>
        private class MadeLogfile : ILogfile, ILogfileData
        {
            public MadeLogfile(IEnumerable<double> distances) { Data = distances.Select(d => (ISampleRow)new Row { Distance = d }).ToList(); }
            public string FileName => "made";
            public Version Version => new Version(6, 0);
            public List<ISampleRow> Data { get; }
            public float MinTemperature => 0;
            public float MaxTemperature => 0;
        }

        /// <summary>
        /// Only Distance varies between rows. Every other member returns a constant, so the profile
        /// code under test sees distances alone.
        /// </summary>
        private class Row : ISampleRow
        {
            public double Distance { get; set; }
            public double GPSLatitude => 0;
            public double GPSLongitude => 0;
            public double Speed => 0;
            public ISampleSpot[] Spots => new ISampleSpot[0];
            public TimeSpan TimeStamp => TimeSpan.Zero;
            public int Index => 0;
            public DateTime UtcDateTime => DateTime.MinValue;
        }
    }
}
