/*
 * Operations to apply an XML view definition, restore, clear or reload the docked panel layout.
 */
namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IDockLayoutManager
	{
		void ApplyViewDefinition(string viewXmlConfig);
		void RestoreDefaultView();
        void ClearDockContents();
		void LoadPersistedDockPanelsOrDefault();
	}
}
