/*
 * Holds the settings record of a project file in three versions, and each subclass appends its
 * fields after those of the class it derives from. ToByteArray and FromByteArray wrap the virtual
 * Write and Read, which must handle the fields in the same order and with the same sizes. The
 * bytes carry no type ID, so the reader has to know which class to build. The static WriteArray
 * and ReadArray store arrays of IByteArrayConvertible items inside these settings, each item with
 * its own length.
 */
using System;
using System.IO;
using DraraRen.SDK;

namespace SerTypes
{
	/// <summary>
	/// Project settings stored at the front of a project file. Units as the logfiles convert them:
	/// LayerThickness and RollingRadius in m, SegmentLength in cm.
	/// </summary>
	public class ProjectSettings : IByteArrayConvertible
	{
		public Guid UniqueID { get; set; }
		public DateTime CreationDate { get; set; }
		public DateTime StartTime { get; set; }
		public string OperatorName { get; set; }
		public string RoadwayID { get; set; }
		public string StartLocation { get; set; }
		public string Comment { get; set; }
		public string DeviceID { get; set; }
		public string PaverID { get; set; }
		public int Lift { get; set; }
		public double LayerThickness { get; set; }
		public double PavingWidth { get; set; }
		public double RollingRadius { get; set; }
		public double SpotSpace { get; set; }
		public double BeamLength { get; set; }
		public double DistanceCorrectionFactor { get; set; }
		public double SampleRate { get; set; }
		public int RowSpace { get; set; }
		public int NumberOfSensors { get; set; }
		public int SegmentLength { get; set; }
		public int StartStation { get; set; }
		public double StartStationOffset { get; set; }
		public double StationDistance { get; set; }
		public bool StationsAscending { get; set; }
		public bool ShouldIgnoreSensors { get; set; }
		public bool UseMINDSUpload { get; set; }
		public MotionDataProviders MotionDataProviderUsed { get; set; }
		public ThermalDataProviders ThermalDataProviderUsed { get; set; }
		public bool[] SensorsOffMat { get; set; }

		/// <summary>
		/// Version of the settings format: 6 for these, 7 and 8 for the subclasses.
		/// </summary>
		public virtual byte Version
		{
			get { return 6; }
		}

		#region IByteArrayConvertible Members

		public virtual SerializableTypeID TypeID
		{
			get { return SerializableTypeID.ProjectSettings; }
		}

		public byte[] ToByteArray()
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				// Unlike GPSPosition, no TypeID byte goes before the fields.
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
			// The Guid takes 16 bytes, which Read takes back with ReadBytes(16). Dates are stored
			// as Ticks only, so their Kind is lost and Read marks them as UTC.
			bw.Write(UniqueID.ToByteArray());
			bw.Write(CreationDate.Ticks);
			bw.Write(StartTime.Ticks);
			// BinaryWriter.Write(string) throws on null, so null texts are written as empty
			// strings and read back as empty, not null; each string carries its own length.
			foreach (string text in new[] { OperatorName, RoadwayID, StartLocation, Comment, DeviceID, PaverID })
				bw.Write(text ?? string.Empty);
			// The order of these array literals is the file format: Read must read the five Int32
			// values and then the nine doubles in exactly this order.
			foreach (int value in new[] { Lift, RowSpace, NumberOfSensors, SegmentLength, StartStation })
				bw.Write(value);
			foreach (double value in new[] { LayerThickness, PavingWidth, RollingRadius, SpotSpace, BeamLength,
				DistanceCorrectionFactor, SampleRate, StartStationOffset, StationDistance })
				bw.Write(value);
			bw.Write(StationsAscending);
			bw.Write(ShouldIgnoreSensors);
			bw.Write(UseMINDSUpload);
			// Each provider enum is stored as a single byte.
			bw.Write((byte)MotionDataProviderUsed);
			bw.Write((byte)ThermalDataProviderUsed);
			// A null SensorsOffMat is written as count 0 and read back as an empty array. Three
			// sensors take an Int32 count of 3 and three one-byte flags, 7 bytes.
			bool[] offMat = SensorsOffMat ?? new bool[0];
			bw.Write(offMat.Length);
			foreach (bool off in offMat)
				bw.Write(off);
		}

		protected virtual void Read(BinaryReader br)
		{
			UniqueID = new Guid(br.ReadBytes(16));
			CreationDate = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
			StartTime = new DateTime(br.ReadInt64(), DateTimeKind.Utc);
			OperatorName = br.ReadString();
			RoadwayID = br.ReadString();
			StartLocation = br.ReadString();
			Comment = br.ReadString();
			DeviceID = br.ReadString();
			PaverID = br.ReadString();
			Lift = br.ReadInt32();
			RowSpace = br.ReadInt32();
			NumberOfSensors = br.ReadInt32();
			SegmentLength = br.ReadInt32();
			StartStation = br.ReadInt32();
			LayerThickness = br.ReadDouble();
			PavingWidth = br.ReadDouble();
			RollingRadius = br.ReadDouble();
			SpotSpace = br.ReadDouble();
			BeamLength = br.ReadDouble();
			DistanceCorrectionFactor = br.ReadDouble();
			SampleRate = br.ReadDouble();
			StartStationOffset = br.ReadDouble();
			StationDistance = br.ReadDouble();
			StationsAscending = br.ReadBoolean();
			ShouldIgnoreSensors = br.ReadBoolean();
			UseMINDSUpload = br.ReadBoolean();
			MotionDataProviderUsed = (MotionDataProviders)br.ReadByte();
			ThermalDataProviderUsed = (ThermalDataProviders)br.ReadByte();
			SensorsOffMat = new bool[br.ReadInt32()];
			for (int i = 0; i < SensorsOffMat.Length; i++)
				SensorsOffMat[i] = br.ReadBoolean();
		}

