/*
 * Entry point for a plugin that opens the project merger dialog.
 */
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Contract
{
    public interface IProjectMergerPlugin
    {
        void ShowProjectMergerDialog();
    }
}
