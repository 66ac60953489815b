/*
 * Answers whether a position lies in a window around a paver stop, using a cursor that only moves
 * forward through the stop array.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    internal class PaverStopDetector
    {
        private int m_currentPaverStopIndex;
        private int m_distanceBefore;
        private int m_distanceAfter;
        private PaverStop[] m_paverStops;

        public PaverStopDetector(PaverStop[] paverStops, int distanceBefore, int distanceAfter)
        {
            m_paverStops = paverStops;
            m_distanceBefore = distanceBefore;
            m_distanceAfter = distanceAfter;
        }

        /// <summary>
        /// Stops passed by the cursor are never checked again, so stops must be ordered by distance
        /// and calls made with non-decreasing distances. A null array or a cursor past the last
        /// stop gives false.
        /// </summary>
        public bool IsDistanceInPaverStop(int distanceInCm)
        {
            if (m_paverStops == null || m_paverStops.Length <= m_currentPaverStopIndex)
            {
                return false;
            }

            while (m_currentPaverStopIndex < m_paverStops.Length)
            {
                PaverStop paverStop = m_paverStops[m_currentPaverStopIndex];
                ERelationToPaverStop relation = GetRelationToPaverStop(paverStop, distanceInCm);

                switch (relation)
                {
                    case ERelationToPaverStop.Before:
                        return false;

                    case ERelationToPaverStop.Within:
                        return true;

                    case ERelationToPaverStop.After:
                        m_currentPaverStopIndex++;
                        break;

                    default:
                        m_currentPaverStopIndex++;
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// The window runs from Distance - distanceBefore to Distance + distanceAfter, both ends
        /// inclusive. With a stop at 1000, before 50 and after 100, 950 to 1100 is within, 949
        /// before, and 1101 after, which moves the cursor on.
        /// </summary>
        private ERelationToPaverStop GetRelationToPaverStop(PaverStop paverStop, int distance)
        {
            int startIndexInCm = (int)paverStop.Distance - m_distanceBefore;

            if (distance < startIndexInCm)
            {
                return ERelationToPaverStop.Before;
            }

            int endIndexInCm = (int)paverStop.Distance + m_distanceAfter;

            if (endIndexInCm < distance)
            {
                return ERelationToPaverStop.After;
            }

            return ERelationToPaverStop.Within;
        }
    }
}
