/*
 * Tests the REST client against a one-shot local HttpListener. Serve finds a free loopback port,
 * starts listening on it and returns a task. That task answers one request with the given status
 * and JSON body and then yields the raw URL requested. Each test starts Serve before making its
 * call and awaits the task afterwards to check the path and query. The service URI ends in
 * /Paving/Service.svc, while requests arrive at /Paving/REST/ plus the method name.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CybeNor.SDK;
using GCDWebService.SDK.REST;
using GCDWebService.SDK.WCF.Contracts;
using Xunit;

namespace PaveIR.Tests
{
    public class CybeNorSdkTests
    {
        /// <summary>Answers one request on a free 127.0.0.1 port; the task gives the request's raw URL.</summary>
        static Task<string> Serve(int status, string json, out Uri serviceUri)
        {
            // Port 0 lets the system choose a free port; the TcpListener is stopped at once so
            // HttpListener can bind that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            serviceUri = new Uri("http://127.0.0.1:" + port + "/Paving/Service.svc");
            return Task.Run(() =>
            {
                var context = listener.GetContext();
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                byte[] body = Encoding.UTF8.GetBytes(json);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                // The listener closes after its one reply, so a second request to the same Serve
                // would not be answered.
                listener.Close();
                return context.Request.RawUrl;
            });
        }

        [Fact]
        public async Task RestClient_BuildsUrlAndQueryFromArguments()
        {
            var request = Serve(200, "[\"paver-1\",\"paver-2\"]", out Uri uri);
            var query = new UrlQuery();
            // The space must come out as + and the ampersand as %26, so the value cannot split the
            // query.
            query.AppendParam("paver", "Paver 1&2");
            // The expected URL shows the date in ISO form without offset, the list as a repeated
            // key and the null Guid as the literal null.
            query.AppendParam("fromUTC", new DateTime(2020, 1, 2, 3, 4, 5));
            query.AppendParam("ids", new List<int> { 3, 5 });
            query.AppendParam("projectId", (Guid?)null);

            using (var client = new RestClient(uri))
            {
                Assert.Equal(new[] { "paver-1", "paver-2" }, await client.GetAsync<List<string>>("GetPaverNames", query));
            }
            // Awaited after the client is disposed, since the task completes as soon as the reply
            // has been sent.
            Assert.Equal("/Paving/REST/GetPaverNames?paver=Paver+1%262&fromUTC=2020-01-02T03:04:05&ids=3&ids=5&projectId=null", await request);
        }

        [Fact]
        public async Task RestClient_ErrorStatus_ThrowsTheServiceMessage()
        {
            var request = Serve(404, "{\"ExceptionMessage\":\"No such paver\"}", out Uri uri);
            using (var client = new RestClient(uri))
            {
                // Only the message is checked: it comes from ExceptionMessage in the 404 body.
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => client.GetAsync<List<string>>("GetPaverInfo"));
                Assert.Equal("No such paver", ex.Message);
            }
            Assert.Equal("/Paving/REST/GetPaverInfo", await request);
        }

        [Fact]
        public async Task GCDRestClient_GetDataByMachine_QueriesThroughRestClient()
        {
            var request = Serve(200, "[]", out Uri uri);
            using (var client = new GCDRestWebServiceClient())
            {
                client.Open(uri);
                Assert.Empty(client.Proxy.GetDataByMachine("m 1", new DateTime(2021, 3, 4), new DateTime(2021, 3, 5), new[] { "TDx" }, new[] { VariableState.VALID }, null, 10));
            }
            // The query order differs from the argument order (limit comes before variableNames
            // and varState), and the null argument adds no parameter.
            Assert.Equal("/Paving/REST/GetDataByMachine?machine=m+1&fromDateTimeUTC=2021-03-04T00:00:00&toDateTimeUTC=2021-03-05T00:00:00&limit=10&variableNames=TDx&varState=VALID", await request);
        }
    }
}
