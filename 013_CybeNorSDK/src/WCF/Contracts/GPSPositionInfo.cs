/*
 * Immutable GPS fix carried over the WCF data contract: the SDK fills it through the internal
 * constructor, and the serializer reads and writes the private fields under the listed wire names,
 * so outside code only reads it through get-only properties.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class GPSPositionInfo {
		[DataMember(Name = "TimestampUTC")]
		DateTime m_TimestampUTC;

		[DataMember(Name = "Latitude")]
		double m_Latitude;
		[DataMember(Name = "Longitude")]
		double m_Longitude;
		[DataMember(Name = "Altitude")]
		double m_Altitude;
		[DataMember(Name = "SignalQuality")]
		byte m_SignalQuality;
		[DataMember(Name = "SatelliteCount")]
		byte m_SatelliteCount;
		
		private GPSPositionInfo() {
		}

		internal GPSPositionInfo(DateTime timestampUTC, double latitude, double longitude, double altitude, byte signalQuality, byte satCount) {
			m_TimestampUTC = timestampUTC;
			m_Latitude = latitude;
			m_Longitude = longitude;
			m_Altitude = altitude;
			m_SignalQuality = signalQuality;
			m_SatelliteCount = satCount;
		}

		public DateTime TimestampUTC {
			get { return m_TimestampUTC; }
		}

		public double Latitude {
			get { return m_Latitude; }
		}

		public double Longitude {
			get { return m_Longitude; }
		}

		public double Altitude {
			get { return m_Altitude; }
		}

		/// <summary>
		/// Exposed as double although stored as a byte, so a stored 3 reads as 3.0; SatelliteCount
		/// is widened the same way.
		/// </summary>
		public double SignalQuality {
			get { return m_SignalQuality; }
		}

		public double SatelliteCount {
			get { return m_SatelliteCount; }
		}
	}
}
