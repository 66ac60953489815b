/*
 * Lets plugin preference views be registered with the main form's controller.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IMainFormController
	{
		void RegisterPreferencesViews(PluginPreferencesView[] views);
	}
}
