/*
 * Wraps a REST endpoint as a blocking client. Open builds a RestClient for a base URI, with or
 * without a username and password, and wraps it in a nested proxy that callers reach through the
 * Proxy property. Each proxy method packs its arguments into a UrlQuery, names a resource, and
 * blocks on the RestClient's GetAsync or PostAsync until the typed result arrives. The outer
 * client and its proxy share one RestClient. Close or Dispose drops the proxy and disposes that
 * client, so Proxy is null before Open and again after Close.
 */
using System;
using System.Collections.Generic;
using CybeNor.SDK;
using GCDWebService.SDK.WCF.Contracts;

namespace GCDWebService.SDK.REST
{
    /// <summary>
    /// Owns the connection lifetime: the RestClient and the proxy built from it are created
    /// together in Open and released together in Close.
    /// </summary>
    public sealed class GCDRestWebServiceClient : IDisposable
    {
        /// <summary>
        /// Makes Dispose run Close only once; later Dispose calls return without touching the
        /// fields.
        /// </summary>
        bool m_Disposed;

        #region GCDRestWebServiceProxy

        /// <summary>
        /// Gives synchronous access to every remote operation; each method maps one-to-one onto a
        /// resource name passed to the shared RestClient.
        /// </summary>
        public class GCDRestWebServiceProxy : IGCDRestWebServiceProxy
        {
            RestClient m_Client;

            /// <summary>
            /// Keeping the parameterless constructor private means a proxy can only be built around
            /// a RestClient.
            /// </summary>
            private GCDRestWebServiceProxy() { }

            /// <summary>
            /// Internal, so code outside the assembly gets a proxy only through the outer client's
            /// Proxy property after Open.
            /// </summary>
            internal GCDRestWebServiceProxy(RestClient restClient)
            {
                if (restClient == null)
                {
                    throw new ArgumentNullException(nameof(restClient));
                }

                m_Client = restClient;
            }

            public List<string> GetCPIDs()
            {
                // Task.Run moves the async call onto the thread pool, so its continuations don't
                // need the caller's synchronization context, which is blocked here.
                // GetAwaiter().GetResult() waits and rethrows the original exception rather than
                // an AggregateException.
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<string>>("GetCPIDs", null)).GetAwaiter().GetResult();
            }

            public ParticipantInformation GetParticipantInfo(string cpid)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(cpid), cpid);

