using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    /// <summary>
    /// Track all screed restarts by looking at the pave event records.
    /// Each "start" event triggers a jump from the last known project distance
    /// to (approximately) zero for the distance of the new thermal sensor data records.
    /// </summary>
    internal class ProjectRestartTracker
    {
        private readonly List<SerTypes.PaveEventV2> _events;
        private readonly double[] _restartDistanceOffset;

        public double LastDistance { get; private set; }
        public int CurrentPaveStartEventIndex { get; private set; } = -1;
        public int NextPaveStartEventIndex { get; private set; } = -1;
        public int InconsistentDistances { get; private set; }

        public ProjectRestartTracker(List<SerTypes.PaveEventV2> paveEvents)
        {
            _events = paveEvents;
            _restartDistanceOffset = new double[paveEvents.Count];
            // Set initial indices for the start and end events surrounding the thermal rows.
            CurrentPaveStartEventIndex = _events.FindIndex(IsStartEvent);
            if (CurrentPaveStartEventIndex != -1)
            {
                NextPaveStartEventIndex = _events.FindIndex(CurrentPaveStartEventIndex, IsStartEvent);
            }
        }

        private bool IsStartEvent(SerTypes.PaveEventV2 evt) => evt.EventNr == DraraRen.SDK.PaveEvents.SCREED_OPERATION_START;

        /// <summary>
        /// Call once per row in time order; both index moves and LastDistance depend on the rows
        /// before.
        /// </summary>
        public void TrackRow(SerTypes.ThermalRow row)
        {
            // Move to the next transition as soon we have passed its timestamp. Since we always maintain
            // current and next start event indexes, we can set the new current start event to next and just
            // have to update the new next start event.
            if (NextPaveStartEventIndex >= 0 && _events[NextPaveStartEventIndex].TimeStamp <= row.TimeStamp)
            {
                CurrentPaveStartEventIndex = NextPaveStartEventIndex;

                // Apply the last known distance as offset for the distances relative to this start event.
                _restartDistanceOffset[CurrentPaveStartEventIndex] = LastDistance;
                NextPaveStartEventIndex = -1;
                for (int iEvt = CurrentPaveStartEventIndex + 1; iEvt < _events.Count; iEvt++)
                {
                    if (IsStartEvent(_events[iEvt]))
                    {
                        NextPaveStartEventIndex = iEvt;
                        break;
                    }
                }
            }

            // LastDistance is only ever raised, so it never drops. A corrected value that is still
            // too low is clamped but not stored.
            double rowDistance = row.Distance;
            if (rowDistance < LastDistance)
            {
                InconsistentDistances++;

                // The distance is only corrected once a start event has been encountered.
                if (CurrentPaveStartEventIndex >= 0)
                {
                    rowDistance = row.Distance + _restartDistanceOffset[CurrentPaveStartEventIndex];
                }

                // If we still are out of bounds, force row distance to last distance_
                if (rowDistance < LastDistance)
                {
                    rowDistance = LastDistance;
                }
                else
                {
                    LastDistance = rowDistance;
                }
            }
            else
            {
                LastDistance = row.Distance;
            }
        }
    }
}
