/*
 * Lists the two image encodings a thermal image request can ask for.
 */
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts
{
	[DataContract(Namespace="http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public enum ThermalProfileImageFormat : byte
	{
		/// <summary>
		/// EnumMember makes the serializer write these members by name, so renaming one breaks
		/// clients and services built against the old name.
		/// </summary>
		[EnumMember]
		Png,
		[EnumMember]
		Jpeg
	}
}
