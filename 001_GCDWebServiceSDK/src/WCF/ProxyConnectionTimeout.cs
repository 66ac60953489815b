/*
 * Event handler signature with sender and EventArgs, for connection timeout.
 */
using System;

namespace GCDWebService.SDK.WCF
{
    public delegate void ProxyConnectionTimeout(object sender, EventArgs e);
}
