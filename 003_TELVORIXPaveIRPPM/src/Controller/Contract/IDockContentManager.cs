/*
 * Resolves docking content for the user interface from a persisted layout string, from a default
 * view type, or by name, or returns the module view behind a named content.
 */
using WeifenLuo.WinFormsUI.Docking;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IDockContentManager
	{
		IDockContent GetContentFromPersistString(string persistString);
		DockContent GetDefaultDockContent(EDefaultViewType type);
		IModuleView GetModuleViewByDockContentName(string dockContentName);
		DockContent GetDockContentByName(string name);
	}
}
