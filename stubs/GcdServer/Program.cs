// Stand-in for the GCD web service of a fleet (the REST service behind 001's GCDRestWebServiceClient),
// which holds the PaveTM thickness measurements of the pavers. It answers GetDataByMachine (and Ping)
// over plain http on 127.0.0.1:<port> only, from the Thickness records of the .paveproj files in a
// folder: each record is one message (at the record's time) whose variables are the record's other members.
// Usage: mono GcdServer.exe <port> <folder with .paveproj files>
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DraraRen.SDK.Formatting;
using GCDWebService.SDK.WCF.Contracts;
using Newtonsoft.Json;
using SerTypes;

namespace GcdServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: GcdServer.exe <port> <folder with .paveproj files>");
                return 1;
            }
            var folder = Path.GetFullPath(args[1]);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine("GCD stand-in on http://127.0.0.1:{0}/, thickness data from {1}", port, folder);
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                int status = 200;
                object result;
                try
                {
                    // The client appends the action to its base path (.../REST/<action>): only the last segment counts.
                    var action = request.Url.Segments.Last().Trim('/');
                    var query = System.Web.HttpUtility.ParseQueryString(request.Url.Query);
                    if (action == "Ping")
                        result = true;
                    else if (action == "GetDataByMachine")
                        result = GetDataByMachine(folder, query);
                    else
                    {
                        status = 404;
                        result = new { ExceptionMessage = "Not served by the stand-in: " + action };
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    result = new { ExceptionMessage = ex.Message };
                }
                Console.WriteLine("{0:u} {1} {2}", DateTime.Now, request.Url.PathAndQuery, status);
                var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The Thickness records of the machine's projects between fromDateTimeUTC and toDateTimeUTC, by time:
        /// one message each, one variable per member (numbers as DOUBLE_64BIT, TimeStampGPS as UTF8_STRING
        /// in a form Convert.ChangeType reads back unshifted), filtered by the query's
        /// variableNames, varState and transferReason; at most limit variables (0: all).
        /// </summary>
        private static List<object> GetDataByMachine(string folder, NameValueCollection query)
        {
            var machine = query["machine"];
            DateTime from = Utc(query["fromDateTimeUTC"]), to = Utc(query["toDateTimeUTC"]);
            var records = Directory.GetFiles(folder, "*.paveproj")
                .Where(f => ProjectFile.ReadProjectMetaInfo(f)?.PaverID == machine)
                .SelectMany(f => ProjectFile.Read(f).Thickness)
                .Where(t => t.TimeStamp >= from && t.TimeStamp <= to).OrderBy(t => t.TimeStamp);
            var members = typeof(Thickness).GetProperties().Where(p => p.CanWrite && p.Name != "TimeStamp").ToList();
            var data = new List<object>();
            long messageId = 0, varId = 0;
            foreach (var record in records)
            {
                var header = new
                {
                    Id = ++messageId, Machine = machine, CPID = machine, DataClass = GCDDataClass.CMP, DateTimeUTC = record.TimeStamp,
                    DataFlags = GCDMessageDataFlags.POSITION | GCDMessageDataFlags.ALTITUDE | GCDMessageDataFlags.DOUBLE_RESOLUTION,
                    GPSLatitude = record.Latitude, GPSLongitude = record.Longitude, GPSAltitude = (float)record.Altitude,
                };
                foreach (var member in members)
                {
                    if (Filtered(query, "variableNames", member.Name) || Filtered(query, "varState", VariableState.VALID.ToString())
                        || Filtered(query, "transferReason", VariableTransferReason.TIMER.ToString()))
                        continue;
                    var value = member.GetValue(record);
                    data.Add(new
                    {
                        MessageHeader = header, Id = ++varId, VarName = member.Name, VarTransferReason = VariableTransferReason.TIMER,
                        VarState = VariableState.VALID,
                        VarDataType = value is double ? VariableDataType.DOUBLE_64BIT : VariableDataType.UTF8_STRING,
                        VarDataRaw = value is double number ? BitConverter.GetBytes(number)
                            : Encoding.UTF8.GetBytes(((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture)),
                    });
                }
            }
            var limit = int.Parse(query["limit"] ?? "0", CultureInfo.InvariantCulture);
            return limit == 0 ? data : data.Take(limit).ToList();
        }

        /// <summary>
        /// True when the query names values for key and value is not among them.
        /// </summary>
        private static bool Filtered(NameValueCollection query, string key, string value) =>
            query.GetValues(key) != null && !query.GetValues(key).Contains(value);

        /// <summary>
        /// The client sends UTC times as yyyy-MM-ddTHH:mm:ss without a zone.
        /// </summary>
        private static DateTime Utc(string text) =>
            DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
    }
}
