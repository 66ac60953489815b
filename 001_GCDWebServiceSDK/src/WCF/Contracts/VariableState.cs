/*
 * Byte-sized validity state of a variable; INVALID is zero, the default value.
 */
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public enum VariableState : byte
    {
        [EnumMember]
        INVALID = 0x00,
        [EnumMember]
        EXPIRED = 0x01,
        [EnumMember]
        VALID = 0x02,
    }
}
