/*
 * Describes one unsecured named-pipe endpoint, chosen by an instance name, and opens a proxy to it
 * on request. The constructor only checks the name and sets up the binding and channel factory.
 * Open must run before Proxy returns anything but null. Dispose closes the stored proxy and then
 * the factory, and ignores errors from either.
 */
using System;
using System.ServiceModel;

namespace GCDWebService.SDK.WCF
{
    /// <summary>
    /// Named pipe connection to the local GCD DataHandler instance, the counterpart of
    /// CybeNor.SDK.WCF.PaveIRServicePipeClient.
    /// </summary>
    public class GCDServicePipeClient : IDisposable
    {
        private ChannelFactory<IGCDPipeService> m_PipeFactory;
        private IGCDPipeService m_ServiceProxy;

        public GCDServicePipeClient(string instanceName)
        {
            if (string.IsNullOrWhiteSpace(instanceName))
            {
                throw (new ArgumentException("The specified value can not be null or empty string.", "instanceName"));
            }

            // Same limits as the PaveIR pipe binding: 128 MiB messages, 8 MiB strings.
            var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            // A pool size of zero turns off buffer pooling, so each message gets its own buffer.
            binding.MaxBufferPoolSize = 0;
            // For buffered transfer WCF requires MaxBufferSize to equal MaxReceivedMessageSize,
            // which is why the two are set together.
            binding.MaxReceivedMessageSize = binding.MaxBufferSize = 134217728;
            binding.ReaderQuotas.MaxStringContentLength = 8388608;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.FromMinutes(10);

            this.m_PipeFactory = new ChannelFactory<IGCDPipeService>(binding, new EndpointAddress(string.Format("net.pipe://localhost/GCDDataHandler_{0}/PipeDirect", instanceName)));
        }

        public IGCDPipeService Open()
        {
            try
            {
                // Each call replaces the stored proxy with a new channel, and Dispose closes only
                // the one stored last.
                this.m_ServiceProxy = m_PipeFactory.CreateChannel();
                ((IClientChannel)this.m_ServiceProxy).Open(TimeSpan.FromSeconds(30.0));
            }
            catch (Exception ex)
            {
                // Any failure, including the 30 second open timeout, becomes a
                // CommunicationException with the original as inner exception; the stored proxy
                // then still refers to the unopened channel.
                throw (new CommunicationException("Failed to establish pipe connection to the local GCD DataHandler instance.", ex));
            }

            return (this.m_ServiceProxy);
        }

        public IGCDPipeService Proxy
        {
            get { return (this.m_ServiceProxy); }
        }

        public void Dispose()
        {
            try
            {
                // The proxy is null when Open was never called, and closing a faulted channel can
                // throw, which the empty catch absorbs.
                if (this.m_ServiceProxy != null)
                {
                    ((IClientChannel)this.m_ServiceProxy).Close(TimeSpan.FromSeconds(5.0));
                }
            }
            catch { }

            try
            {
                // The factory has its own try, so a failure while closing the proxy does not stop
                // the factory from being closed.
                this.m_PipeFactory.Close(TimeSpan.FromSeconds(5.0));
            }
            catch { }
        }
    }
}
