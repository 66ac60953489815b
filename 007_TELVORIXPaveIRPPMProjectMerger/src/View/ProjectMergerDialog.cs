/*
 * Shows the projects to merge in a read-only grid bound to bindingSourceProjects, and raises
 * events when the user adds files, deletes selected rows, picks an output path or asks for a
 * merge. Loading and merging are left to whatever handles those events, which pushes results back
 * through SetProjects and OutputFilePath. The dialog also serves as a progress display that
 * disables the form and shows the progress panel during long work. SetProjects and the progress
 * methods move their work onto the UI thread, so worker threads may call them.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.View
{
    /// <summary>
    /// Main dialog of the project merger tool.
    /// </summary>
    internal partial class ProjectMergerDialog : Form, IProjectMergerDialog, IProgressDisplay
    {
        /// <summary>
        /// Occurres when projects are opened.
        /// </summary>
        public event EventHandler<ProjectsOpenedEventArgs> ProjectsOpened;
        /// <summary>
        /// Occurres when the user requests to merge the projects in list.
        /// </summary>
        public event EventHandler MergeProjectsRequested;
        /// <summary>
        /// Occurres when projects are deleted by the user.
        /// </summary>
        public event EventHandler<ProjectListEventArgs> ProjectsDeleted;
        /// <summary>
        /// Occurres when the output file path has been changed byt the user.
        /// </summary>
        public event EventHandler OutputFilePathChanged;

        /// <summary>
        /// Gets or sets the output file path of the merge result.
        /// </summary>
        public string OutputFilePath
        {
            get => textBoxOutputFilePath.Text;
            set
            {
                // Only a real change updates the text box and button state. Setting the path here
                // does not raise OutputFilePathChanged; only the save dialog does.
                if(textBoxOutputFilePath.Text != value)
                {
                    textBoxOutputFilePath.Text = value;
                    UpdateMergeButtonEnableState();
                }
            }
        }

        /// <summary>
        /// Explicit interface member that maps straight to the form's own Enabled.
        /// </summary>
        bool IProjectMergerDialog.Enabled { get => this.Enabled; set => this.Enabled = value; }

        /// <summary>
        /// Gets or sets the project directory. Set this property to open project fiunes from that directory
        /// first time when opening a new file dialog.
        /// </summary>
        public string ProjectDirectory { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectMergerDialog"/> class.
        /// </summary>
        public ProjectMergerDialog()
        {
            InitializeComponent();

            // The progress panel stays hidden until StartProgress shows it.
            panelProgress.Visible = false;
        }

        DialogResult IProjectMergerDialog.ShowDialog()
        {
            return ShowDialog();
        }

        /// <summary>
        /// Sets the table entries.
        /// </summary>
        /// <param name="projects">The projects.</param>
        public void SetProjects(IEnumerable<PartialProject> projects)
        {
            // When called from another thread, the method re-runs itself synchronously on the UI
            // thread and returns, so the list is filled only once.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    SetProjects(projects);
                }));
                
                return;
            }

            // The list is cleared and refilled, so callers must pass the complete set of projects,
            // not just new ones.
            bindingSourceProjects.Clear();

            foreach (var p in projects)
            {
                bindingSourceProjects.Add(p);
            }

            UpdateMergeButtonEnableState();
        }

  
        private void ButtonOpenProjects_Click(object sender, EventArgs e)
        {
            // A blank ProjectDirectory leaves the dialog's initial directory as it was.
            if (!string.IsNullOrWhiteSpace(ProjectDirectory))
            {
                openFileDialogProjects.InitialDirectory = ProjectDirectory;
            }

            var dlgResult = openFileDialogProjects.ShowDialog();

            if (dlgResult == DialogResult.OK)
            {
                // Only the chosen paths are reported; the grid changes when a handler later calls
                // SetProjects.
                OnProjectsOpened(openFileDialogProjects.FileNames);
            }
        }

        private void ButtonOpenSaveFileDialog_Click(object sender, EventArgs e)
        {
            // The save dialog opens in the folder of the current output path, if there is one.
            if (!string.IsNullOrEmpty(OutputFilePath))
            {
                saveFileDialogResultFile.InitialDirectory = System.IO.Path.GetDirectoryName(OutputFilePath);
            }

            var dlgResult = saveFileDialogResultFile.ShowDialog();

            if (dlgResult == DialogResult.OK)
            {
                // Writes the text box directly rather than through OutputFilePath, then raises
                // OutputFilePathChanged itself.
                textBoxOutputFilePath.Text = saveFileDialogResultFile.FileName;
                UpdateMergeButtonEnableState();

                OutputFilePathChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ButtonDeleteProjects_Click(object sender, EventArgs e)
        {
            // Collects the PartialProject objects behind every selected row, skipping rows without
            // such an item.
            var selectedItems = dataGridViewProjects.SelectedRows.OfType<DataGridViewRow>()
                .Select(r => r.DataBoundItem).OfType<PartialProject>();

            ProjectsDeleted?.Invoke(this, new ProjectListEventArgs(selectedItems));
        }

        private void OnProjectsOpened(IEnumerable<string> projects)
        {
            ProjectsOpened?.Invoke(this, new ProjectsOpenedEventArgs(projects));
        }

        private void ButtonMergeProjects_Click(object sender, EventArgs e)
        {
            MergeProjectsRequested?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateMergeButtonEnableState()
        {
            // With one project and a path, or two projects and a blank path, the button stays
            // disabled.
            buttonMergeProjects.Enabled = HasMoreThanOneProject && HasValidOutputFilePath;
        }

        public void StartProgress(bool showAnimation, string message)
        {
            InvokeSave(() =>
            {
                // Disabling the whole form blocks further clicks until FinishProgress runs.
                Enabled = false;
                panelProgress.Visible = true;
                labelProgressState.Text = message;
                progressBar.Value = 0;
            });
        }

        public void UpdateProgress(double percent)
        {
            // The fraction is truncated, so 42.9 shows as 42. The bar keeps the default range of 0
            // to 100.
            InvokeSave(() => progressBar.Value = (int)percent);
        }

        public void UpdateMessage(string message)
        {
            InvokeSave(() => labelProgressState.Text = message);
        }

        public void FinishProgress()
        {
            InvokeSave(() =>
            {
                Enabled = true;
                panelProgress.Visible = false;
            });          
        }

        public void FinishProgressWithError(string message)
        {
            // The form is re-enabled and the panel hidden before the modal message appears.
            FinishProgress();
            MessageBox.Show(message, "Error");
        }

        public void FinishProgressWithError(string message, Exception ex)
        {
            // For example, "Merge failed" and an exception message "disk full" give "Merge failed:
            // disk full".
            FinishProgressWithError(message + ": " + ex.Message);
        }

        /// <summary>
        /// Runs the action on the UI thread, waiting for it when the caller is on another thread.
        /// </summary>
        private void InvokeSave(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Strictly more than one, so at least two projects are needed.
        /// </summary>
        private bool HasMoreThanOneProject => 1 < bindingSourceProjects.Count;
        
        private bool HasValidOutputFilePath => !string.IsNullOrWhiteSpace(textBoxOutputFilePath.Text);
    }
}
