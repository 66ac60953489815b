/*
 * Stores a GPS fix at one of three class levels, and each subclass adds fields to the byte form of
 * the class it derives from. ToByteArray writes the TypeID byte and then calls the virtual Write,
 * whose overrides write the base fields first. FromByteArray skips that byte and calls Read, which
 * must take the fields back in the same order. CreateFromByteArray looks at the first byte to
 * choose which class to build before filling it.
 */
using System;
using System.IO;

namespace SerTypes
{
	/// <summary>
	/// GPS fix; latitude and longitude in 1e-5 degrees (4812345 is 48.12345°). The first byte of the
	/// stored form is the type ID, so CreateFromByteArray rebuilds the right subclass.
	/// </summary>
	public class GPSPosition : IByteArrayConvertible
	{
		public GPSPosition()
		{ }

		public GPSPosition(Int32 latitude, Int32 longitude)
		{
			GPSLatitude = latitude;
			GPSLongitude = longitude;
		}

		public GPSPosition(Int32 latitude, Int32 longitude, double altitude)
			: this(latitude, longitude)
		{
			GPSAltitude = altitude;
		}

		public Int32 GPSLatitude { get; set; }
		public Int32 GPSLongitude { get; set; }
		public double GPSAltitude { get; set; }

		public override string ToString()
		{
			// Divides by 100000 and prints five decimals, so 4812345 and -1234567 give "48.12345
			// -12.34567"; the decimal separator follows the current culture.
			return string.Format("{0:0.00000} {1:0.00000}", GPSLatitude / 100000.0, GPSLongitude / 100000.0);
		}

		public static GPSPosition CreateFromByteArray(byte[] raw)
		{
			GPSPosition pos;
			switch ((SerializableTypeID)raw[0])
			{
				case SerializableTypeID.GPSPositionPrecise: pos = new GPSPositionPrecise(); break;
				case SerializableTypeID.GPSPositionWithQuality: pos = new GPSPositionWithQuality(); break;
				// Any ID other than the two subclass IDs, including one not known here, builds a
				// plain GPSPosition that reads only latitude, longitude and altitude.
				default: pos = new GPSPosition(); break;
			}
			pos.FromByteArray(raw);
			return pos;
		}

		protected virtual void Write(BinaryWriter bw)
		{
			bw.Write(GPSLatitude);
			bw.Write(GPSLongitude);
			bw.Write(GPSAltitude);
		}

		protected virtual void Read(BinaryReader br)
		{
			GPSLatitude = br.ReadInt32();
			GPSLongitude = br.ReadInt32();
			GPSAltitude = br.ReadDouble();
		}

		#region IByteArrayConvertible Members

		public virtual SerializableTypeID TypeID
		{
			get { return SerializableTypeID.GPSPosition; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// The plain form is 17 bytes: this byte, two Int32 and one double. The quality
				// form adds 2 bytes and the precise form 16 more, 35 in all, which fits the
				// one-byte length SerTypesIO writes before it.
				bw.Write((byte)TypeID);
				Write(bw);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				// Skips the type ID; the class was already chosen, so the byte is not checked
				// here.
				br.ReadByte();
				Read(br);
			}
		}

		#endregion
	}

	/// <summary>
	/// GPS fix with the number of satellites and a signal quality value (lower is better).
	/// </summary>
	public class GPSPositionWithQuality : GPSPosition
	{
		public GPSPositionWithQuality()
		{ }

		public GPSPositionWithQuality(Int32 latitude, Int32 longitude)
			: base(latitude, longitude)
		{ }

		public byte SatelliteCount { get; set; }
		public byte SignalQuality { get; set; }

		public override SerializableTypeID TypeID
		{
			get { return SerializableTypeID.GPSPositionWithQuality; }
		}

		protected override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			// Read takes these two bytes back after the base fields, in this order.
			bw.Write(SatelliteCount);
			bw.Write(SignalQuality);
		}

		protected override void Read(BinaryReader br)
		{
			base.Read(br);
			SatelliteCount = br.ReadByte();
			SignalQuality = br.ReadByte();
		}
	}

	/// <summary>
	/// Precise (RTK) GPS fix; the precise coordinates are in degrees.
	/// </summary>
	public class GPSPositionPrecise : GPSPositionWithQuality
	{
		public GPSPositionPrecise()
		{ }

		public GPSPositionPrecise(Int32 latitude, Int32 longitude)
			: base(latitude, longitude)
		{ }

		public double GPSLatitudePrecise { get; set; }
		public double GPSLongitudePrecise { get; set; }

		public override SerializableTypeID TypeID
		{
			get { return SerializableTypeID.GPSPositionPrecise; }
		}

		protected override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			bw.Write(GPSLatitudePrecise);
			bw.Write(GPSLongitudePrecise);
		}

		protected override void Read(BinaryReader br)
		{
			base.Read(br);
			GPSLatitudePrecise = br.ReadDouble();
			GPSLongitudePrecise = br.ReadDouble();
		}
	}
}
