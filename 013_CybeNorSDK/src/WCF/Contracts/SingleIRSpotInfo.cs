/*
 * One infrared reading from a single sensor at a given distance, with the GPS fix and weather
 * record that belong to it. Unlike most contracts here, its constructor is public, so client code
 * can build instances too.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class SingleIRSpotInfo {
		[DataMember(Name = "Id")]
		int m_Id;
		[DataMember(Name = "Distance")]
		int m_Distance;
		[DataMember(Name = "SensorId")]
		byte m_SensorId;
		[DataMember(Name = "IRValue")]
		short m_IRValue;
		/// <summary>
		/// The wire name is "TimeStamp", not the "TimestampUTC" used by the GPS, odometer and
		/// weather contracts, so messages must spell it this way.
		/// </summary>
		[DataMember(Name = "TimeStamp")]
		DateTime m_TimeStampUTC;
		[DataMember(Name = "GPSPosition")]
		GPSPositionInfo m_GPSPosition;
		[DataMember(Name = "WeatherData")]
		WeatherDataInfo m_WeatherData;

		private SingleIRSpotInfo() {
		}

		/// <summary>
		/// Stores the arguments as given; gpsPos and weatherData may be null.
		/// </summary>
		public SingleIRSpotInfo(int id, DateTime timeStampUtc, int distance, GPSPositionInfo gpsPos, byte sensorId, short irValue, WeatherDataInfo weatherData) {
			m_Id = id;
			m_Distance = distance;
			m_SensorId = sensorId;
			m_IRValue = irValue;
			m_TimeStampUTC = timeStampUtc;
			m_GPSPosition = gpsPos;
			m_WeatherData = weatherData;
		}

		public int Id {
			get { return m_Id; }
		}

		public int Distance {
			get { return m_Distance; }
		}

		public byte SensorId {
			get { return m_SensorId; }
		}

		public short IRValue {
			get { return m_IRValue; }
		}

		public DateTime TimeStampUTC {
			get { return m_TimeStampUTC; }
		}

		public GPSPositionInfo GPSPosition {
			get { return m_GPSPosition; }
		}

		public WeatherDataInfo WeatherData {
			get { return m_WeatherData; }
		}
	}
}
