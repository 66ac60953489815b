/*
 * An empty message class: it carries no data, only its type.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Messaging
{
    public class ApplicationLoadedMessage
    {
    }
}
