using System;
using CybeNor.SDK.WCF.Contracts;
using System.Security.Cryptography.X509Certificates;

namespace CybeNor.SDK.WCF.Example {
	class SoapWebServiceClientExample {
		/// <summary>
		/// Example source code for CybeNor SDK connection
		/// SOAP variation.
		/// </summary>
		/// <param name="args"></param>
		[STAThread]
		static void Main(string[] args) {
			// The using block disposes the client after the key press, whether the calls succeeded
			// or failed.
			using (var webservice = new SoapWebServiceClient<IPaveIRSoapWebService>()) {
				try {
					// service access credentials
					var webserviceUser = "service-user";
					var webservicePass = "<password>";

					// https end point of the service on a standard Web server
					// Please note: The service resides in the service directory: CybeNor_FleetName
					var httpsEndpoint = @"https://www.paveir-server.example/CybeNor_FleetName/CybeNor.svc";

					// https uri
					var httpsUri = new Uri(httpsEndpoint);

					// SOAP: we do not need a https endpoint... we could supply null into the call after the
					// cast of the uri for Open() method. However, we expect the developer to separate
					// between REST and SOAP endpoints so this function is mainly for the developer to
					// share code when switching from one to the other. Retrieving the validated 
					// X509Certificate2 from an address object might be convenient to cache the validation 
					// after the initial fetch and avoid higher traffic. E.g. til restart of the app...
					var serverCert = webservice.FetchCertificateFromHttpsServicePoint(httpsUri, default(ServiceClientFlags));

					// connecting to the web service. You may pass ServiceClientFlags.IgnoreUntrustedCertificates 
					// to ignore certificate validations, i.e. for generic ("fake") certificates on your private webservice.
					webservice.Open(
						httpsUri,                     // the https address of the WCF service (will internally build basic https address up for "https://host/service/")
						webserviceUser,				  // service access credentials for the webservice owner (has nothing to do with the paver operator login name)
						webservicePass,				  // service access credentials for the webservice owner (has nothing to do with the paver operator password)
						serverCert,					  // a certificate to validate, i.e. against certificate object retrieved earlier. Otherwise an attempt to fetch the certificate on the fly wiil ne started in order to enforce validation.
						ServiceDefaultBinding.Default, // this will try basic http 1.1 over plain tcp at first and switch to ssl3/tls1.0 (available for .NET4.0) lafter... otherwise the switch won't work
						default(ServiceClientFlags)
						);

					// basic knocking... no effect except performance
					webservice.Proxy.Ping();

					// basic data retrieve...
					Console.WriteLine("Service connection established.");
					Console.WriteLine("-----------------------------------------------");

					// fetch projects from 23. of October 2013 to now (in UTC)
					DateTime start = new DateTime(2013, 10, 23).ToUniversalTime();
					// start has unspecified kind, so ToUniversalTime treats it as local time and
					// shifts it by the machine's UTC offset. end is already UTC.
					DateTime end = DateTime.UtcNow;

					// Dictionary for key = project.UniqueID --> value = projec info
					string paver = "paver-demo";
					// The same start to end window is reused below for each project's thermal
					// rows.
					var projectsInfo = webservice.Proxy.GetProjectInfosByPaver(paver, start, end, false);
					Console.WriteLine("Found {0} projects within the specified period.", projectsInfo.Count);
					Console.WriteLine("-----------------------------------------------");

					// all thermal data from all projects found in time slot
					foreach (var projectInfo in projectsInfo.Values) {
						// get project id (same as above, key for dictionary object...)
						Guid projectId = projectInfo.UniqueID;

						// print out some data...
						Console.WriteLine("Project id: {0}", projectId);
						Console.WriteLine("Paver: {0}", projectInfo.PaverID);
						Console.WriteLine("Roadway: {0}", projectInfo.RoadwayID);
						// The value is converted to local time for display only; the stored value
						// stays UTC.
						Console.WriteLine("Last updated: {0}", projectInfo.LastUpdatedUTC.ToLocalTime());
						Console.WriteLine("Layer thickness: {0} [m]", projectInfo.LayerThickness);
						Console.WriteLine("Paving width: {0} [m]", projectInfo.PavingWidth);
						Console.WriteLine("...");

						// thermal data...
						Console.WriteLine("-----------------------------------------------");
						Console.WriteLine("-----------------------------------------------");
						Console.WriteLine("Thermal data (sample):");

						// get thermal rows
						var thermalRows = webservice.Proxy.GetProjectThermalRowData(projectId, start, end);

						// The limit is computed once, before the loop, and caps output at ten
						// rows. With 4 rows all 4 print; with 250 rows only the first 10 print.
						for (int i = (thermalRows.Count > 10 ? 10 : thermalRows.Count), j = 0; j < i; j++) {
							ThermalRowInfo rowInfo = thermalRows[j];
							// Placeholders are numbered by argument order, not by position in the
							// text. So {1}, the Distance, prints after Lat and Long.
							Console.WriteLine("{0}, Lat: {2}, Long: {3}, Dist: {1} [cm], Spot[0]: {4} [°C/10], Spot[1]: {5} [°C/10], Spot[2]: {6} [°C/10], Spot[3]: {7} [°C/10]",
								rowInfo.TimeStampUTC.ToLocalTime(),
								rowInfo.Distance,
								rowInfo.GPSPosition.Latitude,
								rowInfo.GPSPosition.Longitude,
								rowInfo.Spots[0],
								rowInfo.Spots[1],
								rowInfo.Spots[2],
								rowInfo.Spots[3]);
						}

						// END printing thermal data...
						Console.WriteLine("-----------------------------------------------");
						// END printing each project's information...
					}
				} catch (Exception e) {
					// Any exception from connecting or from the later data calls lands here. Only
					// its message is printed, and the program still waits for a key.
					Console.WriteLine("Failed to establish service connection. {0}", e.Message);
				}

				Console.WriteLine("Press any key to exit.");
				Console.ReadKey();
			}
		}
	}
}
