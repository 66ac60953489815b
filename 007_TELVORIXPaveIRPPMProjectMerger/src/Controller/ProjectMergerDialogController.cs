/*
 * Connects the merge dialog to the loader, manager and merger, and keeps the output path and last
 * project folder in a per-user XML settings file. Opening files saves the folder and starts a
 * background load. Deletions go to the manager, and any manager change resends the full list to
 * the dialog. While the loader runs, the dialog is disabled. A merge runs on a thread-pool task
 * with the dialog as its progress display, and the merged logfile is then written to disk.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Util;
using TELVORIX.PaveIR.PPM.ProjectMerger.View;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Controller
{
    /// <summary>
    /// Controller to encapsulate the merging of serveral partiel projects into a single project.
    /// </summary>
    class ProjectMergerDialogController : Contract.IProjectMergerDialogController
    {
        private const string SETTINGS_FILENAME = "ProjectMergerSettings.xml";

        private readonly View.IProjectMergerDialog _dialog;
        private readonly IPartialProjectLoader _projectLoader;
        private readonly IPartialProjectManager _projectManager;
        private readonly IProjectMerger _projectMerger;
        private readonly MergerSettings _settings;

        /// <summary>
        /// Resolves to a fixed file under the user's application data folder.
        /// </summary>
        private readonly string _settingsFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "TELVORIX Software", "Pave Project Manager", SETTINGS_FILENAME);

        /// <summary>
        /// Create a new Merger Controller.
        /// </summary>
        /// <param name="dialog">The dialog to present the merging ui to the user.</param>
        /// <param name="projectManager">Manager to manage the partial projects.</param>
        /// <param name="projectLoader">Loader to load the partial projects.</param>
        /// <param name="projectMerger">Merger to merges the partial projects.</param>
        public ProjectMergerDialogController(View.IProjectMergerDialog dialog, IPartialProjectManager projectManager, IPartialProjectLoader projectLoader, IProjectMerger projectMerger)
        {
            this._dialog = dialog;
            this._projectManager = projectManager;
            this._projectLoader = projectLoader;
            this._projectMerger = projectMerger;
            this._settings = MergerSettings.Load(_settingsFilePath);
            // Set before the handlers are attached, so these initial values reach no handler of
            // this controller.
            dialog.OutputFilePath = _settings.OutputFilePath;
            dialog.ProjectDirectory = _settings.LastProjectFolder;

            dialog.ProjectsOpened += Dialog_ProjectsOpened;
            dialog.ProjectsDeleted += Dialog_ProjectsDeleted;
            dialog.MergeProjectsRequested += Dialog_MergeProjectsRequested;
            dialog.OutputFilePathChanged += Dialog_OutputFilePathChanged;
            projectLoader.InProgressChanged += ProjectLoader_InProgressChanged;
            projectManager.PartialProjectsChanged += ProjectManager_PartialProjectsChanged;
        }

        private void Dialog_OutputFilePathChanged(object sender, EventArgs e)
        {
            // Every change is written to disk immediately.
            _settings.OutputFilePath = _dialog.OutputFilePath;
            SaveSettings();
        }

        /// <summary>
        /// Task.Run moves the merge off the UI thread so the handler returns at once; failures are
        /// handled inside MergeProjectsAsync.
        /// </summary>
        private void Dialog_MergeProjectsRequested(object sender, System.EventArgs e)
        {
            // do not wait for the task to complete
            Task.Run(MergeProjectsAsync);
        }

        private void Dialog_ProjectsDeleted(object sender, ProjectListEventArgs e)
        {
            foreach (var project in e.Projects)
            {
                _projectManager.Remove(project);
            }
        }

        private void ProjectLoader_InProgressChanged(object sender, EventArgs e)
        {
            // Blocks user input, including merging and deleting, while files are still loading.
            _dialog.Enabled = !_projectLoader.IsInProgress;
        }

        private void ProjectManager_PartialProjectsChanged(object sender, EventArgs e)
        {
            _dialog.SetProjects(_projectManager.PartialProjects);
        }

        private void Dialog_ProjectsOpened(object sender, ProjectsOpenedEventArgs e)
        {
            try
            {
                //Save file path in settings for next time loading
                var lastFile = e.ProjectFiles.First();
                // First() throws on an empty selection; the catch below reports it.
                _settings.LastProjectFolder = Path.GetDirectoryName(lastFile);
                SaveSettings();
                // Returns right away; the loader finishes the work in the background.
                _projectLoader.LoadPartialProjects(e.ProjectFiles);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not load new Projects: " + ex.Message);
            }
        }

        private async Task MergeProjectsAsync()
        {
            try
            {
                _dialog.StartProgress(true, "Start merging projects");
                await Task.Delay(1); //Allow the ui to update the progress

                // The dialog is passed as the progress display, so the merger's per-project
                // messages appear in it.
                var result = _projectMerger.MergeProjects(
                    _projectManager.PartialProjects, _dialog.OutputFilePath, _dialog);

                //Delete output file if it already exists
                if (File.Exists(result.FileName))
                {
                    // Any earlier file at the target path is removed before the new logfile is
                    // saved.
                    File.Delete(result.FileName);
                }

                _dialog.UpdateMessage("Saving output file");
                LogfileManager.SaveLogFileSync(result);
                _dialog.FinishProgress();
            }
            catch (Exception e)
            {
                // Errors from merging, deleting or saving all end the progress display with this
                // message.
                _dialog.FinishProgressWithError("Could not merge projects", e);
            }
        }

        /// <summary>
        /// Shows an empty project list.
        /// </summary>
        public void InitDemoData()
        {
            var projects = new List<PartialProject>();
            _dialog.SetProjects(projects);
        }

        private void SaveSettings()
        {
            // Writes to the same path the constructor loaded from.
            _settings.Save(_settingsFilePath);
        }
    }
}
