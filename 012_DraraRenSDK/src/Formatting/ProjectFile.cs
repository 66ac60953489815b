using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DraraRen.SDK.Logging;
using SerTypes;

namespace DraraRen.SDK.Formatting
{
	/// <summary>
	/// A whole project file (.paveproj) in memory. Layout as ProjectFileStream writes it: the header
	/// "PaveProj0002", the settings record at offset 12, zeros up to offset 100000, then the data
	/// records.
	/// </summary>
	public class ProjectFile
	{
		private const string c_Header = "PaveProj0002";
		private const int c_DataStart = 100000;

		public string Filename { get; set; }
		public ProjectSettings ProjectSettings { get; set; }
		public List<ThermalRow> ThermalData { get; set; } = new List<ThermalRow>();
		public List<PaveEvent> PaveEvents { get; set; } = new List<PaveEvent>();
		public List<PaveEventV2> PaveEventsV2 { get; set; } = new List<PaveEventV2>();
		public List<WeatherData> WeatherData { get; set; } = new List<WeatherData>();
		public List<Thickness> Thickness { get; set; } = new List<Thickness>();

		/// <summary>
		/// Single infra red spots by sensor ID.
		/// </summary>
		public Dictionary<byte, List<SingleIRSpot>> SingleTemperatures { get; set; } = new Dictionary<byte, List<SingleIRSpot>>();

		public static ProjectFile Read(string fileName)
		{
			return Read(fileName, null);
		}

		/// <summary>
		/// Reads the file, calling onProgress as the percentage grows and at the end with
		/// IsCompleted set; the status's ExecutionInstance is the ProjectFile.
		/// </summary>
		public static ProjectFile Read(string fileName, OnProgressDelegate onProgress)
		{
			ProjectFile file = new ProjectFile { Filename = fileName };
			AsyncOperationStatus status = new AsyncOperationStatus(file);

			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(fileName)))
			{
				file.ProjectSettings = ReadSettings(ms);
				status.SetPositionAt100Percent(ms.Length - c_DataStart);
				ms.Position = Math.Min(ms.Length, c_DataStart);
				BinaryFormatter formatter = new SerTypesSerializer(ms);
				while (ms.Position < ms.Length)
				{
					file.Add(formatter.Deserialize());
					byte percent = status.PercentSucceeded;
					status.SetProgress(ms.Position - c_DataStart);
					if (onProgress != null && percent != status.PercentSucceeded)
						onProgress(status);
				}
			}

			status.SetProgress((byte)100);
			status.SetIsCompleted();
			if (onProgress != null)
				onProgress(status);
			return file;
		}

		/// <summary>
		/// Reads only the settings; null if the file cannot be read as a project file.
		/// </summary>
		public static ProjectSettings ReadProjectMetaInfo(string fileName)
		{
			try
			{
				using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
					return ReadSettings(fs);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes the project to fileName, replacing the file.
		/// </summary>
		public static void Write(string fileName, ProjectFile projectFile)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				byte[] header = Encoding.ASCII.GetBytes(c_Header);
				fs.Write(header, 0, header.Length);
				new SerTypesSerializer(fs).Serialize(projectFile.ProjectSettings);
				fs.Write(new byte[c_DataStart - fs.Position], 0, (int)(c_DataStart - fs.Position));

				BinaryFormatter formatter = new SerTypesSerializer(fs);
				List<object> records = new List<object>();
				records.AddRange(projectFile.PaveEvents);
				records.AddRange(projectFile.PaveEventsV2);
				records.AddRange(projectFile.WeatherData);
				foreach (List<SingleIRSpot> spots in projectFile.SingleTemperatures.Values)
					records.AddRange(spots);
				records.AddRange(projectFile.Thickness);
				records.AddRange(projectFile.ThermalData);
				foreach (object record in records)
					formatter.Serialize(record);
			}
		}

		private static ProjectSettings ReadSettings(Stream stream)
		{
			byte[] header = new byte[c_Header.Length];
			stream.Read(header, 0, header.Length);
			if (Encoding.ASCII.GetString(header) != c_Header)
				throw new SerializationException("The file is no project file.", null);

			return new SerTypesSerializer(stream).Deserialize() as ProjectSettings;
		}

		private void Add(object record)
		{
			if (record is ThermalRow row)
				ThermalData.Add(row);
			else if (record is PaveEventV2 eventV2)
				PaveEventsV2.Add(eventV2);
			else if (record is PaveEvent paveEvent)
				PaveEvents.Add(paveEvent);
			else if (record is WeatherData weather)
				WeatherData.Add(weather);
			else if (record is Thickness thickness)
				Thickness.Add(thickness);
			else if (record is SingleIRSpot spot)
			{
				if (!SingleTemperatures.ContainsKey(spot.SensorID))
					SingleTemperatures[spot.SensorID] = new List<SingleIRSpot>();
				SingleTemperatures[spot.SensorID].Add(spot);
			}
		}
	}
}
