using System.Diagnostics;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// PaveLogfile version 4, binary layout: the 12 ASCII bytes "PaveLogB0004", the header values
    /// as a count and key/value string pairs, then the row count and per row index (Int32),
    /// distance, speed (double), UTC time (DateTime.ToBinary), longitude, latitude (double), the
    /// spot count (Int32) and each IR value in tenths of a degree (Int16).
    /// </summary>
    [DebuggerDisplay("LogfileV4Bin (file version = {Version})")]
    public class LogfileV4Bin : LogfileV4Text
    {
        internal override string FileHeader => "PaveLogB0004";
    }
}
