/*
 * Dialog for editing the report manager's reports through a hosted AvailableReportsControl, where
 * OK commits the edits and any other close discards them. The constructor places the control in
 * the fill panel, and OnClosed calls AcceptChanges on the manager for OK and RejectChanges
 * otherwise.
 */
using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Reports.Contract;

namespace TELVORIX.PaveIR.PPM.Reports
{
    internal partial class ManageReportsForm : Form
    {
        private readonly AvailableReportsControl _AvailableReportsControl;
        private readonly IReportManager _reportManager;

        public ManageReportsForm(IReportManager reportManager)
        {
            InitializeComponent();
            _reportManager = reportManager;

            tabStripButton_AvailableReports.Text = Strings.Strings.GetInstance().GetString("AvailableReports");
            button_OK.Text = Strings.Strings.GetInstance().GetString("Ok");
            button_Cancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
            this.Text = Strings.Strings.GetInstance().GetString("ManageReports");

            _AvailableReportsControl = new AvailableReportsControl(reportManager) {Dock = DockStyle.Fill};
            panel_Fill.Controls.Add(_AvailableReportsControl);
        }

        private void tabStrip_Category_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == tabStripButton_AvailableReports)
            {
                _AvailableReportsControl.Show();
            }
            else
            {
                // Leaving the Available Reports tab throws away its pending edits before hiding
                // the control, so they cannot carry over to another tab.
                _reportManager.RejectChanges();
                _AvailableReportsControl.Hide();
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Any result but OK, such as the Cancel button or a title-bar close of the modal
            // dialog, reaches RejectChanges.
            if (DialogResult == DialogResult.OK)
            {
                _reportManager.AcceptChanges();
            }
            else
            {
                _reportManager.RejectChanges();
            }
        }
    }
}
