/*
 * Merges profile rows, per-sensor single IR spot traces and weather records into one walk ordered
 * by time, so an exporter can read a consistent snapshot of all sources at each step. Every source
 * has a cursor that starts at -1. FindNextDate advances whichever source has the earliest next
 * timestamp, and the Current properties read the entry at each cursor, clamped to the first entry
 * before that source is reached. FindNextDistance repeats FindNextDate until the distance reaches
 * the next multiple of a step. Instances come from the nested Builder, which loads the lists and
 * sensor names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SerTypes;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Exporters
{
    class ProfileDataOrganizer
    {
        /// <summary>
        /// Cursor per sensor into sensorTraces. It stays -1 until FindNextDate has passed that
        /// sensor's first spot.
        /// </summary>
        private readonly Dictionary<byte, int> currentSensorValueIndices = new Dictionary<byte, int>();
        /// <summary>
        /// -1 means no row has been consumed yet; readers clamp it to 0.
        /// </summary>
        private int currentSampleRowIndex = -1;
        private int currentWeatherDataIndex = -1;
        private DateTime currentDate = DateTime.MinValue;
        /// <summary>
        /// -1 marks that FindNextDistance has not yet chosen a target distance.
        /// </summary>
        private double currentDesiredDistance = -1;
        private double currentDistance = 0.0;
        private double currentGpsLatitude = 0.0;
        private double currentGpsLongitude = 0.0;

        private readonly Dictionary<byte, List<SingleIRSpot>> sensorTraces = new Dictionary<byte, List<SingleIRSpot>>();
        private readonly List<ProfileRow> profileRows = new List<ProfileRow>();
        private readonly List<WeatherData> weatherData = new List<WeatherData>();
        /// <summary>
        /// Minutes added to spot and weather timestamps before they are compared. Profile row
        /// timestamps are used unchanged.
        /// </summary>
        private readonly int timeZoneBias;

        private bool screedDataAvailable;

        /// <summary>
        /// Null when no sensor infos were supplied; names then fall back to the numeric id.
        /// </summary>
        private Dictionary<byte, string> sensorNames;

        private ProfileDataOrganizer(int timeZoneBias)
        {
            this.timeZoneBias = timeZoneBias;
        }

        /// <summary>
        /// A sensor's first spot creates its trace and sets its cursor to -1. Spots are appended
        /// unsorted, so traversal follows list order.
        /// </summary>
        private void AddSingleIRSpot(SingleIRSpot spot)
        {
            if (!sensorTraces.ContainsKey(spot.SensorID))
            {
                sensorTraces[spot.SensorID] = new List<SingleIRSpot>();
                currentSensorValueIndices[spot.SensorID] = -1;
            }
            sensorTraces[spot.SensorID].Add(spot);
        }

        public byte[] GetOrderedSensorIds()
        {
            byte[] values = sensorTraces.Keys.ToArray();
            Array.Sort(values);
            return values;
        }

        /// <summary>
        /// Before the sensor is reached, cursor -1 is clamped to 0, so the first spot's value is
        /// returned early. An unknown or empty sensor yields 0.0.
        /// </summary>
        public double GetCurrentIRSpotValue(byte sensorId)
        {
            if (!sensorTraces.ContainsKey(sensorId))
                return 0.0;
            if (sensorTraces[sensorId].Count == 0)
                return 0.0;
            return sensorTraces[sensorId][Math.Max(0, currentSensorValueIndices[sensorId])].IRValue;
        }

        public string GetSensorName(byte sensorId)
        {
            if (sensorNames != null && sensorNames.ContainsKey(sensorId))
                return sensorNames[sensorId];
            return sensorId.ToString();
        }

        public DateTime CurrentDate
        {
            get
            {
                return currentDate;
            }
        }

        public double CurrentDistance
        {
            get
            {
                return currentDistance;
            }
        }

        public double CurrentGPSLatitude
        {
            get
            {
                return currentGpsLatitude;
            }
        }

        public double CurrentGPSLongitue
        {
            get
            {
                return currentGpsLongitude;
            }
        }

        /// <summary>
        /// Unlike the other weather getters, this returns 0 when there is no weather data or the
        /// record has no position.
        /// </summary>
        public double CurrentGPSHeight
        {
            get
            {
                if(weatherData.Count == 0)
                    return 0.0;
                var position = weatherData[Math.Max(0, currentWeatherDataIndex)].GPSPosition;
                if (position is null)
                    return 0;
                return position.GPSAltitude;
            }
        }

        /// <summary>
        /// Needs weather data: with an empty list the indexer throws, so callers check
        /// HasWeatherData first.
        /// </summary>
        public double CurrentHumidity
        {
            get
            {
                return weatherData[Math.Max(0, currentWeatherDataIndex)].AirHumidity;
            }

        }

        public double CurrentPressure
        {
            get
            {
                return weatherData[Math.Max(0, currentWeatherDataIndex)].AirPressure;
            }
        }

        public double CurrentAirTemperature
        {
            get
            {
                return weatherData[Math.Max(0, currentWeatherDataIndex)].AirTemperature;
            }
        }

        public double CurrentWindSpeed
        {
            get
            {
                return weatherData[Math.Max(0, currentWeatherDataIndex)].WindSpeed;
            }
        }

        /// <summary>
        /// Read from the first row only.
        /// </summary>
        public int NumberOfSpotsInRow
        {
            get
            {
                if (profileRows.Count > 0)
                    return profileRows[0].Spots.Length;
                return 0;
            }
        }

        /// <summary>
        /// Gives the first row until a row is consumed. Returns null only when there are no rows at
        /// all.
        /// </summary>
        public ProfileRow CurrentProfileRow
        {
            get
            {
                if (profileRows.Count == 0)
                    return null;
                return this.profileRows[Math.Max(0, currentSampleRowIndex)];
            }
        }

        /// <summary>
        /// Mean Temperature of the current row's spots, or 0.0 with no row or an empty row.
        /// Example: spots at 140, 150 and 160 give 150.
        /// </summary>
        public double CurrentScannerAverageTemperature
        {
            get
            {
                double sum = 0.0;
                ProfileRow currentRow = CurrentProfileRow;
                if (currentRow != null)
                {
                    foreach (var spot in currentRow.Spots)
                        sum += spot.Temperature;
                    if (currentRow.Spots.Length > 0)
                        sum /= currentRow.Spots.Length;
                }
                return sum;
            }
        }

        public bool HasWeatherData
        {
            get
            {
                return weatherData.Count > 0;
            }
        }

        /// <summary>
        /// The profile row candidate sets the starting minimum. Each sensor, then the weather list,
        /// replaces it only if its timestamp is strictly earlier. So on a tie the profile row wins,
        /// then the first sensor in dictionary order, and weather only if it is alone in being
        /// earliest.
        /// </summary>
        public bool FindNextDate()
        {
            var minDate = DateTime.MinValue;
            var dataSource = DataSource.NONE;
            byte sensorId = 0;
            if (currentSampleRowIndex < profileRows.Count - 1)
            {
                dataSource = DataSource.ProfileRow;
                minDate = profileRows[currentSampleRowIndex + 1].TimeStamp;
            }
            foreach (var id in sensorTraces.Keys)
            {
                var index = currentSensorValueIndices[id];
                if (index <= sensorTraces[id].Count - 2)
                {
                    var date = sensorTraces[id][index + 1].TimeStamp.AddMinutes(timeZoneBias);
                    // DateTime.MinValue also means no candidate yet, so the first available
                    // timestamp is always taken.
                    if (date < minDate || minDate == DateTime.MinValue)
                    {
                        dataSource = DataSource.SingleIRSpots;
                        minDate = date;
                        sensorId = id;
                    }
                }
            }
            if (currentWeatherDataIndex < weatherData.Count - 1)
            {
                var date = weatherData[currentWeatherDataIndex + 1].TimeStamp.AddMinutes(timeZoneBias);
                if (date < minDate || minDate == DateTime.MinValue)
                {
                    dataSource = DataSource.WeatherData;
                    minDate = date;
                }
            }
            // Set even when nothing remains, in which case it becomes DateTime.MinValue.
            currentDate = minDate;
            switch (dataSource)
            {
                case DataSource.NONE:
                    return false;
                case DataSource.ProfileRow:
                    // Only profile rows update both distance and GPS position.
                    currentSampleRowIndex++;
                    currentDistance = profileRows[currentSampleRowIndex].Distance;
                    currentGpsLatitude = profileRows[currentSampleRowIndex].Location.Latitude;
                    currentGpsLongitude = profileRows[currentSampleRowIndex].Location.Longitude;
                    return true;
                case DataSource.SingleIRSpots:
                    // A spot step moves the date and that sensor's cursor, but not the distance.
                    currentSensorValueIndices[sensorId]++;
                    return true;
                case DataSource.WeatherData:
                    currentWeatherDataIndex++;
                    // Weather distance is divided by 100, so a stored 1250 becomes 12.5. The GPS
                    // position is left unchanged.
                    currentDistance = weatherData[currentWeatherDataIndex].Distance / 100.0;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The first call advances one step and sets the target from where it lands. Later calls
        /// advance until currentDistance reaches the target. Example with step 0.5: the first step
        /// lands at 3.2, so the target is 3.5; the next call steps until the distance is at least
        /// 3.5, say 3.7, and the target becomes 4.0. It returns false if the sources run out before
        /// the target is reached.
        /// </summary>
        public bool FindNextDistance(double distanceStep)
        {
            if (currentDesiredDistance == -1)
            {
                var returnValue = FindNextDate();
                assignNextDesiredDistance(distanceStep);
                return returnValue;
            }
            while (currentDistance < currentDesiredDistance)
            {
                if (!FindNextDate())
                    return false;
            }
            assignNextDesiredDistance(distanceStep);
            return true;
        }

        private void assignNextDesiredDistance(double distanceStep)
        {
            // The target is the next step multiple strictly above the current distance. For 3.7
            // and 0.5: floor(7.4)=7 gives 3.5, plus 0.5 is 4.0. An exact 4.0 gives 4.5.
            double distanceFloor = Math.Floor(currentDistance / distanceStep) * distanceStep;
            currentDesiredDistance = distanceFloor + distanceStep;
        }

        private enum DataSource
        {
            NONE = 0,
            ProfileRow = 1,
            SingleIRSpots = 2,
            WeatherData = 3
        }

        /// <summary>
        /// Sets the starting distance and position from the first row, so they hold values before
        /// any FindNextDate step. A null list is ignored.
        /// </summary>
        private void AddProfileRows(IList<ProfileRow> profileRows)
        {
            if (profileRows == null)
                return;
            this.profileRows.AddRange(profileRows);
            if (profileRows.Count > 0)
            {
                currentDistance = profileRows[0].Distance;
                currentGpsLatitude = profileRows[0].Location.Latitude;
                currentGpsLongitude = profileRows[0].Location.Longitude;
            }
        }

        private void AddWeatherData(IList<WeatherData> weatherData)
        {
            if (weatherData == null)
                return;
            this.weatherData.AddRange(weatherData);
        }

        /// <summary>
        /// Each setter replaces the earlier value instead of appending. Create builds a new
        /// organizer from whatever was set; unset lists are skipped.
        /// </summary>
        public class Builder
        {
            private IList<ProfileRow> profileRows;
            private IList<SingleIRSpot> singleIRSpots;
            private IList<SingleIRSensorInfo> sensorInfos;
            private IList<WeatherData> weatherData;
            private bool screedDataAvailable;
            private int timeZoneBias;

            public Builder() { }

            public Builder AddProfileRows(IList<ProfileRow> profileRows)
            {
                this.profileRows = profileRows;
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

            public Builder SetScreedDataAvailable(bool available)
            {
                screedDataAvailable = available;
                return this;
            }

            public Builder AddSensorInfo(IList<SingleIRSensorInfo> infos)
            {
                sensorInfos = infos;
                return this;
            }

            public Builder SetTimeZoneBias(int bias)
            {
                timeZoneBias = bias;
                return this;
            }

            public ProfileDataOrganizer Create()
            {
                ProfileDataOrganizer dataOrganizer = new ProfileDataOrganizer(timeZoneBias);
                dataOrganizer.AddProfileRows(profileRows);
                if (singleIRSpots != null)
                {
                    // Spots are added one at a time so they are regrouped into per-sensor traces.
                    foreach (var spot in singleIRSpots)
                        dataOrganizer.AddSingleIRSpot(spot);
                }
                if (sensorInfos != null)
                {
                    dataOrganizer.sensorNames = new Dictionary<byte, string>();
                    foreach (var info in sensorInfos)
                    {
                        // Only active sensors with a mounting location other than "No Position"
                        // get a name, keyed by the address cast to byte.
                        if (info.SensorStatus == DraraRen.SDK.SensorStatus.Active && info.MountingLocation != "No Position")
                            dataOrganizer.sensorNames[(byte)info.Address] = info.MountingLocation;
                    }
                }
                dataOrganizer.AddWeatherData(weatherData);
                dataOrganizer.screedDataAvailable = screedDataAvailable;         
                return dataOrganizer;
            }
        }
    }
}
