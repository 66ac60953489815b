/*
 * Reads and writes pave logfiles in a text or binary layout on a background thread, and exports
 * their header and rows as separator-joined lines. BeginRead and BeginWrite store a finished
 * callback and hand Read or Write to Start, which runs it on a background thread together with a
 * shared LogfileStreamingResult for progress, error and completion. Header values travel by name:
 * GetHeaderValues and SetHeaderValue use reflection to map each key in s_HeaderKeys to the public
 * property of that name. The "PaveLogB" prefix of FileHeader selects the binary branch in both
 * Read and Write, so overriding FileHeader alone switches the layout.
 */
using TELVORIX.PaveIR.PPM.SDK;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// PaveLogfile version 4, text layout, and base of the logfile chain (V4Text, V4Bin, V5Text,
    /// V5Bin, V6, V7, V8): properties, background reading and writing, stations and exports.
    /// The file holds the header line "PaveLogT0004", one "key;value" line per header value, the
    /// line "[DATA]" and one line per sample row: index;distance [m];speed [m/s];UTC time
    /// (ISO 8601);longitude;latitude;IR value [°C] of each sensor. Numbers use the invariant culture.
    /// </summary>
    [DebuggerDisplay("LogfileV4Text (file version = {Version})")]
    public class LogfileV4Text : ILogfileV4, ILogfileStreaming
    {
        private readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>Separates the values of a line in text logfiles and exports.</summary>
        public const char s_ValueSeperator = ';';

        /// <summary>Header values written to the file, each named by its property.</summary>
        private static readonly string[] s_HeaderKeys = { "CreationDate", "StartTime", "OperatorName", "RoadwayID", "StartLocation", "Comment", "Lift",
            "LayerThickness", "PavingWidth", "SampleRate", "RollingRadius", "SensorDistance", "MeasureHeight", "NumberOfSensors", "StartStation",
            "StartStationOffset", "StationDistance", "StationsAscending", "SegmentLength", "DistanceCorrectionFactor" };

        /// <summary>
        /// Every instance starts at version 4.0 with an empty Data list, so GetStation, Write and
        /// the exports also work before any read.
        /// </summary>
        public LogfileV4Text()
        {
            Version = new Version(4, 0);
            Data = new List<ISampleRow>();
        }

        #region Fields
        protected internal bool _IsMetric = true;
        /// <summary>Whether the distances read have the distance correction factor applied.</summary>
        protected internal bool _UseDistanceCorrection;
        /// <summary>
        /// Each BeginRead or BeginWrite replaces the stored callback, and the thread function
        /// invokes whatever is stored when it ends.
        /// </summary>
        protected StreamingFinishedCallback _LoadingFinishedCallback;
        protected StreamingFinishedCallback _WritingFinishedCallback;
        /// <summary>UTC time of the last thermal row read.</summary>
        protected DateTime m_LastThermalRowTimeStamp;
        /// <summary>Time of day of the last sample row read.</summary>
        protected TimeSpan m_LastHourMinSec;
        /// <summary>
        /// These station fields are written only through SetStation, so any change made through the
        /// properties raises StationsChanged.
        /// </summary>
        private double m_StartStation;
        private double m_StartStationOffset;
        private double m_StationDistance;
        private bool m_StationsAscending = true;
        #endregion

        #region Properties
        /// <summary>Header of the file kind this class reads and writes.</summary>
        internal virtual string FileHeader => "PaveLogT0004";
        /// <summary>
        /// FileName must be set before BeginRead or BeginWrite, because the thread functions open
        /// it directly.
        /// </summary>
        public string FileName { get; set; }
        public Version Version { get; set; }
        /// <summary>
        /// Read replaces the whole list only after a successful parse, never row by row.
        /// </summary>
        public List<ISampleRow> Data { get; set; }
        /// <summary>
        /// Read fills these from the valid spot values. After a read with no valid reading, they
        /// keep the seeds 1000 and -1000.
        /// </summary>
        public float MinTemperature { get; set; }
        public float MaxTemperature { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime StartTime { get; set; }
        public string OperatorName { get; set; } = string.Empty;
        public string RoadwayID { get; set; } = string.Empty;
        public string StartLocation { get; set; } = string.Empty;
        public string Comment { get; set; } = string.Empty;
        public int Lift { get; set; }
        public double LayerThickness { get; set; }
        public double PavingWidth { get; set; }
        public double SampleRate { get; set; }
        public double RollingRadius { get; set; }
        public double SensorDistance { get; set; }
        public double MeasureHeight { get; set; }
        public int NumberOfSensors { get; set; }
        public double SegmentLength { get; set; }
        /// <summary>
        /// Starts at 1 until a header line read from a file sets it.
        /// </summary>
        public double DistanceCorrectionFactor { get; set; } = 1;
        public DateTime LastThermalRowTimeStamp => m_LastThermalRowTimeStamp;
        public double StartStation { get => m_StartStation; set => SetStation(ref m_StartStation, value); }
        public double StartStationOffset { get => m_StartStationOffset; set => SetStation(ref m_StartStationOffset, value); }
        public double StationDistance { get => m_StationDistance; set => SetStation(ref m_StationDistance, value); }
        public bool StationsAscending { get => m_StationsAscending; set => SetStation(ref m_StationsAscending, value); }

        /// <summary>
        /// Equals compares the boxed values, so setting 20.0 over 20.0 raises nothing. The field is
        /// written before the event, so handlers already see the new value.
        /// </summary>
        private void SetStation<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            StationsChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events
        /// <summary>
        /// Also raised on the reading thread when station header values are set while a file is
        /// being read.
        /// </summary>
        public event EventHandler StationsChanged;
        public virtual event EventHandler CustomReadEventOccured;
        #endregion

        #region Methods
        /// <summary>
        /// Station number at a distance, counted from the first row: e.g. start station 10,
        /// station distance 20 m, 50 m behind the first row and ascending gives 12.5.
        /// </summary>
        public double GetStation(double distance)
        {
            // The first row's distance is the zero point; with no rows, 0 is used.
            double start = Data != null && Data.Count > 0 ? Data[0].Distance : 0;
            // With an offset, and with descending stations: start 10, offset 10 m, distance 20 m
            // and 50 m past the first row give 10 + 40/20 = 12 ascending, or 10 - 2 = 8
            // descending. A StationDistance of 0 yields infinity or NaN through double division
            // instead of an exception.
            return StartStation + (StationsAscending ? 1 : -1) * (distance - start - StartStationOffset) / StationDistance;
        }

        public LogfileStreamingResult BeginRead(StreamingFinishedCallback cb)
        {
            // The callback is stored before the thread starts, so the thread function always finds
            // it.
            _LoadingFinishedCallback = cb;
            return Start(Read);
        }

        public LogfileStreamingResult BeginWrite(StreamingFinishedCallback cb)
        {
            _WritingFinishedCallback = cb;
            return Start(Write);
        }

        /// <summary>
        /// Runs the thread function on a background thread; the result counts as finished once it
        /// returns, after an error too, so that waiting callers stop.
        /// </summary>
        private LogfileStreamingResult Start(Action<object> threadFunction)
        {
            LogfileStreamingResult result = new LogfileStreamingResult(this);
            // The result is marked finished after the thread function returns, including after a
            // caught error. Being a background thread, an unfinished read or write does not keep
            // the process alive at exit.
            new Thread(() => { threadFunction(result); result.SetIsFinished(true); }) { IsBackground = true }.Start();
            // Returns at once, before any file access has happened.
            return result;
        }

        /// <summary>Minutes from UTC to the time shown; the local time zone for logfiles before V7.</summary>
        protected virtual double GetTimeZoneBias()
        {
            // Uses the local offset in effect at StartTime; for example, an offset of two hours
            // gives 120.
            return TimeZoneInfo.Local.GetUtcOffset(StartTime).TotalMinutes;
        }

        /// <summary>Header values as written to the file.</summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> GetHeaderValues()
        {
            foreach (string key in s_HeaderKeys)
            {
                // Reflection on the runtime type reads the property named by the key, so each key
                // must name a public property.
                object value = GetType().GetProperty(key).GetValue(this);
                // Dates keep their kind and doubles all their digits.
                string format = value is DateTime ? "o" : value is double ? "R" : null;
                // Strings are not IFormattable and go through Convert.ToString. Numbers use the
                // invariant culture, so a double such as 0.5 is written as "0.5" under any current
                // culture.
                yield return new KeyValuePair<string, string>(key, value is IFormattable f ? f.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(value));
            }
            // This value lives in a field rather than a property, so it is added by hand after the
            // reflected keys. bool.ToString gives "True" or "False", which bool.Parse reads back.
            yield return new KeyValuePair<string, string>("UseDistanceCorrection", _UseDistanceCorrection.ToString());
        }

        /// <summary>Sets one header value read from the file; unknown keys are skipped.</summary>
        protected virtual void SetHeaderValue(string key, string value)
        {
            // Checked first because it has no property that reflection could find.
            if (key == "UseDistanceCorrection")
                _UseDistanceCorrection = bool.Parse(value);
            else if (s_HeaderKeys.Contains(key))
            {
                var property = GetType().GetProperty(key);
                // Dates parse with RoundtripKind, so the Kind written by "o" returns. Other types
                // convert with the invariant culture, for example "0.5" to double or "3" to int.
                // An unparsable value throws FormatException, which Read reports as a corrupted
                // file.
                property.SetValue(this, property.PropertyType == typeof(DateTime) ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
        #endregion

        #region Thread-Methods
        /// <summary>
        /// Thread function of BeginRead: reads header and sample rows from FileName.
        /// </summary>
        protected virtual void Read(object state)
        {
            logger.Trace("BEGIN Read {0}", GetType().Name);
            // state is the result object created by Start and shared with the caller.
            LogfileStreamingResult result = state as LogfileStreamingResult;
            try
            {
                // Seeded inverted, so the first valid reading replaces both bounds.
                MinTemperature = 1000;
                MaxTemperature = -1000;
                // Rows collect in a local list that replaces Data only at the end, so a failed
                // read leaves the previous Data in place.
                List<ISampleRow> data = new List<ISampleRow>();
                using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The layout is chosen by this class's header, not by the file's bytes;
                    // CheckHeader then rejects a file of the other kind.
                    if (FileHeader.StartsWith("PaveLogB"))
                    {
                        // The reader itself is not disposed; the using block's disposal of fs
                        // closes the file.
                        BinaryReader reader = new BinaryReader(fs, Encoding.UTF8);
                        // Exactly 12 bytes are taken, so a shorter file yields a shorter string
                        // and fails the check.
                        CheckHeader(Encoding.ASCII.GetString(reader.ReadBytes(12)));
                        // The count comes first, then key/value pairs as length-prefixed strings,
                        // the form BinaryWriter.Write(string) produces.
                        for (int i = reader.ReadInt32(); i > 0; i--)
                            SetHeaderValue(reader.ReadString(), reader.ReadString());
                        // Arguments are evaluated left to right, so the reads follow the file
                        // order: index, distance, speed, time, longitude, latitude, spot count,
                        // then that many Int16 values. ToArray consumes the spots before the next
                        // row starts.
                        for (int i = reader.ReadInt32(); i > 0; i--)
                            AddRow(data, reader.ReadInt32(), reader.ReadDouble(), reader.ReadDouble(), DateTime.FromBinary(reader.ReadInt64()), reader.ReadDouble(),
                                reader.ReadDouble(), Enumerable.Range(0, reader.ReadInt32()).Select(j => reader.ReadInt16()).ToArray());
                    }
                    else
                    {
                        StreamReader reader = new StreamReader(fs, Encoding.UTF8);
                        // ReadLine returns null for an empty file, which fails the header check.
                        CheckHeader(reader.ReadLine());
                        string line;
                        // Header lines run until "[DATA]" or the end of file. Lines without a
                        // separator, or starting with one, are skipped. Only the first separator
                        // splits, so "Comment;a;b" gives key Comment and value "a;b".
                        while ((line = reader.ReadLine()) != null && line != "[DATA]")
                        {
                            int separator = line.IndexOf(s_ValueSeperator);
                            if (separator > 0)
                                SetHeaderValue(line.Substring(0, separator), line.Substring(separator + 1));
                        }
                        // A row with fewer than six fields throws IndexOutOfRangeException and a
                        // malformed number throws FormatException; the catch block turns both into
                        // a corrupted-file error.
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] v = line.Split(s_ValueSeperator);
                            // IR values in °C are stored as rounded tenths: 23.46 becomes 234.6,
                            // rounded to 235.
                            AddRow(data, int.Parse(v[0], CultureInfo.InvariantCulture), Number(v[1]), Number(v[2]), DateTime.Parse(v[3], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                                Number(v[4]), Number(v[5]), v.Skip(6).Select(s => (short)Math.Round(Number(s) * 10)).ToArray());
                        }
                    }
                }
                Data = data;
                // Progress and completion are set before the callback below runs; Start marks the
                // result finished once more afterwards.
                result.SetProgressPercentage(100);
                result.SetIsFinished(true);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not read logfile");
                // A file cut short or with malformed values counts as corrupted.
                result.SetError(ex is EndOfStreamException || ex is FormatException || ex is IndexOutOfRangeException
                    ? new LogfileCurruptedException("The log file is corrupted: " + ex.Message) { Source = GetType().Name } : ex);
            }
            // Runs on the reading thread after success or failure. On failure, the result is
            // marked finished only after this callback, by Start.
            _LoadingFinishedCallback?.Invoke(result);
            logger.Trace("END Read {0}", GetType().Name);
        }

        /// <summary>
        /// Thread function of BeginWrite: writes header and sample rows to FileName, replacing it.
        /// </summary>
        protected virtual void Write(object state)
        {
            logger.Trace("BEGIN Write {0}", GetType().Name);
            LogfileStreamingResult result = state as LogfileStreamingResult;
            try
            {
                // FileMode.Create empties an existing file before anything is written.
                using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                {
                    if (FileHeader.StartsWith("PaveLogB"))
                    {
                        BinaryWriter writer = new BinaryWriter(fs, Encoding.UTF8);
                        // Raw ASCII bytes without a length prefix, so Read can take back exactly
                        // 12 bytes.
                        writer.Write(Encoding.ASCII.GetBytes(FileHeader));
                        // Listed first because the pair count must precede the pairs.
                        var header = GetHeaderValues().ToList();
                        writer.Write(header.Count);
                        foreach (var pair in header)
                        {
                            writer.Write(pair.Key);
                            // BinaryWriter.Write(string) does not accept null, hence the empty
                            // string.
                            writer.Write(pair.Value ?? string.Empty);
                        }
                        writer.Write(Data.Count);
                        foreach (ISampleRow row in Data)
                        {
                            writer.Write(row.Index);
                            writer.Write(row.Distance);
                            writer.Write(row.Speed);
                            // ToBinary keeps the DateTime Kind, which DateTime.FromBinary restores
                            // on read.
                            writer.Write(row.UtcDateTime.ToBinary());
                            writer.Write(row.GPSLongitude);
                            writer.Write(row.GPSLatitude);
                            writer.Write(row.Spots.Length);
                            // Each spot is stored as tenths of a degree in Int16, so 23.46 °C is
                            // written as 235; that range spans -3276.8 to 3276.7 °C.
                            foreach (ISampleSpot spot in row.Spots)
                                writer.Write((short)Math.Round(spot.IRValue * 10.0f));
                        }
                        writer.Flush();
                    }
                    else
                    {
                        // The default encoding is UTF-8, matching the UTF-8 reader in Read.
                        StreamWriter writer = new StreamWriter(fs);
                        writer.WriteLine(FileHeader);
                        foreach (var pair in GetHeaderValues())
                            writer.WriteLine(pair.Key + s_ValueSeperator + pair.Value);
                        writer.WriteLine("[DATA]");
                        foreach (ISampleRow row in Data)
                        {
                            // Distances, speed and coordinates use "R" so they read back
                            // unchanged. Spot values keep one decimal, the precision the reader
                            // stores as tenths.
                            var values = new[] { row.Index.ToString(CultureInfo.InvariantCulture), Text(row.Distance), Text(row.Speed), row.UtcDateTime.ToString("o"), Text(row.GPSLongitude), Text(row.GPSLatitude) };
                            writer.WriteLine(string.Join(s_ValueSeperator.ToString(), values.Concat(row.Spots.Select(s => s.IRValue.ToString("0.0", CultureInfo.InvariantCulture)))));
                        }
                        // The StreamWriter is never disposed, so this flush moves its buffered
                        // text into fs before the using block closes the file.
                        writer.Flush();
                    }
                }
                result.SetProgressPercentage(100);
                result.SetIsFinished(true);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not write logfile");
                result.SetError(ex);
            }
            _WritingFinishedCallback?.Invoke(result);
            logger.Trace("END Write {0}", GetType().Name);
        }

        /// <summary>
        /// Throws the corrupted-file exception directly, so Read passes it on unchanged.
        /// </summary>
        private void CheckHeader(string header)
        {
            if (header != FileHeader)
                throw new LogfileCurruptedException("The file header is not " + FileHeader + ".") { Source = GetType().Name };
        }

        /// <summary>
        /// Number and Text are the invariant-culture pair used for every double in the text layout.
        /// </summary>
        private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
        private static string Text(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// Builds one row from raw values, adds it to the list and widens MinTemperature and
        /// MaxTemperature as it goes.
        /// </summary>
        private void AddRow(List<ISampleRow> data, int index, double distance, double speed, DateTime utc, double longitude, double latitude, short[] irValues)
        {
            SampleRow row = new SampleRow(index);
            row.SetDistance(distance);
            row.SetSpeed(speed);
            row.SetTimeStamp(utc);
            row.SetGPS(longitude, latitude);
            row.CreateSampleSpots(irValues);
            // Readings at or below -100 are invalid and stay out of the min/max range.
            foreach (ISampleSpot spot in row.Spots.Where(s => s.IRValue > -100))
            {
                MinTemperature = Math.Min(MinTemperature, spot.IRValue);
                MaxTemperature = Math.Max(MaxTemperature, spot.IRValue);
            }
            // After the last row, this holds the time of day of the final row added.
            m_LastHourMinSec = row.TimeStamp;
            data.Add(row);
        }
        #endregion

        #region Export
        /// <summary>Writes the header values as "name;value[;unit]" lines.</summary>
        public virtual void ExportHeaderToExcel(StreamWriter sw, IUnits units)
        {
            // line translates the key through the string table and joins the remaining values with
            // Convert.ToString, which uses the current culture.
            void line(string key, params object[] values) =>
                sw.WriteLine(string.Join(s_ValueSeperator.ToString(), new[] { Strings.Strings.GetInstance().GetString(key) }.Concat(values.Select(Convert.ToString))));
            // high and low convert a stored value to the current unit, show two decimals and
            // append the unit name as a third field.
            void high(string key, double value) => line(key, units.ConvertHighDistanceToCurrent(value).ToString("0.00"), units.HighDistance);
            void low(string key, double value) => line(key, units.ConvertLowDistanceToCurrent(value).ToString("0.00"), units.LowDistance);

            line("LogV4_FileName", Path.GetFileName(FileName));
            line("LogV4_CreationDate", CreationDate.ToLongDateString());
            // Version prints through Convert.ToString, for example "4.0".
            line("LogV4_Version", Version);
            line("LogV4_Comment", Comment);
            line("LogV4_OperatorName", OperatorName);
            line("LogV4_RoadwayID", RoadwayID);
            line("LogV4_StartLocation", StartLocation);
            line("LogV4_StartTime", StartTime.ToShortTimeString());
            line("LogV4_Lift", Lift);
            high("LogV4_PavingWidth", PavingWidth);
            high("LogV4_MeasureHeight", MeasureHeight);
            low("LogV4_LayerThickness", LayerThickness);
            low("LogV4_SampleRate", SampleRate);
            low("LogV4_RollingRadius", RollingRadius);
            low("LogV4_SensorDistance", SensorDistance);
            line("LogV4_NumberOfSensors", NumberOfSensors);
            // Without stationing (negative start station) the station lines are left out.
            if (StartStation >= 0)
            {
                line("LogV4_StartStationNumber", StartStation.ToString("0"));
                high("LogV4_StationDistance", StationDistance);
                high("LogV4_StartStationOffset", StartStationOffset);
                line("LogV4_StationsAscending", Strings.Strings.GetInstance().GetString(StationsAscending ? "Ascending" : "Descending"));
            }
        }

        /// <summary>Writes a column header line and one line per sample row.</summary>
        public void ExportThermalRowsToExcel(StreamWriter sw, IUnits units)
        {
            string text(string key) => Strings.Strings.GetInstance().GetString(key);
            // The column count follows the widest row, so shorter rows simply end earlier; with no
            // rows, the NumberOfSensors header value sets it.
            int sensors = Data.Count > 0 ? Data.Max(r => r.Spots.Length) : NumberOfSensors;
            var header = new[] { text("CSV_DataIndex"), text("CSV_Distance") + " [" + units.HighDistance + "]", text("CSV_Speed") + " [" + units.LowSpeed + "]",
                text("CSV_TimeStamp"), text("CSV_GPSLongitude"), text("CSV_GPSLatitude") };
            // Sensor columns are numbered from 1.
            sw.WriteLine(string.Join(s_ValueSeperator.ToString(), header.Concat(Enumerable.Range(1, sensors).Select(i => text("CSV_Sensor") + " " + i + " " + units.Degree))));
            for (int i = 0; i < Data.Count; i++)
            {
                ISampleRow row = Data[i];
                // Times are shown shifted from the stored UTC by GetTimeZoneBias; for example, a
                // bias of 120 turns 08:00 UTC into 10:00.
                DateTime time = row.UtcDateTime.AddMinutes(GetTimeZoneBias());
                // The first column counts rows from 1 instead of using the stored index. Speed is
                // multiplied by 100 before the low-distance conversion and shown without decimals.
                var values = new[] { (i + 1).ToString(), units.ConvertHighDistanceToCurrent(row.Distance).ToString("0.00"),
                    units.ConvertLowDistanceToCurrent(row.Speed * 100.0).ToString("0"), time.ToString("H:mm:ss"),
                    row.GPSLongitude.ToString("0.00000000"), row.GPSLatitude.ToString("0.00000000") };
                // Unlike the logfile itself, these exported numbers use the current culture's
                // number format.
                sw.WriteLine(string.Join(s_ValueSeperator.ToString(), values.Concat(row.Spots.Select(s => units.ConvertDegreesToCurrent(s.IRValue).ToString("0.0")))));
            }
        }

        /// <summary>Logfiles before V6 hold no single IR values.</summary>
        public virtual void ExportSingleIRValuesToExcel(StreamWriter sw, IUnits units)
        {
        }

        /// <summary>Logfiles before V6 hold no weather data.</summary>
        public virtual void ExportWeatherDataToExcel(StreamWriter sw, IUnits units)
        {
        }
        #endregion
    }
}
