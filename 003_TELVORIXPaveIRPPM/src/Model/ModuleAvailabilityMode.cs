/*
 * Three availability states for a module: disabled, hidden or enabled.
 */
namespace TELVORIX.PaveIR.PPM.Model
{
	public enum ModuleAvailabilityMode
	{
		Disabled = 0,
		Hidden = 1,
		Enabled = 2
	}
}
