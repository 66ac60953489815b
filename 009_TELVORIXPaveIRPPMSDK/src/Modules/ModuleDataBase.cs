/*
 * An empty base type that typed analysers and modules use as the constraint on their result type.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
    public class ModuleDataBase
    {
        public ModuleDataBase() { }
    }
}
