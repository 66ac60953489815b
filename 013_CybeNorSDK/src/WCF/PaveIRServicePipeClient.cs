using System;
using System.ServiceModel;
using System.Timers ;


namespace CybeNor.SDK.WCF
{
    public class PaveIRServicePipeClient : IDisposable
    {
        private bool m_Disposed = false;
        private NetNamedPipeBinding m_Binding;
        private ChannelFactory<IPaveIRPipeService> m_PipeFactory;
        private IPaveIRPipeService m_ServiceProxy;
        /// <summary>
        /// One-shot 15 second timer started by Open and stopped when the channel opens, closes or
        /// fails to open; if it elapses first, ConnectionTimeoutEvent is raised.
        /// </summary>
        private System.Timers.Timer m_ConnectionTimeoutTimer;
        /// <summary>
        /// The delegate is kept so Dispose can remove the exact handler it added.
        /// </summary>
        private ElapsedEventHandler m_ConnectionTimeoutTimerElapsed;

        public PaveIRServicePipeClient(string instanceName)
        {
            // Whitespace-only names are rejected as well as null and empty, since the name becomes
            // part of the pipe address.
            if (string.IsNullOrWhiteSpace(instanceName))
            {
                throw (new ArgumentException("The specified value can not be null or empty string.", "instanceName"));
            }

            /// Initialize the Connection Timeout Timer
            this.m_ConnectionTimeoutTimer = new System.Timers.Timer(15000.0);
            // AutoReset false makes the timer fire at most once for each Start call.
            this.m_ConnectionTimeoutTimer.AutoReset = false;
            m_ConnectionTimeoutTimerElapsed = new ElapsedEventHandler(this.Handle_ConnectionTimeoutTimer);
            this.m_ConnectionTimeoutTimer.Elapsed += m_ConnectionTimeoutTimerElapsed;

            /// Set the binding
            this.m_Binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            this.m_Binding.TransferMode = WCFBindingDefaults.TransferMode;
            this.m_Binding.MaxBufferPoolSize = WCFBindingDefaults.MaxBufferPoolSize;
            this.m_Binding.MaxReceivedMessageSize = WCFBindingDefaults.MaxReceivedMessageSize;
            this.m_Binding.MaxBufferSize = WCFBindingDefaults.MaxBufferSize;
            this.m_Binding.ReaderQuotas.MaxStringContentLength = WCFBindingDefaults.ReaderQuotas_MaxStringContentLength;
            this.m_Binding.ReaderQuotas.MaxArrayLength = WCFBindingDefaults.ReaderQuotas_MaxArrayLength;
            this.m_Binding.ReaderQuotas.MaxDepth = WCFBindingDefaults.ReaderQuotas_MaxDepth;
            this.m_Binding.ReaderQuotas.MaxStringContentLength = WCFBindingDefaults.ReaderQuotas_MaxStringContentLength;
            this.m_Binding.ReaderQuotas.MaxBytesPerRead = WCFBindingDefaults.ReaderQuotas_MaxBytesPerRead;
            this.m_Binding.ReaderQuotas.MaxNameTableCharCount = WCFBindingDefaults.ReaderQuotas_MaxNameTableCharCount;
            this.m_Binding.CloseTimeout = WCFBindingDefaults.CloseTimeout;
            this.m_Binding.OpenTimeout = WCFBindingDefaults.OpenTimeout;
            this.m_Binding.SendTimeout = WCFBindingDefaults.SendTimeout;
            this.m_Binding.ReceiveTimeout = WCFBindingDefaults.ReceiveTimeout;

            /// Set the endpoint address and create the pipe factory
            this.m_PipeFactory = new ChannelFactory<IPaveIRPipeService>(m_Binding, new EndpointAddress(string.Format("net.pipe://localhost/PaveIRDataHandler_{0}/PipeDirect", instanceName)));
        }

        /// <summary>
        /// Same as the other constructor, except the binding is read from the named binding
        /// configuration and none of the WCFBindingDefaults values are applied.
        /// </summary>
        public PaveIRServicePipeClient(string instanceName, string namedPipeBindingConfiguration)
        {
            if (string.IsNullOrWhiteSpace(instanceName))
            {
                throw (new ArgumentException("The specified value can not be null or empty string.", "instanceName"));
            }

            /// Initialize the Connection Timeout Timer
            this.m_ConnectionTimeoutTimer = new System.Timers.Timer(15000.0);
            this.m_ConnectionTimeoutTimer.AutoReset = false;
            m_ConnectionTimeoutTimerElapsed = new ElapsedEventHandler(this.Handle_ConnectionTimeoutTimer);
            this.m_ConnectionTimeoutTimer.Elapsed += m_ConnectionTimeoutTimerElapsed;

            /// Set the binding
            this.m_Binding = new NetNamedPipeBinding(namedPipeBindingConfiguration);

            /// Set the endpoint address and create the pipe factory
            this.m_PipeFactory = new ChannelFactory<IPaveIRPipeService>(m_Binding, new EndpointAddress(string.Format("net.pipe://localhost/PaveIRDataHandler_{0}/PipeDirect", instanceName)));
        }

