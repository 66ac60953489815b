using System.ServiceModel;

namespace CybeNor.SDK.WCF
{
    /// <summary>
    /// The CybeNor contract as the local PaveIR DataHandler serves it over a named pipe.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Name = "ICybeNor")]
    public interface IPaveIRPipeService : ICybeNor
    {
    }
}
