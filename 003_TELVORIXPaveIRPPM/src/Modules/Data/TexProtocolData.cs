/*
 * Module data carrying a report name and a profile id as plain settable strings.
 */
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Modules.Data
{
    public class TexProtocolData : SDK.Modules.ModuleDataBase
    {
        public string ReportName { get; set; }

        public string ProfileId { get; set; }
    }
}