		/// <summary>
		/// Writes records of an array, each with its length before it.
		/// </summary>
		protected static void WriteArray(BinaryWriter bw, IByteArrayConvertible[] items)
		{
			// A null array is written like an empty one, as count 0, so ReadArray gives back an
			// empty array rather than null.
			bw.Write(items == null ? 0 : items.Length);
			foreach (IByteArrayConvertible item in items ?? new IByteArrayConvertible[0])
			{
				byte[] bytes = item.ToByteArray();
				// Each item is preceded by its own byte length, so ReadArray can hand
				// FromByteArray exactly its bytes; a ThermalSensorInfo of 9 bytes takes 13 with
				// the length.
				bw.Write(bytes.Length);
				bw.Write(bytes);
			}
		}

		protected static T[] ReadArray<T>(BinaryReader br) where T : IByteArrayConvertible, new()
		{
			T[] items = new T[br.ReadInt32()];
			for (int i = 0; i < items.Length; i++)
			{
				// T needs a parameterless constructor because each item is created empty and then
				// filled from its bytes.
				items[i] = new T();
				items[i].FromByteArray(br.ReadBytes(br.ReadInt32()));
			}
			return items;
		}
	}

	/// <summary>
	/// Settings of file version 7 (MINDS): time zone, job, quality limits and the thermal sensors.
	/// </summary>
	public class ProjectSettingsV7 : ProjectSettings
	{
		/// <summary>
		/// Minutes to add to UTC times for the local time of the project.
		/// </summary>
		public int TimeZoneBias { get; set; }
		public double LayerThickness2 { get; set; }
		public string JobID { get; set; }
		public string CrewID { get; set; }
		public string TimeZoneID { get; set; }
		public string ReportName { get; set; }
		public string GeneratedBy { get; set; }
		public short QualityNoSegregation { get; set; }
		public short QualityModerate { get; set; }
		public double GPSAntennaOffsetFromOuterLeftSensorX { get; set; }
		public double GPSAntennaOffsetFromOuterLeftSensorY { get; set; }
		public ThermalSensorInfo[] SensorInfos { get; set; }

		public override byte Version
		{
			get { return 7; }
		}

		public override SerializableTypeID TypeID
		{
			get { return SerializableTypeID.ProjectSettingsV7; }
		}

		protected override void Write(BinaryWriter bw)
		{
			// base.Write comes first so the version 6 fields keep their place at the start and the
			// V7 fields follow them.
			base.Write(bw);
			bw.Write(TimeZoneBias);
			bw.Write(LayerThickness2);
			foreach (string text in new[] { JobID, CrewID, TimeZoneID, ReportName, GeneratedBy })
				bw.Write(text ?? string.Empty);
			// The two quality limits are Int16, 2 bytes each, and Read takes them back with
			// ReadInt16.
			bw.Write(QualityNoSegregation);
			bw.Write(QualityModerate);
			bw.Write(GPSAntennaOffsetFromOuterLeftSensorX);
			bw.Write(GPSAntennaOffsetFromOuterLeftSensorY);
			// SensorInfos ends the V7 part; ProjectSettingsV8 writes its fields after it.
			WriteArray(bw, SensorInfos);
		}

		protected override void Read(BinaryReader br)
		{
			// Read must mirror Write: the base fields first, then these in the order written
			// above.
			base.Read(br);
			TimeZoneBias = br.ReadInt32();
			LayerThickness2 = br.ReadDouble();
			JobID = br.ReadString();
			CrewID = br.ReadString();
			TimeZoneID = br.ReadString();
			ReportName = br.ReadString();
			GeneratedBy = br.ReadString();
			QualityNoSegregation = br.ReadInt16();
			QualityModerate = br.ReadInt16();
			GPSAntennaOffsetFromOuterLeftSensorX = br.ReadDouble();
			GPSAntennaOffsetFromOuterLeftSensorY = br.ReadDouble();
			SensorInfos = ReadArray<ThermalSensorInfo>(br);
		}
	}

	/// <summary>
	/// Settings of file version 8: adds the single infra red sensors.
	/// </summary>
	public class ProjectSettingsV8 : ProjectSettingsV7
	{
		public SingleIRSensorInfo[] SingleSensorInfos { get; set; }

		/// <summary>
		/// Screed widths in mm.
		/// </summary>
		public Int32 BaseScreedWidth { get; set; }
		public Int32 FixScreedWidthLeft { get; set; }
		public Int32 FixScreedWidthRight { get; set; }

		public override byte Version
		{
			get { return 8; }
		}

		public override SerializableTypeID TypeID
		{
			get { return SerializableTypeID.ProjectSettingsV8; }
		}

		protected override void Write(BinaryWriter bw)
		{
			base.Write(bw);
			// The single sensor array comes first, then the three widths as Int32 values.
			WriteArray(bw, SingleSensorInfos);
			bw.Write(BaseScreedWidth);
			bw.Write(FixScreedWidthLeft);
			bw.Write(FixScreedWidthRight);
		}

		protected override void Read(BinaryReader br)
		{
			base.Read(br);
			// ReadArray builds each SingleIRSensorInfo with its parameterless constructor and
			// fills it from its length-prefixed bytes.
			SingleSensorInfos = ReadArray<SingleIRSensorInfo>(br);
			BaseScreedWidth = br.ReadInt32();
			FixScreedWidthLeft = br.ReadInt32();
			FixScreedWidthRight = br.ReadInt32();
		}
	}
}
