using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Runs one report creation and shows its progress, here and in the status bar, until the
    /// report manager reports the end; Cancel asks the report manager to abort.
    /// </summary>
    internal partial class CreateReportProgressForm : Form
    {
        private readonly IReportManager _reportManager;
        private readonly IProgressDisplayInternal _progressDisplay;
        private Action _startCreation;
        private ReportCreatingResult _result;
        private bool _finished;

        public CreateReportProgressForm(IReportManager reportManager, IProgressDisplayInternal progressDisplay)
        {
            InitializeComponent();
            _reportManager = reportManager;
            _progressDisplay = progressDisplay;
            Text = Strings.Strings.GetInstance().GetString("GenerateReport");
            buttonCancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
        }

        /// <summary>
        /// Shows the form modally; creation starts once it is on screen and the form closes when the
        /// report is finished or failed. A failure is reported in a message box.
        /// </summary>
        public void CreateReport(string reportLayoutFileName, string reportOutputFileName, bool useReportBuilder)
        {
            labelFileName.Text = reportOutputFileName;
            _startCreation = () => _result = _reportManager.CreateReportAsync(reportLayoutFileName, reportOutputFileName, useReportBuilder, Report_Finished);
            ShowDialog();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _startCreation();
            _progressDisplay.ShowProgress(_result);
            timerProgress.Start();
        }

        private void TimerProgress_Tick(object sender, EventArgs e)
        {
            progressBar.Value = Math.Max(0, Math.Min(100, _result.ProgressPercentage));
        }

        /// <summary>
        /// Called on the report thread; the form is closed on the UI thread.
        /// </summary>
        private void Report_Finished(ReportCreatingResult result)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                _finished = true;
                timerProgress.Stop();
                _progressDisplay.HideProgress();
                if (result.IsError)
                {
                    MessageBox.Show(this, result.Error.Message, Strings.Strings.GetInstance().GetString("PPMErrorCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                DialogResult = result.IsError ? DialogResult.Abort : DialogResult.OK;
            }));
        }

        /// <summary>
        /// The form stays open until the aborted creation has ended.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            _reportManager.AbortReportCreation();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing by the window frame while the report runs is the same as Cancel; the form
            // closes once the report manager reports the end.
            if (!_finished)
            {
                e.Cancel = true;
                ButtonCancel_Click(this, EventArgs.Empty);
            }
            base.OnFormClosing(e);
        }
    }
}
