/*
 * Builds the title page dialog entirely in code. Each field name gets a table column and a
 * labelled input, stacked 26 px apart, and the table holds the single row that Result points to.
 * SetProjectMeta can prefill four of the inputs before the dialog is shown. When the form closes,
 * however it is closed, AcceptInput copies every input into that row, so Result holds the inputs'
 * last state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.Forms
{
    /// <summary>
    /// Asks for the TEX 244-F title page fields. Result is a one-row view whose columns carry the
    /// field names the report reads, filled when the form closes; LettingDate is a DateTime column
    /// left DBNull unless a date is checked, every other field is text ("not available" at first).
    /// </summary>
    public class InputForm : Form
    {
        /// <summary>
        /// The order sets both the column order of the table and the top-to-bottom order of the
        /// inputs. Each name also selects its caption through the resource "dv_" plus the name.
        /// </summary>
        private static readonly string[] Fields = { "ProfileID", "ProfileDate", "ProfileNumber", "LettingDate", "Status", "ControllingCSJ",
            "County", "SpecYear", "TestedBy", "SpecItem", "TestLocation", "SpecialProvision", "MaterialCode", "MixType", "MaterialName",
            "Producer", "AreaEngineer", "ProjectManager" };

        /// <summary>
        /// The single-row table behind Result. Until the form closes, its cells hold DBNull,
        /// because the row is added empty.
        /// </summary>
        private readonly DataTable _table = new DataTable("Tex244F");
        /// <summary>
        /// Maps each field name to its input, so SetProjectMeta and AcceptInput can reach a control
        /// by its column name.
        /// </summary>
        private readonly Dictionary<string, Control> _inputs = new Dictionary<string, Control>();

        /// <summary>
        /// Index 0 exists only because the constructor adds the row.
        /// </summary>
        public DataRowView Result => _table.DefaultView[0];

        public InputForm()
        {
            // Set before any resource is read, so the caption and text lookups below use the
            // current thread's culture.
            TexReportStrings.Culture = Thread.CurrentThread.CurrentCulture;
            Text = TexReportStrings.InputForm_Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = TexReportStrings.InputForm_HeaderText, Location = new Point(12, 9), Size = new Size(380, 20) });

            // Top of the next input row. With 18 fields the last input sits at 36 + 17 × 26 = 478
            // and y ends at 504, which puts the button at 510 and makes the client area 544 high.
            int y = 36;
            foreach (var field in Fields)
            {
                var caption = TexReportStrings.ResourceManager.GetString("dv_" + field, TexReportStrings.Culture);
                _table.Columns.Add(field, field == "LettingDate" ? typeof(DateTime) : typeof(string)).Caption = caption;

                // The date picker starts unchecked, which means "no date" until the user ticks its
                // box.
                Control input = field == "LettingDate"
                    ? new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false }
                    : (Control)new TextBox { Text = TexReportStrings.dv_NotAvailable };
                input.SetBounds(160, y, 232, 20);
                Controls.Add(new Label { Text = caption + ":", Location = new Point(12, y + 3), Size = new Size(145, 20) });
                Controls.Add(input);
                _inputs[field] = input;
                y += 26;
            }
            // The row is added only after all columns exist, so it has one cell per field.
            _table.Rows.Add(_table.NewRow());

            var accept = new Button { Text = TexReportStrings.InputForm_button_Accept_Text, DialogResult = DialogResult.OK, Location = new Point(317, y + 6) };
            Controls.Add(accept);
            AcceptButton = accept;
            ClientSize = new Size(404, y + 40);
            // Copying on FormClosed, rather than on the button click, also fills the row when the
            // dialog is closed another way.
            FormClosed += (s, e) => AcceptInput();
        }

        /// <summary>
        /// Fills the fields the project already knows: roadway ID, start date, operator and location.
        /// </summary>
        public void SetProjectMeta(ProjectMetaInformation meta)
        {
            // Keys must match the names in Fields. The date is stored as text in the current
            // culture's short date format.
            _inputs["ProfileID"].Text = meta.RoadWayId;
            _inputs["ProfileDate"].Text = meta.StartDate.ToShortDateString();
            _inputs["TestedBy"].Text = meta.Operator;
            _inputs["TestLocation"].Text = meta.LocationId;
        }

        private void AcceptInput()
        {
            var row = _table.Rows[0];
            foreach (var input in _inputs)
            {
                // An unchecked picker stores DBNull. A checked one stores Value.Date, which drops
                // the time of day. Text boxes store their text as it stands, "not available" if
                // untouched.
                if (input.Value is DateTimePicker picker)
                    row[input.Key] = picker.Checked ? (object)picker.Value.Date : DBNull.Value;
                else
                    row[input.Key] = input.Value.Text;
            }
        }
    }
}
