using System.Collections.Generic;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Layout of a table row: its columns, its font and the relative row height for text of one,
    /// two and three or more lines.
    /// </summary>
    public class TableLayout
    {
        public float SingleLineHeight { get; set; }
        public float DoubleLineHeight { get; set; }
        public float TripleLineHeight { get; set; }
        public Font Font { get; set; }
        public List<TableColumn> Columns { get; set; } = new List<TableColumn>();
    }
}
