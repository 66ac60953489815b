using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using DraraRen.SDK.Formatting;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Filtering;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    /// <summary>
    /// The whole project of a loaded project file, prepared for the views: rows in metres, °C and
    /// m/s, segments between restarts, paver stops, weather, sensors and thickness. Markers, points
    /// of interest and the other user edits are kept in memory with the meta information.
    /// </summary>
    internal class LogfileDataProvider : IProjectDataProvider
    {
        // GPS smoothing: rows are collected into bins of this length [m]; a bin centre further than
        // the threshold [m] from its neighbours' centre is moved halfway towards it.
        private const double GPS_SMOOTHING_DISTANCE = 5.0;
        private const double GPS_SMOOTHING_THRESHOLD = 0.5;

        public event ProjectsChangedEventHandler OnProjectDataChanged;

        private readonly string fileName;
        private readonly IProjectManagerInternal projectManager;
        private readonly List<ProfileMarker> markers = new List<ProfileMarker>();
        private readonly List<PointOfInterest> pointsOfInterest = new List<PointOfInterest>();
        private ProfileRow[] rawRows = new ProfileRow[0];
        private List<int> segmentStarts = new List<int>();
        private bool isFilterActive;
        private bool[] visibleSensors;
        private string userComment;
        private double screedWidthBase;
        private double screedWidthFixedLeft;
        private double screedWidthFixedRight;

        public GeoFence BoundingArea { get; private set; }
        public ProjectUserSettings ProjectUserSettings { get; } = new ProjectUserSettings();
        public ProjectMetaInformation MetaInformation { get; private set; }
        public ProjectFile ProjectFile { get; }
        public ProfileSegment[] ProfileSegments { get; private set; } = new ProfileSegment[0];
        public ProfileRow[] ProfileRows { get; private set; } = new ProfileRow[0];
        public SingleIRSensor[] Sensors { get; private set; } = new SingleIRSensor[0];
        public WeatherInfo[] WeatherData { get; private set; } = new WeatherInfo[0];
        public PaverStop[] PaverStops { get; private set; } = new PaverStop[0];
        public TMData[] ThicknessData { get; private set; } = new TMData[0];
        public ErrorPattern[] ErrorPatterns { get; private set; } = new ErrorPattern[0];

        /// <summary>
        /// The error patterns are recognised once, when the pattern-recognition program is installed.
        /// </summary>
        public LogfileDataProvider(ProjectFile projectFile, string fileName, IProjectManagerInternal projectManager, IProgressDisplay progressDisplay,
            PatternRecognition.Contract.IPatternRecognitionPlugin patternPlugin)
        {
            ProjectFile = projectFile;
            this.fileName = fileName;
            this.projectManager = projectManager;
            var settings = projectFile.ProjectSettings;
            // Sensors flagged off the mat start hidden when the project says to ignore them.
            visibleSensors = Enumerable.Range(0, settings.NumberOfSensors)
                .Select(i => !(settings.ShouldIgnoreSensors && settings.SensorsOffMat != null && i < settings.SensorsOffMat.Length && settings.SensorsOffMat[i]))
                .ToArray();
            screedWidthBase = settings.PavingWidth;
            // V8 projects carry their screed widths [mm]; each one set replaces the default.
            if (settings is SerTypes.ProjectSettingsV8 v8)
            {
                if (v8.BaseScreedWidth != 0)
                    screedWidthBase = v8.BaseScreedWidth / 1000.0;
                screedWidthFixedLeft = v8.FixScreedWidthLeft / 1000.0;
                screedWidthFixedRight = v8.FixScreedWidthRight / 1000.0;
            }
            Reload();
            if (patternPlugin.IsInstalled)
                ErrorPatterns = patternPlugin.RecognizePatterns(this, progressDisplay).ToArray();
        }

        /// <summary>
        /// Rebuilds all data from the project file with the current settings and preferences; the
        /// bad-spot filter is off afterwards.
        /// </summary>
        public void Reload()
        {
            NewSDKProjectManager.AddLastAction("LogfileDataProvider_Reload");
            var thermalData = ProjectFile.ThermalData;
            var restarts = new ProjectRestartTracker(ProjectFile.PaveEventsV2 ?? new List<SerTypes.PaveEventV2>());
            var screedWidths = new ScreedWidthTracker();
            var rows = new List<ProfileRow>();
            var starts = new List<int>();
            var lastRestart = int.MinValue;
            // Rows carry local time (UTC plus the V7 time zone bias), as Export segment and the csv
            // exporters' ProfileDataOrganizer take them.
            var timeZoneBias = (ProjectFile.ProjectSettings as SerTypes.ProjectSettingsV7)?.TimeZoneBias ?? 0;
            var gpsPostProcessing = projectManager.ApplicationSettings.IsGpsPostProcessingUsed;
            var gpsDistance = 0.0;
            GeoCoordinate lastKnownLocation = null;
            foreach (var row in thermalData)
            {
                restarts.TrackRow(row);
                screedWidths.TrackRow(row);
                if (restarts.CurrentPaveStartEventIndex != lastRestart)
                {
                    starts.Add(rows.Count);
                    lastRestart = restarts.CurrentPaveStartEventIndex;
                }
                var location = ToGeoCoordinate(row.GPSPosition);
                var distance = restarts.LastDistance / 100.0;
                // With GPS post-processing a row lies at the first row's distance plus the GPS track up
                // to it; a row without a position keeps the distance reached so far.
                if (gpsPostProcessing)
                {
                    if (rows.Count == 0)
                        gpsDistance = distance;
                    if (!location.IsUnknown)
                    {
                        if (lastKnownLocation != null)
                            gpsDistance += lastKnownLocation.GetDistanceTo(location);
                        lastKnownLocation = location;
                    }
                    distance = gpsDistance;
                }
                rows.Add(new ProfileRow(new ThermalSpot[0], location, row.TimeStamp.AddMinutes(timeZoneBias),
                    distance, row.Speed / 100.0, screedWidths.ScreedWidthLeft, screedWidths.ScreedWidthRight, null));
            }

            List<GeoCoordinate> smoothed = null;
            if (projectManager.ApplicationSettings.IsGpsSmoothed && rows.Count > 1)
            {
                smoothed = GPSUtils.SmoothGpsTrace(rows.ToArray(), GPS_SMOOTHING_DISTANCE, GPS_SMOOTHING_THRESHOLD);
            }
            if (smoothed == null || smoothed.Count != rows.Count)
            {
                smoothed = rows.Select(r => r.Location).ToList();
            }

            // Spots are laid out across the paving width, perpendicular to the driving direction.
            var pavingWidth = ProjectFile.ProjectSettings.PavingWidth;
            // The direction runs to the next row at another position (GPS at 1e-5° repeats a
            // position over several rows); rows at the end look back to the last other position.
            var nextOther = new int[rows.Count];
            for (var i = rows.Count - 1; i >= 0; i--)
                nextOther[i] = i + 1 < rows.Count && smoothed[i + 1] == smoothed[i] ? nextOther[i + 1] : i + 1;
            var runStart = 0;
            rawRows = new ProfileRow[rows.Count];
            for (var i = 0; i < rows.Count; i++)
            {
                var raw = thermalData[i].Spots ?? new short[0];
                var location = smoothed[i] ?? GeoCoordinate.Unknown;
                if (i > 0 && smoothed[i] != smoothed[i - 1])
                    runStart = i;
                var points = nextOther[i] < rows.Count
                    ? GPSUtils.CalculateVerticalPoints(location, smoothed[nextOther[i]] ?? GeoCoordinate.Unknown, raw.Length, pavingWidth)
                    : runStart > 0 ? GPSUtils.CalculateVerticalPoints(location, smoothed[runStart - 1] ?? GeoCoordinate.Unknown, raw.Length, pavingWidth, true) : new GeoCoordinate[0];
                var spots = raw.Select((t, s) => new ThermalSpot(s, t / 10.0, s < points.Length ? points[s] : null)).ToArray();
                var r = rows[i];
                rawRows[i] = new ProfileRow(spots, r.Location, r.TimeStamp, r.Distance, r.Speed, r.VarioScreedLeft, r.VarioScreedRight, null, location);
            }
            segmentStarts = starts;

            PaverStops = DetectPaverStops(rawRows, projectManager.UserPreferences.PaverStopThreshold);
            WeatherData = ProjectFile.WeatherData.Select(w => new WeatherInfo(w.AirHumidity * 0.01, w.AirPressure, w.AirTemperature * 0.1,
                w.WindSpeed * 0.01, w.Distance / 100.0, w.TimeStamp, ToGeoCoordinate(w.GPSPosition))).ToArray(); // [0.01%], [hPa], [0.1°C], [cm/s] -> [m/s], [cm]
            Sensors = ProjectFile.SingleTemperatures.OrderBy(s => s.Key).Select(s => CreateSensor(s.Key, s.Value)).ToArray();
            isFilterActive = false;
            SetRows(rawRows);
            // Thickness measurements are attached to the row at their distance.
            ThicknessData = ProjectFile.Thickness.Select(t => new TMData(t)).ToArray();
            foreach (var tmData in ThicknessData)
            {
                var row = GetRowAtDistance(tmData.Distance);
                if (row != null)
                    row.TMData = tmData;
            }
        }

        /// <summary>
        /// Shows the rows with isolated bad spots replaced by their neighbours' mean (true) or the
        /// rows as measured (false).
        /// </summary>
        public void ApplyBadSpotFilter(bool enable)
        {
            isFilterActive = enable;
            SetRows(enable ? new ProfileBadSpotFilter(rawRows).FilterProfile() : rawRows);
        }

        public ProfileRow GetRowForRelativeDistance(double relativeDistance)
        {
            return GetRowAtDistance(MetaInformation.StartDistance + relativeDistance * MetaInformation.TotalDistance);
        }

        /// <summary>
        /// The row nearest to the distance; null without rows.
        /// </summary>
        public ProfileRow GetRowAtDistance(double distance)
        {
            var rows = ProfileRows;
            if (rows.Length == 0)
                return null;
            int low = 0, high = rows.Length - 1;
            while (low < high)
            {
                var mid = (low + high) / 2;
                if (rows[mid].Distance < distance)
                    low = mid + 1;
                else
                    high = mid;
            }
            return low > 0 && distance - rows[low - 1].Distance < rows[low].Distance - distance ? rows[low - 1] : rows[low];
        }

        public void SetUserComment(string comment)
        {
            userComment = comment;
            UpdateMetaInformation(true);
        }

        public void AddMarker(ProfileMarker marker)
        {
            markers.Add(marker);
            UpdateMetaInformation(true);
        }

        public void RemoveMarker(ProfileMarker marker)
        {
            markers.Remove(marker);
            UpdateMetaInformation(true);
        }

        public void RemoveAllMarkers()
        {
            markers.Clear();
            UpdateMetaInformation(true);
        }

        public void SetMarkerComment(ProfileMarker marker, string comment)
        {
            marker.Comment = comment;
            UpdateMetaInformation(true);
        }

        public void AddPointOfInterest(PointOfInterest poi)
        {
            pointsOfInterest.Add(poi);
            UpdateMetaInformation(true);
        }

        public void RemovePointOfInterest(PointOfInterest poi)
        {
            pointsOfInterest.Remove(poi);
            UpdateMetaInformation(true);
        }

        public void RemoveAllPointsOfInterest()
        {
            pointsOfInterest.Clear();
            UpdateMetaInformation(true);
        }

        /// <summary>
        /// Marks a position entered by the user as a point of interest.
        /// </summary>
        public void MarkCustomLocation(GeoCoordinate location)
        {
            AddPointOfInterest(new PointOfInterest(location));
        }

        public void SetScreedWidths(double baseWidth, double fixLeft, double fixRight)
        {
            screedWidthBase = baseWidth;
            screedWidthFixedLeft = fixLeft;
            screedWidthFixedRight = fixRight;
            UpdateMetaInformation(true);
        }

        public void SetVisibleSensors(bool[] visibleSensors)
        {
            this.visibleSensors = (bool[])visibleSensors.Clone();
            UpdateMetaInformation(true);
        }

        private void SetRows(ProfileRow[] rows)
        {
            ProfileRows = rows;
            var segments = new List<ProfileSegment>();
            for (var i = 0; i < segmentStarts.Count; i++)
            {
                var end = i + 1 < segmentStarts.Count ? segmentStarts[i + 1] : rows.Length;
                segments.Add(new ProfileSegment(rows.Skip(segmentStarts[i]).Take(end - segmentStarts[i]).ToArray(), Utils.NextSegmentColor));
            }
            ProfileSegments = segments.ToArray();
            BoundingArea = GeoFence.FromSegments(segments);
            UpdateMetaInformation(false);
        }

        private void UpdateMetaInformation(bool fireChanged)
        {
            var settings = ProjectFile.ProjectSettings;
            var v7 = settings as SerTypes.ProjectSettingsV7;
            double start = ProfileRows.Length > 0 ? ProfileRows[0].Distance : 0;
            double end = ProfileRows.Length > 0 ? ProfileRows[ProfileRows.Length - 1].Distance : 0;
            markers.Sort(ProfileMarker.getComparer());
            for (var i = 0; i < markers.Count; i++)
                markers[i].Index = i + 1;
            MetaInformation = new ProjectMetaInformationBuilder(settings.UniqueID, fileName)
                .SetLocation(ProfileRows.Select(r => r.Location).FirstOrDefault(l => l != GeoCoordinate.Unknown) ?? GeoCoordinate.Unknown,
                    settings.RoadwayID, settings.StartLocation, settings.Lift.ToString())
                .SetComment(settings.Comment)
                .SetUserComment(userComment)
                .SetPaverId(settings.PaverID, settings.OperatorName, v7?.CrewID ?? "")
                .SetDates(settings.CreationDate, settings.StartTime, ProjectFile.ThermalData.Count > 0 ? ProjectFile.ThermalData[ProjectFile.ThermalData.Count - 1].TimeStamp : DateTime.MinValue, true, v7?.TimeZoneBias ?? 0)
                .SetProjectStartRange(start, end)
                .SetRange(start, end)
                .SetVisibleSensors(visibleSensors)
                .SetPavingWidthAndThickness(settings.PavingWidth, settings.LayerThickness)
                .SetStationData(settings.StartStation, settings.StartStationOffset, settings.StationDistance, settings.StationsAscending)
                .SetScreedData(screedWidthBase, screedWidthFixedLeft, screedWidthFixedRight)
                .SetMarkers(markers)
                .SetPointsOfInterest(pointsOfInterest)
                .SetFilterSetting(isFilterActive)
                .SetSegmentLength(settings.SegmentLength / 100.0) // [cm] -> [m]
                .SetSensorMetrics(settings.SpotSpace)
                .Create();
            if (fireChanged)
                OnProjectDataChanged?.Invoke(this, new ProjectChangedEventArgs(true, false, false));
        }

        /// <summary>
        /// A stop is a pause between two rows of at least the threshold [s], at the distance where
        /// the paver stood.
        /// </summary>
        private static PaverStop[] DetectPaverStops(ProfileRow[] rows, int thresholdSeconds)
        {
            var stops = new List<PaverStop>();
            for (var i = 1; i < rows.Length; i++)
            {
                var pause = rows[i].TimeStamp - rows[i - 1].TimeStamp;
                if (pause.TotalSeconds >= thresholdSeconds)
                    stops.Add(new PaverStop(rows[i - 1].Distance, pause));
            }
            return stops.ToArray();
        }

        private SingleIRSensor CreateSensor(byte sensorId, List<SerTypes.SingleIRSpot> spots)
        {
            var infos = (ProjectFile.ProjectSettings as SerTypes.ProjectSettingsV8)?.SingleSensorInfos;
            var info = infos != null && sensorId < infos.Length ? infos[sensorId] : null;
            var status = info == null || info.SensorStatus == DraraRen.SDK.SensorStatus.OK ? SingleIRSensor.SensorStatus.OK
                : info.SensorStatus == DraraRen.SDK.SensorStatus.Missing ? SingleIRSensor.SensorStatus.MISSING : SingleIRSensor.SensorStatus.GENERAL_ERROR;
            return new SingleIRSensor(sensorId, info?.MountingLocation ?? sensorId.ToString(), status,
                spots.Select(s => new SingleIRSensor.SingleIRSensorSpot(s.TimeStamp, s.Distance, s.IRValue)));
        }

        /// <summary>
        /// Positions are stored in 1e-5 degrees (precise ones in degrees); none or 0/0 is unknown.
        /// </summary>
        private static GeoCoordinate ToGeoCoordinate(SerTypes.GPSPosition gps)
        {
            if (gps == null || (gps.GPSLatitude == 0 && gps.GPSLongitude == 0))
                return GeoCoordinate.Unknown;
            if (gps is SerTypes.GPSPositionPrecise precise)
                return new DetailedGeoCoordinate(precise.GPSLatitudePrecise, precise.GPSLongitudePrecise, gps.GPSAltitude, precise.SatelliteCount, precise.SignalQuality);
            if (gps is SerTypes.GPSPositionWithQuality quality)
                return new DetailedGeoCoordinate(gps.GPSLatitude / 100000.0, gps.GPSLongitude / 100000.0, gps.GPSAltitude, quality.SatelliteCount, quality.SignalQuality);
            return new GeoCoordinate(gps.GPSLatitude / 100000.0, gps.GPSLongitude / 100000.0, gps.GPSAltitude);
        }
    }
}
