/*
 * Combinable filter bits for short messages, passed to GetShortMessages, where None is the
 * default.
 */
using System;
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public enum SMDFilterFlags
    {
        [EnumMember]
        None = 0x00, //Does not filter
        /// <summary>
        /// Bit 0x01 is unused, and the flags start at 0x02, so the members come in opposite pairs.
        /// </summary>
        [EnumMember]
        Delivered = 0x02,
        [EnumMember]
        NotDelivered = 0x04,
        [EnumMember]
        AnswerReceived = 0x08,
        [EnumMember]
        NoAnswerReceived = 0x10,
        [EnumMember]
        Error = 0x20,
        [EnumMember]
        NoError = 0x40,
    }
}
