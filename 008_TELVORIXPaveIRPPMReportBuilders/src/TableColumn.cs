using System.Drawing;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// A table column with its relative width; Font, when set, overrides the layout's font.
    /// </summary>
    public class TableColumn
    {
        public float Width { get; set; }
        public bool IsCentered { get; set; }
        public Font Font { get; set; }
    }
}
