using Ninject.Modules;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Controller;
using TELVORIX.PaveIR.PPM.ProjectMerger.Controller.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Domain;
using TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.View;

namespace TELVORIX.PaveIR.PPM.ProjectMerger
{
    /// <summary>
    /// Binds the project merger plugin and its parts. Singletons, so the controller, loader and
    /// dialog share one list of partial projects and the dialog is reused.
    /// </summary>
    public class ProjectMergerModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IProjectMergerPlugin>().To<ProjectMergerPlugin>().InSingletonScope();
            Bind<IPartialProjectManager>().To<PartialProjectManager>().InSingletonScope();
            Bind<ISampleRowCloner>().To<SampleRowCloner>().InSingletonScope();
            Bind<IPartialProjectLoader>().To<PartialProjectLoader>().InSingletonScope();
            Bind<IPartialProjectSorter>().To<PartialProjectSorter>().InSingletonScope();
            Bind<IProjectMerger>().To<PartialProjectMerger>().InSingletonScope();
            Bind<IProjectMergerDialog>().To<ProjectMergerDialog>().InSingletonScope();
            Bind<IProjectMergerDialogController>().To<ProjectMergerDialogController>().InSingletonScope();
        }
    }
}
