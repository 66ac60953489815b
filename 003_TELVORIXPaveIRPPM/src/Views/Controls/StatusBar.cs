using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Views.Contract;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// Status strip of the main window: a message and a progress bar that show the progress of
    /// loading, writing and report creation. Every member may be called from any thread; the
    /// controls are changed on the UI thread without blocking the caller.
    /// </summary>
    public partial class StatusBar : StatusStrip, IProgressDisplayInternal
    {
        /// <summary>
        /// Progress source polled by the timer while a streaming or report result is shown.
        /// </summary>
        private Func<int> polledProgress;

        public StatusBar()
        {
            InitializeComponent();
        }

        public void StartProgress(bool showAnimation, string message)
        {
            OnUiThread(() =>
            {
                polledProgress = null;
                progressBar.Style = showAnimation ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
                progressBar.Value = 0;
                progressBar.Visible = true;
                labelMessage.Text = message;
            });
        }

        /// <summary>
        /// percent runs from 0 to 100; values outside are clamped.
        /// </summary>
        public void UpdateProgress(double percent)
        {
            OnUiThread(() => progressBar.Value = (int)Math.Max(0, Math.Min(100, percent)));
        }

        public void UpdateMessage(string message)
        {
            OnUiThread(() => labelMessage.Text = message);
        }

        public void FinishProgress()
        {
            OnUiThread(() =>
            {
                timerPoll.Stop();
                polledProgress = null;
                progressBar.Visible = false;
                labelMessage.Text = string.Empty;
            });
        }

        public void FinishProgressWithError(string message)
        {
            FinishProgress();
            OnUiThread(() => MessageBox.Show(FindForm(), message, Strings.Strings.GetInstance().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        /// <summary>
        /// For example "Loading failed" and "File not found" become "Loading failed: File not found".
        /// </summary>
        public void FinishProgressWithError(string message, Exception ex)
        {
            FinishProgressWithError(message + ": " + ex.Message);
        }

        public void ShowProgress(LogfileStreamingResult result)
        {
            ShowPolledProgress(() => result.ProgressPercentage, string.Empty);
        }

        public void ShowProgress(ReportCreatingResult result)
        {
            ShowPolledProgress(() => result.ProgressPercentage, Strings.Strings.GetInstance().GetString("GenerateReport"));
        }

        public void HideProgress()
        {
            FinishProgress();
        }

        private void ShowPolledProgress(Func<int> progress, string message)
        {
            StartProgress(false, message);
            OnUiThread(() =>
            {
                polledProgress = progress;
                timerPoll.Start();
            });
        }

        private void TimerPoll_Tick(object sender, EventArgs e)
        {
            if (polledProgress != null)
                progressBar.Value = Math.Max(0, Math.Min(100, polledProgress()));
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
