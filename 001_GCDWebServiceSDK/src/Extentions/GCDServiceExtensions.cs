using GCDWebService.SDK.WCF.Contracts;
using System;
using System.Collections.Generic;

namespace GCDWebService.SDK.WCF.Extensions
{
    /// <summary>
    /// Short call forms for the GCD service contract.
    /// </summary>
    public static class GCDServiceExtensions
    {
        /// <summary>
        /// GetDataByMachine filtered by variable names only; maxEntries caps the rows in total (0 = service default).
        /// </summary>
        public static List<GCDVarData> GetDataByMachine(this IGCDService service, string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, HashSet<string> varNames = null, ushort maxEntries = 0)
        {
            return service.GetDataByMachine(machine, fromDateTimeUTC, toDateTimeUTC, varNames, null, null, maxEntries);
        }
    }
}
