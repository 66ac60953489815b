/*
 * Holds one segment's rows in a list of its own, built from the array given to the constructor.
 */
using System.Collections.Generic;
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class ThermalProfileSegment
    {
        List<ThermalRow> m_Rows;

        public ThermalProfileSegment(ThermalRow[] rows)
        {
            m_Rows = new List<ThermalRow>(rows);
        }

        public List<ThermalRow> Rows { get { return m_Rows; }}
    }
}
