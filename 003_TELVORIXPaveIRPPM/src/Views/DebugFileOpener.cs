/*
 * Collects the .paveproj and .log files of the chosen folder, sorted by path, into a queue that a
 * WinForms timer drains at the chosen pause. Each tick hands one path to the project manager as a
 * load request, or does nothing while a load is still running. The Start/Stop button toggles the
 * timer, and every step is written to the list box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Debug tool: opens every project file of a folder one after another, each once the previous
    /// one has finished loading and the chosen pause has passed, to check many files in one run.
    /// </summary>
    internal partial class DebugFileOpener : Form
    {
        private readonly IProjectManagerInternal _projectManager;
        /// <summary>
        /// Cleared and refilled on each Start, so a restart scans the folder again; each tick
        /// removes at most one path.
        /// </summary>
        private readonly Queue<string> _files = new Queue<string>();

        public DebugFileOpener(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            _projectManager = projectManager;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = textBoxFolder.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxFolder.Text = dialog.SelectedPath;
            }
        }

        private void ButtonStartStop_Click(object sender, EventArgs e)
        {
            if (timerOpen.Enabled)
            {
                Stop("Stopped");
                return;
            }
            if (!Directory.Exists(textBoxFolder.Text))
            {
                Log("Folder not found: " + textBoxFolder.Text);
                return;
            }
            _files.Clear();
            // Only the two extensions count, in any letter case; files in subfolders are not read.
            foreach (var file in Directory.GetFiles(textBoxFolder.Text)
                         .Where(f => f.EndsWith(".paveproj", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".log", StringComparison.OrdinalIgnoreCase))
                         .OrderBy(f => f))
                _files.Enqueue(file);
            Log(_files.Count + " files found");
            // The pause is in seconds (1 to 3600 in the designer) and the timer needs
            // milliseconds, so 5 becomes 5000.
            timerOpen.Interval = (int)numericUpDownPause.Value * 1000;
            timerOpen.Start();
            buttonStartStop.Text = "Stop";
        }

        /// <summary>
        /// Waits while a project is still loading; otherwise opens the next file.
        /// </summary>
        private void TimerOpen_Tick(object sender, EventArgs e)
        {
            // Skipping busy ticks means the gap between two files is at least one pause, and
            // longer if loading takes longer.
            if (_projectManager.IsLoading)
                return;
            // Reached only when nothing is loading, so "Finished" follows the last file's load.
            if (_files.Count == 0)
            {
                Stop("Finished");
                return;
            }
            var file = _files.Dequeue();
            Log("Opening " + file);
            // A load that throws is only logged; the run goes on with the next file on a later
            // tick.
            try
            {
                _projectManager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, file, null).Create());
            }
            catch (Exception ex)
            {
                Log("Failed: " + ex.Message);
            }
        }

        private void Stop(string message)
        {
            timerOpen.Stop();
            buttonStartStop.Text = "Start";
            Log(message);
        }

        private void Log(string message)
        {
            listBoxLog.Items.Add(DateTime.Now.ToLongTimeString() + "  " + message);
            // Scrolls so the newest entry stays in view.
            listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
        }
    }
}
