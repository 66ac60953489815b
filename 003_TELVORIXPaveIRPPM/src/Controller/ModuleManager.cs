/*
 * Finds, creates and orders the project analyser modules once, while the manager is being
 * constructed. It scans the executing assembly for concrete types that implement
 * IProjectAnalyserModule. It skips the quality and thickness modules when the default parameters
 * switch them off. The Ninject kernel builds each remaining module, which is then initialised with
 * the project manager and kept. The kept modules are sorted for display, and GetModuleData hands
 * out the data of the first kept module for a requested data type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using Ninject;
using NLog;

namespace TELVORIX.PaveIR.PPM.Controller
{
    class ModuleManager : IModuleManager
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
        private readonly IProjectManager _manager;
        private readonly IKernel _kernel;
        
        public IReadOnlyList<IProjectAnalyserModule> Modules => _modules;

        private readonly List<IProjectAnalyserModule> _modules = new List<IProjectAnalyserModule>();

        public ModuleManager(IProjectManager manager, IKernel kernel)
        {
            _manager = manager;
            _kernel = kernel;
            LoadModulesFromAssembly();
        }

        private void LoadModulesFromAssembly()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            foreach (Type t in assembly.GetTypes())
            {
                // Interfaces report IsAbstract as true, so an interface that extends
                // IProjectAnalyserModule is skipped here as well.
                if (!t.GetInterfaces().Contains(typeof(IProjectAnalyserModule)) || t.IsAbstract)
                {
                    continue;
                }

                if (t == typeof(QualityModule) &&
                    !Model.DefaultParameters.GetInstance().IsQualityIndicatorEnabled)
                {
                    continue;
                }

                if (t == typeof(ThicknessModule) &&
                   !Model.DefaultParameters.GetInstance().IsPaveTMEnabled)
                {
                    continue;
                }

                // Each module is bound as a singleton, so other resolutions of the same type get
                // this same instance. A module that fails to bind, resolve or initialise is
                // reported and skipped without stopping the others. A module is added to the list
                // only once Init has succeeded.
                try
                {
                    _kernel.Bind(t).ToSelf().InSingletonScope();
                    IProjectAnalyserModule module = (IProjectAnalyserModule) _kernel.Get(t);
                    module.Init(_manager);
                    _modules.Add(module);
                    // Each view gets its window here, on the UI thread, so that its InvokeRequired guards hand
                    // a worker's update to this thread also while the view was never shown.
                    foreach (IModuleView view in module.Views)
                    {
                        _ = view.View.Handle;
                    }
                }
                catch (Exception ex)
                {
                    // The message names the failing type and appends the exception text; the log
                    // entry uses the same localized text with the type name as its argument.
                    MessageBox.Show(string.Format(Strings.Strings.GetLocalizedString("ProjectManager_ModuleCouldNotBeLoaded"), t.Name) + " " +
                                    ex.Message);
                    logger.Error(ex, Strings.Strings.GetLocalizedString("ProjectManager_ModuleCouldNotBeLoaded"), t.Name);
                }
            }

            // Because sorting happens after the loop, Modules is in display order rather than in
            // assembly type order.
            _modules.Sort(new ModuleNameComparer());
        }

        public T GetModuleData<T>(bool completeProject) where T : class
        {
            // If several kept modules implement IProjectAnalyserModule<T>, the first one in sorted
            // order is used. If there is none, both branches return null because T is a reference
            // type.
            IProjectAnalyserModule<T> module = _modules.OfType<IProjectAnalyserModule<T>>().FirstOrDefault();

            // completeProject chooses between the data for the whole project and the data for the
            // zoomed part.
            if (completeProject)
            {
                if (module == null)
                {
                    return default;
                }

                return module.GetModuleDataForCompleteProject();
            }
            else
            {
                if (module == null)
                {
                    return default;
                }

                return module.GetModuleDataForZoomedProject();
            }
        }

        private class ModuleNameComparer : IComparer<IProjectAnalyserModule>
        {
            public int Compare(IProjectAnalyserModule x, IProjectAnalyserModule y)
            {
                // Modules are compared by their first view's display name only when both have
                // views; otherwise their Names are compared. For example, a module with views
                // against one without falls back to comparing both Names. string.Compare uses the
                // current culture.
                if (x.Views.Length > 0 && y.Views.Length > 0)
                {
                    return string.Compare(x.Views[0].DisplayName, y.Views[0].DisplayName);
                }
                else
                {
                   return string.Compare(x.Name, y.Name);
                }
            }
        }
    }
}
