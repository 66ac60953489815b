/*
 * Byte-sized type codes for a variable's value, serialized by data contract.
 */
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public enum VariableDataType : byte
    {
        /// <summary>
        /// INVALID is zero, the value a default or uninitialized field gets.
        /// </summary>
        [EnumMember]
        INVALID = 0x00,
        /// <summary>
        /// Codes 0x01 to 0x0A are numeric types named with their signedness and bit width, with RAW
        /// and UTF8_STRING after them.
        /// </summary>
        [EnumMember]
        UNSIGNED_BYTE_8BIT = 0x01,
        [EnumMember]
        SIGNED_BYTE_8BIT = 0x02,
        [EnumMember]
        UNSIGNED_SHORT_16BIT = 0x03,
        [EnumMember]
        SIGNED_SHORT_16BIT = 0x04,
        [EnumMember]
        UNSIGNED_INTEGER_32BIT = 0x05,
        [EnumMember]
        SIGNED_INTEGER_32BIT = 0x06,
        [EnumMember]
        UNSIGNED_LONG_64BIT = 0x07,
        [EnumMember]
        SIGNED_LONG_64BIT = 0x08,
        [EnumMember]
        FLOAT_32BIT = 0x09,
        [EnumMember]
        DOUBLE_64BIT = 0x0A,
        [EnumMember]
        RAW = 0x0B,
        [EnumMember]
        UTF8_STRING = 0x0C,
    }
}
