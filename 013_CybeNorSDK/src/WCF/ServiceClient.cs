/*
 * Declares the delegate signatures for proxy connection events, a flags enum of client options,
 * and a byte enum of default bindings. That enum has aliases that share the same underlying
 * values.
 */
using CybeNor.SDK.WCF.Contracts;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;




namespace CybeNor.SDK.WCF
{
    public delegate void ProxyConnected(object sender, EventArgs e);
    public delegate void ProxyDisconnected(object sender, EventArgs e);
    public delegate void ProxyConnectionTimeout(object sender, EventArgs e);
    public delegate void ProxyFaulted(object sender, EventArgs e);




	[Flags]
	public enum ServiceClientFlags
	{
		/// <summary>
		/// Because None is 0, HasFlag(None) is true for every value, so test options with their
		/// nonzero bits.
		/// </summary>
		None = 0x0,
		IgnoreUntrustedCertificates = 0x1
	}




	public enum ServiceDefaultBinding : byte
	{
		DefaultBasicHttpsBinding_SOAP11 = 1,
		DefaultWSHttpsBinding_SOAP12 = 2,
		/// <summary>
		/// The aliases share values: Default equals 1, and TransportAndMessageSecurity and WSHttp
		/// equal 2. A switch cannot list both names of one value, and ToString returns only one of
		/// them.
		/// </summary>
		Default = DefaultBasicHttpsBinding_SOAP11,
		TransportAndMessageSecurity = DefaultWSHttpsBinding_SOAP12,
		WSHttp = DefaultWSHttpsBinding_SOAP12
	}
}
