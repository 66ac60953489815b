/*
 * One row of thermal measurements: an array of spot values together with the distance, speed,
 * time, GPS fix, weather record and variable screed widths recorded with it. The constructor is
 * public, and after it runs nothing about the row can change except the contents of the array.
 */
using System;
using System.Runtime.Serialization;

namespace CybeNor.SDK.WCF.Contracts {
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CybeNor.SDK.WCF")]
	public class ThermalRowInfo {
		[DataMember(Name = "Id")]
		int m_Id;
		[DataMember(Name = "Distance")]
		int m_Distance;
		[DataMember(Name = "GPSPosition")]
		GPSPositionInfo m_GPSPosition;
		[DataMember(Name = "Speed")]
		short m_Speed;
		/// <summary>
		/// The array length is neither fixed nor checked here, so code that reads Spots[3] needs a
		/// row with at least four entries and must also handle null.
		/// </summary>
		[DataMember(Name = "Spots")]
		short[] m_Spots;
		[DataMember(Name = "TimeStamp")]
		DateTime m_TimeStampUTC;
		[DataMember(Name = "VarioScreedWidthLeft")]
		ushort m_VarioScreedWidthLeft;
		[DataMember(Name = "VarioScreedWidthRight")]
		ushort m_VarioScreedWidthRight;
		[DataMember(Name = "WeatherData")]
		WeatherDataInfo m_WeatherData;

		private ThermalRowInfo() {
		}

		public ThermalRowInfo(int id, DateTime timeStampUtc, short[] spots, int distance,
			short speed, GPSPositionInfo gpsPos, ushort varioScreedWidthLeft, ushort varioScreedWidthRight,
			WeatherDataInfo weatherData) {
			m_Id = id;
			m_Distance = distance;
			m_GPSPosition = gpsPos;
			m_Speed = speed;
			// Keeps the caller's array rather than a copy, so later changes made through either
			// reference show in Spots.
			m_Spots = spots;
			m_TimeStampUTC = timeStampUtc;
			m_VarioScreedWidthLeft = varioScreedWidthLeft;
			m_VarioScreedWidthRight = varioScreedWidthRight;
			m_WeatherData = weatherData;
		}

		public int Id {
			get { return m_Id; }
		}

		public int Distance {
			get { return m_Distance; }
		}

		public GPSPositionInfo GPSPosition {
			get { return m_GPSPosition; }
		}

		public short Speed {
			get { return m_Speed; }
		}

		public short[] Spots {
			get { return m_Spots; }
		}

		public DateTime TimeStampUTC {
			get { return m_TimeStampUTC; }
		}

		public ushort VarioScreedWidthLeft {
			get { return m_VarioScreedWidthLeft; }
		}

		public ushort VarioScreedWidthRight {
			get { return m_VarioScreedWidthRight; }
		}

		public WeatherDataInfo WeatherData {
			get { return m_WeatherData; }
		}
	}
}
