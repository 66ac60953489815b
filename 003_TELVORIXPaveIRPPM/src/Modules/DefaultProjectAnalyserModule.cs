/*
 * Base class for analyser modules that recompute their results on a background thread whenever the
 * current filtered project data changes. Init hooks the data-change event and builds a cancellable
 * BackgroundWorker. Each change starts onProcessData on the worker, and its result reaches
 * onDisplayData from the completion handler; if it threw, OnNoDataAvailable fires instead. A
 * change arriving mid-run cancels the run and sets restartPending, so the completion handler
 * starts one fresh run. Subclasses plug in through the protected on* hooks, which are empty by
 * default.
 */
using NLog;
using System;
using System.ComponentModel;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.Controller.Contract;

namespace TELVORIX.PaveIR.PPM.Modules
{
    internal abstract class DefaultProjectAnalyserModule : IProjectAnalyserModule
    {
        private readonly Logger logger;
        private readonly string moduleName;
        private IProjectManagerInternal projectManager;
        private BackgroundWorker worker;
        /// <summary>
        /// Set when data changes while a run is in progress and cleared by the completion handler,
        /// so several changes during one run collapse into a single restart.
        /// </summary>
        private bool restartPending;

        public event EventHandler OnNoDataAvailable;

        protected Logger Logger
        {
            get
            {
                return this.logger;
            }
        }

        public string Name
        {
            get
            {
                return this.moduleName;
            }
        }

        protected IProjectManagerInternal ProjectManager
        {
            get { return this.projectManager; }
        }

        public virtual IModuleView[] Views
        {
            get { return new IModuleView[] { }; }
        }

        /// <summary>
        /// This reads the worker, so it is only usable after Init. onProcessData has to poll it,
        /// because CancelAsync only sets this flag and does not stop the running code.
        /// </summary>
        protected bool CancellationPending
        {
            get { return this.worker.CancellationPending; }
        }

        public DefaultProjectAnalyserModule(string moduleName)
        {
            this.moduleName = moduleName;
            // Gives each module its own logger; for example, a module named Thickness logs as
            // DefaultModule[Thickness].
            this.logger = LogManager.GetLogger("DefaultModule[" + moduleName + "]");
        }

        public void Init(IProjectManager projectManager)
        {
            this.projectManager = projectManager as IProjectManagerInternal;
            // This is subscribed before onInit runs, so subclasses that add their own data-change
            // handler in onInit are subscribed after this one.
            this.projectManager.CurrentProjectFilterView.OnProjectDataChanged += CurrentProjectFilterView_OnProjectDataChanged;

            this.worker = new BackgroundWorker();
            this.worker.WorkerSupportsCancellation = true;
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += worker_DoWork;
            this.worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            // Runs last so that subclasses can use ProjectManager and the worker from inside their
            // hook.
            onInit();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.worker.ReportProgress(0);
            // This runs on a worker thread. An exception here is not raised to the caller but ends
            // up in RunWorkerCompletedEventArgs.Error.
            e.Result = onProcessData();
            this.worker.ReportProgress(100);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Data changed during the run -> start over with the current data
            if (this.restartPending)
            {
                this.restartPending = false;
                this.worker.RunWorkerAsync();
                return;
            }
            // Only a thrown exception counts as failure here; a cancelled run with no error and no
            // pending restart still goes on to display its result.
            if (e.Error != null) // an error occured -> no data available
            {
                fireNoDataAvailable();
                return;
            }
            // With the default onProcessData this passes null.
            onDisplayData(e.Result);
        }

        private void CurrentProjectFilterView_OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            // worker is busy -> cancel
            if (this.worker.IsBusy)
            {
                this.restartPending = true;
                // The flag must be set before cancelling so that the completion handler sees it
                // and restarts with the new data.
                this.worker.CancelAsync();
                return;
            }

            // RunWorkerAsync throws while the worker is busy, which is why a busy worker is
            // restarted from its completion handler instead.
            this.worker.RunWorkerAsync();
        }

        public void ShutDown()
        {
            onShutDown();
        }

        protected void fireNoDataAvailable()
        {
            // Raises the event only when at least one handler is attached; subclasses call this to
            // signal that there is nothing to show.
            if (this.OnNoDataAvailable != null)
            {
                this.OnNoDataAvailable(this, EventArgs.Empty);
            }
        }

        protected virtual void onInit() { }

        protected virtual object onProcessData()
        {
            return null;
        }

        protected virtual void onDisplayData(object data) { }

        protected virtual void onShutDown() { }

        public abstract ModuleElement CreateReportData();
    }

    /// <summary>
    /// Adds two typed accessors that expose the module's data for the whole project and for the
    /// zoomed range.
    /// </summary>
    internal abstract class DefaultProjectAnalyserModule<T> : DefaultProjectAnalyserModule, IProjectAnalyserModule<T>
    {
        public DefaultProjectAnalyserModule(string moduleName) : base(moduleName)
        {
        }

        public abstract T GetModuleDataForCompleteProject();
        public abstract T GetModuleDataForZoomedProject();
    }
}