                // The cpid value travels only in the query string; this GET sends no body.
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<ParticipantInformation>("GetParticipantInfo", query)).GetAwaiter().GetResult();
            }

            public ParticipantInformation GetParticipantInfoByMachine(string machine)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(machine), machine);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<ParticipantInformation>("GetParticipantInfoByMachine", query)).GetAwaiter().GetResult();
            }

            public List<ParticipantInformation> GetParticipantInfos()
            {
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<ParticipantInformation>>("GetParticipantInfos", null)).GetAwaiter().GetResult();
            }

            public List<string> GetMachinesWithData()
            {
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<string>>("GetMachinesWithData", null)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Filters a machine's data by a UTC time window plus optional name, state and
            /// transfer-reason lists. All of them go into the query string under their parameter
            /// names.
            /// </summary>
            public List<GCDVarData> GetDataByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string[] variableNames = null, VariableState[] varState = null, VariableTransferReason[] transferReason = null, ushort limit = 0)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(fromDateTimeUTC), fromDateTimeUTC);
                query.AppendParam(nameof(toDateTimeUTC), toDateTimeUTC);
                // Limit defaults to 0 here, while GetShortMessages defaults to 10000; that value
                // is sent as given.
                query.AppendParam(nameof(limit), limit);
                // Arrays implement IList<T>, so the cast only selects the list overload of
                // AppendParam; a null array stays null after the cast.
                query.AppendParam(nameof(variableNames), (IList<string>)variableNames);
                // The explicit type argument picks the generic list overload for the enum arrays.
                query.AppendParam<VariableState>(nameof(varState), (IList<VariableState>)varState);
                query.AppendParam<VariableTransferReason>(nameof(transferReason), (IList<VariableTransferReason>)transferReason);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<GCDVarData>>("GetDataByMachine", query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Same filters as GetDataByMachine, but the range is bounded by record ids rather than
            /// timestamps. GetLastDataIdByMachine supplies an upper id for such a range.
            /// </summary>
            public List<GCDVarData> GetDataWithinIdsByMachine(string machine, long fromId, long toId, string[] variableNames = null, VariableState[] varState = null, VariableTransferReason[] transferReason = null, ushort limit = 0)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(fromId), fromId);
                query.AppendParam(nameof(toId), toId);
                query.AppendParam(nameof(limit), limit);
                query.AppendParam(nameof(variableNames), (IList<string>)variableNames);
                query.AppendParam<VariableState>(nameof(varState), (IList<VariableState>)varState);
                query.AppendParam<VariableTransferReason>(nameof(transferReason), (IList<VariableTransferReason>)transferReason);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<GCDVarData>>("GetDataWithinIdsByMachine", query)).GetAwaiter().GetResult();
            }

            public long GetLastDataIdByMachine(string machine)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(machine), machine);

                // The result is a plain long, deserialized straight from the response.
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<long>("GetLastDataIdByMachine", query)).GetAwaiter().GetResult();
            }

            public Dictionary<string, uint> GetVariableNamesByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(fromDateTimeUTC), fromDateTimeUTC);
                query.AppendParam(nameof(toDateTimeUTC), toDateTimeUTC);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<Dictionary<string, uint>>("GetVariableNamesByMachine", query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// The result maps each statistic key to a nullable double, so a key can come back with
            /// no value.
            /// </summary>
            public Dictionary<GCDStatisticKey, double?> GetVariableStatisticsByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string variableName)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(fromDateTimeUTC), fromDateTimeUTC);
                query.AppendParam(nameof(toDateTimeUTC), toDateTimeUTC);
                query.AppendParam(nameof(variableName), variableName);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<Dictionary<GCDStatisticKey, double?>>("GetVariableStatisticsByMachine", query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Takes the same filters as GetDataByMachine but has no limit parameter.
            /// </summary>
            public MediaFileResult GetZippedCSVFileByMachine(string machine, DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string[] variableNames = null, VariableState[] varState = null, VariableTransferReason[] transferReason = null)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(fromDateTimeUTC), fromDateTimeUTC);
                query.AppendParam(nameof(toDateTimeUTC), toDateTimeUTC);
                query.AppendParam(nameof(variableNames), (IList<string>)variableNames);
                query.AppendParam<VariableState>(nameof(varState), (IList<VariableState>)varState);
                query.AppendParam<VariableTransferReason>(nameof(transferReason), (IList<VariableTransferReason>)transferReason);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<MediaFileResult>("GetZippedCSVFileByMachine", query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// A POST: cpid goes in the query string and the raw byte array is the request body.
            /// The returned int comes from the response.
            /// </summary>
            public int StoreData(string cpid, byte[] data)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(cpid), cpid);

                return System.Threading.Tasks.Task.Run(() => m_Client.PostAsync<int>("StoreData", query, data)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Cpids, a filter flag set and a limit narrow the window; with no flags given,
            /// SMDFilterFlags.None is sent.
            /// </summary>
            public List<SMDMessageContainer> GetShortMessages(DateTime fromDateTimeUTC, DateTime toDateTimeUTC, string[] cpids = null, SMDFilterFlags filter = SMDFilterFlags.None, ushort limit = 10000)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(fromDateTimeUTC), fromDateTimeUTC);
                query.AppendParam(nameof(toDateTimeUTC),   toDateTimeUTC);
                query.AppendParam(nameof(filter),          filter);
                query.AppendParam(nameof(limit),           limit);
                query.AppendParam(nameof(cpids),           (IList<string>)cpids);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<List<SMDMessageContainer>>("GetShortMessages", query)).GetAwaiter().GetResult();
            }

            public uint SendShortMessage(string machine, string message, string sender)
            {
                var query = new UrlQuery();

                query.AppendParam(nameof(machine), machine);
                query.AppendParam(nameof(sender),  sender);

                // Machine and sender go in the query string, while the message text is sent as the
                // POST body.
                return System.Threading.Tasks.Task.Run(() => m_Client.PostAsync<uint>("SendShortMessage", query, message)).GetAwaiter().GetResult();
            }

            public SMDMessageContainer GetShortMessageStatus(uint messageId)
            {
                var query = new UrlQuery();

                // The id returned by SendShortMessage is the value passed here to fetch that
                // message's status.
                query.AppendParam(nameof(messageId), messageId);

                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<SMDMessageContainer>("GetShortMessageStatus", query)).GetAwaiter().GetResult();
            }

            public string GetVersion()
            {
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<string>("GetVersion", null)).GetAwaiter().GetResult();
            }

            public bool Ping()
            {
                // Ping returns whatever bool the server sends back.
                return System.Threading.Tasks.Task.Run(() => m_Client.GetAsync<bool>("Ping", null)).GetAwaiter().GetResult();
            }
        }

        #endregion

        #region Public methods and properties

        /// <summary>
        /// Builds a new RestClient and a proxy around it; the earlier field values are overwritten.
        /// </summary>
        public void Open(Uri url)
        {
            m_Client = new RestClient(url);
            m_Proxy  = new GCDRestWebServiceProxy(m_Client);
        }

        /// <summary>
        /// Same as the other Open overload, but the credentials are handed to the RestClient
        /// constructor.
        /// </summary>
        public void Open(Uri url, string username, string password)
        {
            m_Client = new RestClient(url, username, password);
            m_Proxy  = new GCDRestWebServiceProxy(m_Client);
        }

        /// <summary>
        /// Nulls the proxy first so Proxy stops handing out an object whose client is about to be
        /// disposed. The null check lets Close run safely before Open or twice in a row.
        /// </summary>
        public void Close()
        {
            m_Proxy = null;

            if (m_Client != null)
            {
                m_Client.Dispose();
            }

            m_Client = null;
        }

        /// <summary>
        /// Dispose(true) closes the connection; SuppressFinalize then tells the runtime no
        /// finalizer work remains for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// All cleanup goes through Close. The disposing flag is not consulted, so the same steps
        /// run either way.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (m_Disposed == false)
            {
                Close();
                m_Disposed = true;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Set only by Open and cleared by Close; Proxy exposes it.
        /// </summary>
        GCDRestWebServiceProxy m_Proxy;
        /// <summary>
        /// Same RestClient instance the proxy holds. It is disposed here, not by the proxy.
        /// </summary>
        RestClient m_Client;

        #endregion

        #region Public properties

        /// <summary>
        /// Returns null until Open has run and again after Close or Dispose.
        /// </summary>
        public IGCDRestWebServiceProxy Proxy { get { return m_Proxy; } }

        #endregion
    }
}
