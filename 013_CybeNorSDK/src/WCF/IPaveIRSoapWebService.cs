using System.ServiceModel;

namespace CybeNor.SDK.WCF
{
    /// <summary>
    /// The CybeNor contract as the web service serves it over SOAP.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Name = "ICybeNor")]
    public interface IPaveIRSoapWebService : ICybeNor
    {
    }
}
