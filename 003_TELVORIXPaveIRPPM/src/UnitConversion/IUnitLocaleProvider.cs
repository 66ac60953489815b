/*
 * Tells unit conversion whether the current locale uses metric units.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.UnitConversion
{
    internal interface IUnitLocaleProvider
    {
        bool IsMetric { get; }
    }
}
