/*
 * Shows the segment length in the display unit (m or ft). The constructor converts the initial
 * length from metres into that unit for the box, and SelectedDistance converts back to metres only
 * when it is read. Ticking the checkbox disables the box and makes SelectedDistance -1 whatever
 * the box shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.Forms
{
    /// <summary>
    /// Asks for the report's segment length, shown in metres or feet. SelectedDistance is in
    /// metres, or -1 when the report is not to be split into segments.
    /// </summary>
    public class SegmentLengthPrompt : Form
    {
        /// <summary>
        /// The exact international foot.
        /// </summary>
        private const double METERS_PER_FOOT = 0.3048;

        private readonly bool _metric;
        /// <summary>
        /// A minimum of 1 keeps any split length positive. With the default of no decimal places
        /// the box holds whole units.
        /// </summary>
        private readonly NumericUpDown _length = new NumericUpDown { Location = new Point(12, 32), Width = 120, Minimum = 1, Maximum = 1000000 };
        private readonly CheckBox _noSplit = new CheckBox { Text = "No segments (whole range on one page)", Location = new Point(12, 60), AutoSize = true };

        /// <summary>
        /// In feet, 100 gives 30.48 m; in metres, 100 gives 100.
        /// </summary>
        public double SelectedDistance => _noSplit.Checked ? -1 : (double)_length.Value * (_metric ? 1 : METERS_PER_FOOT);

        public SegmentLengthPrompt(bool metric, double initialSegmentLength)
        {
            _metric = metric;
            Text = "Segment length";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(304, 124);
            // Only exactly -1 means no split. Any other non-positive value leaves the box
            // unchecked and shows 100.
            _noSplit.Checked = initialSegmentLength == -1;
            // 50 m in feet gives 50 / 0.3048 = 164.04, rounded to 164. A length that rounds to 0
            // is raised to 1, and anything above the maximum is capped at 1000000.
            _length.Value = initialSegmentLength > 0
                ? Math.Min(_length.Maximum, Math.Max(1, (decimal)Math.Round(initialSegmentLength / (metric ? 1 : METERS_PER_FOOT))))
                : 100;
            // Setting Checked above ran before this handler was attached, so the next line sets
            // the box's initial enabled state by hand.
            _noSplit.CheckedChanged += (s, e) => _length.Enabled = !_noSplit.Checked;
            _length.Enabled = !_noSplit.Checked;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(136, 90) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(217, 90) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Segment length of the report (" + (metric ? "m" : "ft") + "):", Location = new Point(12, 9), AutoSize = true },
                _length, _noSplit, ok, cancel
            });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
