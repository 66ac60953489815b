using System;
using System.Collections.Generic;
using System.Linq;
using GCDWebService.SDK.REST;
using TelvorixAccessFileFormat.SDK;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// Access to the GCD web service of a fleet, which holds the PaveTM thickness measurements.
    /// The fleets come from the access file GCD.maff beside PaveIR.maff.
    /// </summary>
    public class GcdWebServiceController
    {
        private static GcdWebServiceController instance;

        public static GcdWebServiceController getInstance()
        {
            return instance ?? (instance = new GcdWebServiceController());
        }

        /// <summary>
        /// Throws NoMaffFileException when there is no access file.
        /// </summary>
        public List<MaffEntry> ReadFleetsFromAccessFile() => CybeNorController.ReadFleets("GCD.maff");

        /// <summary>
        /// Thickness measurements of the paver between from and to: the variables of one message,
        /// named like the Thickness members, make one measurement.
        /// </summary>
        public List<SerTypes.Thickness> GetPaveTmData(MaffEntry fleet, string paverId, DateTime from, DateTime to)
        {
            using (var client = new GCDRestWebServiceClient())
            {
                client.Open(new Uri(fleet.UrlEntry.Url), fleet.UrlEntry.User, fleet.UrlEntry.Password);
                var data = client.Proxy.GetDataByMachine(paverId, from.ToUniversalTime(), to.ToUniversalTime(), limit: 0);
                var result = new List<SerTypes.Thickness>();
                foreach (var message in data.GroupBy(d => d.MessageHeader.Id).OrderBy(g => g.First().MessageHeader.DateTimeUTC))
                {
                    var thickness = new SerTypes.Thickness { TimeStamp = message.First().MessageHeader.DateTimeUTC };
                    foreach (var variable in message)
                    {
                        var property = typeof(SerTypes.Thickness).GetProperty(variable.VarName ?? "");
                        if (property != null && property.CanWrite && variable.VarData != null)
                            property.SetValue(thickness, Convert.ChangeType(variable.VarData, property.PropertyType));
                    }
                    result.Add(thickness);
                }
                return result;
            }
        }
    }
}
