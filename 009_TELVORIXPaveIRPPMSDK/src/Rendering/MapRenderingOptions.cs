/*
 * An empty options class with no settings; an instance carries only its type.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Rendering
{
    public class MapRenderingOptions
    {
    }
}
