/*
 * Weather record with wind speed, air pressure, temperature and humidity stored as 16-bit integers
 * and tied to a time, a distance and a GPS fix. Other contracts embed it next to their own
 * readings. Only the SDK creates instances, through the internal constructor.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class WeatherDataInfo {
		[DataMember(Name = "Id")]
		int m_Id;
		[DataMember(Name = "TimestampUTC")]
		DateTime m_TimestampUTC;
		[DataMember(Name = "Distance")]
		int m_Distance;
		[DataMember(Name = "GPSPosition")]
		GPSPositionInfo m_GPSPosition;
		/// <summary>
		/// Each reading is a short, ranging from -32768 to 32767, so any scaling to real units
		/// happens outside this class.
		/// </summary>
		[DataMember(Name = "WindSpeed")]
		short m_WindSpeed;
		[DataMember(Name = "AirPressure")]
		short m_AirPressure;
		[DataMember(Name = "AirTemperature")]
		short m_AirTemperature;
		[DataMember(Name = "AirHumidity")]
		short m_AirHumidity;

		private WeatherDataInfo() {
		}

		/// <summary>
		/// The parameter is named datetimeUTC but fills the TimestampUTC member; no conversion to
		/// UTC happens here.
		/// </summary>
		internal WeatherDataInfo(int id, DateTime datetimeUTC, int distance, GPSPositionInfo gpsPos,
			short windSpeed, short airPressure, short airTemperature, short airHumidity) {
			m_Id = id;
			m_TimestampUTC = datetimeUTC;
			m_Distance = distance;
			m_GPSPosition = gpsPos;
			m_WindSpeed = windSpeed;
			m_AirPressure = airPressure;
			m_AirTemperature = airTemperature;
			m_AirHumidity = airHumidity;
		}

		public int Id {
			get { return m_Id; }
		}

		public DateTime TimestampUTC {
			get { return m_TimestampUTC; }
		}

		public int Distance {
			get { return m_Distance; }
		}

		public GPSPositionInfo GPSPosition {
			get { return m_GPSPosition; }
		}

		public short WindSpeed {
			get { return m_WindSpeed; }
		}

		public short AirPressure {
			get { return m_AirPressure; }
		}

		public short AirTemperature {
			get { return m_AirTemperature; }
		}

		public short AirHumidity {
			get { return m_AirHumidity; }
		}
	}
}
