/*
 * Event handler signature with sender and EventArgs, for proxy connection.
 */
using System;

namespace GCDWebService.SDK.WCF
{
    public delegate void ProxyConnected(object sender, EventArgs e);
}
