namespace LanroVia.SDK.WCF.Example
{
	using System;
	using System.Collections.Generic;
	using System.ServiceModel;
  using CybeNor.SDK.WCF;
  using CybeNor.SDK.WCF.Contracts;

	/// <summary>
	/// Example project to demonstrate how to connect and use VELRIVAN Web Service via pipe.
	/// Demo will connect to Dummy pipe with indexer: 'DummyFleetInstance'
	/// And run ping with service, then list projects and thermal data samples.
	/// </summary>
	class ServicePipeClientExample
  {
    /// <summary>
    /// Main.
    /// </summary>
    /// <param name="args"></param>
    [STAThread()]
    static void Main(string[] args)
    {
			// The connection is closed when the using block ends, after the key press below.
			using (var connection = new PaveIRServicePipeClient("DummyFleetInstance"))
			{
				try
				{
					connection.Open();
					// Ping makes an unreachable service fail here, before any data is requested.
					connection.Proxy.Ping(); //<- test if service operations work

					Console.WriteLine("Service connection established.");
					Console.WriteLine("-----------------------------------------------");

					// A DateTime of unspecified kind is treated as local time, so the start is
					// local midnight converted to UTC.
					DateTime fromUtc = new DateTime(2013, 10, 23).ToUniversalTime();
					DateTime toUtc = DateTime.UtcNow;
					string paverId = "paver-demo";

					var projectV3Info = connection.Proxy.GetProjectInfosByPaver(paverId, fromUtc, toUtc);
					Console.WriteLine("Found {0} projects within the specified period.", projectV3Info.Count);
					Console.WriteLine("-----------------------------------------------");

					//List all projects of a specific paver within the time period.
					foreach (var projectInfo in projectV3Info.Values)
					{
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
            var tData = connection.Proxy.GetProjectThermalRowData(projectId, fromUtc, toUtc);
            // At most the first 10 rows are printed.
            for (int i = 0, s = tData.Count > 10 ? 10 : tData.Count; i < s; i++)
						{
							ThermalRowInfo row = tData[i];
							// Spots[0] to Spots[3] must exist. Values are in tenths of a degree,
							// e.g. 1452 means 145.2 °C. Distance, argument {1}, is printed after
							// the position.
							Console.WriteLine("{0}, Lat: {2}, Long: {3}, Dist: {1} [cm], Spot[0]: {4} [°C/10], Spot[1]: {5} [°C/10], Spot[2]: {6} [°C/10], Spot[3]: {7} [°C/10]", row.TimeStampUTC.ToLocalTime(), row.Distance, row.GPSPosition.Latitude, row.GPSPosition.Longitude, row.Spots[0], row.Spots[1], row.Spots[2], row.Spots[3]);
						}

						Console.WriteLine("-----------------------------------------------");

					}
				}
				catch ( Exception ex)
				{
					// Any exception in the block prints this message, including one raised while
					// listing data.
					Console.WriteLine("Failed to establish service connection. {0}", ex.Message);
				}

				Console.WriteLine("Press any key to exit.");
				Console.ReadKey();
			}
    }
  }
}
