/*
 * Event handler signature with sender and EventArgs, for proxy disconnection.
 */
using System;

namespace GCDWebService.SDK.WCF
{
    public delegate void ProxyDisconnected(object sender, EventArgs e);
}