        /// <summary>
        /// Returns the opened proxy, which is also kept in Proxy, or throws a
        /// CommunicationException that wraps the original error.
        /// </summary>
        public IPaveIRPipeService Open()
        {
            try
            {
                // The lock is held for the whole open, up to 30 seconds. The timer handler takes
                // no lock, so ConnectionTimeoutEvent can be raised at 15 seconds while this call
                // is still waiting.
                lock (m_LockObj)
                {
                    /// Start the connection timeout timer
                    this.m_ConnectionTimeoutTimer.Start();

                    /// Create the proxy
                    this.m_ServiceProxy = m_PipeFactory.CreateChannel();

                    /// Bind event handlers
                    ICommunicationObject proxyChannel = (this.m_ServiceProxy as IClientChannel);
                    // Handlers are attached before Open so that the Opened event raised during
                    // Open reaches Handle_ProxyOpened and stops the timer.
                    proxyChannel.Faulted += this.Handle_ProxyFaulted;
                    proxyChannel.Opened += this.Handle_ProxyOpened;
                    proxyChannel.Closed += this.Handle_ProxyClosed;

                    /// Invoke the Open operation
                    proxyChannel.Open(TimeSpan.FromSeconds(30.0));
                }
            }
            catch (Exception ex)
            {
                // The timer is stopped so a failed open does not also raise
                // ConnectionTimeoutEvent. m_ServiceProxy still holds the channel that failed to
                // open.
                lock (m_LockObj)
                {
                    this.m_ConnectionTimeoutTimer.Stop();
                }
                throw (new CommunicationException("Failed to establish pipe connection to the local PaveIR DataHandler instance.", ex));
            }

            return (this.m_ServiceProxy);
        }

