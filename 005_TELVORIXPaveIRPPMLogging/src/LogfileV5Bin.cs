using System.Diagnostics;

namespace TELVORIX.PaveIR.PPM.Logging
{
    /// <summary>
    /// PaveLogfile version 5, binary layout ("PaveLogB0005"): the LogfileV4Bin layout with the
    /// header values of version 5.
    /// </summary>
    [DebuggerDisplay("LogfileV5Bin (file version = {Version})")]
    public class LogfileV5Bin : LogfileV5Text
    {
        internal override string FileHeader => "PaveLogB0005";
    }
}
