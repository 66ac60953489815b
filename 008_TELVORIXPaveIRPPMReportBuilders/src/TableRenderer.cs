using System.Drawing;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Draws table rows as framed text fields on the report's current page, from HorizontalOffset
    /// to the right and from VerticalOffset down, and moves VerticalOffset below each drawn row.
    /// </summary>
    public class TableRenderer
    {
        private readonly ReportCreator _reportCreator;

        public float VerticalOffset { get; set; }
        public float HorizontalOffset { get; set; }

        public TableRenderer(ReportCreator reportCreator)
        {
            _reportCreator = reportCreator;
        }

        /// <summary>
        /// Draws one cell per column, the texts in column order. The row height follows the most
        /// lines ('\n') in a cell; a height the layout leaves at 0 falls back to the next smaller one.
        /// </summary>
        public void RenderRow(TableLayout layout, params string[] cells)
        {
            int lines = cells.Max(c => c.Split('\n').Length);
            float height = lines >= 3 ? layout.TripleLineHeight : 0;
            if (height == 0 && lines >= 2) height = layout.DoubleLineHeight;
            if (height == 0) height = layout.SingleLineHeight;

            float x = HorizontalOffset;
            for (int i = 0; i < layout.Columns.Count; i++)
            {
                var column = layout.Columns[i];
                _reportCreator.CurrentPage.DrawTextField(cells[i], column.Font ?? layout.Font,
                    new RectangleF(x, VerticalOffset, column.Width, height), column.IsCentered);
                x += column.Width;
            }

            VerticalOffset += height;
        }
    }
}
