/*
 * Internal states for a filter buffer and for position relative to a paver stop.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    enum BufferState
    {
        None,
        Candidates,
        Ignoring,
    }

    enum ERelationToPaverStop
    {
        Before,
        Within,
        After
    }
}
