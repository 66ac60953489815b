/*
 * Holds the visible window of a logfile profile as a start and a length in meters, plus the row
 * index range derived from them. Actions change the start and length freely. Validate then clamps
 * them to the logfile's data and recomputes DataIndexStart and DataIndexCount, which only Validate
 * and Clone set. The Get methods read the data inside that window: sample rows by index range, and
 * weather snapshots and single IR spots by the centimeter span of start and length.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Profile
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Event data for ProfileChanged. The info is exposed read-only through IProfileInfo and is
    /// null when ProfileManager handles a logfile unload.
    /// </summary>
    public class ProfileChangedEventArgs : EventArgs
    {
        #region Private Fields

        private readonly IProfileInfo _ProfileInfo;

        #endregion Private Fields

        #region Public Properties

        public IProfileInfo ProfileInfo => _ProfileInfo;

        #endregion Public Properties

        #region Internal Constructors

        internal ProfileChangedEventArgs(ProfileInfo profileInfo)
        {
            _ProfileInfo = profileInfo;
        }

        #endregion Internal Constructors
    }

    [DebuggerDisplay("Start = {_StartLocation}, Length = {_ProfileLength}")]
    public class ProfileInfo : IProfileInfo, ICloneable
    {
        #region Private Fields

        /// <summary>
        /// The value -1 marks the minimum length as not yet read.
        /// </summary>
        private static double minimumProfileLength = -1d;
        private double _StartLocation;
        private double _ProfileLength;
        /// <summary>
        /// Index of the first row in the window and the number of rows; only Validate computes
        /// them, and Clone copies them.
        /// </summary>
        private int _DataIndexStart;
        private int _DataIndexCount;
        private ILogfile _Logfile;
        private readonly double _newDistance;

        #endregion Private Fields

        #region Public Properties

        public static double MinimumProfileLength
        {
            get
            {
                // The setting is read on first access and then cached, with 3 m used if it is
                // missing or not a number. A negative configured value is kept but not cached, so
                // the setting is read again on each access.
                if (minimumProfileLength < 0)
                {
                    minimumProfileLength = 3d;
                    double configuredLength;
                    if (double.TryParse(ConfigurationManager.AppSettings["MinLogDistanceOnDisplay"], out configuredLength))
                    {
                        minimumProfileLength = configuredLength;
                    }
                }
                return minimumProfileLength;
            }
        }

        public double ZoomFactor
        {
            get
            {
                // The share of the logfile on display, for example 400 m of 1000 m gives 0.4. With
                // no logfile or no rows the divisor is 0, which yields infinity or NaN rather than
                // an exception.
                return _ProfileLength / LogfileMeasuringDistance;
            }
        }

        public double NewDistance => _newDistance;

        /// <summary>
        /// Start Location in Meters
        /// </summary>
        public double StartLocation
        {
            get
            {
                return _StartLocation;
            }
            set
            {
                _StartLocation = value;
            }
        }

        /// <summary>
        /// Profile Length in Meters
        /// </summary>
        public double ProfileLength
        {
            get
            {
                return _ProfileLength;
            }
            set
            {
                _ProfileLength = value;
            }
        }

        public int DataIndexStart
        {
            get
            {
                return _DataIndexStart;
            }
        }

        public int DataIndexCount
        {
            get
            {
                return _DataIndexCount;
            }
        }

        /// <summary>
        /// Get the measuring distance of the current logfile
        /// </summary>
        public double LogfileMeasuringDistance
        {
            get
            {
                if (_Logfile == null)
                {
                    return 0;
                }
                List<ISampleRow> samples = ((ILogfileData)_Logfile).Data;
                if (samples == null || samples.Count == 0)
                {
                    return 0;
                }

                // Taken as the last row's distance minus the first's, so rows from 100 m to 1100 m
                // give 1000 m.
                return samples[samples.Count - 1].Distance - samples[0].Distance;
            }
        }

        public ILogfile Logfile
        {
            get
            {
                return _Logfile;
            }
            set
            {
                _Logfile = value;
            }
        }

        #endregion Public Properties

        #region Public Delegates

        /// <summary>
        /// Signature of the static hook that GetSPoIsGPSProfiledAndVisible forwards to.
        /// </summary>
        public delegate List<Tuple<double, double>> OnGetSPoIsGPSProfiledAndVisibleDelegate();

        #endregion Public Delegates

        #region Public Methods

        public ISampleSpot GetSampleSpot(double locationFactorX, double locationFactorY)
        {
            ISampleRow sampleRow = GetSampleRow(locationFactorX);
            // The vertical factor picks a sensor by truncation, so 0.5 with 16 sensors gives 8.
            // This needs an ILogfileV4. A factor of 1 yields NumberOfSensors, which gives null
            // when the row has no spot at that index.
            int sensorID = (int)(locationFactorY * ((ILogfileV4)Logfile).NumberOfSensors);
            if (sensorID >= sampleRow.Spots.Length)
            {
                return null;
            }
            return sampleRow.Spots[sensorID];
        }

        public ISampleRow GetSampleRow(double locationFactor)
        {
            // Needs the row range set by Validate to lie inside the data; otherwise
            // GetProfileSampleRows returns null and building the list throws.
            List<ISampleRow> rows = new List<ISampleRow>(this.GetProfileSampleRows());
            locationFactor = Math.Min(1, Math.Max(0, locationFactor));

            double profileLength = rows.Last<ISampleRow>().Distance - rows.First().Distance;
            // The search point spans the rows actually in the window, not StartLocation and
            // ProfileLength. For example, rows from 900 m to 1099 m with a factor of 0.5 give
            // 999.5 m.
            double searchPosition = rows.First().Distance + locationFactor * profileLength;

            // Walking backwards returns the last row strictly before the search point; with rows
            // every 1 m, a search point of 999.5 m returns the row at 999 m.
            foreach (ISampleRow row in rows.Reverse<ISampleRow>())
            {
                if (row.Distance < searchPosition)
                {
                    return row;
                }
            }
            // Reached only when no row lies before the search point, that is with a factor of 0 or
            // when all rows share one distance. The index is then scaled from the row count and
            // clamped to the list.
            int returnIndex = (int)(_DataIndexCount * locationFactor);
            if (returnIndex >= rows.Count)
            {
                return rows.Last<ISampleRow>();
            }
            if (returnIndex < 0)
            {
                return rows.First<ISampleRow>();
            }
            return rows[returnIndex];
        }

        public ISampleRow[] GetProfileSampleRows()
        {
            ILogfileData logData = _Logfile as ILogfileData;
            // Null is returned unless the whole range lies inside the data. The range may end at
            // the last row.
            if (logData == null || logData.Data == null || _DataIndexCount < 1
                || _DataIndexStart < 0 || _DataIndexStart >= logData.Data.Count || _DataIndexStart + _DataIndexCount > logData.Data.Count)
            {
                return null;
            }
            // The copied range goes into a new array, so callers can change the array without
            // touching the logfile's list.
            ISampleRow[] profileSampleRows = new ISampleRow[_DataIndexCount];
            logData.Data.CopyTo(_DataIndexStart, profileSampleRows, 0, _DataIndexCount);
            return profileSampleRows;
        }

        public SerTypes.WeatherData[] GetProfileWeatherData()
        {
            var newWeather = new List<SerTypes.WeatherData>();
            ILogfileV6 logFileV6 = _Logfile as ILogfileV6;
            if (logFileV6 != null)
            {
                // Distances here are whole centimeters, so meters are scaled by 100 and truncated;
                // a start of 10 m and a length of 5 m give 1000 to 1500.
                int startLocationCM = (int)(this._StartLocation * 100);
                int endLocationCM = (int)((this._StartLocation + this._ProfileLength) * 100);
                // Snapshots in [start, end) are kept and sorted by distance.
                var profile = logFileV6.WeatherSnapshots.Where<SerTypes.WeatherData>(item => item.Distance >= startLocationCM && item.Distance < endLocationCM)
                        .OrderBy<SerTypes.WeatherData, int>(item => item.Distance).ToList();
                // Copies of the first and last snapshot are pinned to the window edges so the
                // series covers the whole window. For example, snapshots at 1100 and 1300 cm in a
                // 1000..1500 window become 1000, 1100, 1300, 1500. Clones are used so the
                // logfile's own snapshots keep their distances.
                if (profile.Count > 0)
                {
                    SerTypes.WeatherData startStamp = (SerTypes.WeatherData)profile[0].Clone();
                    startStamp.Distance = startLocationCM;
                    SerTypes.WeatherData endStamp = (SerTypes.WeatherData)profile[profile.Count - 1].Clone();
                    endStamp.Distance = endLocationCM;
                    profile.Insert(0, startStamp);
                    profile.Add(endStamp);
                }
                return profile.ToArray();
            }
            // Logfiles without ILogfileV6 give an empty array here, whereas
            // GetProfileSingleIRSpots returns null in that case.
            return newWeather.ToArray();
        }

        public Dictionary<byte, List<SerTypes.SingleIRSpot>> GetProfileSingleIRSpots()
        {
            ILogfileV6 logFileV6 = _Logfile as ILogfileV6;
            if (logFileV6 != null)
            {
                int startLocationCM = (int)(this._StartLocation * 100);
                int endLocationCM = (int)((this._StartLocation + this._ProfileLength) * 100);
                // Spots in [start, end) are grouped by sensor ID into a dictionary of lists keyed
                // by that ID.
                var singleIRSpots = logFileV6.SingleIRSpots.Select((SerTypes.SingleIRSpot x, int i) => new { SingleIRSpot = x, i })
                    .Where(x => x.SingleIRSpot.Distance >= startLocationCM && x.SingleIRSpot.Distance < endLocationCM)
                    .GroupBy(x => x.SingleIRSpot.SensorID)
                    .Select(x => x.Select(v => v.SingleIRSpot).ToList())
                    .ToDictionary(x => x[0].SensorID);

                // The keys are copied to an array first. Each sensor's list then gets edge copies
                // at the start and end centimeter, in the same way as the weather data.
                foreach (byte sensorID in (from x in singleIRSpots
                                           select x.Key).ToArray<byte>())
                {
                    if (singleIRSpots[sensorID].Count != 0)
                    {
                        SerTypes.SingleIRSpot startStamp = (SerTypes.SingleIRSpot)singleIRSpots[sensorID][0].Clone();
                        startStamp.Distance = startLocationCM;

                        SerTypes.SingleIRSpot endStamp = (SerTypes.SingleIRSpot)singleIRSpots[sensorID][singleIRSpots[sensorID].Count - 1].Clone();
                        endStamp.Distance = endLocationCM;

                        singleIRSpots[sensorID].Insert(0, startStamp);
                        singleIRSpots[sensorID].Add(endStamp);
                    }
                }

                return singleIRSpots;
            }
            return null;
        }

        public List<Tuple<double, double>> GetSPoIsGPSProfiledAndVisible()
        {
            // The hook is a static field shared by all instances, and null is returned until one
            // is installed.
            if (ProfileInfo.s_OnGetSPoIsGPSProfiledAndVisibleDelegate == null)
            {
                return null;
            }
            return ProfileInfo.s_OnGetSPoIsGPSProfiledAndVisibleDelegate();
        }

        public static OnGetSPoIsGPSProfiledAndVisibleDelegate s_OnGetSPoIsGPSProfiledAndVisibleDelegate;

        /// <summary>
        /// Validates and corrects the profile start and length after changings.
        /// </summary>
        /// <param name="ignoreMinimumProfileLength">if set to <c>true</c> minimum profile length will be ignored.</param>
        public void Validate(bool ignoreMinimumProfileLength = false)
        {
            ProfileManager.Logger.Trace(" Validating ProfileInfo.");
            ProfileManager.Logger.Trace("  Old profile start = {0}, Old profile length = {1}.", _StartLocation, _ProfileLength);

            // The length is capped at the data span first and raised to the minimum afterwards, so
            // the minimum wins when the logfile is shorter than it.
            _ProfileLength = Math.Min(LogfileMeasuringDistance, _ProfileLength);
            if (!ignoreMinimumProfileLength)
            {
                _ProfileLength = Math.Max(MinimumProfileLength, _ProfileLength);
            }
            // Requires a logfile implementing ILogfileData with at least one row; otherwise the
            // cast, the Data access or the indexing throws.
            List<ISampleRow> data = ((ILogfileData)_Logfile).Data;
            // The start is kept within the range from the first distance to first + span - length,
            // so the window ends no later than the data. With data from 100 to 1100 m and a length
            // of 200 m, a start of 1050 m becomes 900 m and a start of 50 m becomes 100 m.
            _StartLocation = Math.Min(data[0].Distance + LogfileMeasuringDistance - _ProfileLength, _StartLocation);
            _StartLocation = Math.Max(data[0].Distance, _StartLocation);
            ProfileManager.Logger.Trace("  New profile start = {0}, New profile length = {1}.", _StartLocation, _ProfileLength);

            // DataIndexStart becomes the first row whose distance is at least the clamped start.
            _DataIndexStart = 0;
            while (data[_DataIndexStart].Distance < _StartLocation)
            {
                _DataIndexStart++;
            }
            // Rows are counted while they lie before the window end, and the count stops short of
            // the last row index. For example, rows every 1 m from 100 m (indices 0..1000) with a
            // start of 900 m and a length of 200 m give a start index of 800 and a count of 200.
            _DataIndexCount = 1;
            while (_DataIndexStart + _DataIndexCount < data.Count - 1
                   && data[_DataIndexStart + _DataIndexCount].Distance < _StartLocation + _ProfileLength)
            {
                _DataIndexCount++;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            ProfileInfo otherInfo = obj as ProfileInfo;
            if (otherInfo == null)
            {
                return false;
            }
            // The logfile is compared by reference, start and length must match exactly, and the
            // index fields are not compared.
            return _StartLocation == otherInfo._StartLocation && _ProfileLength == otherInfo._ProfileLength && _Logfile == otherInfo._Logfile;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Public Methods

        #region ICloneable Members

        public object Clone()
        {
            // Copies the range fields and the logfile reference, so the clone shares the logfile
            // while the processor goes on changing its own working info.
            ProfileInfo info = new ProfileInfo
            {
                _Logfile = this._Logfile,
                _DataIndexCount = this._DataIndexCount,
                _DataIndexStart = this._DataIndexStart,
                _ProfileLength = this._ProfileLength,
                _StartLocation = this._StartLocation
            };
            return info;
        }

        #endregion ICloneable Members
    }
}
