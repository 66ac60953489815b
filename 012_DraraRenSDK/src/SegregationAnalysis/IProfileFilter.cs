/*
 * Filters mark spots to ignore in a FilterMask, working either on a whole profile or on the latest
 * segments.
 */
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    public interface IProfileFilter
    {
        void FindIgnoredSpotsOnCompleteProfile(FilterMask filterMask, ThermalRow[] profile, double spotDistanceInM);

        void FindIgnoredSpotsOnLastSegments(FilterMask filterMask, ThermalProfileSegment[] segments, double spotDistanceInM);
    }
}
