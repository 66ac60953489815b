/*
 * Defines the record types stored in project files: paving events, single infra red readings,
 * sensor descriptions, thickness measurements and a delivery bill kept as raw bytes. Each type
 * turns itself into bytes with ToByteArray and back with FromByteArray. The bytes hold only the
 * fields, with no type ID, and reading must take them in the order they were written. Timestamps
 * are stored as Ticks and come back marked as UTC; records with a timestamp also expose it as
 * CreationDateTime.
 */
using System;
using System.IO;
using DraraRen.SDK;

namespace SerTypes
{
	/// <summary>
	/// Paving event (start, stop ...) of the first format.
	/// </summary>
	public class PaveEvent : IByteArrayConvertible, IHasTimeStamp
	{
		public DateTime TimeStamp { get; set; }
		public PaveEvents EventNr { get; set; }

		#region IByteArrayConvertible Members

		public virtual SerializableTypeID TypeID
		{
			get { return SerializableTypeID.PaveEvent; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// A PaveEvent takes 12 bytes: 8 for the Ticks and 4 for the event number;
				// PaveEventV2 appends its text through the virtual Write.
				Write(bw);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
				Read(br);
		}

		#endregion

		protected virtual void Write(BinaryWriter bw)
		{
			bw.Write(TimeStamp.Ticks);
			// The event enum is stored as an Int32 and cast back as read, so a number with no
			// named value stays as that number.
			bw.Write((Int32)EventNr);
		}

		protected virtual void Read(BinaryReader br)
		{
			TimeStamp = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
			EventNr = (PaveEvents)br.ReadInt32();
		}

		public DateTime CreationDateTime
		{
			get { return TimeStamp; }
		}
	}

	/// <summary>
	/// Paving event with a text.
	/// </summary>
	public class PaveEventV2 : PaveEvent
	{
		/// <summary>
		/// Starts empty so that a PaveEventV2 whose Text was never set can still be written.
		/// </summary>
		private string m_Text = string.Empty;

		public string Text
		{
			get { return m_Text; }
			// A null text becomes empty because BinaryWriter.Write(string) throws on null.
			// ReadString never returns null either, so Text is never null.
			set { m_Text = value ?? string.Empty; }
		}

		/// <summary>
		/// ProjectFile.Add tests for PaveEventV2 before PaveEvent, because every PaveEventV2 is
		/// also a PaveEvent and would otherwise land in PaveEvents.
		/// </summary>
		public override SerializableTypeID TypeID
		{
			get { return SerializableTypeID.PaveEventV2; }
		}

		protected override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			// The text is written after the base fields, so Read must call base.Read before
			// ReadString.
			bw.Write(m_Text);
		}

		protected override void Read(BinaryReader br)
		{
			base.Read(br);
			m_Text = br.ReadString();
		}
	}

