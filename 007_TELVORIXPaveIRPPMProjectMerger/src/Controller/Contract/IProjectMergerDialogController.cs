/*
 * Declares a controller operation that sets up demo data for the merger dialog.
 */
namespace TELVORIX.PaveIR.PPM.ProjectMerger.Controller.Contract
{
    interface IProjectMergerDialogController
    {
        void InitDemoData();
    }
}
