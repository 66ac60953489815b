/*
 * A ModuleDataBase subclass that adds no members of its own.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;

namespace TELVORIX.PaveIR.PPM.Modules.Data
{
    internal class SegmentationData : ModuleDataBase
    {
    }
}
