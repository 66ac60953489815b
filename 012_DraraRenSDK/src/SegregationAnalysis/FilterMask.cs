/*
 * Holds a profile's ignore flags as one flat row list plus a segment list whose segments reference
 * those same FilterRow objects.
 */
using System.Collections.Generic;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class FilterMask
    {
        private int m_SpotCount;
        private List<FilterRow> m_FilterRows = new List<FilterRow>();
        private List<FilterMaskSegment> m_Segments = new List<FilterMaskSegment>();

        public int SpotCount
        {
            get { return m_SpotCount; }
        }

        public List<FilterRow> Rows
        {
            get { return m_FilterRows; }
        }

        public List<FilterMaskSegment> Segments
        {
            get { return m_Segments; }
        }

        public FilterMask(int spotCount)
        {
            m_SpotCount = spotCount;
        }

        /// <summary>
        /// Appends rowCount new rows, each sized to SpotCount, to both lists, so a flag set through
        /// Rows shows through Segments; zero adds an empty segment.
        /// </summary>
        public void AddSegment(int rowCount)
        {
            var segment = new FilterMaskSegment();
            for (int i = 0; i < rowCount; i++)
            {
                var newRow = new FilterRow(m_SpotCount);
                m_FilterRows.Add(newRow);
                segment.FilterRows.Add(newRow);
            }
            m_Segments.Add(segment);
        }
    }
}
