using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace GCDWebService.SDK.WCF.Contracts
{
    /// <summary>
    /// Data object holding the basic details for a single GCD message. This class is serialized as DataContract within GCDMessage
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
    public class GCDMessageHeader
    {
        /// <summary>
        /// Machine name identifier
        /// </summary>
        [JsonIgnore]
        [DataMember(Name = "Truck")]
        private string m_Machine;
        /// <summary>
        /// Unique machine identifier
        /// </summary>
        [DataMember(Name = "CPID")]
        private string m_CPID;
        /// <summary>
        /// Id of the device (back-office customer) sending messages
        /// </summary>
        /// <remarks>
        /// This ID is no longer needed when CPID is specified. CPID should be used instead.
        /// </remarks>
        [JsonIgnore]
        [DataMember(Name = "TruckId")]
        private Guid m_ParticipantId;
        /// <summary>
        /// PK of the entity
        /// </summary>
        [DataMember(Name = "Id")]
        private long m_Id;
        /// <summary>
        /// The ID of the message header
        /// </summary>
        /// <remarks>
        /// This value is not returned from the server. It is computed on the client from the Id and the timestamp ticks.
        /// </remarks>
        [JsonIgnore]
        [DataMember(Name = "MessageHeaderId")]
        private Guid m_MessageHeaderId;
        /// <summary>
        /// Specific service that is supposed to proccess this message
        /// </summary>
        [DataMember(Name = "DataClass")]
        private GCDDataClass m_DataClass;
        /// <summary>
        /// Version of the message header used for single data class
        /// </summary>
        [DataMember(Name = "MessageVersion")]
        private byte m_MessageVersion;
        /// <summary>
        /// Timestamp in GMT, data are sampled internally in accurancy of 1 second an no less
        /// </summary>
        [DataMember(Name = "DateTimeUTC")]
        private DateTime m_DateTimeUTC;
        /// <summary>
        /// Timestamp offset from GMT in minutes. Shoud be aadded to PhaseDateTimeUTC to get timestamp in the local time zone.
        /// </summary>
        [DataMember(Name = "DataTimeUTCOffset")]
        private Int16 m_DataTimeUTCOffset;
        /// <summary>
        /// Flags for data sent in GDC message.
        /// Possible values:
        /// 0 None
        /// 1 Replace - data with the same DateTimeUTC and ChannelNum will be updated rather than inserted
        /// 2 Historic
        /// </summary>
        [DataMember(Name = "DataFlags")]
        private GCDMessageDataFlags m_DataFlags;
        /// <summary>
        /// The GPS, GPIO, session and app fields are nullable; null means the value was not
        /// supplied and is distinct from zero.
        /// </summary>
        [DataMember(Name = "GPSDistance")]
        private UInt32? m_GPSDistance;
        [DataMember(Name = "GPSAltitude")]
        private Single? m_GPSAltitude;
        [DataMember(Name = "GPSSatCount")]
        private Byte? m_GPSSatCount;
        [DataMember(Name = "GPSSpeed")]
        private Single? m_GPSSpeed;
        [DataMember(Name = "GPSHeading")]
        private Single? m_GPSHeading;
        [DataMember(Name = "GPSQuality")]
        private Byte? m_GPSQuality;
        [DataMember(Name = "GPSLatitude")]
        private Double? m_GPSLatitude;
        [DataMember(Name = "GPSLongitude")]
        private Double? m_GPSLongitude;
        [DataMember(Name = "GPIOState")]
        private UInt64? m_GPIOState;
        [DataMember(Name = "SessionId")]
        private UInt32? m_SessionId;
        [DataMember(Name = "AppId")]
        private UInt16? m_AppId;

        /// <summary>
        /// This constructor skips the CPID and machine checks, so any instance built through it can
        /// hold null or empty identifiers.
        /// </summary>
        internal GCDMessageHeader() { }

        /// <summary>
        /// Creates a new instance of the <see cref="GCDMessageHeader" /> class
        /// </summary>
        private GCDMessageHeader(
            long id,
            GCDDataClass dataClass,
            string cpid,
            Guid participantId,
            string machine,
            byte messageVersion,
            DateTime dateTimeUTC,
            Int16 dataTimeUTCOffset,
            GCDMessageDataFlags dataFlags,
            UInt32? gpsDistance = null,
            Single? gpsAltitude = null,
            Byte? gpsSatCount = null,
            Single? gpsSpeed = null,
            Single? gpsHeading = null,
            Byte? gpsQuality = null,
            Double? gpsLatitude = null,
            Double? gpsLongitude = null,
            UInt64? gpioState = null,
            UInt32? sessionId = null,
            UInt16? appId = null)
        {
            // Whitespace-only values are rejected as well as null and empty, because CPID
            // identifies the machine.
            if (string.IsNullOrWhiteSpace(cpid))
                throw new ArgumentException("The specified parameter can not be null or empty string.", nameof(cpid));

            // The machine name is required in the same way; it is sent both as "Truck" and through
            // the JSON Machine property.
            if (string.IsNullOrWhiteSpace(machine))
                throw new ArgumentException("The specified parameter can not be null or empty string.", nameof(machine));

            // Goes through the Id property rather than the field so that MessageHeaderId is
            // derived here too. At this point m_DateTimeUTC has not yet been set by this
            // constructor.
            Id = id;
            m_DataClass = dataClass;
            m_CPID = cpid;
            m_Machine = machine;
            m_ParticipantId = participantId;
            m_MessageVersion = messageVersion;
            // Drops the millisecond part so timestamps compare at one-second granularity. Example:
            // 12:00:05.7894 becomes 12:00:05.000. Kind is preserved.
            m_DateTimeUTC = dateTimeUTC.AddTicks(-(dateTimeUTC.Ticks % TimeSpan.TicksPerSecond));
            m_DataTimeUTCOffset = dataTimeUTCOffset;
            m_DataFlags = dataFlags;
            m_GPSDistance = gpsDistance;
            m_GPSAltitude = gpsAltitude;
            m_GPSSatCount = gpsSatCount;
            m_GPSSpeed = gpsSpeed;
            m_GPSHeading = gpsHeading;
            m_GPSQuality = gpsQuality;
            m_GPSLatitude = gpsLatitude;
            m_GPSLongitude = gpsLongitude;
            m_GPIOState = gpioState;
            m_SessionId = sessionId;
            m_AppId = appId;
        }

        internal static GCDMessageHeader Create(
            long id,
            GCDDataClass dataClass,
            string cpid,
            Guid participantId,
            string machine,
            byte messageVersion,
            DateTime dateTimeUTC,
            Int16 dataTimeUTCOffset,
            GCDMessageDataFlags dataFlags,
            UInt32? gpsDistance = null,
            Single? gpsAltitude = null,
            Byte? gpsSatCount = null,
            Single? gpsSpeed = null,
            Single? gpsHeading = null,
            Byte? gpsQuality = null,
            Double? gpsLatitude = null,
            Double? gpsLongitude = null,
            UInt64? gpioState = null,
            UInt32? sessionId = null,
            UInt16? appId = null)
        {
            // All arguments pass straight through to the validating constructor, so this factory
            // throws ArgumentException on a blank cpid or machine.
            return new GCDMessageHeader(
                id,
                dataClass,
                cpid,
                participantId,
                machine,
                messageVersion,
                dateTimeUTC,
                dataTimeUTCOffset,
                dataFlags,
                gpsDistance,
                gpsAltitude,
                gpsSatCount,
                gpsSpeed,
                gpsHeading,
                gpsQuality,
                gpsLatitude,
                gpsLongitude,
                gpioState,
                sessionId,
                appId);
        }

        /// <summary>
        /// Internal function used for reversing BitArray
        /// </summary>
        private byte[] ReverseByteArray(byte[] byteArray)
        {
            // BitArray numbers bits from the least significant bit of byteArray[0] upward, and
            // swapping bit i with bit n-1-i reverses bit order across the whole array. Example:
            // {0x01, 0x00} becomes {0x00, 0x80}. An empty array yields an empty array. The input
            // array is left unchanged.
            var bitArray = new BitArray(byteArray);
            int n = bitArray.Length;

            for (int i = 0; i < n / 2; i++)
            {
                bool tmp = bitArray[i];
                bitArray[i] = bitArray[n - i - 1];
                bitArray[n - i - 1] = tmp;
            }

            // The result has the same length as the input because BitArray keeps exactly 8 bits
            // per byte.
            var result = new byte[byteArray.Length];
            bitArray.CopyTo(result, 0);
            return result;
        }

        #region Public Properties

        /// <summary>
        /// Identifier of the device (back-office customer) sending the message.
        /// </summary>
        [Obsolete("Use CPID for unique identification of a machine. This information shouldn't be available in this context.")]
        public Guid TruckId
        {
            // TruckId and ParticipantId share one field, so setting either one changes both.
            get { return m_ParticipantId; }
            internal set { m_ParticipantId = value; }
        }

        /// <summary>
        /// Identifier of the device (back-office customer) sending the message.
        /// </summary>
        /// <remarks>
        /// This property is about to replace TruckId.
        /// </remarks>
        [Obsolete("Use CPID for unique identification of a machine. This information shouldn't be available in this context.")]
        public Guid ParticipantId
        {
            get { return m_ParticipantId; }
            internal set { m_ParticipantId = value; }
        }

        /// <summary>
        /// Specific service that is supposed to proccess this message
        /// </summary>
        public GCDDataClass DataClass
        {
            get { return m_DataClass; }
            internal set { m_DataClass = value; }
        }

        /// <summary>
        /// Name of the machine, truck or other device sending the message over the webservice API.
        /// </summary>
        [Obsolete("Use Machine instead.")]
        public string Truck
        {
            // Truck and Machine share m_Machine. The field itself is excluded from JSON, so it
            // appears there only through the Machine property.
            get { return m_Machine; }
            internal set { m_Machine = value; }
        }

        /// <summary>
        /// Name of the machine, truck or other device sending the message over the webservice API.
        /// </summary>
        [JsonProperty]
        public string Machine
        {
            // This is the only JSON-visible route to the machine name, because the field carries
            // JsonIgnore.
            get { return m_Machine; }
            internal set { m_Machine = value; }
        }

        /// <summary>
        /// Unique identifier of the content provider.
        /// </summary>
        public string CPID
        {
            get { return m_CPID; }
            internal set { m_CPID = value; }
        }

        /// <summary>
        /// Primary key of the entity.
        /// </summary>
        public Int64 Id {
            get { return m_Id; }
            set {
                // MessageHeaderId reflects m_DateTimeUTC as it stands at the moment Id is
                // assigned. Setting DateTimeUTC afterwards does not recompute it, so the order of
                // assignment decides the value.
                m_Id = value;
                // generate computed column (to emulate back-office behaviour)
                var guidBytes = new byte[ 16 ];
                // The computed MessageHeaderId stands in for a back-office column. Bytes 0..7
                // receive the little-endian (on usual platforms) bytes of Id, so byte order
                // follows BitConverter and the host.
                BitConverter.GetBytes( m_Id ).CopyTo( guidBytes, 0 );
                // Ticks are written at offset 7, so they overwrite the top byte of Id. Layout:
                // bytes 0..6 come from the low 7 bytes of Id, bytes 7..14 from Ticks, and byte 15
                // stays 0. For example, Id 1 with Ticks 0 gives the GUID bytes {1,0,0,...,0}.
                BitConverter.GetBytes( m_DateTimeUTC.Ticks ).CopyTo( guidBytes, 7 );
                m_MessageHeaderId = new Guid( guidBytes );
            }
        }

        /// <summary>
        /// The ID of the message header
        /// </summary>
        /// <remarks>
        /// This value is not returned from the server. It is computed on the client from the Id and the timestamp ticks.
        /// </remarks>
        [Obsolete("Obsolete, just returns random GUID. Please use Id property instead.")]
        public Guid MessageHeaderId
        {
            // Reads the stored value only. It stays Guid.Empty until Id has been assigned through
            // its setter.
            get { return m_MessageHeaderId; }
        }

        /// <summary>
        /// Various flags
        /// </summary>
        public GCDMessageDataFlags DataFlags
        {
            // Flags come from GCDMessageDataFlags. Per the field notes, Replace makes data with
            // the same DateTimeUTC and ChannelNum update rather than insert.
            get { return m_DataFlags; }
            internal set { m_DataFlags = value; }
        }

        /// <summary>
        /// Timestamp offset from GMT in minutes. Shoud be aadded to PhaseDateTimeUTC to get timestamp in the local time zone.
        /// </summary>
        public Int16 DataTimeUTCOffset
        {
            // The offset is in minutes and can be negative. Adding it to DateTimeUTC gives local
            // time, e.g. 120 maps 10:00 UTC to 12:00.
            get { return m_DataTimeUTCOffset; }
            internal set { m_DataTimeUTCOffset = value; }
        }

        /// <summary>
        /// Timestamp in GMT, data are sampled internally in accurancy of 1 second an no less
        /// </summary>
        public DateTime DateTimeUTC
        {
            get { return m_DateTimeUTC; }
            // Applies the same millisecond truncation as the constructor, so values set after
            // construction follow the same rule.
            internal set { m_DateTimeUTC = value.AddTicks(-(value.Ticks % TimeSpan.TicksPerSecond)); }
        }

        /// <summary>
        /// GCD Protocol version
        /// </summary>
        public byte MessageVersion
        {
            get { return m_MessageVersion; }
            internal set { m_MessageVersion = value; }
        }

        /// <summary>
        /// Geographical longitude [decimal degrees]
        /// </summary>
        public Double? GPSLongitude
        {
            get { return m_GPSLongitude; }
            internal set { m_GPSLongitude = value; }
        }

        /// <summary>
        /// Geographical latitude [decimal degrees]
        /// </summary>
        public Double? GPSLatitude
        {
            get { return m_GPSLatitude; }
            internal set { m_GPSLatitude = value; }
        }

        /// <summary>
        /// GPS fix quality
        /// </summary>
        public Byte? GPSQuality
        {
            get { return m_GPSQuality; }
            internal set { m_GPSQuality = value; }
        }

        /// <summary>
        /// Geographical heading (in decimal degrees; 0-255) calculated based on gps position change comparison between samples
        /// </summary>
        public Single? GPSHeading
        {
            get { return m_GPSHeading; }
            internal set { m_GPSHeading = value; }
        }

        /// <summary>
        /// 	Geographical speed [m/s]
        /// </summary>
        public Single? GPSSpeed
        {
            get { return m_GPSSpeed; }
            internal set { m_GPSSpeed = value; }
        }

        /// <summary>
        /// Number of satelites used for the GPS signal calculation
        /// </summary>
        public Byte? GPSSatCount
        {
            get { return m_GPSSatCount; }
            internal set { m_GPSSatCount = value; }
        }

        /// <summary>
        /// 	Geographical altitude
        /// </summary>
        public Single? GPSAltitude
        {
            get { return m_GPSAltitude; }
            internal set { m_GPSAltitude = value; }
        }

        /// <summary>
        /// Inputs/ouputs states
        /// </summary>
        public UInt64? GPIOState
        {
            get { return m_GPIOState; }
            internal set { m_GPIOState = value; }
        }

        /// <summary>
        /// Inputs/ouputs states in byte array representation. Bytes are always in Little Endian format (rearrange to your needs).
        /// </summary>
        public Byte[] GPIOStateRaw
        {
            get
            {
                if (m_GPIOState.HasValue)
                    return BitConverter.GetBytes(m_GPIOState.Value);
                // Null means no GPIO state was supplied, which is distinct from an all-zero state.
                return null;
            }
            internal set
            {
                // BitConverter.ToUInt64 needs at least 8 bytes from index 0. A shorter array
                // throws, and bytes past the eighth are ignored. Null clears the state rather than
                // throwing.
                m_GPIOState = value != null ? (UInt64?)BitConverter.ToUInt64(value, 0) : (UInt64?)null;
            }
        }

        /// <summary>
        /// Readable string representation of the 64 bits used for encoding 32 independent digital input pin states.
        /// For each pin is was reserved 2 bits in data byte stream
        /// </summary>
        public string GPIOStateReadableString
        {
            get
            {
                // Returns null, not an empty string, when no GPIO state was supplied.
                if (!m_GPIOState.HasValue)
                    return null;

                var state = m_GPIOState.Value;
                StringBuilder stateString = new StringBuilder(32);

                // Reads 32 two-bit groups, lowest bits first, so the first character is pin 0 and
                // each character is 0..3. Example: state 0b_1001 gives "12" followed by thirty "0"
                // characters.
                for (int i = 0; i < 32; i++)
                {
                    // The formatted text is a single digit with no braces, so AppendFormat appends
                    // it unchanged.
                    stateString.AppendFormat((state & 0b_11).ToString());
                    state = state >> 2;
                }

                return stateString.ToString();
            }
        }

        /// <summary>
        /// Distance travelled since last trip active state change
        /// </summary>
        public UInt32? GPSDistance
        {
            get { return m_GPSDistance; }
            internal set { m_GPSDistance = value; }
        }

        /// <summary>
        /// While GCD System technically does not export SessionId to external parties, we found, that for performance and debugging purposes it would be good to at least define proper interface.
        /// </summary>
        public UInt32? SessionId
        {
            get { return m_SessionId; }
            internal set { m_SessionId = value; }
        }

        /// <summary>
        /// While GCD System technically does not export AppId to external parties, we found, that for performance and debugging purposes it would be good to at least define proper interface.
        /// </summary>
        public UInt16? AppId
        {
            get { return m_AppId; }
            internal set { m_AppId = value; }
        }
        #endregion
    }
}
