/*
 * Odometer sample that ties a distance and speed reading to the time, GPS fix and weather record
 * it was taken with. Instances come only from the SDK's internal constructor or from the
 * serializer, and nothing outside the SDK assembly can change them afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class OdometerDataInfo {
		[DataMember(Name = "Id")]
		int m_Id;
		[DataMember(Name = "TimestampUTC")]
		DateTime m_TimestampUTC;
		[DataMember(Name = "GPSPosition")]
		GPSPositionInfo m_GPSPosition;
		[DataMember(Name = "Distance")]
		int m_Distance;
		[DataMember(Name = "Speed")]
		short m_Speed;
		[DataMember(Name = "WeatherData")]
		WeatherDataInfo m_WeatherData;

		private OdometerDataInfo() {
		}

		/// <summary>
		/// Keeps the nested GPS and weather objects by reference and does not check them for null,
		/// so either property can return null.
		/// </summary>
		internal OdometerDataInfo(int id, DateTime timestampUTC, GPSPositionInfo gpsPos, int distance, short speed, WeatherDataInfo weatherData) {
			m_Id = id;
			m_TimestampUTC = timestampUTC;
			m_GPSPosition = gpsPos;
			m_Distance = distance;
			m_Speed = speed;
			m_WeatherData = weatherData;
		}

		public int Id {
			get { return m_Id; }
		}

		public DateTime TimestampUTC {
			get { return m_TimestampUTC; }
		}

		public GPSPositionInfo GPSPosition {
			get { return m_GPSPosition; }
		}

		public int Distance {
			get { return m_Distance; }
		}

		public short Speed {
			get { return m_Speed; }
		}

		public WeatherDataInfo WeatherData {
			get { return m_WeatherData; }
		}
	}
}
