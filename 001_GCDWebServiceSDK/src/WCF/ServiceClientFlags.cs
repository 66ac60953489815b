/*
 * Client option bits; None is zero, and certificate ignoring is 0x01.
 */
using System;

namespace GCDWebService.SDK.WCF
{
    [Flags]
    public enum ServiceClientFlags
    {
        None = 0x00,
        IgnoreUntrustedCertificates = 0x01,
    }
}
