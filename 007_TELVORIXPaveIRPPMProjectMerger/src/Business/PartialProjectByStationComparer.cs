/*
 * Orders partial projects by StationStart for List.Sort.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business
{
    /// <summary>
    /// Comparer for sorting the PartialProjects by their StationStart value.
    /// </summary>
    class PartialProjectByStationComparer : IComparer<PartialProject>
    {
        private readonly StationOrder _order;

        public PartialProjectByStationComparer(StationOrder order = StationOrder.Ascending)
        {
            this._order = order;
        }

        public int Compare(PartialProject x, PartialProject y)
        {
            int compareValue;
            if (_order == StationOrder.Descencing)
            {
                // Swapping the operands inverts the result, so with starts 5 and 8 the project
                // starting at 8 sorts first.
                compareValue = y.StationStart.CompareTo(x.StationStart);
            } else
            {
                compareValue = x.StationStart.CompareTo(y.StationStart);
            }
            return compareValue;
        }
    }
}
