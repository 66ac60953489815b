using Ninject;
using Ninject.Syntax;
using TELVORIX.PaveIR.PPM.ProjectMerger.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Controller.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.View;
using TELVORIX.PaveIR.PPM.SDK.Messaging;

namespace TELVORIX.PaveIR.PPM.ProjectMerger
{
    /// <summary>
    /// Opens the merge dialog when the program publishes a MergeProjectsMessage.
    /// </summary>
    class ProjectMergerPlugin : IProjectMergerPlugin
    {
        private readonly IResolutionRoot _resolutionRoot;

        public ProjectMergerPlugin(IMessageHub messageHub, IResolutionRoot resolutionRoot)
        {
            _resolutionRoot = resolutionRoot;
            messageHub.RegisterMessageHandler<MergeProjectsMessage>(m => ShowProjectMergerDialog());
        }

        /// <summary>
        /// The dialog and its controller are made on first use; the controller wires itself to the dialog.
        /// </summary>
        public void ShowProjectMergerDialog()
        {
            _resolutionRoot.Get<IProjectMergerDialogController>();
            _resolutionRoot.Get<IProjectMergerDialog>().ShowDialog();
        }
    }
}
