/*
 * Keys of the dictionary returned by the variable statistics operations of IGCDService, each
 * mapped to a nullable double, stored as a byte.
 */
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public enum GCDStatisticKey : byte
    {
        [EnumMember]
        Count = 0x00,
        [EnumMember]
        First = 0x01,
        [EnumMember]
        Last = 0x02,
        [EnumMember]
        Min = 0x03,
        [EnumMember]
        Max = 0x04,
        [EnumMember]
        DeltaMinMax = 0x05,
        [EnumMember]
        DeltaFirstLast = 0x06,
        [EnumMember]
        AVG = 0x07,
        [EnumMember]
        SUM = 0x08,
        /// <summary>
        /// UsedCalcTime sits at 0xFF, apart from the statistic keys, which run 0x00 to 0x08.
        /// </summary>
        [EnumMember]
        UsedCalcTime = 0xFF,
    }
}
