/*
 * Loads, converts and saves paving projects kept in a binary .paveproj file. The file holds a
 * 12-byte ASCII tag, then a serialized project-settings record zero-padded to a fixed 100000-byte
 * offset, then a stream of serialized thermal rows, pave events, weather snapshots and single IR
 * spot readings. Read passes the settings through ApplyProjectSettings, then decodes records one
 * by one and routes each by type into sample rows, events, and scaled and unscaled weather and
 * spot lists, optionally rescaling all distances to GPS path length. Write reverses this with
 * PopulateProjectSettingsToBeWritten, appending records only to a newly created file. Both report
 * through a LogfileStreamingResult and a finished callback, and the export methods add the extra
 * fields and lists as separated text.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.Strings;
using NLog;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// Custom PaveLogfile format
    /// </summary>
    [DebuggerDisplay("LogfileV6 (file version = {Version})")]
    public class LogfileV6 : LogfileV5Bin, ILogfileV6
    {
        /// <summary>Uses static method GetCurrentClassLogger to get the name of the current class.</summary>
        private readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #region Constructors
        /// <summary>
        /// Standart-Constructor of the LogfileV6 class.
        /// </summary>
        public LogfileV6()
        {
            // Version 6.0 marks this format; 45.72 is the segment length used until
            // ApplyProjectSettings replaces it with the stored value divided by 100.
            Version = new Version(6, 0);
            SegmentLength = 45.72;
            DeviceID = string.Empty;
            PaverID = string.Empty;
            // A new identity for a project created in memory; reading a file overwrites it with
            // the stored UniqueID.
            UniqueID = Guid.NewGuid();
            // All five lists are created here so Read can Add records without null checks. The
            // _Original lists keep values as read, while the other two receive clones scaled by
            // DistanceCorrectionFactor.
            m_PaveEvents = new List<PaveEvent>();
            m_WeatherSnapshots = new List<SerTypes.WeatherData>();
            m_SingleIRSpots = new List<SerTypes.SingleIRSpot>();
            m_WeatherSnapshots_Original = new List<SerTypes.WeatherData>();
            m_SingleIRSpots_Original = new List<SerTypes.SingleIRSpot>();
        }

        /// <summary>
        /// Constructor of the LogfileV6 class. Takes the base class as a parameter and converts it.
        /// </summary>
        /// <param name="baseLog">PaveLogfile object to be converted.</param>
        public LogfileV6(ILogfileV4 baseLog) : this()
        {
            // Copies every shared header field from the older logfile; Data and the temperature
            // range are read through a cast to ILogfileData and the file name through ILogfile.
            Comment = baseLog.Comment;
            CreationDate = baseLog.CreationDate;
            Data = ((ILogfileData)baseLog).Data;
            DistanceCorrectionFactor = baseLog.DistanceCorrectionFactor;
            // Keeps folder and base name but swaps the extension, so road1.pave becomes
            // road1.paveproj and the converted project is saved under the new extension.
            FileName = Path.ChangeExtension(((ILogfile)baseLog).FileName, ".paveproj");
            LayerThickness = baseLog.LayerThickness;
            Lift = baseLog.Lift;
            MaxTemperature = ((ILogfileData)baseLog).MaxTemperature;
            MeasureHeight = baseLog.MeasureHeight;
            MinTemperature = ((ILogfileData)baseLog).MinTemperature;
            NumberOfSensors = baseLog.NumberOfSensors;
            OperatorName = baseLog.OperatorName;
            PavingWidth = baseLog.PavingWidth;
            RoadwayID = baseLog.RoadwayID;
            RollingRadius = baseLog.RollingRadius;
            SampleRate = baseLog.SampleRate;
            SensorDistance = baseLog.SensorDistance;
            StartLocation = baseLog.StartLocation;
            StartStation = baseLog.StartStation;
            StartStationOffset = baseLog.StartStationOffset;
            StartTime = baseLog.StartTime;
            StationDistance = baseLog.StationDistance;
            StationsAscending = baseLog.StationsAscending;
            // After the metric flag, _UseDistanceCorrection is copied through a type test on the
            // concrete source class; LogfileV5Bin is tested first, so a LogfileV6 source, which
            // derives from it, takes that branch, and any other ILogfileV4 implementation leaves
            // the flag at its default.
            _IsMetric = true; // All PaveLogfiles had so far, metric units
            // Due to a bug in V4Text and V5Text, we read the property differently...
            if (baseLog is LogfileV5Bin basev5Bin)
                _UseDistanceCorrection = basev5Bin._UseDistanceCorrection;
            else if (baseLog is LogfileV5Text basev5)
                _UseDistanceCorrection = basev5._UseDistanceCorrection;
            else if (baseLog is LogfileV4Bin basev4Bin)
                _UseDistanceCorrection = basev4Bin._UseDistanceCorrection;
            else if (baseLog is LogfileV4Text basev4)
                _UseDistanceCorrection = basev4._UseDistanceCorrection;
        }

        /// <summary>
        /// Constructor of the LogfileV6 class. Takes the base class as a parameter and converts it.
        /// </summary>
        /// <param name="baseLog">PaveLogfile object to be converted.</param>
        public LogfileV6(ILogfileV5 baseLog) : this((ILogfileV4)baseLog)
        {
            // Chains to the ILogfileV4 conversion for all shared fields, then adds the off-mat
            // sensor list, which only ILogfileV5 exposes.
            SensorsOffMat = baseLog.SensorsOffMat;
        }
        #endregion


        #region Internal Variables
        /// <summary>
        /// Selects the record format; a formatter is created in the read, GPS-scan and write paths
        /// only when this is SerTypesSerializer.
        /// </summary>
        internal Serializers FileSerializer { get; set; } = Serializers.SerTypesSerializer;
        #endregion


        #region Protected Methods
        /// <summary>
        /// Converts a ThermalRow of the DraraRen assembly into a SampleRow of the PaveLogfile assembly
        /// </summary>
        /// <param name="draraRenThermalRow">ThermalRow that should be converted</param>
        /// <param name="rowIndex">Index of the current Sample</param>
        /// <returns></returns>
        protected SampleRow ConvertToSampleRow(SerTypes.ThermalRow draraRenThermalRow, int rowIndex)
        {
            // rowIndex becomes the sample number; Read passes a counter starting at 1 that grows
            // only for thermal rows, so events or weather records between rows leave no gaps in
            // the numbering.
            SampleRow row = new SampleRow(rowIndex);

            // Create sample spots
            row.CreateSampleSpots(draraRenThermalRow.Spots);

            // Ignore sensors if specified in the settings
            if (_UseDistanceCorrection)
                row.SetDistance((double)draraRenThermalRow.Distance / 100.0 * DistanceCorrectionFactor);
            else
                row.SetDistance((double)draraRenThermalRow.Distance / 100.0);

            // Stored distance is in hundredths, so raw 12345 becomes 123.45, or 135.795 with a
            // correction factor of 1.1 when _UseDistanceCorrection is set. Rows without a position
            // get no GPS values set here.
            if (draraRenThermalRow.GPSPosition != null)
            {
                // A precise position already holds degrees as doubles; the plain form stores
                // integers scaled by 100000, so 4812345 becomes 48.12345 degrees. Longitude is
                // passed first to SetGPS in both branches.
                if (draraRenThermalRow.GPSPosition is SerTypes.GPSPositionPrecise gps)
                    row.SetGPS(gps.GPSLongitudePrecise, gps.GPSLatitudePrecise);
                else
                    row.SetGPS((double)draraRenThermalRow.GPSPosition.GPSLongitude / 100000.0, (double)draraRenThermalRow.GPSPosition.GPSLatitude / 100000.0);
                // The stored position object is kept as well, so Write can later copy satellite
                // count and signal quality when it is a GPSPositionWithQuality.
                row.GPSPosition = draraRenThermalRow.GPSPosition;
            }
            // Speed is also stored in hundredths, e.g. 250 becomes 2.5.
            row.SetSpeed((double)draraRenThermalRow.Speed / 100.0);
            // The same stored timestamp feeds both the timestamp and the UTC date-time of the row.
            row.SetTimeStamp(draraRenThermalRow.TimeStamp);
            row.SetUtcDateTime(draraRenThermalRow.TimeStamp);
            // Records the timestamp of the most recently converted row, so after Read it holds the
            // last row's time.
            m_LastThermalRowTimeStamp = draraRenThermalRow.TimeStamp;

            // MinMax temperatures
            for (int sensorIndex = 0; sensorIndex < row.Spots.Length; sensorIndex++)
            {
                // Spot values of -100 or below are left out of the running range.
                // ApplyProjectSettings seeds MinTemperature at 1000 and MaxTemperature at -1000,
                // so the first accepted spot sets both; e.g. spots 145.2, -120 and 160.8 give a
                // range of 145.2 to 160.8.
                if (!(row.Spots[sensorIndex].IRValue <= -100))
                {
                    MinTemperature = Math.Min(MinTemperature, row.Spots[sensorIndex].IRValue);
                    MaxTemperature = Math.Max(MaxTemperature, row.Spots[sensorIndex].IRValue);
                }
            }
            return row;
        }
        /// <summary>
        /// Converts a PaveEvent of the DraraRen assembly into a V6PaveEvent of the PaveLogfile assembly
        /// </summary>
        /// <param name="paveEventV2">Event that should be converted</param>
        /// <returns></returns>
        protected PaveEvent ConvertToPPMPaveEvent(SerTypes.PaveEventV2 paveEventV2)
        {
            // Copies the event number and text and normalizes the timestamp to UTC.
            PaveEvent v6Event = new PaveEvent();
            v6Event.EventNr = paveEventV2.EventNr;
            v6Event.Text = paveEventV2.Text;

            var tmpDateTime = paveEventV2.TimeStamp;
            // ToUniversalTime treats Unspecified values as local time and leaves Utc values
            // unchanged; the result is rebuilt from its ticks with Kind Utc so later conversions
            // treat it as UTC.
            tmpDateTime = tmpDateTime.ToUniversalTime();
            v6Event.TimeStamp = new DateTime(tmpDateTime.Ticks, DateTimeKind.Utc);

            return v6Event;
        }


        /// <summary>
        /// Applies settings (read from a drararen proj file) to the logfile class.
        /// </summary>
        /// <param name="draraRenSettings">Settings to be applied</param>
        public virtual void ApplyProjectSettings(SerTypes.ProjectSettings draraRenSettings)
        {
            // Maps the stored settings onto this logfile, converting units where the two sides
            // differ, and resets the temperature range for the rows that follow. Read calls it
            // before converting any row, because ConvertToSampleRow depends on the range seeds,
            // DistanceCorrectionFactor and _UseDistanceCorrection set here.
            CreationDate = draraRenSettings.CreationDate;
            StartTime = draraRenSettings.StartTime;
            OperatorName = draraRenSettings.OperatorName;
            RoadwayID = draraRenSettings.RoadwayID;
            StartLocation = draraRenSettings.StartLocation;
            Comment = draraRenSettings.Comment;
            Lift = draraRenSettings.Lift;
            _IsMetric = true;
            // E.g. a stored 0.04 becomes 4, and PopulateProjectSettingsToBeWritten divides by 100
            // again on write; RollingRadius below follows the same rule.
            LayerThickness = draraRenSettings.LayerThickness * 100; // [m] -> [cm]
            PavingWidth = draraRenSettings.PavingWidth;
            SampleRate = draraRenSettings.SampleRate;
            RollingRadius = draraRenSettings.RollingRadius * 100; // [m] -> [cm]
            // SpotSpace and BeamLength carry other names on the stored side but map one-to-one
            // onto SensorDistance and MeasureHeight.
            SensorDistance = draraRenSettings.SpotSpace;
            MeasureHeight = draraRenSettings.BeamLength;
            NumberOfSensors = draraRenSettings.NumberOfSensors;
            DeviceID = draraRenSettings.DeviceID;
            DistanceCorrectionFactor = draraRenSettings.DistanceCorrectionFactor;
            // Inverted seeds: any accepted spot value between -100 and 1000 lowers the minimum and
            // raises the maximum on first use.
            MaxTemperature = -1000;
            MinTemperature = 1000;
            MotionDataProviderUsed = draraRenSettings.MotionDataProviderUsed;
            PaverID = draraRenSettings.PaverID;
            // Stored in hundredths as an integer, so 4572 becomes 45.72, matching the constructor
            // default; the write path multiplies by 100 and truncates.
            SegmentLength = draraRenSettings.SegmentLength / 100.0;
            ShouldIgnoreSensors = draraRenSettings.ShouldIgnoreSensors;
            StartStation = draraRenSettings.StartStation;
            StartStationOffset = draraRenSettings.StartStationOffset;
            StationDistance = draraRenSettings.StationDistance;
            StationsAscending = draraRenSettings.StationsAscending;
            ThermalDataProviderUsed = draraRenSettings.ThermalDataProviderUsed;
            UniqueID = draraRenSettings.UniqueID;
            UseMINDSUpload = draraRenSettings.UseMINDSUpload;
            // A zero or negative factor would zero or flip every corrected distance, so it is
            // replaced by the neutral 1.
            if (DistanceCorrectionFactor <= 0)
                DistanceCorrectionFactor = 1;
            // The stored form has one flag per sensor; it becomes a list holding only the flagged
            // indexes, e.g. {false, true, false, true} yields SensorOffMat(1) and SensorOffMat(3).
            // Any earlier list is replaced, not merged.
            SensorsOffMat = new List<ISensorOffMat>();
            for (int i = 0; i < draraRenSettings.SensorsOffMat.Length; i++)
            {
                if (draraRenSettings.SensorsOffMat[i])
                    SensorsOffMat.Add(new SensorOffMat(i));
            }

            // Only a factor other than 1 with a subscriber triggers the question whether to apply
            // the correction; otherwise _UseDistanceCorrection keeps its current value.
            if (DistanceCorrectionFactor != 1 && CustomReadEventOccured != null)
            {
                logger.Debug("  DistanceCorrectionFactor is {0}. Firing CustomReadEventOccured.", DistanceCorrectionFactor);
                CustomStreamingEventArgs.DistanceCorrectionEventArgs args = new CustomStreamingEventArgs.DistanceCorrectionEventArgs(DistanceCorrectionFactor);
                // The handler runs on the reading thread, which then polls every 100 ms until
                // Handled is set, so reading waits with no time limit for the answer.
                this.CustomReadEventOccured(this, args);
                while (!args.Handled) 
                    Thread.Sleep(100);
                _UseDistanceCorrection = args.UseDistanceCorrection;
            }
        }

        /// <summary>
        /// Collects all properties of the LogfileV6 writing-compatible
        /// </summary>
        /// <returns></returns>
        protected virtual object PopulateProjectSettingsToBeWritten()
        {
            // Builds the stored settings record as the inverse of ApplyProjectSettings: centimetre
            // values are divided by 100, SegmentLength is multiplied by 100 and truncated (45.5
            // gives 4550), and StartStation is truncated to int. RowSpace receives the truncated
            // SampleRate, and the off-mat flag array is sized to NumberOfSensors.
            SerTypes.ProjectSettings draraRenSettings = new SerTypes.ProjectSettings
            {
                Comment = Comment,
                CreationDate = CreationDate,
                DeviceID = DeviceID,
                DistanceCorrectionFactor = DistanceCorrectionFactor,
                LayerThickness = LayerThickness / 100,
                Lift = Lift,
                BeamLength = MeasureHeight,
                MotionDataProviderUsed = MotionDataProviderUsed,
                NumberOfSensors = NumberOfSensors,
                OperatorName = OperatorName,
                PaverID = PaverID,
                PavingWidth = PavingWidth,
                RollingRadius = RollingRadius / 100,
                RowSpace = (int) SampleRate,
                SampleRate = SampleRate,
                SegmentLength = (int) (SegmentLength * 100),
                ShouldIgnoreSensors = ShouldIgnoreSensors,
                SpotSpace = SensorDistance,
                StartTime = StartTime,
                ThermalDataProviderUsed = ThermalDataProviderUsed,
                UniqueID = UniqueID,
                UseMINDSUpload = UseMINDSUpload,
                RoadwayID = RoadwayID,
                StartLocation = StartLocation,
                StartStation = (int) StartStation,
                StartStationOffset = StartStationOffset,
                StationDistance = StationDistance,
                StationsAscending = StationsAscending,
                SensorsOffMat = new bool[NumberOfSensors]

            };
            // Each listed index sets its flag; indexes outside 0 to NumberOfSensors-1 are dropped,
            // so with 4 sensors an entry for index 5 is not written. Cast<SensorOffMat> throws if
            // an entry is some other ISensorOffMat type.
            if (SensorsOffMat != null)
            {
                foreach (SensorOffMat sensorOffMat in SensorsOffMat.Cast<SensorOffMat>())
                {
                    var index = sensorOffMat.Index;
                    if (index >= 0 && index < draraRenSettings.SensorsOffMat.Length)
                        draraRenSettings.SensorsOffMat[index] = true;
                }
            }
            return draraRenSettings;
        }

        #endregion

        #region Public Methods/Properties
        /// <summary>
        /// Reads the project settings of the drararen (mobile app) from a paveproj file.
        /// </summary>
        /// <returns></returns>
        public SerTypes.ProjectSettings ReadProjectSettings()
        {
            // Opens FileName read-only and expects the first record after the tag to be the
            // project settings.
            using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                DraraRen.SDK.Formatting.BinaryFormatter formatter = null;
                if (FileSerializer == Serializers.SerTypesSerializer)
                {
                    // 12 is the length of the ASCII tag Write puts at the start, so the settings
                    // record begins right after it.
                    fs.Position = 12;
                    formatter = new DraraRen.SDK.Formatting.SerTypesSerializer(fs);
                }

                // When the first record is not a ProjectSettings, including when it decodes to
                // null, the error is logged and LogfileCurruptedException is thrown; Read catches
                // it and reports it through its result.
                if (formatter.Deserialize() is SerTypes.ProjectSettings draraRenSettings)
                    return draraRenSettings;

                logger.Error("DraraRen Settings could not be deserialized. FileName=" + FileName);
                throw new LogfileCurruptedException("Could not deserialize DraraRen settings.") { Source = "LogfileV6" };
            }
        }
        /// <summary>
        /// Determines GPS coordinates out of a paveproj file.
        /// </summary>
        private void DetermineGPSCoordinates()
        {
            // Scans the record area for the first thermal row with a usable GPS position and
            // stores it in m_GPSCoordinates, reading only and leaving Data untouched. Failures are
            // logged as warnings and leave m_GPSCoordinates null, so the GPSCoordinates getter
            // scans again on its next call.
            logger.Trace("BEGIN DetermineGPSCoordinates");
            try
            {
                // Note: performing runtime serialization on a larger stream is very slow
                // thats why we split this into sections of 50000 bytes
                int chunckSize = 50000;
                // When fewer than 10000 unread bytes remain in the 50000-byte window, the window
                // slides: e.g. at position 42000 the 8000 unread bytes move to the front and up to
                // 42000 new file bytes follow them.
                int minBlockSize = 10000; // minimum block size to read (bytes)
                int bytesRead = 0;
                int bytesRemaining = 0;
                int readStart = 0;
                long currentPosition = 0;
                long propertyByteCount = 0;
                // The MemoryStream wraps this same array, so refilling the array changes what the
                // formatter decodes next without creating a new stream.
                byte[] buffer = new byte[chunckSize]; // 50000 bytes
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    DraraRen.SDK.Formatting.BinaryFormatter formatter = null;
                    if (FileSerializer == Serializers.SerTypesSerializer)
                        formatter = new DraraRen.SDK.Formatting.SerTypesSerializer(ms);

                    using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Records begin at the fixed offset c_ProjectSettingsMaxSize, past the
                        // padded settings block.
                        fs.Position = c_ProjectSettingsMaxSize;
                        bytesRead = fs.Read(buffer, 0, chunckSize);
                        // readStart counts the valid bytes in the buffer, and the loop ends when
                        // the stream position reaches it; if the file is no longer than the
                        // offset, Read returns 0 and the loop body never runs.
                        readStart = bytesRead;
                        while (ms.Position < readStart)
                        {
                            currentPosition = ms.Position;

                            /*-- Read raw bytes from file to MemoryStream --*/
                            // Deserialize next property
                            object property = formatter.Deserialize();
                            propertyByteCount = propertyByteCount + (ms.Position - currentPosition);

                            /*-- Refill MemoryStream if not enough bytes remaining --*/
                            bytesRemaining = (int) ms.Length - (int) ms.Position;
                            if (bytesRemaining < minBlockSize)
                            {
                                // vv Copy unread bytes to start of buffer vv
                                ms.Read(buffer, 0, bytesRemaining);
                                // vv Fill remaining part of buffer with file stream raw bytes vv
                                bytesRead = fs.Read(buffer, bytesRemaining, chunckSize - bytesRemaining);
                                // vv Reset stream to read buffer vv
                                ms.Position = 0;
                                // readStart becomes the new count of valid bytes; once the file is
                                // exhausted bytesRead is 0 and only the moved tail remains to be
                                // decoded.
                                readStart = bytesRemaining + bytesRead;
                            }

                            // Look for gps position inside thermal rows
                            if (property != null && property is SerTypes.ThermalRow row)
                            {
                                // Positions with quality data must pass the satellite and signal
                                // test; a failing row is skipped through continue, so it never
                                // reaches the plain-position check below, and scanning goes on
                                // with later rows.
                                if (row.GPSPosition is SerTypes.GPSPositionWithQuality gps)
                                {
                                    // Rule: Ignore rows with less than 5 connected satellites or a signal quality value of 40 or above
                                    if (gps.SatelliteCount <= 4 || gps.SignalQuality >= 40)
                                        continue;
                                    m_GPSCoordinates = gps;
                                    break;
                                }
                                // A position without quality fields is accepted as soon as it is
                                // non-null, and the first accepted row ends the scan.
                                if (row.GPSPosition != null)
                                {
                                    m_GPSCoordinates = row.GPSPosition;
                                    break;
                                }
                            }
                        } // Read until readStart
                    } // Using Filestream
                } // Using MemoryStream
            }
            catch (SerializationException serEx)
            {
                logger.Warn(serEx, "Could not determine gps position");
            }
            catch (Exception ex)
            {
                logger.Warn(ex, "Could not determine gps position");
            }
        }
        #endregion



        #region Thread-Methods
        /// <summary>
        /// Thread function of the LogfileV6() constructor. Reads the project settings and the data of the pave project.
        /// </summary>
        protected override void Read(object state)
        {
            // Loads the whole project on a worker thread: settings first, then every record after
            // the padded header, then an optional GPS-based rescaling of distances. Success or
            // error is recorded in the LogfileStreamingResult passed as state, and
            // _LoadingFinishedCallback is invoked on both paths.
            logger.Trace("BEGIN Load LogfileV6 (Thread)");
            LogfileStreamingResult result = state as LogfileStreamingResult;
            try
            {
                #region Read Project Settings
                logger.Debug("Reading log file header");
                // Settings must be applied before any row is converted, since the distance factor,
                // its on/off flag and the temperature seeds set there are used by
                // ConvertToSampleRow and by the clone scaling below.
                SerTypes.ProjectSettings draraRenSettings = ReadProjectSettings();
                ApplyProjectSettings(draraRenSettings);
                #endregion

                #region Read PaveProj data
                logger.Debug("Reading log file data");
                List<ISampleRow> data = new List<ISampleRow>();
                // The buffer is sized to the whole file, though only the part after the header is
                // copied into it; the file length is cast to int, so sizes are assumed to fit an
                // int.
                int fileDataByteCount = (int) new FileInfo(FileName).Length;
                // The refill threshold reuses the header size: the window slides when fewer than
                // 100000 unread bytes remain in the buffer.
                int minBlockSize = c_ProjectSettingsMaxSize; // minimum block size to read (Bytes)
                int bytesRead = 0;
                int bytesRemaining = 0;
                int readStart = 0;
                long currentPosition = 0;
                long propertyByteCount = 0;
                byte[] buffer = new byte[fileDataByteCount];
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    DraraRen.SDK.Formatting.BinaryFormatter formatter = null;
                    if (FileSerializer == Serializers.SerTypesSerializer)
                        formatter = new DraraRen.SDK.Formatting.SerTypesSerializer(ms);
                    using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fs.Position = c_ProjectSettingsMaxSize;
                        // Length of the record area, used as the 100 percent mark; e.g. a
                        // 600000-byte file gives 500000, and after 250000 bytes of records
                        // progress reports 50.
                        double headelessFileLength = fs.Length - (double) c_ProjectSettingsMaxSize;
                        bytesRead = fs.Read(buffer, 0, fileDataByteCount);
                        readStart = bytesRead;
                        // Numbering for converted rows, incremented only when a thermal row is
                        // converted.
                        int sampleNumber = 1;
                        while (ms.Position < readStart)
                        {
                            currentPosition = ms.Position;

                            /*-- Read raw bytes from file to MemoryStream --*/
                            // Deserialize next property
                            object property = formatter.Deserialize();
                            propertyByteCount = propertyByteCount + (ms.Position - currentPosition);

                            // Report read progress
                            result.SetProgressPercentage((int)((double) propertyByteCount / headelessFileLength * 100));

                            /*-- Refill MemoryStream if not enough bytes remaining --*/
                            bytesRemaining = (int) ms.Length - (int) ms.Position;
                            if (bytesRemaining < minBlockSize)
                            {
                                // vv Copy unread bytes to start of buffer vv
                                ms.Read(buffer, 0, bytesRemaining);
                                // vv Fill remaining part of buffer with file stream raw bytes vv
                                bytesRead = fs.Read(buffer, bytesRemaining, fileDataByteCount - bytesRemaining);
                                // vv Reset stream to read buffer vv
                                ms.Position = 0;
                                // As in DetermineGPSCoordinates, readStart becomes the number of
                                // valid bytes after the slide.
                                readStart = bytesRemaining + bytesRead;
                            }

                            // Fill typed properties
                            if (property != null)
                            {
                                // Each record is routed by its runtime type; records of any other
                                // type are decoded and dropped.
                                if (property is SerTypes.ThermalRow row)
                                {
                                    // Convert format
                                    SampleRow sample = ConvertToSampleRow(row, sampleNumber++);
                                    // Add to list
                                    data.Add(sample);
                                }
                                else if (property is SerTypes.PaveEventV2 @event)
                                {
                                    // Convert to right structure
                                    var paveEvent = ConvertToPPMPaveEvent(property as SerTypes.PaveEventV2);
                                    // Add to list
                                    PaveEvents.Add(paveEvent);
                                }
                                else if (property is SerTypes.WeatherData weatherData)
                                {
                                    //* Weather data
                                    // Fill original list
                                    m_WeatherSnapshots_Original.Add(property as SerTypes.WeatherData);
                                    // Fill copy list and apply distance correction factor
                                    SerTypes.WeatherData weatherSnap = (SerTypes.WeatherData) weatherData.Clone();
                                    // The original list holds the decoded object and this list a
                                    // clone, so scaling one leaves the other unchanged. Distances
                                    // are integer hundredths and scaling truncates: 999 with
                                    // factor 1.057 gives 1055.943, stored as 1055. The factor is
                                    // applied here whether or not _UseDistanceCorrection is set,
                                    // unlike thermal rows.
                                    weatherSnap.Distance = (int) (weatherSnap.Distance * DistanceCorrectionFactor);
                                    m_WeatherSnapshots.Add(weatherSnap);
                                }
                                else if (property is SerTypes.SingleIRSpot spot)
                                {
                                    //* Single IR Spots
                                    // Fill original list
                                    m_SingleIRSpots_Original.Add(property as SerTypes.SingleIRSpot);
                                    // Fill copy list and apply distance correction factor
                                    SerTypes.SingleIRSpot singleIRSpot = (SerTypes.SingleIRSpot) spot.Clone();
                                    // Same scaling as weather snapshots; the unscaled original
                                    // stays in m_SingleIRSpots_Original for Write.
                                    singleIRSpot.Distance = (int) (singleIRSpot.Distance * DistanceCorrectionFactor);
                                    m_SingleIRSpots.Add(singleIRSpot);
                                }
                            } // Fill properties
                        } // Read fileDataByteCount from file
                    } // Using FileStream
                } // Using MemoryStream

                //* Use GPS Distances
                // Modifiy all distances
                if (CommonSettings.GetInstance().UseGPSCalculatedDistances && data.Count > 1)
                {
                    // Rescales all distances so the span from first to last row equals the GPS
                    // path length. Consecutive anchor rows at least 10.0 distance units apart are
                    // joined by haversine legs, with a final leg from the last anchor to the last
                    // row, which is zero when that anchor already is the last row.
                    List<double> SampleDistanceList = new List<double>();
                    int z1 = (int) 0;
                    double Distance1, GPSDistance, Default_DeltaD_mm;
                    // generate the GPS Distances, only take segments>10mm
                    for (int i = 1; i < data.Count; i++)
                    {
                        if (data[i].Distance - 10.0 - data[z1].Distance >= 0)
                        {
                            Distance1 = this.haversine(data[z1].GPSLatitude, data[z1].GPSLongitude, data[i].GPSLatitude, data[i].GPSLongitude);
                            SampleDistanceList.Add(Distance1);
                            z1 = i;
                        }
                    }
                    // Last sample not used until now
                    Distance1 = this.haversine(data[z1].GPSLatitude, data[z1].GPSLongitude, data[data.Count - 1].GPSLatitude, data[data.Count - 1].GPSLongitude);
                    SampleDistanceList.Add(Distance1);

                    // total distance
                    GPSDistance = 0;
                    for (int i = 0; i < SampleDistanceList.Count; i++)
                        GPSDistance += SampleDistanceList[i];
                    // Default_DeltaD_mm holds the ratio of GPS length in metres (haversine
                    // kilometres times 1000) to the measured span: a GPS total of 0.5 km over rows
                    // spanning 0 to 400 gives 1.25, so a row at 200 moves to 250. Equal first and
                    // last distances make the divisor zero, giving an infinite or NaN ratio.
                    Default_DeltaD_mm = (1000 * GPSDistance) / (data[data.Count - 1].Distance - data[0].Distance);
                    // Each row keeps its offset from the first row scaled by the ratio, so the
                    // first row's distance is unchanged.
                    for (int i = 0; i < data.Count; i++)
                        (data[i] as SampleRow).SetDistance(data[0].Distance + Default_DeltaD_mm * (data[i].Distance - data[0].Distance));
                    // Weather and spot distances are in hundredths, so they are brought down with
                    // 0.01, scaled about the first row the same way, and scaled back up with
                    // truncation; e.g. 20000 with the first row at 0 and ratio 1.25 becomes 25000.
                    // The _Original lists are untouched.
                    for (int i = 0; i < m_WeatherSnapshots.Count; i++)
                        m_WeatherSnapshots[i].Distance = (int) (100.0 * (data[0].Distance + Default_DeltaD_mm * (0.01 * m_WeatherSnapshots[i].Distance - data[0].Distance)));
                    for (int i = 0; i < m_SingleIRSpots.Count; i++)
                        m_SingleIRSpots[i].Distance = (int) (100.0 * (data[0].Distance + Default_DeltaD_mm * (0.01 * m_SingleIRSpots[i].Distance - data[0].Distance)));
                }

                // Data is assigned only after every record is decoded, so a failure leaves it as
                // it was, while events and weather or spot lists may already hold records added
                // before the failure.
                Data = data;
                result.SetProgressPercentage(100);
                result.SetIsFinished(true);
                #endregion
            }
            catch (SerializationException serEx)
            {
                logger.Error(serEx, "Could not serialize logfile");
                // A deserialization failure is reported as a corrupted-file error instead of the
                // raw exception; any other exception is passed to the result unchanged.
                LogfileCurruptedException error = new LogfileCurruptedException("The pave project file is corrupted. This error occurs when the file has been changed outside DraraRen (mobile application).") { Source = "LogfileV6" };
                result.SetError(error);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not read logfile");
                result.SetError(ex);
            }
            // Runs after both the success and the error path, so the caller receives the result
            // either way.
            _LoadingFinishedCallback?.Invoke(result);
            logger.Trace("END Load LogfileV6");
        }






        /// <summary>
        /// Thread function of the WriteAsync() method. Writes the LogfileV6 out to a *.paveproj file.
        /// </summary>
        protected override void Write(object state)
        {
            // Writes the project on a worker thread. A new file gets the 12-byte tag and, when
            // Data is set, all records; an existing file only has its settings block rewritten in
            // place, leaving its records as they are. Outcome and progress go to the
            // LogfileStreamingResult in state, and _WritingFinishedCallback is invoked on both
            // paths.
            logger.Trace("BEGIN Write LogfileV6 (Thread).");
            LogfileStreamingResult result = state as LogfileStreamingResult;
            try
            {
                /*----------------------------*/
                /*-- Create logfile version --*/
                /*----------------------------*/
                bool writeSampleRows = false;
                if (!File.Exists(FileName))
                {
                    using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                    {
                        // Exactly 12 ASCII bytes, which is why the settings are read and written
                        // from position 12.
                        String header = "PaveProj0002";
                        byte[] inlineHeader = Encoding.ASCII.GetBytes(header);
                        fs.Write(inlineHeader, 0, inlineHeader.Length);
                    }
                    if (Data != null) // No new data, don't append it!
                        writeSampleRows = true;
                }

                /*-------------------*/
                /*-- Write logfile --*/
                /*-------------------*/
                using (FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    DraraRen.SDK.Formatting.BinaryFormatter formatter = null;
                    if (FileSerializer == Serializers.SerTypesSerializer)
                    {
                        // Position the stream directly behind InlineHeader
                        fs.Position = 12;
                        // Serialize Project Settings
                        formatter = new DraraRen.SDK.Formatting.SerTypesSerializer(fs);
                    }

                    // The settings are rewritten right after the tag whether the file is new or
                    // already existed.
                    object draraRenSettings = PopulateProjectSettingsToBeWritten();
                    formatter.Serialize(draraRenSettings);

                    // Zero-pads from the end of the settings up to c_ProjectSettingsMaxSize so
                    // records start at that offset; e.g. settings ending at byte 2512 get 97488
                    // filler bytes. Settings larger than the block make the array size negative,
                    // and the resulting exception is reported through result.
                    byte[] fillerBytes = new byte[c_ProjectSettingsMaxSize - fs.Position];
                    fs.Write(fillerBytes, 0, fillerBytes.Length);

                    if (writeSampleRows)
                    {
                        // A fresh formatter is created for the record area, which begins at the
                        // stream's current position c_ProjectSettingsMaxSize.
                        if (FileSerializer == Serializers.SerTypesSerializer)
                            formatter = new DraraRen.SDK.Formatting.SerTypesSerializer(fs);

                        // * Pave Events
                        foreach (var paveEvent in PaveEvents)
                        {
                            // Records are written in a fixed order: events, weather snapshots, IR
                            // spots, then rows; Read accepts any order because it dispatches by
                            // type. A null event text is stored as an empty string.
                            SerTypes.PaveEventV2 PaveEventV2 = new SerTypes.PaveEventV2
                            {
                                TimeStamp = paveEvent.TimeStamp,
                                EventNr = paveEvent.EventNr,
                                Text = paveEvent.Text ?? string.Empty
                            };
                            formatter.Serialize(PaveEventV2);
                        }
                        // * Weather Snapshots
                        foreach (var weather in m_WeatherSnapshots_Original)
                        {
                            // The uncorrected originals are written, so a later Read, which
                            // multiplies by DistanceCorrectionFactor again, rebuilds the corrected
                            // lists without applying the same factor twice.
                            formatter.Serialize(weather);
                        }
                        // * Single IR Spots
                        foreach (var spots in m_SingleIRSpots_Original)
                        {
                            formatter.Serialize(spots);
                        }
                        // * Sample rows
                        for (int i = 0; i < Data.Count; i++)
                        {
                            // Rows that are not SampleRow are skipped but still count toward
                            // progress.
                            SampleRow row = Data[i] as SampleRow;
                            if (row != null)
                            {
                                // Converts back to stored units as the inverse of
                                // ConvertToSampleRow: distance and speed times 100, coordinates
                                // times 100000, each rounded, with the exact degree values kept in
                                // the precise fields; e.g. a distance of 123.456 is stored as
                                // 12346.
                                SerTypes.ThermalRow sample = new SerTypes.ThermalRow
                                {
                                    Distance = (int) Math.Round(Data[i].Distance * 100),
                                    GPSPosition = new SerTypes.GPSPositionPrecise((int) Math.Round(Data[i].GPSLatitude * 100000), (int) Math.Round(Data[i].GPSLongitude * 100000))
                                    {
                                        GPSLatitudePrecise = Data[i].GPSLatitude,
                                        GPSLongitudePrecise = Data[i].GPSLongitude,
                                    }
                                };

                                // Fill additional GPS properties
                                if (row.GPSPosition is SerTypes.GPSPositionWithQuality quality)
                                {
                                    ((SerTypes.GPSPositionWithQuality) (sample.GPSPosition as SerTypes.GPSPositionPrecise)).SatelliteCount = quality.SatelliteCount;
                                    ((SerTypes.GPSPositionWithQuality) (sample.GPSPosition as SerTypes.GPSPositionPrecise)).SignalQuality = quality.SignalQuality;
                                }

                                sample.Speed = (short) Math.Round(Data[i].Speed * 100);
                                sample.Spots = new short[Data[i].Spots.Length];
                                for (int j = 0; j < sample.Spots.Length; j++)
                                {
                                    // Spots are stored in tenths as short, so 145.26 becomes 1453.
                                    sample.Spots[j] = (short) Math.Round(Data[i].Spots[j].IRValue * 10.0f);
                                }

                                // UtcDateTime is stored, so a later Read sets both timestamps of
                                // the row from it.
                                sample.TimeStamp = Data[i].UtcDateTime;

                                // Serialize data row and write it to filestream
                                formatter.Serialize(sample);
                            }

                            // Progress follows the row index, e.g. row 50 of 200 reports 25; the
                            // final 100 is set after the loop.
                            result.SetProgressPercentage((int) ((double) i / (double) Data.Count * 100));
                        }
                    }
                } // Using FileStream

                result.SetProgressPercentage(100);
                result.SetIsFinished(true);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not write logfile");
                result.SetError(ex);
            }

            logger.Trace("  Calling WritingFinishedCallback.");
            _WritingFinishedCallback?.Invoke(result);
            logger.Trace("END Write LogfileV6.");
        }
        /// <summary>
        /// Great-circle distance in kilometres between two points given in degrees, on a sphere of
        /// radius 6371 km; a is the squared half-chord and c the central angle. Two points 0.001
        /// degrees of latitude apart give about 0.111 km. Read multiplies the result by 1000 when
        /// building its distance ratio.
        /// </summary>
        public double haversine(double lat1, double lon1, double lat2, double lon2)
        {
            double R = 6371; // Radius of the earth 
            double lat1rad = lat1 * (Math.PI / 180); // Convert degrees to radians 
            double lat2rad = lat2 * (Math.PI / 180); // Convert degrees to radians 
            double deltaLat = (lat2 - lat1) * (Math.PI / 180); // Convert degrees to radians 
            double deltaLon = (lon2 - lon1) * (Math.PI / 180); // Convert degrees to radians 
            double a1 = Math.Sin(0.5 * deltaLat);
            double a2 = Math.Cos(lat1rad) * Math.Cos(lat2rad);
            double a3 = Math.Sin(0.5 * deltaLon);
            double a = (a1 * a1) + (a2 * a3 * a3);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return R * c; // Distance in KM
        }
        #endregion



        #region Members
        /// <summary>
        /// Maximal size of the drararen project settings
        /// </summary>
        private const int c_ProjectSettingsMaxSize = 100000;

        private bool m_ShouldIgnoreSensors;
        private ThermalDataProviders m_ThermalDataProviderUsed;
        private MotionDataProviders m_MotionDataProviderUsed;
        private Guid m_UniqueID;
        private string m_PaverID = string.Empty;
        private string m_DeviceID = string.Empty;
        private bool m_UseMINDSUpload;
        private List<PaveEvent> m_PaveEvents;
        /// <summary>
        /// Weather snapshots with DistanceCorrectionFactor applied and, when GPS distances are
        /// used, rescaled by Read; the export methods read this list, not the originals.
        /// </summary>
        private List<SerTypes.WeatherData> m_WeatherSnapshots;
        /// <summary>Note: This list is a copy of the list, read from the file, not having the distance correction factor applied</summary>
        protected List<SerTypes.WeatherData> m_WeatherSnapshots_Original;
        /// <summary>
        /// Spot counterpart of m_WeatherSnapshots, holding the scaled clones that
        /// ExportSingleIRValuesToExcel reads.
        /// </summary>
        private List<SerTypes.SingleIRSpot> m_SingleIRSpots;
        /// <summary>Note: This list is a copy of the list, read from the file, not having the distance correction factor applied</summary>
        protected List<SerTypes.SingleIRSpot> m_SingleIRSpots_Original;
        /// <summary>
        /// Filled on demand by DetermineGPSCoordinates; null means no qualifying row was found or
        /// no scan has run.
        /// </summary>
        private SerTypes.GPSPosition m_GPSCoordinates;
        #endregion


        #region Properties
        /// <summary>Note: This list is a copy of the list, read from the file, not having the distance correction factor applied</summary>
        public List<SerTypes.SingleIRSpot> SingleIRSpots_Original
        {
            get { return m_SingleIRSpots_Original; }
            set { m_SingleIRSpots_Original = value; }
        }

        /// <summary>Note: This list is a copy of the list, read from the file, not having the distance correction factor applied</summary>
        public List<SerTypes.WeatherData> WeatherSnapshots_Original
        {
            get { return m_WeatherSnapshots_Original; }
            set { m_WeatherSnapshots_Original = value; }
        }

        public List<SerTypes.SingleIRSpot> SingleIRSpots
        {
            get { return m_SingleIRSpots; }
            set { m_SingleIRSpots = value; }
        }
        /// <summary>
        /// Each read while no position is known rescans the file, so a project without a qualifying
        /// row pays the scan cost on every access.
        /// </summary>
        public SerTypes.GPSPosition GPSCoordinates
        {
            get
            {
                if (m_GPSCoordinates == null)
                    DetermineGPSCoordinates();
                return m_GPSCoordinates;
            }
        }
        public List<SerTypes.WeatherData> WeatherSnapshots
        {
            get { return m_WeatherSnapshots; }
            set { m_WeatherSnapshots = value; }
        }
        public List<PaveEvent> PaveEvents
        {
            get { return m_PaveEvents; }
            set { m_PaveEvents = value; }
        }
        public string DeviceID
        {
            get { return m_DeviceID; }
            set { m_DeviceID = value; }
        }
        public string PaverID
        {
            get { return m_PaverID; }
            set { m_PaverID = value; }
        }
        public Guid UniqueID
        {
            get { return m_UniqueID; }
            set { m_UniqueID = value; }
        }
        public bool ShouldIgnoreSensors
        {
            get { return m_ShouldIgnoreSensors; }
            set { m_ShouldIgnoreSensors = value; }
        }
        public MotionDataProviders MotionDataProviderUsed
        {
            get { return m_MotionDataProviderUsed; }
            set { m_MotionDataProviderUsed = value; }
        }
        public ThermalDataProviders ThermalDataProviderUsed
        {
            get { return m_ThermalDataProviderUsed; }
            set { m_ThermalDataProviderUsed = value; }
        }
        public bool UseMINDSUpload
        {
            get { return m_UseMINDSUpload; }
            set { m_UseMINDSUpload = value; }
        }

        #endregion


        #region Events
        /// <summary>
        /// Declared here with a null initializer; ApplyProjectSettings raises it to ask whether
        /// distance correction should apply and waits for Handled.
        /// </summary>
        public override event EventHandler CustomReadEventOccured = null;
        #endregion

        #region Export

        /// <summary>
        /// Writes the base header lines first, then one label and value line per field added by
        /// this format, joined by s_ValueSeperator; labels come from the Strings resource lookup.
        /// </summary>
        public override void ExportHeaderToExcel(StreamWriter sw, IUnits units)
        {
            base.ExportHeaderToExcel(sw, units);

            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_ShouldIgnoreSensors") + s_ValueSeperator + m_ShouldIgnoreSensors.ToString());
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_ThermalDataProviderUsed") + s_ValueSeperator + m_ThermalDataProviderUsed.ToString());
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_MotionDataProviderUsed") + s_ValueSeperator + m_MotionDataProviderUsed.ToString());
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_UniqueID") + s_ValueSeperator + m_UniqueID.ToString());
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_PaverID") + s_ValueSeperator + m_PaverID);
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_DeviceID") + s_ValueSeperator + m_DeviceID);
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_UseMindsUpload") + s_ValueSeperator + m_UseMINDSUpload.ToString());
        }

        /// <summary>
        /// Collects sensor IDs in order of first appearance and stops at the first repeated ID, so
        /// 1,2,1,2 yields [1,2], while with 1,2,2,3 the scan stops at the second 2 and sensor 3
        /// gets no section.
        /// </summary>
        public override void ExportSingleIRValuesToExcel(StreamWriter sw, IUnits units)
        {
            List<byte> sensorIDs = new List<byte>();
            for (int i = 0; i < m_SingleIRSpots.Count; i++)
            {
                if (sensorIDs.Contains(m_SingleIRSpots[i].SensorID))
                    break;
                sensorIDs.Add(m_SingleIRSpots[i].SensorID);
            }

            // One section per sensor: a title, a header line, then every spot of that sensor,
            // found by scanning the whole list again.
            foreach (byte ID in sensorIDs)
            {
                sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_SingleIRSensor") + " (ID " + ID.ToString() + ")");
                sw.Write(Strings.Strings.GetInstance().GetString("CSV_DataIndex") + s_ValueSeperator);
                sw.Write(Strings.Strings.GetInstance().GetString("CSV_TimeStamp") + s_ValueSeperator);
                sw.Write(Strings.Strings.GetInstance().GetString("CSV_Distance") + " [" + units.HighDistance + "]" + s_ValueSeperator);
                sw.Write(Strings.Strings.GetInstance().GetString("LogV6_SingleIRSensorTemperature") + " [" + units.Degree + "]" + s_ValueSeperator);
                sw.WriteLine();
                for (int i = 0; i < m_SingleIRSpots.Count; i++)
                {
                    if (m_SingleIRSpots[i].SensorID == ID)
                    {
                        StringBuilder builder = new StringBuilder();
                        // The index is the spot's position in the whole list plus one, so
                        // numbering inside a section has gaps when sensors interleave.
                        builder.Append(i + 1);
                        builder.Append(s_ValueSeperator);
                        builder.Append(m_SingleIRSpots[i].TimeStamp.ToLocalTime().ToString());
                        builder.Append(s_ValueSeperator);
                        // Distance and temperature are stored in hundredths and tenths; e.g. 12345
                        // and 1452 become 123.45 and 145.2 before IUnits converts them.
                        builder.Append(units.ConvertHighDistanceToCurrent(0.01 * m_SingleIRSpots[i].Distance));
                        builder.Append(s_ValueSeperator);
                        builder.Append(units.ConvertDegreesToCurrent(0.1 * m_SingleIRSpots[i].IRValue).ToString("0.0"));
                        builder.Append(s_ValueSeperator);
                        sw.WriteLine(builder.ToString());
                    }
                }
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Writes nothing, not even a title, when there are no snapshots. Otherwise a title and
        /// header row are followed by one line per scaled snapshot, with unit labels chosen by
        /// units.IsMetric.
        /// </summary>
        public override void ExportWeatherDataToExcel(StreamWriter sw, IUnits units)
        {
            if (m_WeatherSnapshots.Count == 0)
                return;

            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV6_WeatherData"));
            sw.Write(Strings.Strings.GetInstance().GetString("CSV_DataIndex") + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("CSV_TimeStamp") + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("CSV_Distance") + "[" + (units.IsMetric ? "m" : "ft") + "]" + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("LogV6_WeatherData_GPSPosition") + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("LogV6_WeatherData_AirTemperature") + " [" + (units.IsMetric ? "°C" : "°F") + "]" + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("LogV6_WeatherData_AirPressure") + " [hPa]" + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("LogV6_WeatherData_AirHumidity") + " [%]" + s_ValueSeperator);
            sw.Write(Strings.Strings.GetInstance().GetString("LogV6_WeatherData_WindSpeed") + " [" + (units.IsMetric ? "km/h" : "mph") + "]");
            sw.WriteLine();

            for (int i = 0; i < m_WeatherSnapshots.Count; i++)
            {
                StringBuilder builder = new StringBuilder();
                // The two branches differ only in the wind-speed factor; distance and temperature
                // go through IUnits in both.
                if (units.IsMetric)
                {
                    builder.Append(i + 1);
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].TimeStamp.ToLocalTime().ToString());
                    builder.Append(s_ValueSeperator);
                    builder.Append(units.ConvertHighDistanceToCurrent(m_WeatherSnapshots[i].Distance * 0.01)); // [cm] -> [m]
                    builder.Append(s_ValueSeperator);
                    // The position is written through its default string form.
                    builder.Append(m_WeatherSnapshots[i].GPSPosition);
                    builder.Append(s_ValueSeperator);
                    builder.Append(units.ConvertDegreesToCurrent(m_WeatherSnapshots[i].AirTemperature * 0.1)); // [0.1°C] -> [°C]
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].AirPressure); // [hPa]
                    builder.Append(s_ValueSeperator);
                    // Stored in hundredths of a percent, so 4550 exports as 45.5.
                    builder.Append(m_WeatherSnapshots[i].AirHumidity * 0.01); // [0.01%] -> [%]
                    builder.Append(s_ValueSeperator);
                    // E.g. 500 cm/s exports as 18 km/h here, or as about 11.18 mph in the other
                    // branch.
                    builder.Append(m_WeatherSnapshots[i].WindSpeed * 0.036); // [cm/s] -> [km/h]
                    builder.Append(s_ValueSeperator);
                }
                else
                {
                    builder.Append(i + 1);
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].TimeStamp.ToLocalTime().ToString());
                    builder.Append(s_ValueSeperator);
                    // Here the cm value is turned into metres, and ConvertHighDistanceToCurrent
                    // turns it into feet.
                    builder.Append(units.ConvertHighDistanceToCurrent(m_WeatherSnapshots[i].Distance * 0.01)); // [cm] -> [m] -> [feet]
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].GPSPosition);
                    builder.Append(s_ValueSeperator);
                    // Tenths of °C become °C, and ConvertDegreesToCurrent turns them into °F.
                    builder.Append(units.ConvertDegreesToCurrent(m_WeatherSnapshots[i].AirTemperature * 0.1)); // [0.1°C] -> [°C] -> [°F]
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].AirPressure); // [hPa]
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].AirHumidity * 0.01); // [0.01%] -> [%]
                    builder.Append(s_ValueSeperator);
                    builder.Append(m_WeatherSnapshots[i].WindSpeed * 0.0223694); // [cm/s] -> [mph]
                    builder.Append(s_ValueSeperator);
                }
                sw.WriteLine(builder.ToString());
            }
        }
        #endregion
    }
}
