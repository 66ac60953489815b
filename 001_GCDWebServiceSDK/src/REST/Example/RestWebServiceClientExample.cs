/*
 * Console program showing how the REST client is used. It opens a client with a base address and
 * credentials and checks reachability with Ping. It then reads CPIDs, the service version, a
 * machine's data records, a zipped CSV export, participant infos and variable names. Every call
 * goes through client.Proxy after Open. Any exception is caught and printed, and the program waits
 * for a key before exiting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CybeNor.SDK;
using GCDWebService.SDK.WCF.Contracts;

namespace GCDWebService.SDK.REST.Example
{
    internal class RestWebServiceClientExample
    {

        [STAThread]
        static void Main(string[] args)
        {
            var user = "ServiceUser";
            var password = "<password>";
            var serviceBaseAddress = new Uri("https://gcd.example/GCDWebService_Example/REST/SendShortMessage");
            Console.WriteLine("REST test");
            // The using block disposes the client whether the calls succeed or throw.
            using (var client = new GCDRestWebServiceClient())
            {
                try
                {
                    // Open client
                    client.Open(serviceBaseAddress, user, password);
                    // Ping server
                    if (client.Proxy.Ping())
                    {
                        foreach (string cpid in client.Proxy.GetCPIDs())
                        {
                            Console.WriteLine("CPID: {0}", cpid);
                        }

                        Console.WriteLine("Version: {0}", client.Proxy.GetVersion());

                        var rest = client.Proxy;

                        DateTime fromTime, toTime;
                        // The string has no offset, so Parse returns an Unspecified kind.
                        // ToUniversalTime later treats that as local time and shifts it by the
                        // machine's UTC offset.
                        fromTime = DateTime.Parse("2000-06-05T22:00:00");
                        toTime = DateTime.UtcNow;

                        // toTime already has Utc kind from UtcNow, so ToUniversalTime leaves it
                        // unchanged.
                        List<GCDVarData> listData = rest.GetDataByMachine("dd-linux-test (NUC)", fromTime.ToUniversalTime(), toTime.ToUniversalTime());
                        foreach (var data in listData)
                        {
                            // Byte arrays would print only their type name through the format
                            // string, so they are written byte by byte as decimal values separated
                            // by spaces. Other types use their own ToString.
                            if (data.VarData.GetType() == typeof(byte[]))
                            {
                                Console.Write("Type:{0}, Data:", data.VarData.GetType());
                                var binData = (byte[])data.VarData;
                                foreach (var b in binData)
                                {
                                    Console.Write("{0} ", b);
                                }
                                Console.Write('\n');
                            }
                            else
                            {
                                Console.WriteLine("Type:{0}, Data:{1}", data.VarData.GetType(), data.VarData);
                            }
                        }

                        MediaFileResult listData2 = rest.GetZippedCSVFileByMachine("dd-linux-test (NUC)", DateTime.Parse("2000-06-05T22:00:00").ToUniversalTime(), DateTime.UtcNow);

                        // The export's raw bytes go to archive.zip in the current working
                        // directory, replacing any existing file of that name.
                        File.WriteAllBytes("archive.zip", listData2.FileData);

                        foreach (var i in rest.GetParticipantInfos())
                        {
                            Console.WriteLine("CPID {0}", i.CPID);
                        }


                        var variableNames = rest.GetVariableNamesByMachine("dd-linux-test (NUC)",
                            DateTime.Parse("2000-06-05T22:00:00").ToUniversalTime(), DateTime.UtcNow);
                        foreach (var v in variableNames)
                        {
                            // Each entry is printed with its variable name as the key, next to the
                            // uint the service returns for it.
                            Console.WriteLine("Entry: {0} with {1}", v.Key, v.Value);
                        }

                    }
                    else
                    {
                        Console.WriteLine("Destination is not reachable! Ping result is false!");
                    }
                }
                catch (Exception e)
                {
                    // The inner exception is printed as well, since the outer message alone may
                    // not show the cause of the failure.
                    Console.WriteLine("Failed to establish service connection. {0}, {1}", e.Message, e.InnerException);
                }
            }
            // Keeps the console window open until a key is pressed.
            Console.ReadKey();
        }
    }
}
