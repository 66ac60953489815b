/*
 * Cuts a version 8 logfile down to a time window. Samples, pave events, single IR spots and
 * weather snapshots are kept only when their timestamp falls inside the half-open range. Every
 * header and settings value is copied across unchanged, including StartTime and Version. The
 * filtered collections become new lists. Unfiltered arrays such as SensorInfos and
 * SingleIRSensorInfos are assigned by reference, so the new LogfileV8 shares them with the source.
 */
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.Logging
{
	public class LogFileSplitter
	{
		public LogfileV8 CreateLogFileSegmentByTimeRange(ILogfile source, DateTime rangeStart, DateTime rangeEnd)
		{
			// The start is inclusive and the end exclusive. With ranges 10:00–10:05 and
			// 10:05–10:10, a row stamped exactly 10:05 lands only in the second. If rangeEnd is
			// not after rangeStart, nothing matches and every filtered list comes out empty.
			bool insideRange_Thermal(DateTime d)
			{
				return rangeStart <= d && d < rangeEnd;
			}

			// downcast
			var src = source as LogfileV8;
			// A null source also ends up here, because `null as LogfileV8` is null, so it throws
			// this ArgumentException rather than a NullReferenceException.
			if(null == src)
			{
				throw new ArgumentException("Minimum required logfile version is 8");
			}
			// Sample rows are tested by UtcDateTime, while the other lists are tested by their
			// TimeStamp, so the same bounds are compared against both kinds of value.
			var newLogfile = new LogfileV8()
			{
				Data = src.Data.Where(d => insideRange_Thermal(d.UtcDateTime)).ToList(),
				Comment = src.Comment,
				CreationDate = src.CreationDate,
				CrewID = src.CrewID,
				DeviceID = src.DeviceID,
				DistanceCorrectionFactor = src.DistanceCorrectionFactor,
				FileName = src.FileName,
				FileSerializer = src.FileSerializer,
				GeneratedBy = src.GeneratedBy,
				GPSAntennaOffsetFromOuterLeftSensorX = src.GPSAntennaOffsetFromOuterLeftSensorX,
				GPSAntennaOffsetFromOuterLeftSensorY = src.GPSAntennaOffsetFromOuterLeftSensorY,
				JobID = src.JobID,
				LayerThickness = src.LayerThickness,
				LayerThickness2 = src.LayerThickness2,
				Lift = src.Lift,
				MaxTemperature = src.MaxTemperature,
				MeasureHeight = src.MeasureHeight,
				MinTemperature = src.MinTemperature,
				MotionDataProviderUsed = src.MotionDataProviderUsed,
				NumberOfSensors = src.NumberOfSensors,
				OperatorName = src.OperatorName,
				PaveEvents = src.PaveEvents.Where(e=> insideRange_Thermal(e.TimeStamp)).ToList(),
				PaverID = src.PaverID,
				PavingWidth = src.PavingWidth,
				QualityModerate = src.QualityModerate,
				QualityNoSegregation = src.QualityNoSegregation,
				ReportName = src.ReportName,
				RoadwayID = src.RoadwayID,
				RollingRadius = src.RollingRadius,
				SampleRate = src.SampleRate,
				SegmentLength = src.SegmentLength,
				SensorDistance = src.SensorDistance,
				SensorInfos = src.SensorInfos,
				SensorsOffMat = src.SensorsOffMat,
				ShouldIgnoreSensors = src.ShouldIgnoreSensors,
				SingleIRSensorInfos = src.SingleIRSensorInfos,
				SingleIRSpots = src.SingleIRSpots.Where(s => insideRange_Thermal(s.TimeStamp)).ToList(),
				SingleIRSpots_Original = src.SingleIRSpots_Original.Where(s => insideRange_Thermal(s.TimeStamp)).ToList(),
				StartLocation = src.StartLocation,
				StartStation = src.StartStation,
				StartStationOffset = src.StartStationOffset,
				StartTime = src.StartTime,
				StationDistance = src.StationDistance,
				StationsAscending = src.StationsAscending,
				ThermalDataProviderUsed = src.ThermalDataProviderUsed,
				TimeZoneBias = src.TimeZoneBias,
				TimeZoneID = src.TimeZoneID,
				UniqueID = src.UniqueID,
				UseMINDSUpload = src.UseMINDSUpload,
				Version = src.Version,
				WeatherSnapshots = src.WeatherSnapshots.Where(w => insideRange_Thermal(w.TimeStamp)).ToList(),
				WeatherSnapshots_Original = src.WeatherSnapshots_Original.Where(w => insideRange_Thermal(w.TimeStamp)).ToList()
			};
			return newLogfile;
		}
	}
}
