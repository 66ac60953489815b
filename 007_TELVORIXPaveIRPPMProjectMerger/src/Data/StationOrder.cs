/*
 * Two directions a station sequence can follow, ascending or descending.
 */
namespace TELVORIX.PaveIR.PPM.ProjectMerger.Data
{
    enum StationOrder
    {
        Ascending,
        Descencing
    }
}
