/*
 * Checks two report builders. The table renderer moves its vertical offset down by a height picked
 * from a row's line count and draws cell frames, which are read back from the saved PDF. The
 * string measurer's wrapped text must span several lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using TELVORIX.PaveIR.PPM.ReportBuilders;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using Xunit;

namespace PaveIR.Tests
{
    public class ReportBuildersTests
    {
        [Fact]
        public void TableRenderer_RowHeightFollowsLineCount_CellsSitSideBySide()
        {
            var creator = new ReportCreator();
            var layout = new TableLayout
            {
                SingleLineHeight = 0.03f, DoubleLineHeight = 0.05f, TripleLineHeight = 0.08f, Font = new Font(FontFamily.GenericSansSerif, 11),
                Columns = new List<TableColumn> { new TableColumn { Width = 0.2f }, new TableColumn { Width = 0.5f, IsCentered = true } }
            };
            var renderer = new TableRenderer(creator) { VerticalOffset = 0.1f, HorizontalOffset = 0.1f };

            renderer.RenderRow(layout, "Profile ID:", "ID");
            // Offsets and sizes are fractions of the page: a row with one line per cell adds 0.03
            // to 0.1.
            Assert.Equal(0.13f, renderer.VerticalOffset, 4);
            renderer.RenderRow(layout, "Status:", "Controlling\nCSJ:");
            Assert.Equal(0.18f, renderer.VerticalOffset, 4);
            // Two trailing line breaks make three lines, so 0.08 is added: 0.18 + 0.08 = 0.26. The
            // row before shows that a row takes the height of its tallest cell.
            renderer.RenderRow(layout, "Summary\n\n", "");
            Assert.Equal(0.26f, renderer.VerticalOffset, 4);

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                creator.Save(file);
                var page = PdfReader.Open(file, PdfDocumentOpenMode.Import).Pages[0];
                // Cell frames as (x, width, height) relative to the page.
                var frames = ContentReader.ReadContent(page).OfType<COperator>().Where(o => o.OpCode.Name == "re")
                    .Select(o => o.Operands.Select(v => v is CReal r ? r.Value : ((CInteger)v).Value).ToArray())
                    .Select(v => (x: Math.Round(v[0] / page.Width.Point, 3), w: Math.Round(v[2] / page.Width.Point, 3), h: Math.Round(Math.Abs(v[3]) / page.Height.Point, 3)))
                    .ToList();
                // The second column starts where the first ends, 0.1 + 0.2 = 0.3, and each frame
                // in a row has that row's height.
                Assert.Equal(new[] { (0.1, 0.2, 0.03), (0.3, 0.5, 0.03), (0.1, 0.2, 0.05), (0.3, 0.5, 0.05), (0.1, 0.2, 0.08), (0.3, 0.5, 0.08) }, frames);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void StringHeightMeasurer_WrappedTextIsTallerThanOneLine()
        {
            var measurer = new StringHeightMeasurer(new ReportCreator().CurrentPage, new Font(FontFamily.GenericSansSerif, 10), 0.2f);

            float oneLine = measurer.GetStringHeight("Paver stop");
            float wrapped = measurer.GetStringHeight("A long comment on a marked area that cannot fit into one line of the annotation bubble");

            Assert.True(oneLine > 0);
            // The long text at width 0.2 must wrap to at least three lines; 1e-5 allows for
            // rounding.
            Assert.True(wrapped >= 3 * oneLine - 1e-5, $"{wrapped} vs {oneLine}");
        }
    }
}
