using System.ServiceModel;

namespace GCDWebService.SDK.WCF
{
	/// <summary>
	/// GCD Client &lt;&gt; GCD Web Service Interface (SOAP)
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.Allowed, Name = "IGCDWebService")]
	public interface IGCDWebService : IGCDService
	{
	}
}
