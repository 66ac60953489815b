using System;
using System.IO;

namespace SerTypes
{
	/// <summary>
	/// One row of the thermal bar: spots in tenths of a degree, distance in cm, speed in cm/s,
	/// vario screed widths in mm.
	/// </summary>
	public class ThermalRow : IByteArrayConvertible, IHasTimeStamp
	{
		/// <summary>
		/// Spot value marking a reading as invalid.
		/// </summary>
		public const Int16 InvalidIRValue = Int16.MinValue;

		public DateTime TimeStamp { get; set; }
		public Int32 Distance { get; set; }
		public Int16 Speed { get; set; }
		public Int16[] Spots { get; set; }
		public GPSPosition GPSPosition { get; set; }
		public UInt16 VarioScreedWidthLeft { get; set; }
		public UInt16 VarioScreedWidthRight { get; set; }

		#region IByteArrayConvertible Members

		public SerializableTypeID TypeID
		{
			get { return SerializableTypeID.ThermalRow; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				bw.Write(TimeStamp.Ticks);
				bw.Write(Distance);
				bw.Write(Speed);
				bw.Write(VarioScreedWidthLeft);
				bw.Write(VarioScreedWidthRight);
				Int16[] spots = Spots ?? new Int16[0];
				bw.Write(spots.Length);
				foreach (Int16 spot in spots)
					bw.Write(spot);
				SerTypesIO.WriteGPS(bw, GPSPosition);
				return ms.ToArray();
			}
		}

		public void FromByteArray(byte[] raw)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(raw)))
			{
				TimeStamp = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
				Distance = br.ReadInt32();
				Speed = br.ReadInt16();
				VarioScreedWidthLeft = br.ReadUInt16();
				VarioScreedWidthRight = br.ReadUInt16();
				Spots = new Int16[br.ReadInt32()];
				for (int i = 0; i < Spots.Length; i++)
					Spots[i] = br.ReadInt16();
				GPSPosition = SerTypesIO.ReadGPS(br);
			}
		}

		#endregion

		public DateTime CreationDateTime
		{
			get { return TimeStamp; }
		}
	}

	/// <summary>
	/// Writes and reads an optional GPS position with a one-byte length
	/// (0 meaning none), as WeatherData stores it.
	/// </summary>
	internal static class SerTypesIO
	{
		public static void WriteGPS(BinaryWriter bw, GPSPosition gps)
		{
			byte[] bytes = gps == null ? new byte[0] : gps.ToByteArray();
			bw.Write((byte)bytes.Length);
			bw.Write(bytes);
		}

		public static GPSPosition ReadGPS(BinaryReader br)
		{
			byte len = br.ReadByte();
			return len == 0 ? null : GPSPosition.CreateFromByteArray(br.ReadBytes(len));
		}
	}
}
