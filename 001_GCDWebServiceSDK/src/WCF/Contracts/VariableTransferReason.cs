/*
 * Byte-sized reason a variable value was transferred, used as an optional filter in the data
 * queries of IGCDService.
 */
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public enum VariableTransferReason : byte
    {
        /// <summary>
        /// INVALID is zero, so an unset field reads as INVALID rather than any real reason.
        /// </summary>
        [EnumMember]
        INVALID = 0x00,
        [EnumMember]
        INITIAL_VALUE = 0x01,
        [EnumMember]
        TIMER = 0x02,
        [EnumMember]
        LOWER_LIMIT = 0x03,
        [EnumMember]
        UPPER_LIMIT = 0x04,
        [EnumMember]
        MAX_NEG_SLEW = 0x05,
        [EnumMember]
        MAX_POS_SLEW = 0x06,
        [EnumMember]
        FINAL_VALUE = 0x07,
        [EnumMember]
        POSITIVE_PEAK = 0x08,
        [EnumMember]
        NEGATIVE_PEAK = 0x09,
    }
}
