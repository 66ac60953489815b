/*
 * Two binding choices, HTTPS with SOAP 1.1 or 1.2; zero names neither.
 */
namespace GCDWebService.SDK.WCF
{
    public enum ServiceDefaultBinding : byte
    {
        DefaultBasicHttpsBinding_SOAP11 = 0x01,
        DefaultWSHttpsBinding_SOAP12 = 0x02,
    }
}
