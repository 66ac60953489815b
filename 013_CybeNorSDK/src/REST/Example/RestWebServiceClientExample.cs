/*
 * Console example that opens the PaveIR REST client with credentials and pings the service, then
 * lists a paver's projects within a date window and prints up to ten thermal rows for each
 * project. Every query goes through rest.Proxy after Open, and the same fromUTC/toUTC window
 * drives both the project lookup and the thermal lookup. Any exception stops the whole sequence
 * and is reported once, and the using block disposes the client after the final key press.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Management;

namespace CybeNor.SDK.REST.Example {
    class RestWebServiceClientExample {
        [STAThread]
        static void Main(string[] args) {
            using (var rest = new PaveIRRestWebServiceClient()) {
                try {
                    var user = "demo-user";
                    var pass = "<password>";
                    var url = "https://www.service-host.example/CybeNor_FleetName/CybeNor.svc";
                    // Open must run before any Proxy call, and Ping checks the connection before
                    // the data queries.
                    rest.Open(new Uri(url), user, pass);
                    rest.Proxy.Ping();
                    Console.WriteLine("Service connection established.");
                    Console.WriteLine("-----------------------------------------------");

                    // The constructed date has unspecified kind, so ToUniversalTime treats it as
                    // local midnight and shifts it by the machine's UTC offset.
                    var fromUTC = new DateTime(2013, 10, 23).ToUniversalTime();
                    var toUTC = DateTime.UtcNow;

                    var paver = "paver-demo";
                    var projectInfos = rest.Proxy.GetProjectInfosByPaver(paver, fromUTC, toUTC);
                    Console.WriteLine("Found {0} projects within the specified period.", projectInfos.Count);
                    Console.WriteLine("-----------------------------------------------");
                    foreach (var projectInfo in projectInfos.Values) {
                        var projectId = projectInfo.UniqueID;

                        Console.WriteLine("Project id: {0}", projectId);
                        Console.WriteLine("Paver: {0}", projectInfo.PaverID);
                        Console.WriteLine("Roadway: {0}", projectInfo.RoadwayID);
                        Console.WriteLine("Last updated: {0}", projectInfo.LastUpdatedUTC.ToLocalTime());
                        Console.WriteLine("Layer thickness: {0} [m]", projectInfo.LayerThickness);
                        Console.WriteLine("Paving width: {0} [m]", projectInfo.PavingWidth);
                        Console.WriteLine("...");
                        Console.WriteLine("-----------------------------------------------");

                        Console.WriteLine("-----------------------------------------------");
                        Console.WriteLine("Thermal data (sample):");
                        var thermalData = rest.Proxy.GetProjectThermalRowData(projectId, fromUTC, toUTC);
                        // Caps the sample at ten rows: 3 rows prints 3, 250 rows prints 10, and an
                        // empty list prints none.
                        var thermalDataShows = thermalData.Count > 10 ? 10 : thermalData.Count;
                        for (var stip = 0; stip < thermalDataShows; stip += 1) {
                            var thermalInfo = thermalData[stip];
                            // Spots are read at indexes 0 to 3, so a row with fewer than four
                            // spots throws, and the outer catch ends the loop over the remaining
                            // projects.
                            Console.WriteLine("{0}, Lat: {2}, Long: {3}, Dist: {1} [cm], Spot[0]: {4} [°C/10], Spot[1]: {5} [°C/10], Spot[2]: {6} [°C/10], Spot[3]: {7} [°C/10]",
                                thermalInfo.TimeStampUTC.ToLocalTime(),
                                thermalInfo.Distance,
                                thermalInfo.GPSPosition.Latitude,
                                thermalInfo.GPSPosition.Longitude,
                                thermalInfo.Spots[0],
                                thermalInfo.Spots[1],
                                thermalInfo.Spots[2],
                                thermalInfo.Spots[3]);
                        }
                        Console.WriteLine("-----------------------------------------------");
                    }
                }
                catch (Exception e) {
                    // Reached for an exception from any step, including the project and thermal
                    // queries, not only from Open or Ping.
                    Console.WriteLine("Failed to establish service connection. {0}", e.Message);
                }
                // Runs on both success and failure, and holds the console open until a key is
                // pressed.
                Console.WriteLine("Press any key to exit.");
                Console.ReadKey();
            }
        }
    }
}
