/*
 * Follows one spot column across rows as a small state machine and sets SpotIgnored in the mask
 * for the rows it decides to ignore.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    internal class FilterLineBuffer
    {
        private int m_SpotIndex;
        private FilterMask m_FilterMask;
        private int m_RequiredCandidateCount;
        private int m_RequiredResetCount;
        private int m_IndexOfFirstCandidate;
        private BufferState m_BufferState;
        private int m_NumberOfNonCandidates;

        public FilterLineBuffer(FilterMask mask, int spotIndex, int requiredCandidates, int resetCount)
        {
            m_SpotIndex = spotIndex;
            m_FilterMask = mask;
            m_RequiredCandidateCount = requiredCandidates;
            m_RequiredResetCount = resetCount;
        }

        /// <summary>
        /// A run starts at the first candidate row, and non-candidate rows between candidates still
        /// count toward its length. Once the span from the first candidate to this row exceeds the
        /// required count, the whole span, gaps included, is ignored, and later candidate rows are
        /// ignored one by one. ResetCount consecutive non-candidate rows end the run.
        /// </summary>
        public void ProcessCandidate(bool isCandidate, int currentRowIndex)
        {
            if (isCandidate)
            {
                m_NumberOfNonCandidates = 0;
            }

            switch (m_BufferState)
            {
                case BufferState.None:
                    if (isCandidate)
                    {
                        m_BufferState = BufferState.Candidates;
                        m_IndexOfFirstCandidate = currentRowIndex;
                    }
                    break;

                case BufferState.Candidates:
                    if (isCandidate)
                    {
                        // With the default count of 100 and a first candidate at row 5, a
                        // candidate at row 106 gives 101 and marks rows 5 to 106.
                        int numberOfCandidates = currentRowIndex - m_IndexOfFirstCandidate;
                        
                        if (m_RequiredCandidateCount < numberOfCandidates)
                        {
                            m_BufferState = BufferState.Ignoring;
                            for (int i = m_IndexOfFirstCandidate; i <= currentRowIndex; i++)
                            {
                                m_FilterMask.Rows[i].SpotIgnored[m_SpotIndex] = true;
                            }
                        }
                    }
                    else
                    {
                        m_NumberOfNonCandidates++;
                    }
                    break;

                case BufferState.Ignoring:
                    if (isCandidate)
                    {
                        m_FilterMask.Rows[currentRowIndex].SpotIgnored[m_SpotIndex] = true;
                    }
                    else
                    {
                        m_NumberOfNonCandidates++;
                    }
                    break;

                default:
                    break;
            }

            // Non-candidates are not counted before a run starts; with ResetCount zero or below a
            // run resets in the row it starts, so nothing is ignored.
            if (m_RequiredResetCount <= m_NumberOfNonCandidates)
            {
                m_BufferState = BufferState.None;
                m_IndexOfFirstCandidate = -1;
            }
        }
    }
}
