/*
 * Fans each row's candidate flags out to one FilterLineBuffer per spot and keeps the absolute mask
 * row index those buffers write to.
 */
using System;

namespace DraraRen.SDK.SegregationAnalysis
{
    internal class FilterBufferRow
    {
        private FilterMask m_FilterMask;
        private FilterLineBuffer[] m_FilterLineBuffers;
        private int m_CurrentRow;

        public FilterBufferRow(FilterMask mask, int spotCount, FilterParameters filterParams)
            : this(mask, spotCount, filterParams, 0)
        {
        }

        /// <summary>
        /// currentRow is the mask row the next ProcessCandidates call stands for; it rises by one
        /// per call, so calls must come in row order and the mask must already hold every row
        /// reached.
        /// </summary>
        public FilterBufferRow(FilterMask mask, int spotCount, FilterParameters filterParams, int currentRow)
        {
            m_FilterMask = mask;
            m_FilterLineBuffers = new FilterLineBuffer[spotCount];
            m_CurrentRow = currentRow;

            for (int i = 0; i < spotCount; i++)
            {
                m_FilterLineBuffers[i] = new FilterLineBuffer(mask, i, filterParams.CandidateCount, filterParams.ResetCount);
            }
        }

        public void ProcessCandidates(bool[] candidates)
        {
            // Each candidate array needs one flag per spot, the count fixed at construction.
            if (candidates.Length != m_FilterLineBuffers.Length)
            {
                throw new Exception(string.Format("Could not process candidates for filtering. Number of candidates [{0}] does not match number of filter lines [{1}].", candidates.Length, m_FilterLineBuffers.Length));
            }

            for (int i = 0; i < candidates.Length; i++)
            {
                m_FilterLineBuffers[i].ProcessCandidate(candidates[i], m_CurrentRow);
            }

            m_CurrentRow++;
        }
    }
}
