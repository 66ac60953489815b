/*
 * Settings for ColdEdgeFilter and its line buffers, with defaults set in the constructor.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    public class FilterParameters
    {
        private int m_CandidateCount;
        private int m_ResetCount;
        private double m_CriticalSlope;
        private bool m_Enabled;

        public int CandidateCount
        {
            get { return m_CandidateCount; }
            set { m_CandidateCount = value; }
        }

        public int ResetCount
        {
            get { return m_ResetCount; }
            set { m_ResetCount = value; }
        }

        public double CriticalSlope
        {
            get { return m_CriticalSlope; }
            set { m_CriticalSlope = value; }
        }

        public bool IsEnabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// A run must span more than CandidateCount rows to be ignored, ResetCount consecutive
        /// non-candidate rows end it, a step slope must be below CriticalSlope, and IsEnabled false
        /// makes both filter calls return at once.
        /// </summary>
        public FilterParameters()
        {
            CandidateCount = 100;
            ResetCount = 10;
            CriticalSlope = -18.2268;
            IsEnabled = true;
        }
    }
}
