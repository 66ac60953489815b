/*
 * Holds one segment's rows, the same objects FilterMask keeps in its flat row list.
 */
using System.Collections.Generic;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class FilterMaskSegment
    {
        private List<FilterRow> m_FilterRows = new List<FilterRow>();

        public List<FilterRow> FilterRows
        {
            get { return m_FilterRows; }
        }
    }
}
