/*
 * Carries one weather sample tied to a timestamp, a distance and an optional GPS position. It
 * converts the sample to and from the byte payload that SerTypesSerializer wraps in a record.
 * ToByteArray and FromByteArray must keep the same field order, which differs from declaration
 * order, because the payload carries no field tags.
 */
using System;
using System.IO;

namespace SerTypes
{
	public class WeatherData : IByteArrayConvertible, IHasTimeStamp, System.ICloneable
	{
		#region Fields

		private DateTime m_TimeStamp;
		private Int32 m_Distance;
		private GPSPosition m_GPSPosition;
		private Int16 m_WindSpeed;
		private Int16 m_AirPressure;
		private Int16 m_AirTemperature;
		private Int16 m_AirHumidity;
		
		#endregion

		#region Properties

		public Int16 AirHumidity
		{
			get { return m_AirHumidity; }
			set { m_AirHumidity = value; }
		}

		public Int16 AirTemperature
		{
			get { return m_AirTemperature; }
			set { m_AirTemperature = value; }
		}

		public Int16 AirPressure
		{
			get { return m_AirPressure; }
			set { m_AirPressure = value; }
		}

		public Int16 WindSpeed
		{
			get { return m_WindSpeed; }
			set { m_WindSpeed = value; }
		}

		public GPSPosition GPSPosition
		{
			get { return m_GPSPosition; }
			set { m_GPSPosition = value; }
		}

		/// <summary>
		/// Creation time, defined by source of data (logger).
		/// </summary>
		public DateTime TimeStamp
		{
			get { return m_TimeStamp; }
			set { m_TimeStamp = value; }
		}

		/// <summary>
		/// Distance between start of measurement and (0,0)-Position (cm).
		/// </summary>
		public Int32 Distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}
		#endregion

		public override string ToString()
		{
			// Temperature is shown divided by 10 and humidity by 100; e.g. 215 prints 21.5°C and
			// 4500 prints 45%. Distance, wind speed and pressure print as stored.
			return string.Format("Weather Dst:{0}cm, {1}m/s, {2}hPa, {3}°C, {4}%", 
				m_Distance,
				m_WindSpeed,
				m_AirPressure,
				m_AirTemperature/10.0,
				m_AirHumidity/100.0);
		}

		#region IByteArrayConvertible Members

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.WeatherData; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Layout: ticks (8 bytes), then humidity, pressure and temperature (2 each), then
				// distance (4), then a GPS length byte plus the GPS bytes, then wind speed (2).
				// Without GPS the payload is 21 bytes. Only the ticks are stored, not the
				// DateTimeKind.
				bw.Write(m_TimeStamp.Ticks);
				bw.Write(m_AirHumidity);
				bw.Write(m_AirPressure);
				bw.Write(m_AirTemperature);
				bw.Write(m_Distance);
				
				if (m_GPSPosition == null)
				{
					// A zero length byte marks an absent GPS position, so the reader knows to skip
					// straight to wind speed.
					bw.Write((byte)0);
				}
				else
				{
					byte[] bytes = m_GPSPosition.ToByteArray();
					bw.Write((byte)bytes.Length);
					bw.Write(bytes, 0, bytes.Length);
				}

				bw.Write(m_WindSpeed);

				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (MemoryStream ms = new MemoryStream(raw))
			using (BinaryReader br = new BinaryReader(ms))
			{
				// The timestamp is always restored with DateTimeKind.Utc, whatever kind it had
				// when it was written.
				m_TimeStamp = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
				m_AirHumidity = br.ReadInt16();
				m_AirPressure = br.ReadInt16();
				m_AirTemperature = br.ReadInt16();
				m_Distance = br.ReadInt32();
				
				byte gpsLen = br.ReadByte();
				
				// When the length byte is 0 the GPS field is not assigned here, so it keeps
				// whatever this instance held before.
				if (gpsLen > 0)
				{
					byte[] bytes = new byte[gpsLen];
					br.Read(bytes, 0, bytes.Length);
					m_GPSPosition = GPSPosition.CreateFromByteArray(bytes);
				}

				m_WindSpeed = br.ReadInt16();	
			}
		}

		#endregion

		#region IHasTimeStamp Members

		/// <summary>
		/// Returns the same timestamp as TimeStamp for the IHasTimeStamp interface.
		/// </summary>
		public DateTime CreationDateTime
		{
			get { return m_TimeStamp; }
		}

		#endregion
		
		#region ICloneable members

		/// <summary>
		/// Shallow clone of weather data instance (the GPS position is shared)
		/// </summary>
		public object Clone()
		{
			WeatherData data = new WeatherData();
			data.m_AirHumidity = this.m_AirHumidity;
			data.m_AirPressure = this.m_AirPressure;
			data.m_AirTemperature = this.m_AirTemperature;
			data.Distance = this.m_Distance;
			data.m_GPSPosition = this.m_GPSPosition;
			data.m_TimeStamp = this.m_TimeStamp;
			data.m_WindSpeed = this.m_WindSpeed;

			return data;
		}

		#endregion
	}
}
