using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business
{
    /// <summary>
    /// Business Layer Class to encapsule the loading of partial projects.
    /// </summary>
    class PartialProjectLoader : IPartialProjectLoader
    {
        private readonly IPartialProjectManager _partialProjectManager;
        private readonly BackgroundWorker _loadingWorker;
        private bool _isInProgress;

        /// <summary>
        /// Is raised every time the IsInProgress status changes.
        /// </summary>
        public event EventHandler InProgressChanged;

        /// <summary>
        /// Indicates if the loading is currently in progress.
        /// This method can be called from any thread.
        /// </summary>
        public bool IsInProgress
        {
            get { return _isInProgress; }
            // The event is raised only on a real change, so setting the same value twice notifies
            // nobody.
            private set
            {
                if (_isInProgress != value)
                {
                    _isInProgress = value;
                    InProgressChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public PartialProjectLoader(IPartialProjectManager partialProjectManager)
        {
            _partialProjectManager = partialProjectManager;
            _loadingWorker = new BackgroundWorker();
            _loadingWorker.DoWork += LoadingWorker_DoWork;
            _loadingWorker.RunWorkerCompleted += LoadingWorker_RunWorkerCompleted;
        }

        private void LoadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsInProgress = false;
            // A file that could not be loaded ends the batch; the user is told why.
            if (e.Error != null)
            {
                MessageBox.Show("Could not load new Projects: " + e.Error.Message);
            }
        }

        private void LoadingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Anything other than a string array is ignored and the worker completes with nothing
            // loaded.
            if (!(e.Argument is string[] fileNames))
            {
                return; //Invalid Job -> Noting to do
            }
            foreach (string fileName in fileNames)
            {
                //Load file
                var file = LogfileManager.LoadLogFileSync(fileName);
                // A file below version 7 stops the worker; projects already added from earlier
                // files in the same batch stay in the manager.
                if (!(file is ILogfileV7 logfile))
                {
                    throw new Exception("Logfiles must at least be version 7 to be merged");
                }
                var partialProject = new PartialProject(Path.GetFileNameWithoutExtension(fileName), logfile) { StationEnd = CalculateEndStation(logfile) };
                // Add is called on the worker thread, so PartialProjectsChanged handlers run off
                // the UI thread.
                _partialProjectManager.Add(partialProject);
            }
        }

        private double CalculateEndStation(ILogfileV7 logFile)
        {
            double firstDistance = logFile.Data.Min((r) => r.Distance);
            double lastDistance = logFile.Data.Max((r) => r.Distance);
            // Worked example: distances 100 to 300 m with 20 m station distance give 10 stations
            // of change, added to or subtracted from the start station by direction.
            double stationChangeDetected = (lastDistance - firstDistance) / logFile.StationDistance;

            double startStation = logFile.StartStation;
            double endStation = 0;
            if (logFile.StationsAscending)
            {
                endStation = startStation + stationChangeDetected;
            }
            else
            {
                endStation = startStation - stationChangeDetected;
            }
            return endStation;
        }

        public void LoadPartialProjects(IEnumerable<string> filePaths)
        {
            // Set before starting the worker so the dialog is disabled at once; RunWorkerCompleted
            // clears it even when DoWork throws.
            IsInProgress = true;
            //Load them in background so that the ui can be updated
            _loadingWorker.RunWorkerAsync(filePaths.ToArray());
        }
    }
}
