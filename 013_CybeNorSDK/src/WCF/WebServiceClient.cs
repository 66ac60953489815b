using System;
using System.ServiceModel.Security;

namespace CybeNor.SDK.WCF {
	/// <summary>
	/// Web service connection for SOAP client implementations. (Obsolete)
	/// </summary>
	/// <typeparam name="T">The GenericWCFClient{T} instance to be connected. </typeparam>
	[Obsolete("Obsolete reference to SOAP implementation. Please use SoapWebServiceClient class instead.")]
	public class WebServiceClient<T> : SoapWebServiceClient<T> {
	}
}
