using System.Drawing;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.Forms
{
    /// <summary>
    /// Asks whether a filtered project is reported only in its filtered range or in full, and
    /// whether that answer is kept for later reports. Closing the prompt chooses the full report.
    /// </summary>
    public class PartialReportPrompt : Form
    {
        private readonly CheckBox _remember = new CheckBox { Text = "Remember my decision", Location = new Point(12, 56), AutoSize = true };

        public bool RememberDecision => _remember.Checked;
        public bool PrintPartialReport { get; private set; }

        public PartialReportPrompt()
        {
            Text = "Partial report";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(384, 120);
            var partial = new Button { Text = "Partial report", DialogResult = DialogResult.Yes, Location = new Point(166, 85), Width = 100 };
            var full = new Button { Text = "Full report", DialogResult = DialogResult.No, Location = new Point(272, 85), Width = 100 };
            partial.Click += (s, e) => PrintPartialReport = true;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "The project is filtered. Create the report for the filtered range only, or for the whole project?", Location = new Point(12, 9), Size = new Size(360, 40) },
                _remember, partial, full
            });
            AcceptButton = partial;
            CancelButton = full;
        }
    }
}