	/// <summary>
	/// Asphalt delivery bill; no member of it is read, its payload is kept as stored.
	/// </summary>
	public class AsphaltDeliveryBill : IByteArrayConvertible
	{
		private byte[] m_Raw = new byte[0];

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.AsphaltDeliveryBill; }
		}

		public byte[] ToByteArray()
		{
			// Returns the stored array itself, not a copy; before any FromByteArray it is empty.
			return m_Raw;
		}

		public void FromByteArray(byte[] raw)
		{
			// Keeps the passed array as it is, so writing the bill back gives exactly the bytes
			// that were read.
			m_Raw = raw;
		}
	}

	/// <summary>
	/// One reading of a single infra red sensor: distance in cm, IRValue in tenths of a degree.
	/// </summary>
	public class SingleIRSpot : IByteArrayConvertible, IHasTimeStamp, ICloneable
	{
		public DateTime TimeStamp { get; set; }
		public Int32 Distance { get; set; }
		public Int16 IRValue { get; set; }
		public byte SensorID { get; set; }

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.SingleIRSpot; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Takes 15 bytes: Ticks 8, Distance 4, IRValue 2 and SensorID 1; an IRValue of 235
				// stands for 23.5 degrees.
				bw.Write(TimeStamp.Ticks);
				bw.Write(Distance);
				bw.Write(IRValue);
				bw.Write(SensorID);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				TimeStamp = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
				Distance = br.ReadInt32();
				IRValue = br.ReadInt16();
				SensorID = br.ReadByte();
			}
		}

		public object Clone()
		{
			// All fields are value types, so the shallow copy shares nothing with the original.
			return MemberwiseClone();
		}

		public DateTime CreationDateTime
		{
			get { return TimeStamp; }
		}
	}

	/// <summary>
	/// Address, place in the thermal row and status of one sensor of the thermal array.
	/// </summary>
	public class ThermalSensorInfo : IByteArrayConvertible
	{
		public UInt32 Address { get; set; }
		public Int32 IndexInThermalRow { get; set; }
		public SensorStatus SensorStatus { get; set; }

		public virtual SerializableTypeID TypeID
		{
			get { return SerializableTypeID.ThermalSensorInfo; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Takes 9 bytes: Address 4, IndexInThermalRow 4 and the status as one byte.
				bw.Write(Address);
				bw.Write(IndexInThermalRow);
				bw.Write((byte)SensorStatus);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				Address = br.ReadUInt32();
				IndexInThermalRow = br.ReadInt32();
				SensorStatus = (SensorStatus)br.ReadByte();
			}
		}
	}

	/// <summary>
	/// Address, status and mounting location of one single infra red sensor.
	/// </summary>
	public class SingleIRSensorInfo : IByteArrayConvertible
	{
		private string m_MountingLocation = string.Empty;

		public UInt32 Address { get; set; }
		public SensorStatus SensorStatus { get; set; }

		public string MountingLocation
		{
			get { return m_MountingLocation; }
			// Kept non-null because Write(string) throws on null; an empty location is stored as a
			// single zero length byte.
			set { m_MountingLocation = value ?? string.Empty; }
		}

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.SingleIRSensorInfo; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Address takes 4 bytes and the status 1 byte, followed by the length-prefixed
				// location.
				bw.Write(Address);
				bw.Write((byte)SensorStatus);
				bw.Write(m_MountingLocation);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				Address = br.ReadUInt32();
				SensorStatus = (SensorStatus)br.ReadByte();
				m_MountingLocation = br.ReadString();
			}
		}
	}

	/// <summary>
	/// One paving thickness measurement (PaveTM): thickness, temperatures and screed widths of
	/// both sides with position and paved area.
	/// </summary>
	public class Thickness : IByteArrayConvertible, IHasTimeStamp
	{
		public DateTime TimeStamp { get; set; }
		public DateTime TimeStampGPS { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
		public double Distance { get; set; }
		public double Area { get; set; }
		public double ThicknessLeft { get; set; }
		public double ThicknessRight { get; set; }
		public double ThicknessAverage { get; set; }
		public double TemperatureLeft { get; set; }
		public double TemperatureRight { get; set; }
		public double ScreedWidthLeft { get; set; }
		public double ScreedWidthRight { get; set; }
		public double ScreedWidthFixed { get; set; }

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.Thickness; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Two Ticks and 13 doubles make 120 bytes; the array literal fixes the order in
				// which FromByteArray must read the doubles.
				bw.Write(TimeStamp.Ticks);
				bw.Write(TimeStampGPS.Ticks);
				foreach (double value in new[] { Latitude, Longitude, Altitude, Distance, Area, ThicknessLeft, ThicknessRight,
					ThicknessAverage, TemperatureLeft, TemperatureRight, ScreedWidthLeft, ScreedWidthRight, ScreedWidthFixed })
					bw.Write(value);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				TimeStamp = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
				// TimeStampGPS is read second, matching its place after TimeStamp in ToByteArray.
				TimeStampGPS = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
				Latitude = br.ReadDouble();
				Longitude = br.ReadDouble();
				Altitude = br.ReadDouble();
				Distance = br.ReadDouble();
				Area = br.ReadDouble();
				ThicknessLeft = br.ReadDouble();
				ThicknessRight = br.ReadDouble();
				ThicknessAverage = br.ReadDouble();
				TemperatureLeft = br.ReadDouble();
				TemperatureRight = br.ReadDouble();
				ScreedWidthLeft = br.ReadDouble();
				ScreedWidthRight = br.ReadDouble();
				ScreedWidthFixed = br.ReadDouble();
			}
		}

		public DateTime CreationDateTime
		{
			get { return TimeStamp; }
		}
	}
}
