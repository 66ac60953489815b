using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.UIComponents
{
    /// <summary>
    /// Modal progress dialog that runs Worker with Argument in the background. ShowDialog returns
    /// OK when the worker finished, Cancel when the user cancelled and Abort when it threw; Result
    /// holds the worker's result or error.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly BackgroundWorker m_Worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private readonly Label m_Label = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly ProgressBar m_ProgressBar = new ProgressBar { Dock = DockStyle.Top };
        private readonly Button m_CancelButton = new Button { Dock = DockStyle.Bottom, Text = Strings.Strings.GetInstance().GetString("Cancel") };

        public Action<ProgressForm, DoWorkEventArgs> Worker { get; set; }
        public object Argument { get; set; }
        /// <summary>Shown once the user has asked to cancel.</summary>
        public string CancellingText { get; set; }
        public RunWorkerCompletedEventArgs Result { get; private set; }
        public bool CancellationPending => m_Worker.CancellationPending;

        public ProgressForm()
        {
            Width = 400;
            Height = 150;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            Controls.AddRange(new Control[] { m_CancelButton, m_ProgressBar, m_Label });
            m_CancelButton.Click += (s, e) =>
            {
                m_Worker.CancelAsync();
                m_CancelButton.Enabled = false;
                m_Label.Text = CancellingText;
            };
            m_Worker.DoWork += (s, e) => Worker(this, e);
            m_Worker.ProgressChanged += (s, e) =>
            {
                m_ProgressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                if (e.UserState is string text && !CancellationPending)
                {
                    m_Label.Text = text;
                }
            };
            m_Worker.RunWorkerCompleted += (s, e) =>
            {
                Result = e;
                DialogResult = e.Error != null ? DialogResult.Abort : (e.Cancelled || CancellationPending ? DialogResult.Cancel : DialogResult.OK);
            };
        }

        /// <summary>
        /// Can be called from the worker; text null keeps the current text. Calls after the worker
        /// has ended (e.g. from a timer still running) are dropped.
        /// </summary>
        public void SetProgress(int percent, string text = null)
        {
            if (m_Worker.IsBusy)
            {
                m_Worker.ReportProgress(percent, text);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_Worker.RunWorkerAsync(Argument);
        }
    }
}