        /// <summary>
        /// Returns true while the channel is opening as well as once it is open, and false before
        /// Open or after the channel closes and Handle_ProxyClosed clears the proxy.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (m_LockObj)
                {
                    if (this.m_ServiceProxy == null)
                    {
                        return (false);
                    }

                    try
                    {
                        IClientChannel proxyChannel = (this.m_ServiceProxy as IClientChannel);
                        if (proxyChannel.State == CommunicationState.Opened)
                        {
                            return (true);
                        }

                        if (proxyChannel.State == CommunicationState.Opening)
                        {
                            return (true);
                        }
                    }
                    catch
                    {
                        // Any exception from reading the channel state reaches the caller
                        // unchanged.
                        throw;
                    }
                    
                    return (false);
                }
            }
        } 

        /// <summary>
        /// Runs on a timer thread when 15 seconds pass without the channel opening or closing.
        /// </summary>
        private void Handle_ConnectionTimeoutTimer(Object sender, ElapsedEventArgs e)
        {
            this.SafeInvoke_ConnectionTimeoutEvent();
        }

        private void Handle_ProxyOpened(Object sender, EventArgs e)
        {
            this.m_ConnectionTimeoutTimer.Stop();
            this.SafeInvoke_ConnectedEvent();
        }

        /// <summary>
        /// Clears the proxy under the lock and raises DisconnectedEvent only after the lock is
        /// released.
        /// </summary>
        private void Handle_ProxyClosed(Object sender, EventArgs e)
        {
            lock (m_LockObj)
            {
                this.m_ConnectionTimeoutTimer.Stop();
                if (this.m_ServiceProxy != null)
                {
                    this.m_ServiceProxy = null;
                }
            }
            
            this.SafeInvoke_DisconnectedEvent();
        }

        /// <summary>
        /// FaultedEvent is raised before the lock is taken. Only Faulted and Opened are unhooked,
        /// so Closed stays attached and a later close of the faulted channel still runs
        /// Handle_ProxyClosed and clears m_ServiceProxy.
        /// </summary>
        private void Handle_ProxyFaulted(Object sender, EventArgs e)
        {
            this.SafeInvoke_FaultedEvent();
            lock (m_LockObj)
            {
                IClientChannel proxyChannel = (this.m_ServiceProxy as IClientChannel);
                if (proxyChannel != null)
                {
                    proxyChannel.Faulted -= this.Handle_ProxyFaulted;
                    proxyChannel.Opened -= this.Handle_ProxyOpened;
                    proxyChannel = null;
                }
            }
        }

        /// <summary>
        /// The finalizer path only marks the object disposed and leaves the timer and channel
        /// alone.
        /// </summary>
        ~PaveIRServicePipeClient()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// m_Disposed makes repeated calls do nothing. Only an explicit Dispose detaches and
        /// disposes the timer and calls Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_Disposed)
            {
                if (disposing)
                {
                    if (this.m_ConnectionTimeoutTimer != null)
                    {
                        try
                        {
                            this.m_ConnectionTimeoutTimer.Elapsed -= m_ConnectionTimeoutTimerElapsed;
                        }
                        catch { }

                        this.m_ConnectionTimeoutTimer.Dispose();
                    }

                    this.Close();
                }

                this.m_Disposed = true;
            }
        }

        /// <summary>
        /// Null before Open and after Handle_ProxyClosed has run.
        /// </summary>
        public IPaveIRPipeService Proxy
        {
            get 
            {
                lock (m_LockObj)
                {
                    return (this.m_ServiceProxy);
                }
            }
        }

        /// <summary>
        /// Closed is unhooked before the channel is closed, so closing here does not run
        /// Handle_ProxyClosed: DisconnectedEvent is not raised and m_ServiceProxy keeps its value.
        /// Errors while closing the channel or the factory are ignored.
        /// </summary>
        public void Close()
        {
            lock (m_LockObj)
            {
                if (this.m_ServiceProxy != null)
                {
                    try
                    {
                        ICommunicationObject serviceProxy = (this.m_ServiceProxy as IClientChannel) as ICommunicationObject;
                        serviceProxy.Faulted -= this.Handle_ProxyFaulted;
                        serviceProxy.Opened -= this.Handle_ProxyOpened;
                        serviceProxy.Closed -= this.Handle_ProxyClosed;
                        // Each close waits up to 5 seconds.
                        serviceProxy.Close(TimeSpan.FromSeconds(5.0));
                    }
                    catch { }
                }

                if (this.m_PipeFactory != null)
                {
                    try
                    {
                        // Once the factory is closed it can create no further channels, so Open
                        // after Close fails with a CommunicationException.
                        this.m_PipeFactory.Close(TimeSpan.FromSeconds(5.0));
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// These events are raised from timer or channel event threads, and each subscriber runs
        /// asynchronously through BeginInvoke.
        /// </summary>
        public event ProxyConnected ConnectedEvent;
        public event ProxyDisconnected DisconnectedEvent;
        public event ProxyFaulted FaultedEvent;
        public event ProxyConnectionTimeout ConnectionTimeoutEvent;

        /// <summary>
        /// Starts each subscriber asynchronously and returns without waiting. If starting a
        /// subscriber throws, that subscriber is removed from the event.
        /// </summary>
        public void SafeInvoke_ConnectedEvent()
        {
            if (this.ConnectedEvent == null)
            {
                return;
            }

            ProxyConnected del = null;
            foreach (Delegate handler in this.ConnectedEvent.GetInvocationList())
            {
                try
                {
                    del = ((ProxyConnected)handler);
                    del.BeginInvoke(this, null, null, null);
                }
                catch
                {
                    this.ConnectedEvent -= del;
                }
            }
        }

        /// <summary>
        /// Works like SafeInvoke_ConnectedEvent for DisconnectedEvent, which Handle_ProxyClosed
        /// raises after clearing the proxy.
        /// </summary>
        public void SafeInvoke_DisconnectedEvent()
        {
            if (this.DisconnectedEvent == null)
            {
                return;
            }

            ProxyDisconnected del = null;
            foreach (Delegate handler in this.DisconnectedEvent.GetInvocationList())
            {
                try
                {
                    del = ((ProxyDisconnected)handler);
                    del.BeginInvoke(this, null, null, null);
                }
                catch
                {
                    this.DisconnectedEvent -= del;
                }
            }
        }

        /// <summary>
        /// Works like SafeInvoke_ConnectedEvent for FaultedEvent, which Handle_ProxyFaulted raises
        /// before it unhooks the channel handlers.
        /// </summary>
        public void SafeInvoke_FaultedEvent()
        {
            if (this.FaultedEvent == null)
            {
                return;
            }

            ProxyFaulted del = null;
            foreach (Delegate handler in this.FaultedEvent.GetInvocationList())
            {
                try
                {
                    del = ((ProxyFaulted)handler);
                    del.BeginInvoke(this, null, null, null);
                }
                catch
                {
                    this.FaultedEvent -= del;
                }
            }
        }

        /// <summary>
        /// Works like SafeInvoke_ConnectedEvent for ConnectionTimeoutEvent, which the timer raises
        /// when the channel has not opened within 15 seconds.
        /// </summary>
        public void SafeInvoke_ConnectionTimeoutEvent()
        {
            if (this.ConnectionTimeoutEvent == null)
            {
                return;
            }

            ProxyConnectionTimeout del = null;
            foreach (Delegate handler in this.ConnectionTimeoutEvent.GetInvocationList())
            {
                try
                {
                    del = ((ProxyConnectionTimeout)handler);
                    del.BeginInvoke(this, null, null, null);
                }
                catch
                {
                    this.ConnectionTimeoutEvent -= del;
                }
            }
        }

        /// <summary>
        /// Field initializers run before the constructor bodies, so the lock exists before Open or
        /// any handler can use it.
        /// </summary>
        private object m_LockObj = new object();

        /// <summary>
        /// Returns the same binding instance that was given to the channel factory.
        /// </summary>
        public NetNamedPipeBinding Binding
        {
            get { return m_Binding; }
        }
    }
}
