/*
 * Bit flags, each a distinct single bit from 0x0001 to 0x0800, that are OR-ed together into one
 * ushort to mark which parts a message carries. They are serialized as enum members under the
 * shared data contract namespace.
 */
using System;
using System.Runtime.Serialization;

namespace GCDWebService.SDK.WCF.Contracts
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    [Flags]
    public enum GCDMessageDataFlags : ushort
    {
        [EnumMember]
        POSITION = 0x0001,
        [EnumMember]
        DOUBLE_RESOLUTION = 0x0002,
        [EnumMember]
        HEADING = 0x0004,
        [EnumMember]
        SPEED = 0x0008,
        [EnumMember]
        SATCOUNT = 0x0010,
        [EnumMember]
        ALTITUDE = 0x0020,
        [EnumMember]
        DISTANCE = 0x0040,
        [EnumMember]
        GPIO = 0x0080,
        [EnumMember]
        SYNCTIMER = 0x0100,
        [EnumMember]
        INPUT_VAR_TYPE = 0x0200,
        [EnumMember]
        SESSION_ID = 0x0400,
        [EnumMember]
        APP_ID = 0x0800,

        //Obsolete
        [Obsolete("Use " + nameof(INPUT_VAR_TYPE) + " instead.")]
        [EnumMember]
        RESERVED1 = 0x0200,
        /// <summary>
        /// RESERVED1 and RESERVED2 reuse the bits of INPUT_VAR_TYPE and SESSION_ID, so the old and
        /// new names test and set exactly the same bit.
        /// </summary>
        [Obsolete("Use " + nameof(SESSION_ID) + " instead.")]
        [EnumMember]
        RESERVED2 = 0x0400,
    }
}
