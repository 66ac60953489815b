/*
 * Wraps a WCF ChannelFactory<T> to open a client channel to an HTTPS SOAP service whose identity
 * is an X.509 certificate, which is found by thumbprint in the local certificate stores, passed in
 * directly, or read from the server's TLS handshake. Constructing an instance forces TLS 1.2
 * process-wide and builds two default bindings, WS SOAP 1.2 with MTOM and basic SOAP 1.1, each
 * loaded from a named .config entry when one exists and then written back to that file. The Open
 * overloads resolve an identity and a binding, then converge on one Open that builds the factory,
 * adds credentials and creates the proxy exposed by Proxy. The channel's Opened, Closed and
 * Faulted events are relayed asynchronously to this class's own events. Close or Dispose releases
 * the channel and the factory.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Security.Principal;
using System.Web.Configuration;
using System.Configuration;
using System.Web;
using System.Reflection;
using System.ServiceModel.Security;
using System.ServiceModel.Description;

namespace CybeNor.SDK.WCF
{
    /// <summary>
    /// T must be usable as a WCF contract interface; the channel returned by CreateChannel is cast
    /// to IClientChannel and ICommunicationObject in Open, Close and IsConnected, so those casts
    /// rely on the WCF-generated channel implementing both.
    /// </summary>
    public class SoapWebServiceClient<T> : IDisposable
    {
        #region Events

        /// <summary>
        /// Relayed from the channel's Opened event, which fires when the channel actually opens (on
        /// its first call if it was not opened explicitly), not when Open returns.
        /// </summary>
        public event ProxyConnected ConnectedEvent;
        /// <summary>
        /// Relayed from the channel's Closed event; Close detaches the handler before closing, so
        /// an explicit Close or Dispose does not raise it.
        /// </summary>
        public event ProxyDisconnected DisconnectedEvent;
        /// <summary>
        /// Relayed from the channel's Faulted event; a faulted WCF channel can no longer carry
        /// calls.
        /// </summary>
        public event ProxyFaulted FaultedEvent;
        public event ProxyConnectionTimeout ConnectionTimeoutEvent;

        #endregion

        /// <summary>
        /// Order matters here: TLS 1.2 is set on the process-wide ServicePointManager first,
        /// replacing any protocol chosen elsewhere in the process, and then the bindings are built
        /// and written to the .config file, so constructing an instance can modify that file and
        /// throws ConfigurationErrorsException when no configuration can be opened.
        /// </summary>
        public SoapWebServiceClient()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            InitilizeDefaultBindings();
        }

        #region Event invocation methods

        /// <summary>
        /// Starts each ConnectedEvent subscriber separately with BeginInvoke, so handlers run on
        /// thread-pool threads and a slow handler does not block the WCF thread that raised Opened.
        /// The catch only sees failures in starting the call; an exception inside a handler happens
        /// later on the pool thread and does not unsubscribe it.
        /// </summary>
        private void SafeInvoke_ConnectedEvent()
        {
            if (ConnectedEvent == null) return;  // no event handlers so nothing to do

            // Declared outside the loop so the catch can unsubscribe the delegate that was being
            // started when the failure happened.
            ProxyConnected p_Event = null;
            // for each event handler...
            foreach (Delegate p_Delegate in this.ConnectedEvent.GetInvocationList())
            {
                // GetInvocationList returns a snapshot array, so removing a subscriber inside the
                // catch does not disturb the loop over the remaining ones. The two null arguments
                // ahead of the callback and state fill the delegate's own parameters.
                try
                {
                    // get the event delegate
                    p_Event = (ProxyConnected)p_Delegate;
                    // call listener on their thread
                    p_Event.BeginInvoke(null, null, null, null);
                }
                catch
                {
                    // remove the failed subscriber
                    ConnectedEvent -= p_Event;
                }
            }
        }

        /// <summary>
        /// Same pattern as SafeInvoke_ConnectedEvent, for DisconnectedEvent; called from
        /// Handle_ProxyClosed.
        /// </summary>
        private void SafeInvoke_DisconnectedEvent()
        {
            if (DisconnectedEvent == null) return;  // no event handlers so nothing to do

            ProxyDisconnected p_Event = null;
            // for each event handler...
            foreach (Delegate p_Delegate in this.DisconnectedEvent.GetInvocationList())
            {
                try
                {
                    // get the event delegate
                    p_Event = (ProxyDisconnected)p_Delegate;
                    // call listener on their thread
                    p_Event.BeginInvoke(null, null, null, null);
                }
                catch
                {
                    // remove the failed subscriber
                    DisconnectedEvent -= p_Event;
                }
            }
        }

        /// <summary>
        /// Same pattern as SafeInvoke_ConnectedEvent, for FaultedEvent; called from
        /// Handle_ProxyFaulted.
        /// </summary>
        private void SafeInvoke_FaultedEvent()
        {
            if (FaultedEvent == null) return;  // no event handlers so nothing to do

            ProxyFaulted p_Event = null;
            // for each event handler...
            foreach (Delegate p_Delegate in this.FaultedEvent.GetInvocationList())
            {
                try
                {
                    // get the event delegate
                    p_Event = (ProxyFaulted)p_Delegate;
                    // call listener on their thread
                    p_Event.BeginInvoke(null, null, null, null);
                }
                catch
                {
                    // remove the failed subscriber
                    FaultedEvent -= p_Event;
                }
            }
        }

        /// <summary>
        /// Same pattern as SafeInvoke_ConnectedEvent, for ConnectionTimeoutEvent.
        /// </summary>
        private void SafeInvoke_ConnectionTimeoutEvent()
        {
            if (ConnectionTimeoutEvent == null) return;  // no event handlers so nothing to do

            ProxyConnectionTimeout p_Event = null;
            // for each event handler...
            foreach (Delegate p_Delegate in this.ConnectionTimeoutEvent.GetInvocationList())
            {
                try
                {
                    // get the event delegate
                    p_Event = (ProxyConnectionTimeout)p_Delegate;
                    // call listener on their thread
                    p_Event.BeginInvoke(null, null, null, null);
                }
                catch
                {
                    // remove the failed subscriber
                    ConnectionTimeoutEvent -= p_Event;
                }
            }
        }

        #endregion

        #region Reset / close / abort methods

        /// <summary>
        /// Can be called repeatedly, and also after Open never ran or failed: each step is
        /// null-checked and every exception is swallowed. m_Proxy is left set, so Proxy still
        /// returns the old channel, and IsConnected reads that channel's state, which after a
        /// completed close is Closed, giving false.
        /// </summary>
        public void Close()
        {
            /*
                It is important to note that either the Abort method or the Close method must be called 
                prior to releasing the proxy instance. If you don't explicitly close or abort the proxy, 
                the program remains in the active state until garbage collection reclaims the object, 
                thereby causing unnecessary consumption of resources.
            */

            if (m_Proxy != null)
            {
                try
                {
                    // The channel is handled before the factory so its handlers can be detached
                    // first; closing the factory afterwards also covers any channel it still
                    // tracks.
                    ICommunicationObject proxyObj = ((ICommunicationObject)(m_Proxy as IClientChannel));

                    // Removing the handlers before Close is why an explicit close raises no
                    // DisconnectedEvent. Removing with a new EventHandler works because delegates
                    // to the same method on the same instance compare equal.
                    proxyObj.Faulted -= new EventHandler(Handle_ProxyFaulted);
                    proxyObj.Opened -= new EventHandler(Handle_ProxyOpened);
                    proxyObj.Closed -= new EventHandler(Handle_ProxyClosed);

                    // Waits at most 5 seconds for a graceful close; a faulted channel throws here,
                    // and the empty catch ignores that.
                    proxyObj.Close(TimeSpan.FromSeconds(5));
                }
                catch
                {
                }
            }

            if (m_Factory != null)
            {
                try
                {
                    // Also bounded to 5 seconds; failures are ignored so the factory reference is
                    // always cleared below.
                    m_Factory.Close(TimeSpan.FromSeconds(5));
                }
                catch
                {
                }
            }

            // Clearing m_Factory makes State report Closed from here on.
            m_Factory = null;
        }

        /// <summary>
        /// Runs Close once through Dispose(true), then suppresses the finalizer since it has
        /// nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// m_Disposed turns repeated calls into no-ops; the disposing flag is not consulted, so the
        /// Dispose path and the finalizer path run the same Close.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.m_Disposed)
            {
                Close();

                m_Disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~SoapWebServiceClient()
        {
            Dispose(false);
        }

        #region Helper methods

        /// <summary>
        /// Fetches the enpoint identity for a specified certificate from the certificate store on the current machine.
        /// </summary>
        /// <param name="certificateThumbprint">The certificate thumprint.</param>
        /// <param name="validOnly">True if the search should return valid certificates only.</param>
        public EndpointIdentity GetEnpointIdentityFromLocalStore(string certificateThumbprint, bool validOnly)
        {
            // Null is rejected up front because the Trim call below would otherwise fail on it.
            if (certificateThumbprint == null) throw new ArgumentNullException("certificateThumbprint");

            // Trims whitespace and deletes every character outside the range 0 to 127, so stray
            // non-ASCII characters in a pasted thumbprint do not stop the exact match Find
            // performs; the not-found message shows this cleaned value.
            certificateThumbprint = Regex.Replace(certificateThumbprint.Trim(), @"[^\u0000-\u007F]", string.Empty);

            // Searches CurrentUser before LocalMachine, and within each location TrustedPeople,
            // My, TrustedPublisher and then Root, eight stores in all; the first store with a
            // match wins, so a certificate present in several stores is taken from the earliest
            // one.
            foreach (StoreLocation currCertStoreLocations in c_CertStoreLocationsToSearchFor)
            {
                foreach (StoreName currCertStoreName in c_CertStoresToSearchFor)
                {
                    X509Store store = new X509Store(currCertStoreName, currCertStoreLocations);

                    // OpenExistingOnly throws rather than creating a missing store, and that
                    // exception is not caught here, so it ends the whole search instead of moving
                    // on to the next store.
                    store.Open(OpenFlags.OpenExistingOnly);

                    // With validOnly true, Find also drops certificates that do not validate, so
                    // an untrusted or expired certificate then counts as not found.
                    X509Certificate2Collection peerCerts = store.Certificates.Find(X509FindType.FindByThumbprint, certificateThumbprint, validOnly);

                    store.Close();

                    if (peerCerts.Count >= 1)
                    {
                        // When several certificates share the thumbprint, only the first is used.
                        return EndpointIdentity.CreateX509CertificateIdentity(peerCerts[0]);
                    }
                }
            }

            // Never returns null: a thumbprint absent from all eight stores always ends in this
            // exception.
            throw new CommunicationException(string.Format("Failed to find a valid service certificate with the thumbprint '{0}'.", certificateThumbprint));
        }

        /// <summary>
        /// Fetches the endpoint identity from a HTTPS URL endpoint by extracting the server certificate.
        /// </summary>
        /// <param name="httpsEndpointUri">The HTTPS endpoint URL</param>
        public EndpointIdentity GetEnpointIdentityFromUri(Uri httpsEndpointUri)
        {
            // Null and non-HTTPS URIs are rejected because the identity comes from the certificate
            // seen during the TLS handshake.
            if (httpsEndpointUri == null)
                throw new ArgumentNullException("endpointUri", "The specified endpoint URI can not be null.");

            if (!httpsEndpointUri.Scheme.Equals("https"))
                throw new ArgumentException("Can't fetch certificate from a non-HTTPS site.");

            EndpointIdentity identity = null;

            // Any failure, including an empty fetch result that CreateX509CertificateIdentity
            // rejects, is reported as a CommunicationException naming the URI, and the original
            // exception is not kept.
            try
            {
                // Always ignores untrusted certificates here, so a self-signed server certificate
                // is still captured; the channel's own validation decides later whether to accept
                // it.
                identity = EndpointIdentity.CreateX509CertificateIdentity(FetchCertificateFromHttpsServicePoint(httpsEndpointUri, ServiceClientFlags.IgnoreUntrustedCertificates));
            }
            catch
            {
                throw new CommunicationException(string.Format("Failed to fetch a service certificate from '{0}'.", httpsEndpointUri.ToString()));
            }

            return identity;
        }

        /// <summary>
        /// Fetches a certificate from a HTTPS service.
        /// </summary>
        /// <param name="endpointUri">The identity URI of the service required</param>
        public X509Certificate2 FetchCertificateFromHttpsServicePoint(Uri endpointUri, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            if (endpointUri == null)
                throw new ArgumentNullException("endpointUri", "The specified endpoint URI can not be null.");

            if (!endpointUri.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Can not fetch certificate from a non-HTTPS site.");

            RemoteCertificateValidationCallback validationCallback = null;
            // With IgnoreUntrustedCertificates, the per-request callback accepts any certificate,
            // so the handshake completes even for self-signed or mismatched certificates.
            // Otherwise the callback stays null, default validation applies, and an untrusted
            // server fails the request with a WebException that the catch below swallows.
            if (flags.HasFlag(ServiceClientFlags.IgnoreUntrustedCertificates))
            {
                validationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => { return true; };
            }

            // This is required to block from "pooling" connections
            string connectionGroupName = Guid.NewGuid().ToString();

            HttpWebRequest request = WebRequest.Create(endpointUri) as HttpWebRequest;
            request.Timeout = 5000;
            request.ReadWriteTimeout = 10000; // Using 10s (10000ms) to allow for WCF service connecting cycle time.
            // A fresh group name per call keeps this request off pooled connections, so a new TLS
            // handshake runs and the certificate read afterwards comes from it.
            request.ConnectionGroupName = connectionGroupName;
            // Set on this request only, so it does not touch the process-wide callback that Open
            // assigns.
            request.ServerCertificateValidationCallback = validationCallback;

            // Looked up with the same URI and proxy as the request, so this is the ServicePoint
            // whose Certificate reflects the request's connection.
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(endpointUri, request.Proxy);

            WebResponse response = null;
            try
            {
                // Only the handshake matters, so an HTTP error or timeout after it still leaves
                // the certificate available.
                response = request.GetResponse();
            }
            catch (WebException)
            {
                // Assume the certificate may have been loaded, just no data was returned.
                // This can be due to the service configuration for HTTPS GET might timeout.
            }
            finally
            {
                // Closes the response and drops the one-off connection group so the socket opened
                // for this probe does not stay in the pool.
                if (response != null) response.Close();
                servicePoint.CloseConnectionGroup(connectionGroupName);
            }

            // Null when no TLS handshake has completed on this ServicePoint;
            // GetEnpointIdentityFromUri turns that into a CommunicationException.
            if (servicePoint.Certificate == null) return null;

            // Wrapped as X509Certificate2 because ServicePoint exposes only the base
            // X509Certificate type.
            return new X509Certificate2(servicePoint.Certificate);

        }
        #endregion

        #region Open methods

        [Obsolete("Use Open(...) with specified binding. This one uses ServiceSecurityDefaultBinding.TransportAndMessageSecurity per default.")]
        public void Open(Uri endpointUri, string username, string password, string certificateThumbprint, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            // Passes TransportAndMessageSecurity to the overload below, whose switch decides the
            // binding.
            Open(endpointUri, username, password, certificateThumbprint, ServiceDefaultBinding.TransportAndMessageSecurity, flags);
        }

        public void Open(Uri endpointUri, string username, string password, string certificateThumbprint, ServiceDefaultBinding security, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            if (certificateThumbprint == null) throw new ArgumentNullException("certificateThumbprint");

            // The store search is strict unless untrusted certificates are ignored: validOnly is
            // true exactly when IgnoreUntrustedCertificates is absent.
            EndpointIdentity identity = GetEnpointIdentityFromLocalStore(certificateThumbprint, (flags.HasFlag(ServiceClientFlags.IgnoreUntrustedCertificates)) ? false : true);

            if (identity == null) throw new CommunicationException("Failed to get the communication identity for the specified certificate thumbprint.");

            Binding binding;
            // Only the two default bindings held by this instance are mapped; any other value
            // throws NotSupportedException before a factory is built.
            switch (security)
            {
                case ServiceDefaultBinding.DefaultBasicHttpsBinding_SOAP11:
                    {
                        // The field instance itself goes to the factory, so changes made through
                        // DefaultBasicHttpsBinding_SOAP11 before Open take effect here.
                        binding = m_DefaultBasicHttpsBinding_SOAP11Binding;

                        endpointUri = new Uri(endpointUri, endpointUri.PathAndQuery + ((endpointUri.PathAndQuery.EndsWith("/") == true) ? "soap11" : "/soap11"));
                        break;
                    }
                case ServiceDefaultBinding.DefaultWSHttpsBinding_SOAP12:
                    {
                        // SOAP 1.2 uses the endpoint URI unchanged.
                        binding = m_DefaultWSHttpsBinding_SOAP12Binding;
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException("The specified security binding is currently not supported.");
                    }
            }

            // Digest is never used from this overload; a given username becomes a message-level
            // UserName credential.
            Open(endpointUri, username, password, identity, binding, flags, false);
        }

        [Obsolete("Use Open(...) with specified binding. This one uses ServiceSecurityDefaultBinding.TransportAndMessageSecurity per default.")]
        public void Open(Uri endpointUri, string username, string password, X509Certificate2 certificate, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            Open(endpointUri, username, password, certificate, ServiceDefaultBinding.TransportAndMessageSecurity, flags);
        }

        public void Open(Uri endpointUri, string username, string password, X509Certificate2 certificate, ServiceDefaultBinding security, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            // Unlike the thumbprint overload, the certificate is used as given, with no store
            // lookup or validity check.
            if (certificate == null) throw new ArgumentNullException("certificate", "The specified certificate can not be null.");

            EndpointIdentity identity = EndpointIdentity.CreateX509CertificateIdentity(certificate);

            Binding binding;
            switch (security)
            {
                case ServiceDefaultBinding.DefaultBasicHttpsBinding_SOAP11:
                    {
                        binding = m_DefaultBasicHttpsBinding_SOAP11Binding;

                        // Same soap11 suffix rule as the thumbprint overload.
                        endpointUri = new Uri(endpointUri, endpointUri.PathAndQuery + ((endpointUri.PathAndQuery.EndsWith("/") == true) ? "soap11" : "/soap11"));
                        break;
                    }
                case ServiceDefaultBinding.DefaultWSHttpsBinding_SOAP12:
                    {
                        binding = m_DefaultWSHttpsBinding_SOAP12Binding;
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException("The specified security binding is currently not supported.");
                    }
            }

            Open(endpointUri, username, password, identity, binding, flags, false);
        }

        [Obsolete("Use Open(...) with specified binding. This one uses ServiceSecurityDefaultBinding.TransportAndMessageSecurity per default.")]
        public void Open(Uri endpointUri, string username, string password, EndpointIdentity identity, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            // Goes straight to the SOAP 1.2 WS binding without the switch, so the endpoint URI is
            // not changed.
            Open(endpointUri, username, password, identity, m_DefaultWSHttpsBinding_SOAP12Binding, flags, false);
        }

        public void Open(Uri endpointUri, string username, string password, X509Certificate2 certificate, Binding binding, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates, bool useDigestAuthentication = false)
        {
            if (certificate == null) throw new ArgumentNullException("certificate", "The specified certificate can not be null.");

            // The certificate becomes the identity the service is expected to present;
            // useDigestAuthentication is passed through unchanged.
            EndpointIdentity identity = EndpointIdentity.CreateX509CertificateIdentity(certificate);

            Open(endpointUri, username, password, identity, binding, flags, useDigestAuthentication);
        }

        /// <summary>
        /// Opens a connection to a WCF web service that own's the specified endpoint identity. 
        /// </summary>
        /// <param name="useDigestAuthentication">True to send the username and password as HTTP digest credentials.</param>
        public void Open(Uri endpointUri, string username, string password, EndpointIdentity identity, Binding binding, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates, bool useDigestAuthentication = false)
        {
            // endpointUri, identity and binding are all checked before any process-wide or
            // instance state is changed.
            if (endpointUri == null) throw new ArgumentException("The given remote URI can not be null.");
            if (identity == null) throw new ArgumentNullException("identity");
            if (binding == null) throw new ArgumentNullException("binding");

            // Set server certificate validation: an untrusted certificate is accepted from this endpoint's
            // host and port only; every other connection keeps the normal check.
            if (flags.HasFlag(ServiceClientFlags.IgnoreUntrustedCertificates))
            {
                // Captured once and compared with each request's RequestUri.Authority, which is
                // for example host:8443, or just host when the default port 443 is used.
                string endpointAuthority = endpointUri.Authority;
                // ServicePointManager.ServerCertificateValidationCallback is process-wide: this
                // assignment replaces any callback set earlier, including one set by another
                // instance for a different host, and it stays in place after Close. A sender that
                // is not an HttpWebRequest yields null, which never equals the authority, so only
                // error-free certificates pass for it.
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None || (sender as HttpWebRequest)?.RequestUri.Authority == endpointAuthority; };
            }

            try
            {

                // Attaching the identity tells WCF which certificate the service is expected to
                // present.
                EndpointAddress endPoint = new EndpointAddress(endpointUri, identity);

                // A new factory is created on each Open and kept in m_Factory; Close and State
                // work through it.
                m_Factory = new ChannelFactory<T>(binding, endPoint);

                // Raises MaxItemsInObjectGraph to int.MaxValue on every operation that uses the
                // DataContractSerializer, so large object graphs are not rejected by the default
                // limit; operations without that behavior are left alone.
                foreach (OperationDescription op in m_Factory.Endpoint.Contract.Operations)
                {
                    DataContractSerializerOperationBehavior dataContractBehavior =
                        op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                            as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }

                // Add client credentials if a username is specified
                if (string.IsNullOrWhiteSpace(username) == false)
                {
                    // Digest sends the credentials at HTTP level and lets the server impersonate
                    // the caller; otherwise they become the UserName token that both default
                    // bindings request through their message credential type. A null or blank
                    // username adds no credentials at all.
                    if (useDigestAuthentication == true)
                    {
                        m_Factory.Credentials.HttpDigest.ClientCredential = new System.Net.NetworkCredential(username, password);
                        m_Factory.Credentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                    }
                    else
                    {
                        m_Factory.Credentials.UserName.UserName = username;
                        m_Factory.Credentials.UserName.Password = password;
                    }
                }

                // PeerTrust makes WCF accept a service certificate it validates only when that
                // certificate is in the Trusted People store.
                m_Factory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.PeerTrust;

                try
                {
                    // CreateChannel builds the proxy in the Created state without opening it; it
                    // opens on its first call or an explicit Open, which is when Opened and
                    // ConnectedEvent fire.
                    m_Proxy = m_Factory.CreateChannel();
                }
                catch (Exception ex)
                {
                    // Keeps the original as the inner exception; the outer catch then closes the
                    // factory and rethrows this wrapper.
                    throw new CommunicationException("Failed to establish proxy connection.", ex);
                }

                // Hook up events
                IClientChannel channel = ((IClientChannel)(m_Proxy as IClientChannel));
                // Close removes these same three handlers before closing the channel.
                channel.Faulted += Handle_ProxyFaulted;
                channel.Opened += Handle_ProxyOpened;
                channel.Closed += Handle_ProxyClosed;

                // Invoke connection method if it exist
                try
                {
                    // Looked up by name on the proxy's runtime type; when such a method exists it
                    // is called with the machine name, the Windows user name and the service
                    // username, which may be null. Any failure, including one thrown by the
                    // invoked method, is ignored, so Open still succeeds.
                    MethodInfo methodInfo = m_Proxy.GetType().GetMethod("NotifyServerThatClientConnected");
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(m_Proxy, new object[] { Environment.MachineName, Environment.UserName, username });
                    }
                }
                catch {}
            }
            catch
            {
                // On any failure the partly built factory and channel are closed before the
                // exception propagates, leaving State at Closed.
                Close();
                throw;
            }
        }

        #region Misc Open methods

        [Obsolete("Use Open(...) with specified binding. This one uses ServiceSecurityDefaultBinding.TransportAndMessageSecurity per default.")]
        public void Open(Uri endpointUri, string certificateThumbprint, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            Open(endpointUri, certificateThumbprint, ServiceDefaultBinding.TransportAndMessageSecurity, flags);
        }

        public void Open(Uri endpointUri, string certificateThumbprint, ServiceDefaultBinding security, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            // Null username and password mean no client credentials are added; only the
            // certificate identity is set.
            Open(endpointUri, null, null, certificateThumbprint, security, flags);
        }

        [Obsolete("Use Open(...) with specified binding. This one uses ServiceSecurityDefaultBinding.TransportAndMessageSecurity per default.")]
        public void Open(Uri endpointUri, X509Certificate2 certificate, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            Open(endpointUri, certificate, ServiceDefaultBinding.TransportAndMessageSecurity, flags);
        }

        public void Open(Uri endpointUri, X509Certificate2 certificate, ServiceDefaultBinding security, ServiceClientFlags flags = ServiceClientFlags.IgnoreUntrustedCertificates)
        {
            // Same as the thumbprint variant, with a certificate object and no credentials.
            Open(endpointUri, null, null, certificate, security, flags);
        }
        #endregion // Misc Open methods

        #endregion // Open methods

        #region Event handling

        /// <summary>
        /// Runs on the thread that changed the channel's state and returns at once, because
        /// subscribers are started asynchronously.
        /// </summary>
        void Handle_ProxyOpened(object sender, EventArgs e)
        {
            SafeInvoke_ConnectedEvent(); // invoke thread safe
        }
        void Handle_ProxyClosed(object sender, EventArgs e)
        {
            SafeInvoke_DisconnectedEvent(); // invoke thread safe
        }
        void Handle_ProxyFaulted(object sender, EventArgs e)
        {
            SafeInvoke_FaultedEvent(); // invoke thread safe
        }

        #endregion // Event handling

        #region Properties
        /// <summary>
        /// Gets the subject attribute from declared certificate using a subject short identifier.
        /// </summary>
        /// <param name="subjectShort">The short identifier e.g: CN, DN, etc.</param>
        public string GetSubjectFromCertificate(X509Certificate certificate, string subjectShort = "CN")
        {
            if (certificate == null) throw new ArgumentNullException("certificate");
            if (string.IsNullOrWhiteSpace(subjectShort)) throw new ArgumentException("The subject short can not be null or empty string", "subjectShort");

            // Splitting 'CN=svc, O=Org' on commas gives 'CN=svc' and ' O=Org', which are trimmed
            // below.
            string[] subjects = certificate.Subject.Split(new char[] { ',' });

            string result = null;

            foreach (string currSubject in subjects)
            {
                string subject = currSubject.Trim();

                // Prefix match on the trimmed part: for subjectShort CN, 'CN=svc' matches and
                // Replace removes 'CN=' to give 'svc'. The first matching part wins, and null is
                // returned when no part matches.
                if (subject.StartsWith(subjectShort))
                {
                    result = subject.Replace(subjectShort + "=", string.Empty);

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reports the factory's state, not the channel's; with no factory (before Open or after
        /// Close) it reports Closed.
        /// </summary>
        public CommunicationState State
        {
            get
            {
                if (m_Factory != null)
                    return m_Factory.State;

                return CommunicationState.Closed;
            }
        }

        /// <summary>
        /// Opening counts as connected. Right after Open the channel is still Created until its
        /// first call opens it, so this returns false then; Faulted, Closing and Closed also return
        /// false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (m_Proxy == null) return false;

                try
                {
                    IClientChannel channel = ((IClientChannel)(m_Proxy as IClientChannel));

                    if (channel.State == CommunicationState.Opened)
                        return true;
                    else if (channel.State == CommunicationState.Opening)
                        return true;
                }
                catch
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// The channel used to call service operations; default(T), which is null for an interface
        /// T, until Open succeeds, and still the old channel after Close.
        /// </summary>
        public T Proxy
        {
            get { return m_Proxy; }
        }

        /// <summary>
        /// MTOM SOAP 1.2 enabled binding
        /// </summary>
        public Binding DefaultWSHttpsBinding_SOAP12
        {
            // Returns the live field, so changes made on it apply to the next Open that uses the
            // SOAP 1.2 default, until InitilizeDefaultBindings replaces the instance.
            get { return m_DefaultWSHttpsBinding_SOAP12Binding; }
        }

        /// <summary>
        /// Basic SOAP 1.1 binding.
        /// </summary>
        public Binding DefaultBasicHttpsBinding_SOAP11
        {
            // Live field as well; changes apply to later Opens that use the SOAP 1.1 default.
            get { return m_DefaultBasicHttpsBinding_SOAP11Binding; }
        }

        #endregion

        #region WCF Default Binding Values
        /// <summary>
        /// The initialize default bindings. Default bindings can be overriden programmatically or from a discovered application configuration.
        /// </summary>
        public void InitilizeDefaultBindings()
        {
            #region wsHttpsBindingConfig

            // Check if the binding is configurated externally, if not use default values to create one.
            try
            {
                // The constructor taking a name reads that binding from the configuration file and
                // throws when the entry is absent or invalid; the catch treats any such failure as
                // not configured and builds the binding from WCFBindingDefaults.
                m_DefaultWSHttpsBinding_SOAP12Binding = new WSHttpBinding("wsHttpsBindingConfig");
            }
            catch
            {
                m_DefaultWSHttpsBinding_SOAP12Binding = new WSHttpBinding(SecurityMode.TransportWithMessageCredential);
                // Named like the config entry so WriteDefaultBindingConfiguration writes it under
                // the same key it is later loaded from.
                m_DefaultWSHttpsBinding_SOAP12Binding.Name = "wsHttpsBindingConfig";
                m_DefaultWSHttpsBinding_SOAP12Binding.OpenTimeout = WCFBindingDefaults.OpenTimeout;
                m_DefaultWSHttpsBinding_SOAP12Binding.CloseTimeout = WCFBindingDefaults.CloseTimeout;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReceiveTimeout = WCFBindingDefaults.ReceiveTimeout;
                m_DefaultWSHttpsBinding_SOAP12Binding.SendTimeout = WCFBindingDefaults.SendTimeout;
                m_DefaultWSHttpsBinding_SOAP12Binding.MaxReceivedMessageSize = WCFBindingDefaults.MaxReceivedMessageSize;
                m_DefaultWSHttpsBinding_SOAP12Binding.MaxBufferPoolSize = WCFBindingDefaults.MaxBufferPoolSize;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxDepth = WCFBindingDefaults.ReaderQuotas_MaxDepth;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxStringContentLength = WCFBindingDefaults.ReaderQuotas_MaxStringContentLength;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxArrayLength = WCFBindingDefaults.ReaderQuotas_MaxArrayLength;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxBytesPerRead = WCFBindingDefaults.ReaderQuotas_MaxBytesPerRead;
                m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxNameTableCharCount = WCFBindingDefaults.ReaderQuotas_MaxNameTableCharCount;
            }
            // These security settings are applied whether the binding came from the config file or
            // the fallback, so security values stored in the config entry for this binding are
            // always overridden.
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.EstablishSecurityContext = false; // First GenericSecurityErrorResponse if not negotiated (WSE).
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.TripleDes; // First AuthorizationError if not Basic256Sha256 (WSE).
            m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.NegotiateServiceCredential = false; // Has to be disabled due to negotiation issues with WSE.
            // Client and service must agree on MTOM encoding for messages to be read.
            m_DefaultWSHttpsBinding_SOAP12Binding.MessageEncoding = WSMessageEncoding.Mtom;

            #endregion // wsHttpsBindingConfig

            #region basicHttpsBindingConfig

            // Check if the binding is configurated externally, if not use default values to create one.
            try
            {
                // Same lookup as for the WS binding: a missing or invalid basicHttpsBindingConfig
                // entry falls through to the coded defaults.
                m_DefaultBasicHttpsBinding_SOAP11Binding = new BasicHttpBinding("basicHttpsBindingConfig");
            }
            catch
            {
                // Created in Transport mode, but the assignment after the catch switches every
                // instance to TransportWithMessageCredential.
                m_DefaultBasicHttpsBinding_SOAP11Binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                m_DefaultBasicHttpsBinding_SOAP11Binding.Name = "basicHttpsBindingConfig";
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxDepth = WCFBindingDefaults.ReaderQuotas_MaxDepth;
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxStringContentLength = WCFBindingDefaults.ReaderQuotas_MaxStringContentLength;
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxArrayLength = WCFBindingDefaults.ReaderQuotas_MaxArrayLength;
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxBytesPerRead = WCFBindingDefaults.ReaderQuotas_MaxBytesPerRead;
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxNameTableCharCount = WCFBindingDefaults.ReaderQuotas_MaxNameTableCharCount;
                m_DefaultBasicHttpsBinding_SOAP11Binding.OpenTimeout = WCFBindingDefaults.OpenTimeout;
                m_DefaultBasicHttpsBinding_SOAP11Binding.CloseTimeout = WCFBindingDefaults.CloseTimeout;
                m_DefaultBasicHttpsBinding_SOAP11Binding.ReceiveTimeout = WCFBindingDefaults.ReceiveTimeout;
                m_DefaultBasicHttpsBinding_SOAP11Binding.SendTimeout = WCFBindingDefaults.SendTimeout;
                m_DefaultBasicHttpsBinding_SOAP11Binding.MaxReceivedMessageSize = WCFBindingDefaults.MaxReceivedMessageSize;
                m_DefaultBasicHttpsBinding_SOAP11Binding.MaxBufferPoolSize = WCFBindingDefaults.MaxBufferPoolSize;
            }
            // As with the WS binding, these settings override whatever the config entry held.
            m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Mode = BasicHttpSecurityMode.TransportWithMessageCredential;
            m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Basic256; // First AuthorizationError if not Basic256Sha256 (WSE).
            m_DefaultBasicHttpsBinding_SOAP11Binding.MessageEncoding = WSMessageEncoding.Text;

            #endregion // basicHttpsBindingConfig

            // Runs after both fields are set because writing copies values from them. A failing
            // Save is ignored inside, so a read-only file does not stop construction, but a
            // configuration that cannot be opened or read does.
            WriteDefaultBindingConfiguration(false);
        }

        /// <summary>
        /// Opens either an application .config or a web.config file.
        /// </summary>
        private System.Configuration.Configuration OpenConfiguration()
        {
            System.Configuration.Configuration config = null;

            // Tries the executable's .config first; where that throws, as in a web host, it falls
            // back to the site root web.config, and when both fail it reports one
            // ConfigurationErrorsException.
            try
            {
                // Should open an application configuration like MyApp.exe.config
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            catch
            {
                try
                {
                    config = WebConfigurationManager.OpenWebConfiguration("~");
                }
                catch
                {
                    throw new ConfigurationErrorsException("A configuration file could not be loaded (WebServiceClient).");
                }
            }

            return config;
        }

        /// <summary>
        /// Writes the default binding configuration into the .config file.
        /// </summary>
        public void WriteDefaultBindingConfiguration(bool throwExceptionIfReadOnlyFile)
        {
            ServiceModelSectionGroup svcConfig;

            // One Configuration object is edited for both bindings and saved once at the end.
            System.Configuration.Configuration config = OpenConfiguration();

            #region wsHttpsBindingConfig

            try
            {
                svcConfig = ServiceModelSectionGroup.GetSectionGroup(config);

                WSHttpBindingElement wsHttpsBindingConfig = null;

                // Only add if not exists.
                if (svcConfig.Bindings.WSHttpBinding.Bindings.ContainsKey("wsHttpsBindingConfig"))
                {
                    // An existing entry is reused and overwritten field by field, so it ends up
                    // matching the in-memory binding, whose quotas and timeouts were themselves
                    // read from this entry when it existed.
                    wsHttpsBindingConfig = svcConfig.Bindings.WSHttpBinding.Bindings["wsHttpsBindingConfig"];
                }
                else
                {
                    wsHttpsBindingConfig = new WSHttpBindingElement("wsHttpsBindingConfig");
                    svcConfig.Bindings.WSHttpBinding.Bindings.Add(wsHttpsBindingConfig);
                }

                // Copies the security fields that InitilizeDefaultBindings sets, except
                // AlgorithmSuite, which is not written and so always comes from code.
                wsHttpsBindingConfig.Security.Mode = m_DefaultWSHttpsBinding_SOAP12Binding.Security.Mode;
                wsHttpsBindingConfig.Security.Transport.ClientCredentialType = m_DefaultWSHttpsBinding_SOAP12Binding.Security.Transport.ClientCredentialType;
                wsHttpsBindingConfig.Security.Message.ClientCredentialType = m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.ClientCredentialType;
                wsHttpsBindingConfig.Security.Message.EstablishSecurityContext = m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.EstablishSecurityContext; // First GenericSecurityErrorResponse if not negotiated (WSE).
                wsHttpsBindingConfig.Security.Message.NegotiateServiceCredential = m_DefaultWSHttpsBinding_SOAP12Binding.Security.Message.NegotiateServiceCredential; // Has to be disabled due to negotiation issues with WSE.
                wsHttpsBindingConfig.MessageEncoding = m_DefaultWSHttpsBinding_SOAP12Binding.MessageEncoding;
                wsHttpsBindingConfig.ReaderQuotas.MaxDepth = m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxDepth;
                wsHttpsBindingConfig.ReaderQuotas.MaxStringContentLength = m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxStringContentLength;
                wsHttpsBindingConfig.ReaderQuotas.MaxArrayLength = m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxArrayLength;
                wsHttpsBindingConfig.ReaderQuotas.MaxBytesPerRead = m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxBytesPerRead;
                wsHttpsBindingConfig.ReaderQuotas.MaxNameTableCharCount = m_DefaultWSHttpsBinding_SOAP12Binding.ReaderQuotas.MaxNameTableCharCount;
                wsHttpsBindingConfig.OpenTimeout = m_DefaultWSHttpsBinding_SOAP12Binding.OpenTimeout;
                wsHttpsBindingConfig.CloseTimeout = m_DefaultWSHttpsBinding_SOAP12Binding.CloseTimeout;
                wsHttpsBindingConfig.ReceiveTimeout = m_DefaultWSHttpsBinding_SOAP12Binding.ReceiveTimeout;
                wsHttpsBindingConfig.SendTimeout = m_DefaultWSHttpsBinding_SOAP12Binding.SendTimeout;
                wsHttpsBindingConfig.MaxReceivedMessageSize = m_DefaultWSHttpsBinding_SOAP12Binding.MaxReceivedMessageSize;
                wsHttpsBindingConfig.MaxBufferPoolSize = m_DefaultWSHttpsBinding_SOAP12Binding.MaxBufferPoolSize;
            }
            catch
            {
                throw;
            }

            #endregion // wsHttpsBindingConfig

            #region basicHttpsBindingConfig

            try
            {
                svcConfig = ServiceModelSectionGroup.GetSectionGroup(config);

                BasicHttpBindingElement basicHttpsBindingConfig = null;

                // Only add if not exists.
                if (svcConfig.Bindings.BasicHttpBinding.Bindings.ContainsKey("basicHttpsBindingConfig"))
                {
                    basicHttpsBindingConfig = svcConfig.Bindings.BasicHttpBinding.Bindings["basicHttpsBindingConfig"];
                }
                else
                {
                    basicHttpsBindingConfig = new BasicHttpBindingElement("basicHttpsBindingConfig");
                    svcConfig.Bindings.BasicHttpBinding.Bindings.Add(basicHttpsBindingConfig);
                }

                // Same field-by-field copy for the SOAP 1.1 binding; its algorithm suite is not
                // written either.
                basicHttpsBindingConfig.Security.Mode = m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Mode;
                basicHttpsBindingConfig.Security.Transport.ClientCredentialType = m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Transport.ClientCredentialType;
                basicHttpsBindingConfig.Security.Message.ClientCredentialType = m_DefaultBasicHttpsBinding_SOAP11Binding.Security.Message.ClientCredentialType;
                basicHttpsBindingConfig.MessageEncoding = m_DefaultBasicHttpsBinding_SOAP11Binding.MessageEncoding;
                basicHttpsBindingConfig.ReaderQuotas.MaxDepth = m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxDepth;
                basicHttpsBindingConfig.ReaderQuotas.MaxStringContentLength = m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxStringContentLength;
                basicHttpsBindingConfig.ReaderQuotas.MaxArrayLength = m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxArrayLength;
                basicHttpsBindingConfig.ReaderQuotas.MaxBytesPerRead = m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxBytesPerRead;
                basicHttpsBindingConfig.ReaderQuotas.MaxNameTableCharCount = m_DefaultBasicHttpsBinding_SOAP11Binding.ReaderQuotas.MaxNameTableCharCount;
                basicHttpsBindingConfig.OpenTimeout = m_DefaultBasicHttpsBinding_SOAP11Binding.OpenTimeout;
                basicHttpsBindingConfig.CloseTimeout = m_DefaultBasicHttpsBinding_SOAP11Binding.CloseTimeout;
                basicHttpsBindingConfig.ReceiveTimeout = m_DefaultBasicHttpsBinding_SOAP11Binding.ReceiveTimeout;
                basicHttpsBindingConfig.SendTimeout = m_DefaultBasicHttpsBinding_SOAP11Binding.SendTimeout;
                basicHttpsBindingConfig.MaxReceivedMessageSize = m_DefaultBasicHttpsBinding_SOAP11Binding.MaxReceivedMessageSize;
                basicHttpsBindingConfig.MaxBufferPoolSize = m_DefaultBasicHttpsBinding_SOAP11Binding.MaxBufferPoolSize;
            }
            catch
            {
                throw;
            }

            #endregion // basicHttpsBindingConfig

            try
            {
                // Modified saves only changed properties; any save failure, such as a read-only
                // file or missing rights, is ignored, and the in-memory bindings are used
                // regardless.
                config.Save(ConfigurationSaveMode.Modified);
            }
            catch
            {
            }
        }
        #endregion
        #region Private variables

        /// <summary>
        /// Inner search order within each store location for GetEnpointIdentityFromLocalStore.
        /// </summary>
        private static readonly System.Security.Cryptography.X509Certificates.StoreName[] c_CertStoresToSearchFor = new StoreName[]
        {
            StoreName.TrustedPeople,
            StoreName.My,
            StoreName.TrustedPublisher,
            StoreName.Root
        };

        /// <summary>
        /// Outer search order: per-user stores before machine stores.
        /// </summary>
        private static readonly System.Security.Cryptography.X509Certificates.StoreLocation[] c_CertStoreLocationsToSearchFor = new StoreLocation[]
        {
            StoreLocation.CurrentUser,
            StoreLocation.LocalMachine
        };

        /// <summary>
        /// Created by Open, cleared by Close, and read by State.
        /// </summary>
        private ChannelFactory<T> m_Factory;
        /// <summary>
        /// The channel from CreateChannel; Close does not clear it.
        /// </summary>
        private T m_Proxy;
        /// <summary>
        /// Guards Dispose so its Close runs only once.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Built by InitilizeDefaultBindings and shared by every Open that uses the SOAP 1.2
        /// default.
        /// </summary>
        private WSHttpBinding m_DefaultWSHttpsBinding_SOAP12Binding;
        /// <summary>
        /// Built by InitilizeDefaultBindings and shared by every Open that uses the SOAP 1.1
        /// default.
        /// </summary>
        private BasicHttpBinding m_DefaultBasicHttpsBinding_SOAP11Binding;
        #endregion

    }
}
