using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
	/// <summary>
	/// Identifies the logical block of information the GCDVarData item is a part of
	/// </summary>
        [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
	public enum GCDDataClass : byte
	{
		/// <summary>
		/// Coordinates and map position data
		/// </summary>
                [EnumMember]
		CMP = 0x00,

		/// <summary>
		/// Short message data
		/// </summary>
                [EnumMember]
		SMD = 0x01,

		/// <summary>
		/// Actuator Monitoring Platform data
		/// </summary>
                [EnumMember]
		AMP = 0x02,
	}
}
