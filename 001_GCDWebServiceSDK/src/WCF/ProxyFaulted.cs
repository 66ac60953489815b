/*
 * Event handler signature with sender and EventArgs, for a faulted proxy.
 */
using System;

namespace GCDWebService.SDK.WCF
{
    public delegate void ProxyFaulted(object sender, EventArgs e);
}
