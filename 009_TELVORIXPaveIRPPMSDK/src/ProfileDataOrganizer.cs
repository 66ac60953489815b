/*
 * Merges time-stamped streams into one time-ordered sequence of events: table rows (sample rows or
 * profile rows), single IR spots per sensor, and weather records. A Builder collects the inputs,
 * and Create copies them into a new organizer. Callers then call FindNextDate in a loop and, after
 * each true result, read the Current properties. These report the latest consumed record of each
 * stream, or its first record before any has been consumed. Each stream has its own cursor
 * starting at -1. The merge comes out in time order only if each stream is already sorted by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.Data;
using SerTypes;

namespace TELVORIX.PaveIR.PPM.SDK
{
    internal class ProfileDataOrganizer
    {
        /// <summary>
        /// Cursor per sensor into sensorTraces; -1 means no spot of that sensor has been consumed
        /// yet.
        /// </summary>
        private readonly Dictionary<byte, int> currentSensorValueIndices = new Dictionary<byte, int>();
        /// <summary>
        /// Spots grouped by SensorID, kept in the order they were supplied.
        /// </summary>
        private readonly Dictionary<byte, List<SingleIRSpot>> sensorTraces = new Dictionary<byte, List<SingleIRSpot>>();
        private readonly List<ProfileRow> profileRows = new List<ProfileRow>();
        private readonly List<ISampleRow> sampleRows = new List<ISampleRow>();
        private readonly List<WeatherData> weatherData = new List<WeatherData>();
        /// <summary>
        /// One cursor shared by sampleRows and profileRows. FindNextDate moves it over profileRows
        /// when any exist, and over sampleRows otherwise.
        /// </summary>
        private int currentSampleRowIndex = -1;
        private int currentWeatherDataIndex = -1;
        /// <summary>
        /// Timestamp of the last consumed event. FindNextDate sets it even when it returns false,
        /// in which case it becomes DateTime.MinValue.
        /// </summary>
        private DateTime currentDate = DateTime.MinValue;
        private double currentDistance;
        private double currentGpsLatitude;
        private double currentGpsLongitude;
        public DateTime CurrentDate => currentDate;
        public double CurrentDistance => currentDistance;
        public double CurrentGPSLatitude => currentGpsLatitude;
        public double CurrentGPSLongitue => currentGpsLongitude;

        /// <summary>
        /// Clamping -1 to 0 makes the weather properties show the first record before any weather
        /// event. The four properties below have no empty check, so read them only when
        /// HasWeatherData is true.
        /// </summary>
        public double CurrentGPSHeight => this.weatherData.Count > 0 ? this.weatherData[Math.Max(0, currentWeatherDataIndex)].GPSPosition.GPSAltitude : 0.0;

        public double CurrentHumidity => this.weatherData[Math.Max(0, currentWeatherDataIndex)].AirHumidity;

        public double CurrentPressure => this.weatherData[Math.Max(0, currentWeatherDataIndex)].AirPressure;

        public double CurrentAirTemperature => this.weatherData[Math.Max(0, currentWeatherDataIndex)].AirTemperature;

        public double CurrentWindSpeed => this.weatherData[Math.Max(0, currentWeatherDataIndex)].WindSpeed;

        /// <summary>
        /// Returns the spot count of the first sample row, else of the first profile row, else 0.
        /// Later rows are not consulted.
        /// </summary>
        public int NumberOfSpotsInRow
        {
            get
            {
                if (this.sampleRows.Count > 0)
                {
                    return this.sampleRows[0].Spots.Length;
                }

                if (this.profileRows.Count > 0)
                {
                    return this.profileRows[0].Spots.Length;
                }

                return 0;
            }
        }

        public ISampleRow CurrentThermalRow
        {
            get
            {
                if (this.sampleRows.Count == 0)
                {
                    return null;
                }
                // While the cursor is still -1, the first row is returned.
                return this.sampleRows[Math.Max(0, currentSampleRowIndex)];
            }
        }

        public ProfileRow CurrentProfileRow
        {
            get
            {
                if (this.profileRows.Count == 0)
                {
                    return null;
                }
                // Uses the same shared cursor as CurrentThermalRow.
                return this.profileRows[Math.Max(0, currentSampleRowIndex)];
            }
        }

        public bool HasWeatherData => this.weatherData.Count > 0;

        /// <summary>
        /// Private, so instances come only from Builder.Create.
        /// </summary>
        private ProfileDataOrganizer()
        {
        }

        /// <summary>
        /// A sensor's first spot creates its list and sets its cursor to -1, so both dictionaries
        /// hold the same keys.
        /// </summary>
        private void AddSingleIRSpot(SingleIRSpot spot)
        {
            if (!this.sensorTraces.ContainsKey(spot.SensorID))
            {
                sensorTraces[spot.SensorID] = new List<SingleIRSpot>();
                this.currentSensorValueIndices[spot.SensorID] = -1;
            }
            sensorTraces[spot.SensorID].Add(spot);
        }

        public byte[] GetOrderedSensorIds()
        {
            // Ids are sorted ascending as bytes, so {7, 2, 10} becomes {2, 7, 10}.
            var sensorIds = sensorTraces.Keys.ToArray();
            Array.Sort(sensorIds);
            return sensorIds;
        }

        /// <summary>
        /// Unknown sensor ids give 0.0. Otherwise it returns the IRValue at the sensor's cursor,
        /// clamped so that the first spot is returned before that sensor's first event.
        /// </summary>
        public double GetCurrentIRSpotValue(byte sensorId)
        {
            if(!sensorTraces.ContainsKey(sensorId))
            {
                return 0.0;
            }
            if (sensorTraces[sensorId].Count == 0)
            {
                return 0.0;
            }
            return sensorTraces[sensorId][Math.Max(0, this.currentSensorValueIndices[sensorId])].IRValue;
        }

        /// <summary>
        /// Picks the stream whose next unconsumed record has the earliest timestamp, moves that
        /// stream's cursor forward and updates the position fields. It returns false once every
        /// stream is exhausted.
        /// </summary>
        public bool FindNextDate()
        {
            // DateTime.MinValue marks that no candidate has been found yet, so the next record of
            // any stream wins the comparison.
            var nextDate = DateTime.MinValue;
            var nextType = DataSource.NONE;
            var nextIndex = (byte) 0;
            // Profile rows replace sample rows whenever at least one profile row is present; only
            // one row stream is traversed.
            if (profileRows.Count == 0)
            {
                if (this.currentSampleRowIndex < this.sampleRows.Count - 1)
                {
                    nextType = DataSource.SampleRow;
                    nextDate = this.sampleRows[this.currentSampleRowIndex + 1].UtcDateTime;
                }
            }
            else
            {
                if (this.currentSampleRowIndex < this.profileRows.Count - 1)
                {
                    nextType = DataSource.ProfileRow;
                    nextDate = this.profileRows[this.currentSampleRowIndex + 1].TimeStamp;
                }
            }

            foreach (var kv in sensorTraces)
            {
                int sampleIndex = currentSensorValueIndices[kv.Key];
                // Only sensors with a spot after their cursor compete. At cursor -1 with one spot,
                // -1 <= -1 holds, so that spot is still considered.
                if (sampleIndex <= kv.Value.Count - 2)
                {
                    // Because the test is strictly less-than, the row keeps precedence on equal
                    // timestamps, and among sensors the first one enumerated wins. Example: the
                    // next row is at 10:00:02 and sensor 4 has a spot at 10:00:01, so the spot
                    // becomes the candidate.
                    if (kv.Value[sampleIndex + 1].TimeStamp < nextDate || nextDate == DateTime.MinValue)
                    {
                        nextType = DataSource.SingleIRSpots;
                        nextDate = kv.Value[sampleIndex + 1].TimeStamp;
                        nextIndex = kv.Key;
                    }
                }
            }

            // Weather competes last under the same rule. It wins only when it is strictly earlier
            // than every other candidate or when nothing else remains.
            if (this.currentWeatherDataIndex < this.weatherData.Count - 1)
            {
                if (this.weatherData[this.currentWeatherDataIndex + 1].TimeStamp < nextDate || nextDate == DateTime.MinValue)
                {
                    nextType = DataSource.WeatherData;
                    nextDate = this.weatherData[this.currentWeatherDataIndex + 1].TimeStamp;
                }
            }
            currentDate = nextDate;
            switch (nextType)
            {
                case DataSource.NONE:
                    return false;

                case DataSource.SampleRow:
                    // A row event updates the distance, GPS latitude and GPS longitude from the
                    // new row.
                    currentSampleRowIndex++;
                    this.currentDistance = this.sampleRows[currentSampleRowIndex].Distance;
                    this.currentGpsLatitude = this.sampleRows[currentSampleRowIndex].GPSLatitude;
                    this.currentGpsLongitude = this.sampleRows[currentSampleRowIndex].GPSLongitude;
                    return true;

                case DataSource.ProfileRow:
                    currentSampleRowIndex++;
                    this.currentDistance = this.profileRows[currentSampleRowIndex].Distance;
                    this.currentGpsLatitude = this.profileRows[currentSampleRowIndex].Location.Latitude;
                    this.currentGpsLongitude = this.profileRows[currentSampleRowIndex].Location.Longitude;
                    return true;

                case DataSource.SingleIRSpots:
                    // A sensor event moves only that sensor's cursor; distance and position keep
                    // their previous values.
                    currentSensorValueIndices[nextIndex]++;
                    return true;

                case DataSource.WeatherData:
                    currentWeatherDataIndex++;
                    // A weather event overwrites the distance with the record's Distance divided
                    // by 100, but leaves latitude and longitude unchanged.
                    this.currentDistance = this.weatherData[this.currentWeatherDataIndex].Distance/100;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A null list is ignored. A non-empty list also seeds distance and position from its first
        /// row, so events before the first row event already carry that position.
        /// </summary>
        private void AddSampleRows(IList<ISampleRow> sampleRows)
        {
            if (sampleRows == null)
            {
                return;
            }
            this.sampleRows.AddRange(sampleRows);
            if (sampleRows.Count > 0)
            {
                this.currentDistance = sampleRows[0].Distance;
                this.currentGpsLatitude = sampleRows[0].GPSLatitude;
                this.currentGpsLongitude = sampleRows[0].GPSLongitude;
            }
        }

        /// <summary>
        /// Works like AddSampleRows for profile rows. Create calls it after AddSampleRows, so the
        /// profile row's starting values win when both lists are non-empty.
        /// </summary>
        private void AddProfileRows(IList<ProfileRow> profileRows)
        {
            if (profileRows == null)
            {
                return;
            }
            this.profileRows.AddRange(profileRows);
            if (profileRows.Count > 0)
            {
                this.currentDistance = profileRows[0].Distance;
                this.currentGpsLatitude = profileRows[0].Location.Latitude;
                this.currentGpsLongitude = profileRows[0].Location.Longitude;
            }
        }

        private void AddWeatherData(IList<WeatherData> weatherData)
        {
            if (weatherData == null)
            {
                return;
            }
            this.weatherData.AddRange(weatherData);
        }

        /// <summary>
        /// Each Add method stores the list reference and returns the builder for chaining. Calling
        /// the same method again replaces the earlier list instead of appending to it. Nothing is
        /// copied until Create.
        /// </summary>
        public class Builder
        {
            private IList<ProfileRow> profileRows;
            private IList<ISampleRow> sampleRows;
            private IList<SingleIRSpot> singleIRSpots;
            private IList<WeatherData> weatherData;

            public Builder()
            {
            }

            public Builder AddProfileRows(IList<ProfileRow> profileRows)
            {
                this.profileRows = profileRows;
                return this;
            }

            public Builder AddSampleRows(IList<ISampleRow> sampleRows)
            {
                this.sampleRows = sampleRows;
                return this;
            }

            public Builder AddSingleIRSpots(IList<SingleIRSpot> singleIRSpots)
            {
                this.singleIRSpots = singleIRSpots;
                return this;
            }

            public Builder AddWeatherData(IList<WeatherData> weatherData)
            {
                this.weatherData = weatherData;
                return this;
            }

            /// <summary>
            /// Returns a new organizer each time, with its own cursors. A null input leaves the
            /// matching stream empty.
            /// </summary>
            public ProfileDataOrganizer Create()
            {
                ProfileDataOrganizer organizer = new ProfileDataOrganizer();
                organizer.AddSampleRows(sampleRows);
                organizer.AddProfileRows(profileRows);
                if (singleIRSpots != null)
                {
                    foreach (var spot in singleIRSpots)
                    {
                        organizer.AddSingleIRSpot(spot);
                    }
                }
                organizer.AddWeatherData(weatherData);
                return organizer;
            }
        }

        /// <summary>
        /// Identifies which stream supplies the next event; NONE means no stream has records left.
        /// </summary>
        private enum DataSource
        {
            NONE,
            SampleRow,
            ProfileRow,
            SingleIRSpots,
            WeatherData
        }
    }
}
