/*
 * Connects to the web service over HTTPS with a user name, password and the server's certificate,
 * then runs a per-machine report: for each machine with data it lists variable names with counts
 * for the last week, prints up to ten CSV sample rows, and summarises five fixed variables. Setup
 * has to happen in order, first the certificate fetch, then Open, then Ping, before any data call.
 * An exception anywhere inside the try block stops the remaining machines and prints a single
 * failure line.
 */
namespace GCDWebService.SDK.WCF.Example
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Security.Cryptography.X509Certificates;
  using System.ServiceModel;
  using CybeNor.SDK.WCF;

  using GCDWebService.SDK.WCF.Contracts;
  using GCDWebService.SDK.WCF.Extensions;

  internal class WebServiceClientExample
  {
    #region Public Static Methods

    [STAThread]
    static void Main(string[] args)
    {

      // The client is typed by the service contract, so Proxy exposes the IGCDWebService
      // operations; disposal at the end of the using block closes it.
      using (var client = new WebServiceClient<IGCDWebService>())
      {
        try
        {

          // These credentials are passed to Open below; change them together with the address when
          // pointing at another deployment.
          string userName = "exampleuser";
          string password = "<password>";

          // The Uri constructor throws UriFormatException for a malformed address, which the catch
          // block reports as a connection failure.
          string serviceAddress = "https://gcd.example/GCDWebService_Example/GCDWebService.svc";


          Uri serviceUri = new Uri(serviceAddress);
          // The certificate is read from the HTTPS endpoint first because Open takes it as an
          // argument; both calls pass the default flags value.
          X509Certificate2 certificate = client.FetchCertificateFromHttpsServicePoint(serviceUri, default(ServiceClientFlags));
          // WSHttp selects the binding; Open must succeed before Proxy is used, and Ping makes a
          // first round trip so connection problems show up before the loop.
          client.Open(serviceUri, userName, password, certificate, ServiceDefaultBinding.WSHttp, default(ServiceClientFlags));
          client.Proxy.Ping();

          Console.WriteLine("Service connection established.");
          Console.WriteLine("-----------------------------------------------");

          // For all available machines ..
          foreach (string machine in client.Proxy.GetMachinesWithData())
          {
            // Example date range last 7 days...
            DateTime from = DateTime.UtcNow.Date.AddDays(-7);
            // With today as UTC day D, the window runs from D-7 00:00 up to but not including D+1
            // 00:00, eight days including today.
            DateTime to = DateTime.UtcNow.Date.AddDays(1); // (to date is exclusive)

            // Get all distinct variable names between for the specific machine and time frame.
            Dictionary<string, uint> variableNames = client.Proxy.GetVariableNamesByMachine(machine, from, to);

            Console.WriteLine("---------------------------------------------");
            Console.WriteLine("Machine {0}  {1} - {2}", machine, from.ToShortDateString(), to.ToShortDateString());
            Console.WriteLine("---------------------------------------------");

            Console.WriteLine("Available data in period:");
            Console.WriteLine();
            foreach (var item in variableNames)
            {
              Console.WriteLine(" {0} ({1} entries)", item.Key, item.Value);
            }

            Console.WriteLine("---------------------------------------------");
            Console.WriteLine("Example for fetching last 10 database entries in period.");

            /* Get all types */
            HashSet<string> types = new HashSet<string>(variableNames.Keys.ToList());
            // maxEntries caps the result at ten rows in total across all requested names; the list
            // is null-checked before printing.
            List<GCDVarData> gcdVarData = client.Proxy.GetDataByMachine(machine, from, to, varNames: types, maxEntries: 10);
           
            /* Print the data */
            if (gcdVarData != null)
            {
              int count = 0;

              foreach (var varData in gcdVarData)
              {
                Console.WriteLine("   Example[{0}]: {1}", count, varData.SerializeToCSVLine());
                count++;
              }
            }

            Console.WriteLine("---------------------------------------------");
            Console.WriteLine("Example for fetching specific data in period:");
            Console.WriteLine();

            // The set is emptied and given one name so that each query returns only that
            // variable's entries.
            types.Clear();
            types.Add("MOx");
            gcdVarData = client.Proxy.GetDataByMachine(machine, from, to, varNames: types);
            // Only entries converting to false pass the filter; the Select adds nothing to the
            // count, so the printed number is how many false values exist. A value that cannot be
            // converted to bool throws and falls into the catch block.
            var countStops = gcdVarData.Where(itm => !Convert.ToBoolean(itm.VarData)).Select(itm => Convert.ToBoolean(itm.VarData));
            Console.WriteLine("Motion ({0} entries) Stopped {1} times", gcdVarData.Count, countStops.Count());

            types.Clear();
            types.Add("TDx");
            // The service is called once; Count, Min and Max then each re-enumerate the deferred
            // Select and redo the conversions.
            IEnumerable<double> tDist = client.Proxy.GetDataByMachine(machine, from, to, varNames: types).Select(itm => Convert.ToDouble(itm.VarData));
            var count1 = tDist.Count();
            // Guarded because Min and Max throw InvalidOperationException on an empty sequence;
            // for the three values 12.5, 40 and 7 the output would be Min = 7, Max = 40.
            double dMin = count1 > 0 ? tDist.Min() : 0;
            double dMax = count1 > 0 ? tDist.Max() : 0;
            Console.WriteLine("Total traveled distance (m) ({0} entries) Min = {1} , Max = {2}", count1, dMin, dMax);

            types.Clear();
            types.Add("TFx");
            IEnumerable<double> tFuelCons = client.Proxy.GetDataByMachine(machine, from, to, varNames: types).Select(itm => Convert.ToDouble(itm.VarData));
            var count2 = tFuelCons.Count();
            double fConsMin = count2 > 0 ? tFuelCons.Min() : 0;
            double fConsMax = count2 > 0 ? tFuelCons.Max() : 0;
            Console.WriteLine("Total fuel consumption (l)  ({0} entries) Min = {1} , Max = {2}", count2, fConsMin, fConsMax);

            types.Clear();
            types.Add("FLx");
            IEnumerable<double> fLevel = client.Proxy.GetDataByMachine(machine, from, to, varNames: types).Select(itm => Convert.ToDouble(itm.VarData));
            var count3 = fLevel.Count();
            double fLevelMin = count3 > 0 ? fLevel.Min() : 0;
            double fLevelMax = count3 > 0 ? fLevel.Max() : 0;
            Console.WriteLine("Fuel level value (l)  ({0} entries) Min = {1} , Max = {2}", count3, fLevelMin, fLevelMax);

            types.Clear();
            types.Add("PTOx");
            gcdVarData = client.Proxy.GetDataByMachine(machine, from, to, varNames: types);
            // Same false-value count as the motion query, applied to this variable.
            var ctPTO = gcdVarData.Where(itm => !Convert.ToBoolean(itm.VarData)).Select(itm => Convert.ToBoolean(itm.VarData));
            Console.WriteLine("Power Take-Off ({0} entries) PTO {1} times", gcdVarData.Count, ctPTO.Count());

            Console.WriteLine("-----------------------------------------------");
          }
        }
        catch (Exception xcp)
        {
          // Only the message text is printed, and the loop does not resume for later machines.
          Console.WriteLine("Failed to establish service connection. {0}", xcp.Message);
        }

        // Runs after both success and failure, holding the console open until a key is pressed.
        Console.WriteLine("Press any key to exit.");
        Console.ReadKey();
      }
    }

    #endregion
  }
}
