using System.ServiceModel;

namespace GCDWebService.SDK.WCF
{
	/// <summary>
	/// GCD Client &lt;&gt; GCD Service Interface
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.Allowed, Name = "IGCDWebService")]
	public interface IGCDPipeService : IGCDService
    {
        /// <summary>
        /// The server will register a client entry when it is first contacted by a client
        /// </summary>
        /// <param name="machine">The client program machine name</param>
        /// <param name="machineUser">The user that initiated the wcf calls.</param>
        /// <param name="serviceUser">The LDAPS domain user if initiated via the service. Otherwise usually NULL.</param>
        [OperationContract]
        void NotifyServerThatClientConnected(
            string machine,
            string machineUser,
            string serviceUser);
    }
}
