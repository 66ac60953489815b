/*
 * Exposes the application settings object along with the unit locale information inherited from
 * IUnitLocaleProvider.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.UnitConversion;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IApplicationSettingsProvider : IUnitLocaleProvider
	{
		ApplicationSettings Settings { get; }
	}
}
