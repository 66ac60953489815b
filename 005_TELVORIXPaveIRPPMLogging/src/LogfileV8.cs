/*
 * Extends the version 7 logfile with per-sensor single IR information. That information is read in
 * ApplyProjectSettings and written in PopulateProjectSettingsToBeWritten. When writing, the
 * logfile's fields are copied into a ProjectSettingsV8 with unit conversions, the off-mat sensor
 * list becomes a flag array, and the version 7 fields and the sensor infos follow. toJson renders
 * the whole logfile as one JSON-like object by string concatenation, delegating sample rows to
 * getJsonDataString and single IR spot lists to getJsonIRSpots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Web;
using TELVORIX.PaveIR.PPM.SDK;
using DraraRen.SDK;

namespace TELVORIX.PaveIR.PPM.Logging
{
    // all previous functionality will remain in v7 and then the individual ir sensors are added
    [DebuggerDisplay("LogfileV8 (file version = {Version})")]
	public class LogfileV8 : LogfileV7, ILogfileV8
	{
		/// <summary>
		/// Stays null until it is set directly or loaded from V8 settings.
		/// </summary>
		SerTypes.SingleIRSensorInfo[] m_SingleIRSensorInfos;
		public LogfileV8()
		{
			// Every new instance is stamped 8.0. The splitter then overwrites this with the
			// source's Version.
			this.Version = new Version(8, 0);
		}

		#region  ILogfileV8

		public SerTypes.SingleIRSensorInfo[] SingleIRSensorInfos { get => m_SingleIRSensorInfos; set => m_SingleIRSensorInfos = value; }

		/// <summary>
		/// We override the Serialization/Deserialization methods in order to ease the implementation of new versions
		/// when the file format will have new data
		/// </summary>
		/// <param name="draraRenSettings"></param>
		public override void ApplyProjectSettings(SerTypes.ProjectSettings draraRenSettings)
		{
			// The base class applies the older fields first. The single IR infos are taken only
			// when the settings really are ProjectSettingsV8; otherwise the current value is kept.
			base.ApplyProjectSettings(draraRenSettings);

			if (draraRenSettings is SerTypes.ProjectSettingsV8 settingsV7)
			{
				this.m_SingleIRSensorInfos = settingsV7.SingleSensorInfos;
			}
		}

		/// <summary>
		/// Several values change units or names on the way out. LayerThickness and RollingRadius
		/// are divided by 100, so 5 becomes 0.05. SegmentLength is multiplied by 100 and truncated
		/// to an int, so 2.5 becomes 250. StartStation and SampleRate (as RowSpace) are truncated
		/// to int. MeasureHeight is written as BeamLength and SensorDistance as SpotSpace.
		/// </summary>
		protected override object PopulateProjectSettingsToBeWritten()
		{
			// copy all fields
			SerTypes.ProjectSettingsV8 draraRenSettings = new SerTypes.ProjectSettingsV8
			{
				Comment = Comment,
				CreationDate = CreationDate,
				DeviceID = DeviceID,
				DistanceCorrectionFactor = DistanceCorrectionFactor,
				LayerThickness = LayerThickness / 100.0,
				Lift = Lift,
				BeamLength = MeasureHeight,
				MotionDataProviderUsed = MotionDataProviderUsed,
				NumberOfSensors = NumberOfSensors,
				OperatorName = OperatorName,
				PaverID = PaverID,
				PavingWidth = PavingWidth,
				RollingRadius = RollingRadius / 100.0,
				RowSpace = (int)SampleRate,             // SampleRate copied also
				SampleRate = SampleRate,
				SegmentLength = (int)(SegmentLength * 100.0),      // convert from meters to centimeters
				ShouldIgnoreSensors = ShouldIgnoreSensors,
				SpotSpace = SensorDistance,
				StartTime = StartTime,
				ThermalDataProviderUsed = ThermalDataProviderUsed,
				UniqueID = UniqueID,
				UseMINDSUpload = UseMINDSUpload,
				RoadwayID = RoadwayID,
				StartLocation = StartLocation,
				StartStation = (int)StartStation,
				StartStationOffset = StartStationOffset,
				StationDistance = StationDistance,
				StationsAscending = StationsAscending,

				SensorsOffMat = new bool[NumberOfSensors] // copy the content to an array of false flags
			};
			// The flag array starts all false with NumberOfSensors entries. Each listed sensor's
			// Index sets its flag, and out-of-range indices are skipped: with 4 sensors and
			// off-mat indices 1 and 7, the result is [false, true, false, false].
			if (SensorsOffMat != null)
			{
				foreach (SensorOffMat s in SensorsOffMat)
				{
					int index = s.Index;
					if (index >= 0 && index < draraRenSettings.SensorsOffMat.Length)
					{
						draraRenSettings.SensorsOffMat[index] = true;
					}
				}
			}
			// copy the fields introduced in file version 7
			draraRenSettings.TimeZoneBias = TimeZoneBias;
			draraRenSettings.LayerThickness2 = LayerThickness2;
			draraRenSettings.JobID = JobID;
			draraRenSettings.CrewID = CrewID;
			draraRenSettings.TimeZoneID = TimeZoneID;
			draraRenSettings.QualityNoSegregation = QualityNoSegregation;
			draraRenSettings.QualityModerate = QualityModerate;
			draraRenSettings.ReportName = ReportName;
			draraRenSettings.GeneratedBy = GeneratedBy;
			draraRenSettings.GPSAntennaOffsetFromOuterLeftSensorX = GPSAntennaOffsetFromOuterLeftSensorX;
			draraRenSettings.GPSAntennaOffsetFromOuterLeftSensorY = GPSAntennaOffsetFromOuterLeftSensorY;

			// SensorInfos
			if (SensorInfos != null && SensorInfos.Length > 0)
			{
				// When SensorInfos is null or empty, this block is skipped and the settings'
				// SensorInfos is left at whatever ProjectSettingsV8 starts with.
				draraRenSettings.SensorInfos = new SerTypes.ThermalSensorInfo[SensorInfos.Length];
				for (int i = 0; i < SensorInfos.Length; ++i)
				{
					SerTypes.ThermalSensorInfo sensorInfo = new SerTypes.ThermalSensorInfo
					{
						Address = SensorInfos[i].Address,
						IndexInThermalRow = SensorInfos[i].IndexInThermalRow,
					};
					// Disabled and OffMat are carried over; any other value, including values not
					// defined in the enum, is written as OK.
					switch (SensorInfos[i].SensorStatus)
					{
						case DraraRen.SDK.SensorStatus.Disabled:
							sensorInfo.SensorStatus = DraraRen.SDK.SensorStatus.Disabled;
							break;
						case DraraRen.SDK.SensorStatus.OffMat:
							sensorInfo.SensorStatus = DraraRen.SDK.SensorStatus.OffMat;
							break;
						case DraraRen.SDK.SensorStatus.OK:
						default:
							sensorInfo.SensorStatus = DraraRen.SDK.SensorStatus.OK;
							break;
					}
					draraRenSettings.SensorInfos[i] = sensorInfo;
				}
			}

			// The same array reference is stored, not a copy.
			draraRenSettings.SingleSensorInfos = this.m_SingleIRSensorInfos;
			return draraRenSettings;
		}
		#endregion
		/// <summary>
		/// Hand-built JSON-like text: strings are escaped, but numbers and dates use the current
		/// culture's ToString, so the output may not parse as JSON, for example with a decimal
		/// comma.
		/// </summary>
		public string toJson()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("{");
			// bool.ToString gives "True" or "False", which is lowercased so it becomes a JSON
			// literal.
			builder.AppendLine("\"isMetric\":" + _IsMetric.ToString().ToLowerInvariant() + ",");
			builder.AppendLine("\"useDistanceCorrection\":" + _UseDistanceCorrection.ToString().ToLowerInvariant() + ",");
			builder.AppendLine("\"comment\":\"" + HttpUtility.JavaScriptStringEncode(Comment) + "\",");
			builder.AppendLine("\"creationDate\":\"" + CreationDate.ToString() + "\",");
			builder.AppendLine("\"crewId\":\"" + HttpUtility.JavaScriptStringEncode(CrewID) + "\",");
			// getJsonDataString supplies its own surrounding brackets, so none are added here.
			builder.AppendLine("\"data\":" + getJsonDataString() + ",");
			builder.AppendLine("\"deviceId\":\"" + HttpUtility.JavaScriptStringEncode(DeviceID) + "\",");
			builder.AppendLine("\"distanceCorectionFactor\":" + DistanceCorrectionFactor.ToString() + ",");
			builder.AppendLine("\"generatedBy\":\"" + HttpUtility.JavaScriptStringEncode(GeneratedBy) + "\",");
			builder.AppendLine("\"gpsOffsetX\":" + GPSAntennaOffsetFromOuterLeftSensorX.ToString() + ",");
			builder.AppendLine("\"gpsOffsetY\":" + GPSAntennaOffsetFromOuterLeftSensorY.ToString() + ",");
			// GPSCoordinates is dereferenced without a null check, as is LastThermalRowTimeStamp
			// below.
			builder.AppendLine("\"gpsAlt\":" + this.GPSCoordinates.GPSAltitude.ToString() + ",");
			builder.AppendLine("\"gpsLat\":" + this.GPSCoordinates.GPSLatitude.ToString() + ",");
			builder.AppendLine("\"gpsLong\":" + this.GPSCoordinates.GPSLongitude.ToString() + ",");
			builder.AppendLine("\"gpsType\":\"" + this.GPSCoordinates.TypeID.ToString() + "\",");
			builder.AppendLine("\"jobId\":\"" + HttpUtility.JavaScriptStringEncode(JobID) + "\",");
			// Timestamps and dates are quoted as strings, while numeric settings are written
			// unquoted.
			builder.AppendLine("\"lastThermalRow\":\"" + this.LastThermalRowTimeStamp.ToString() + "\",");
			builder.AppendLine("\"thickness\":" + LayerThickness.ToString() + ",");
			builder.AppendLine("\"thickness2\":" + LayerThickness2.ToString() + ",");
			builder.AppendLine("\"lift\":" + Lift.ToString() + ",");
			builder.AppendLine("\"lastHourMinSec\":\"" + m_LastHourMinSec.ToString() + "\",");
			builder.AppendLine("\"MaxTemp\":" + MaxTemperature.ToString() + ",");
			builder.AppendLine("\"MesHeight\":" + MeasureHeight.ToString() + ",");
			builder.AppendLine("\"MinTemp\":" + MinTemperature.ToString() + ",");
			builder.AppendLine("\"numSens\":" + NumberOfSensors.ToString() + ",");
			builder.AppendLine("\"operator\":\"" + HttpUtility.JavaScriptStringEncode(OperatorName) + "\",");
			builder.AppendLine("\"paverId\":\"" + HttpUtility.JavaScriptStringEncode(PaverID) + "\",");
			builder.AppendLine("\"pavingWidth\":" + PavingWidth.ToString() + ",");
			builder.AppendLine("\"qualityModerate\":" + QualityModerate.ToString() + ",");
			builder.AppendLine("\"qualityNoSeg\":" + QualityNoSegregation.ToString() + ",");
			builder.AppendLine("\"reportName\":\"" + HttpUtility.JavaScriptStringEncode(ReportName) + "\",");
			builder.AppendLine("\"roadId\":\"" + HttpUtility.JavaScriptStringEncode(RoadwayID) + "\",");
			builder.AppendLine("\"rollRadius\":" + RollingRadius.ToString() + ",");
			builder.AppendLine("\"sampleRate\":" + SampleRate.ToString() + ",");
			builder.AppendLine("\"segmentLength\":" + SegmentLength.ToString() + ",");
			builder.AppendLine("\"sensorDistance\":" + SensorDistance.ToString() + ",");
			builder.AppendLine("\"shouldIgnore\":" + ShouldIgnoreSensors.ToString().ToLowerInvariant() + ",");
			// getJsonIRSpots returns only the comma-separated elements, so the brackets are added
			// here; an empty list renders as [].
			builder.AppendLine("\"singleIRSpots\":[" + getJsonIRSpots(this.SingleIRSpots) + "],");
			builder.AppendLine("\"singleIRSpotsOriginal\":[" + getJsonIRSpots(this.SingleIRSpots_Original) + "],");
			builder.AppendLine("\"startLocation\":\"" + HttpUtility.JavaScriptStringEncode(StartLocation) + "\",");
			builder.AppendLine("\"startStation\":" + StartStation.ToString() + ",");
			builder.AppendLine("\"startTime\":\"" + StartTime.ToString() + "\",");
			builder.AppendLine("\"stationDistance\":" + StationDistance.ToString() + ",");
			builder.AppendLine("\"stationsAscending\":" + StationsAscending.ToString().ToLowerInvariant() + ",");
			builder.AppendLine("\"timeZoneBias\":" + TimeZoneBias.ToString() + ",");
			builder.AppendLine("\"timeZoneId\":\"" + HttpUtility.JavaScriptStringEncode(TimeZoneID) + "\",");
			builder.AppendLine("\"uniqueId\":\"" + UniqueID.ToString() + "\",");
			builder.AppendLine("\"minds\":" + UseMINDSUpload.ToString().ToLowerInvariant() + ",");
			// Version is written unquoted, so Version(8, 0) appears as 8.0.
			builder.AppendLine("\"version\":" + Version.ToString());
			// The last property line has no comma before this closing brace.
			builder.AppendLine("}");
			return builder.ToString();
		}

		private string getJsonDataString()
		{
			StringBuilder dataBuilder = new StringBuilder();
			dataBuilder.AppendLine("[");
			bool first = true;
			// A comma is placed before every row except the first, which keeps the array free of a
			// trailing comma.
			foreach (SDK.ISampleRow srow in this.Data)
			{
				dataBuilder.Append(first ? "{" : ",{");
				first = false;
				dataBuilder.Append("\"ds\":" + srow.Distance.ToString() + ",");
				dataBuilder.Append("\"lat\":" + srow.GPSLatitude.ToString() + ",");
				dataBuilder.Append("\"long\":" + srow.GPSLongitude.ToString() + ",");
				dataBuilder.Append("\"i\":" + srow.Index.ToString() + ",");
				dataBuilder.Append("\"v\":" + srow.Speed.ToString() + ",");
				// Spot elements are built the same way; two spots give {"i":0, "v":21.5},{"i":1,
				// "v":22}.
				string arrayElements0 = "";
				bool first0 = true;
				foreach (SDK.ISampleSpot s in srow.Spots)
				{
					if (!first0)
					{
						arrayElements0 += ",";
					}
					first0 = false;
					arrayElements0 += "{\"i\":" + s.Index.ToString() + ", \"v\":" + s.IRValue.ToString() + "}";
				}
				dataBuilder.Append("\"spots\":[" + arrayElements0 + "],");
				// The local time stamp and the UTC date are both written as quoted strings.
				dataBuilder.Append("\"ts\":\"" + srow.TimeStamp.ToString() + "\",");
				dataBuilder.Append("\"dt\":\"" + srow.UtcDateTime.ToString() + "\"");
				// The last field of every row object has no trailing comma.
				dataBuilder.AppendLine("}");
			}
			// When there are no rows, the result is "[" followed by a newline and "]".
			dataBuilder.Append("]");
			return dataBuilder.ToString();
		}

		/// <summary>
		/// Returns comma-separated objects without enclosing brackets; an empty list yields an
		/// empty string.
		/// </summary>
		private String getJsonIRSpots(List<SerTypes.SingleIRSpot> spots)
		{
			bool first = true;
			StringBuilder dataBuilder = new StringBuilder();
			foreach (SerTypes.SingleIRSpot srow in spots)
			{
				dataBuilder.Append(first ? "{" : ",{");
				first = false;
				dataBuilder.Append("\"d\":" + srow.Distance.ToString() + ",");
				dataBuilder.Append("\"t\":" + srow.IRValue.ToString() + ",");
				dataBuilder.Append("\"sid\":" + srow.SensorID.ToString() + ",");
				dataBuilder.Append("\"ts\":\"" + srow.TimeStamp.ToString() + "\",");
				dataBuilder.Append("\"date\":\"" + srow.CreationDateTime.ToString() + "\"");
				dataBuilder.Append("}");
			}
			return dataBuilder.ToString();
		}
	}
}
