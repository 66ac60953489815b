using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Modules.Forms
{
    /// <summary>
    /// Asks for the fields of the TEX protocol. Result holds one row with a column per field
    /// (LettingDate as DateTime or DBNull, all others as text) after OK, and null after Cancel.
    /// </summary>
    public partial class InputForm : Form
    {
        /// <summary>
        /// In the order of the printed form.
        /// </summary>
        private static readonly string[] Fields =
        {
            "ReportName", "ProfileID", "ProfileNumber", "Status", "County", "TestedBy", "TestLocation",
            "MaterialCode", "MaterialName", "Producer", "AreaEngineer", "ProfileDate", "LettingDate",
            "ControllingCSJ", "SpecYear", "SpecItem", "SpecialProvision", "MixType", "ProjectManager"
        };
        private const string LettingDate = "LettingDate";

        private readonly DataTable table = new DataTable("Tex");
        private readonly DateTimePicker lettingDatePicker = new DateTimePicker { ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short, Width = 200 };

        public DataRowView Result { get; private set; }

        public InputForm()
        {
            InitializeComponent();
            buttonOK.Text = TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("Ok");
            buttonCancel.Text = TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("Cancel");
            tableLayoutPanelFields.RowCount = Fields.Length;
            foreach (var field in Fields)
            {
                bool isDate = field == LettingDate;
                table.Columns.Add(field, isDate ? typeof(DateTime) : typeof(string));
                AddRow(field, isDate ? lettingDatePicker : new TextBox { Name = field, Width = 200 });
            }
            table.Rows.Add(table.NewRow());
        }

        /// <summary>
        /// Fills the fields the project already knows: profile ID (roadway), tester (operator) and
        /// profile date (start date).
        /// </summary>
        public void SetDataProvider(IProjectDataProvider provider)
        {
            var meta = provider?.MetaInformation;
            if (meta == null)
                return;
            FieldText("ProfileID", meta.RoadWayId);
            FieldText("TestedBy", meta.Operator);
            FieldText("ProfileDate", meta.StartDate.ToShortDateString());
        }

        private void FieldText(string field, string text)
        {
            tableLayoutPanelFields.Controls[field].Text = text;
        }

        private void AddRow(string field, Control input)
        {
            // "ProfileID" is shown as "Profile ID" unless the form strings hold a caption.
            var caption = Strings.GetInstance().GetString(field, Regex.Replace(field, "(?<=[a-z])(?=[A-Z])", " "));
            int row = tableLayoutPanelFields.Controls.Count / 2;
            tableLayoutPanelFields.Controls.Add(new Label { Text = caption + ":", AutoSize = true, Margin = new Padding(3, 6, 3, 0) }, 0, row);
            tableLayoutPanelFields.Controls.Add(input, 1, row);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            var row = table.Rows[0];
            foreach (var field in Fields.Where(f => f != LettingDate))
                row[field] = tableLayoutPanelFields.Controls[field].Text;
            row[LettingDate] = lettingDatePicker.Checked ? (object)lettingDatePicker.Value.Date : DBNull.Value;
            Result = table.DefaultView[0];
        }
    }
}
