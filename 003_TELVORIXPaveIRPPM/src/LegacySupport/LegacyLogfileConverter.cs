/*
 * Builds a ProjectFile in memory from an ILogfile by testing which interfaces it implements:
 * version 4 settings, version 5 off-mat sensors, and data rows. Each part is optional. A logfile
 * that implements none of them gives default settings, an off-mat array as long as the default
 * sensor count, and no thermal rows. The sensor count copied in the settings block sets the length
 * of the off-mat array, so that block must run first.
 */
using System;
using System.Linq;
using DraraRen.SDK.Formatting;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.LegacySupport
{
    /// <summary>
    /// Turns a legacy logfile (.log, versions 4 and 5) into a project file in memory, in the units
    /// of the .paveproj records: distances in cm, speeds in hundredths, temperatures in tenths of
    /// a degree, positions in 1e-5 degrees.
    /// </summary>
    internal static class LegacyLogfileConverter
    {
        public static ProjectFile Convert(ILogfile logfile)
        {
            var projectFile = new ProjectFile { Filename = logfile.FileName };
            var settings = new SerTypes.ProjectSettings();
            projectFile.ProjectSettings = settings;
            if (logfile is ILogfileV4 v4)
            {
                settings.CreationDate = v4.CreationDate;
                settings.StartTime = v4.StartTime;
                settings.OperatorName = v4.OperatorName;
                settings.RoadwayID = v4.RoadwayID;
                settings.StartLocation = v4.StartLocation;
                settings.Comment = v4.Comment;
                settings.Lift = v4.Lift;
                settings.LayerThickness = v4.LayerThickness / 100.0; // [cm] -> [m]
                settings.PavingWidth = v4.PavingWidth;
                // RowSpace is the sample rate rounded to a whole number, so 9.6 becomes 10.
                settings.RowSpace = (int)Math.Round(v4.SampleRate);
                settings.SampleRate = v4.SampleRate;
                settings.RollingRadius = v4.RollingRadius / 100.0; // [cm] -> [m]
                settings.SpotSpace = v4.SensorDistance;
                settings.BeamLength = v4.MeasureHeight;
                settings.NumberOfSensors = v4.NumberOfSensors;
                settings.StartStation = (int)v4.StartStation;
                settings.StartStationOffset = v4.StartStationOffset;
                settings.StationDistance = v4.StationDistance;
                settings.StationsAscending = v4.StationsAscending;
                // Stored in hundredths: a segment length of 45.72 becomes 4572.
                settings.SegmentLength = (int)Math.Round(v4.SegmentLength * 100.0);
                settings.DistanceCorrectionFactor = v4.DistanceCorrectionFactor;
            }
            // This array is created after the settings block so its length matches the sensor
            // count just read; every entry starts as false.
            settings.SensorsOffMat = new bool[settings.NumberOfSensors];
            if (logfile is ILogfileV5 v5 && v5.SensorsOffMat != null)
            {
                // Indices outside 0 to NumberOfSensors-1 are skipped rather than indexing out of
                // range, and a duplicate index just sets the same entry again.
                foreach (var sensor in v5.SensorsOffMat.Where(s => s.Index >= 0 && s.Index < settings.NumberOfSensors))
                    settings.SensorsOffMat[sensor.Index] = true;
            }

            if (logfile is ILogfileData data && data.Data != null)
            {
                foreach (var row in data.Data)
                {
                    // Each value is scaled and rounded: distance 12.347 gives 1235, speed 1.5
                    // gives 150, IR value 145.26 gives 1453, and latitude 48.123456 gives 4812346.
                    // A position of exactly 0,0 counts as having no fix and is stored as null.
                    projectFile.ThermalData.Add(new SerTypes.ThermalRow
                    {
                        TimeStamp = row.UtcDateTime,
                        Distance = (int)Math.Round(row.Distance * 100.0),
                        Speed = (short)Math.Round(row.Speed * 100.0),
                        Spots = row.Spots.Select(s => (short)Math.Round(s.IRValue * 10.0)).ToArray(),
                        GPSPosition = row.GPSLatitude == 0 && row.GPSLongitude == 0 ? null
                            : new SerTypes.GPSPosition((int)Math.Round(row.GPSLatitude * 100000.0), (int)Math.Round(row.GPSLongitude * 100000.0)),
                    });
                }
            }
            // The result is only returned, not written anywhere; Filename just records the name of
            // the source logfile.
            return projectFile;
        }
    }
}
