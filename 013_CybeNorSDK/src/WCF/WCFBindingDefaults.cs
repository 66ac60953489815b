/*
 * Collects shared WCF binding limits, timeouts and service throttling values as static readonly
 * fields for other code to copy onto bindings and behaviors. It provides two timeout sets: a
 * longer general set and a shorter set with the HttpContext suffix.
 */
using System;
using System.ServiceModel;

namespace CybeNor.SDK.WCF
{
    internal static class WCFBindingDefaults
    {
        public static readonly TransferMode TransferMode = TransferMode.Buffered;
        public static readonly long MaxBufferPoolSize = 0;
        /// <summary>
        /// With buffered transfer, WCF requires MaxBufferSize to equal MaxReceivedMessageSize, so
        /// these two values must change together.
        /// </summary>
        public static readonly long MaxReceivedMessageSize = 134217728;
        public static readonly int MaxBufferSize = 134217728;
        public static readonly int ReaderQuotas_MaxStringContentLength = 8388608;
        /// <summary>
        /// 2147483647 is int.MaxValue, so this quota places no practical limit on array length.
        /// </summary>
        public static readonly int ReaderQuotas_MaxArrayLength = 2147483647;
        public static readonly int ReaderQuotas_MaxDepth = 64;
        public static readonly int ReaderQuotas_MaxBytesPerRead = 16384;
        public static readonly int ReaderQuotas_MaxNameTableCharCount = 16384;

        public static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(60);
        public static readonly TimeSpan OpenTimeout = TimeSpan.FromSeconds(60);
        public static readonly TimeSpan SendTimeout = TimeSpan.FromMinutes(10);
        public static readonly TimeSpan ReceiveTimeout = TimeSpan.FromMinutes(10);

        /// <summary>
        /// These are shorter counterparts of the general timeouts above: 10 seconds instead of 60,
        /// and 2 minutes instead of 10.
        /// </summary>
        public static readonly TimeSpan CloseTimeoutHttpContext = TimeSpan.FromSeconds(10);
        public static readonly TimeSpan OpenTimeoutHttpContext = TimeSpan.FromSeconds(10);
        public static readonly TimeSpan SendTimeoutHttpContext = TimeSpan.FromMinutes(2);
        public static readonly TimeSpan ReceiveTimeoutHttpContext = TimeSpan.FromMinutes(2);

        public static readonly int MaxConcurrentCalls = int.MaxValue;
        public static readonly int MaxConcurrentInstances = int.MaxValue;
        /// <summary>
        /// Calls and instances are set to int.MaxValue, so this session cap is the only throttle
        /// limit that can actually be reached.
        /// </summary>
        public static readonly int MaxConcurrentSessions = 255;
    }
}
