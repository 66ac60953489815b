/*
 * Console program that opens a client on a named service instance, pings it, and then for each
 * machine reported to have data prints a summary of the last week: variable names with entry
 * counts, up to ten sample rows as CSV, and counts or ranges for five fixed variable names. Every
 * query reuses the same machine, time window and one name set that is cleared and refilled before
 * each call. Any exception inside the try block, including one during the per-machine queries,
 * ends the loop and is reported as a connection failure.
 */
namespace GCDWebService.SDK.WCF.Example
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using GCDWebService.SDK.WCF.Contracts;
  using GCDWebService.SDK.WCF.Extensions;

  internal class ServicePipeClientExample
  {
    #region Public Static Methods

    [STAThread]
    static void Main(string[] args)
    {
      // The using block disposes the client after the key press, whether or not the queries
      // succeeded.
      using (var client = new GCDServicePipeClient("DummyFleetInstance"))
      {
        try
        {
          // Open must come before any Proxy call; Ping checks the link before the loop starts.
          client.Open();
          client.Proxy.Ping();

          Console.WriteLine("Service connection established.");
          Console.WriteLine("-----------------------------------------------");

          // For all available machines ..
          foreach (string machine in client.Proxy.GetMachinesWithData())
          {
            // Example date range last 7 days...
            DateTime from = DateTime.UtcNow.Date.AddDays(-7);
            // Both bounds start at UTC midnight: if the current UTC day is D, from is D-7 00:00
            // and to is D+1 00:00, so the exclusive end covers all of today and the window spans
            // eight calendar days.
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
            // All variable names from the count query are passed, and maxEntries limits the result
            // to at most ten rows across them.
            List<GCDVarData> gcdVarData = client.Proxy.GetDataByMachine(machine, from, to, varNames: types, maxEntries: 10);

            /* Print the data */
            if (gcdVarData != null)
            {
              // Only numbers the printed rows; it is not sent to the service.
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

            // Clearing before Add keeps each following query to a single variable name.
            types.Clear();
            types.Add("MOx");
            gcdVarData = client.Proxy.GetDataByMachine(machine, from, to, varNames: types);
            // Where keeps entries whose value converts to false and Select maps them to false
            // again, so Count() yields the number of false entries; a value Convert.ToBoolean
            // cannot read throws and ends the run through the catch block.
            var countStops = gcdVarData.Where(itm => !Convert.ToBoolean(itm.VarData)).Select(itm => Convert.ToBoolean(itm.VarData));
            Console.WriteLine("Motion ({0} entries) Stopped {1} times", gcdVarData.Count, countStops.Count());

            types.Clear();
            types.Add("TDx");
            // GetDataByMachine runs once here; the Select is deferred, so Count, Min and Max each
            // enumerate the list and convert every value again without new service calls.
            IEnumerable<double> tDist = client.Proxy.GetDataByMachine(machine, from, to, varNames: types).Select(itm => Convert.ToDouble(itm.VarData));
            var count1 = tDist.Count();
            // Min and Max throw on an empty sequence, so the count guard prints 0 for both when no
            // entries exist.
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
            // Counts entries whose value is false, the same way as the motion query.
            var ctPTO = gcdVarData.Where(itm => !Convert.ToBoolean(itm.VarData)).Select(itm => Convert.ToBoolean(itm.VarData));
            Console.WriteLine("Power Take-Off ({0} entries) PTO {1} times", gcdVarData.Count, ctPTO.Count());

            Console.WriteLine("-----------------------------------------------");
          } 

        }
        catch (Exception xcp)
        {
          // Only the exception message is shown; the stack trace and the machine being processed
          // are not.
          Console.WriteLine("Failed to establish service connection. {0}", xcp.Message);
        }

        // Reached after success or failure, so the console waits for a key before disposal closes
        // the client.
        Console.WriteLine("Press any key to exit.");
        Console.ReadKey();
      }
    }

    #endregion
  }
}
