/*
 * Extends the version 4 logfile with the list of sensors lying off the mat, carried through the
 * base class's header key/value mechanism. When a header is written, GetHeaderValues adds the
 * "SensorsOffMat" entry after all of the base class's entries. When one is read, SetHeaderValue
 * takes that key for itself and passes every other key to the base. The Excel header export adds
 * one line of one-based sensor numbers after the base header lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// PaveLogfile version 5, text layout ("PaveLogT0005"): version 4 plus the sensors off the mat,
    /// stored as the header value "SensorsOffMat" (comma-separated zero-based indexes).
    /// </summary>
    [DebuggerDisplay("LogfileV5Text (file version = {Version})")]
    public class LogfileV5Text : LogfileV4Bin, ILogfileV5
    {
        public LogfileV5Text()
        {
            // LogfileV5Bin inherits this constructor, so both layouts report 5.0 and differ only
            // in FileHeader.
            Version = new Version(5, 0);
        }

        internal override string FileHeader => "PaveLogT0005";

        /// <summary>
        /// A file without the key leaves this list empty; a null set from outside is written as an
        /// empty value.
        /// </summary>
        public List<ISensorOffMat> SensorsOffMat { get; set; } = new List<ISensorOffMat>();

        protected override IEnumerable<KeyValuePair<string, string>> GetHeaderValues()
        {
            // Sensors 0, 3 and 7 give "0,3,7"; an empty or null list gives an empty value, and the
            // key is still written.
            string offMat = string.Join(",", (SensorsOffMat ?? new List<ISensorOffMat>()).Select(s => s.Index));
            return base.GetHeaderValues().Concat(new[] { new KeyValuePair<string, string>("SensorsOffMat", offMat) });
        }

        protected override void SetHeaderValue(string key, string value)
        {
            // RemoveEmptyEntries turns an empty value into an empty list and skips stray commas,
            // e.g. "0,,3" gives 0 and 3; a non-numeric entry makes int.Parse throw.
            if (key == "SensorsOffMat")
                SensorsOffMat = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => (ISensorOffMat)new SensorOffMat(int.Parse(i))).ToList();
            else
                base.SetHeaderValue(key, value);
        }

        public override void ExportHeaderToExcel(StreamWriter sw, IUnits units)
        {
            base.ExportHeaderToExcel(sw, units);
            // Sensors are numbered from 1 in the export.
            string ignored = string.Join(", ", (SensorsOffMat ?? new List<ISensorOffMat>()).Select(s => s.Index + 1));
            // A stored list of 0 and 3 is written as "1, 4" after the localized label and
            // s_ValueSeperator.
            sw.WriteLine(Strings.Strings.GetInstance().GetString("LogV5_IgnoredSensors") + s_ValueSeperator + ignored);
        }
    }
}
