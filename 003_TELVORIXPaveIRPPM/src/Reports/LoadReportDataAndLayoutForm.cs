/*
 * Lets the user pick a report to generate and hands the choice back to the caller through
 * ReportLayoutFileName and IsReportBuilder. The constructor merges the manager's saved reports
 * with one row per report builder into a private table bound to the combo box, then reselects the
 * index saved in user settings. Generate turns the selected row into either a layout file name or
 * a builder's report name and closes with OK, after which OnClosed stores the chosen index for
 * next time.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using TELVORIX.PaveIR.PPM.Reports.Contract;

namespace TELVORIX.PaveIR.PPM.Reports
{
    internal partial class LoadReportDataAndLayoutForm : Form
    {
        /// <summary>
        /// Stored in the layout-file column of builder rows so that Generate can tell them apart
        /// from rows that name a real layout file.
        /// </summary>
        private const string ReportBuilderMarker = "#ReportBuilder";
        private readonly Bitmap _BmpGenerateReport;
        private string _ReportLayoutFileName;
        /// <summary>
        /// Private copy of the manager's rows plus the builder rows; the combo box binds to it, so
        /// builder rows never enter the manager's DataSource.
        /// </summary>
        private readonly ReportsDataTable _localDataTable;
        private bool _isReportBuilder;

        private readonly IReportManager _reportManager;

        /// <summary>
        /// Empty until Generate is clicked; for a builder row it holds the builder's ReportName,
        /// not a file name, so check IsReportBuilder first.
        /// </summary>
        public string ReportLayoutFileName
        {
            get { return _ReportLayoutFileName; }
        }

        public bool IsReportBuilder
        {
            get { return _isReportBuilder; }
        }

        public LoadReportDataAndLayoutForm(IReportManager reportManager)
        {
            InitializeComponent();
            _reportManager = reportManager;

            Assembly assembly = Assembly.GetExecutingAssembly();
            _BmpGenerateReport = new Bitmap(assembly.GetManifestResourceStream("TELVORIX.PaveIR.PPM.Reports.Images.GenerateReport_43x41.bmp"));

            textBox_Description.Text = Strings.Strings.GetInstance().GetString("GenerateReportFormDescription");
            label_ReportName.Text = Strings.Strings.GetInstance().GetString("ReportName") + ":";
            button_Generate.Text = Strings.Strings.GetInstance().GetString("Generate");
            button_Cancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
            this.Text = Strings.Strings.GetInstance().GetString("GenerateReport");

            _localDataTable = ReportsDataTable.CreateNewInstance();

            ReportsDataTable sourceTable = _reportManager.DataSource;
            for (int i = 0; i < sourceTable.Rows.Count; ++i)
            {
                // ItemArray copies values by position, so the local table must keep the same
                // column order as the source.
                _localDataTable.Rows.Add(sourceTable.Rows[i].ItemArray);
            }

            foreach (SDK.IReportBuilder reportBuilder in _reportManager.ReportBuilders)
            {
                // The two values fill the name and layout-file columns in that order, e.g. a
                // builder named Summary becomes the row (Summary, #ReportBuilder).
                _localDataTable.Rows.Add(new object[] { reportBuilder.ReportName, ReportBuilderMarker });
            }

            comboBox_ReportNames.DataSource = _localDataTable;
            comboBox_ReportNames.DisplayMember = _localDataTable.NameColumn.ColumnName;

            // With no reports and no builders nothing can be selected, so Generate stays disabled
            // and its handler never sees a null SelectedItem.
            if (comboBox_ReportNames.Items.Count == 0)
            {
                button_Generate.Enabled = false;
            }
            else
            {
                try
                {
                    // The saved index can be past the end of the list, e.g. 5 when only 3 items
                    // remain; setting it then throws and the empty catch keeps the default
                    // selection.
                    this.comboBox_ReportNames.SelectedIndex = Reporting.Default.LastUsedReport;
                }
                catch { }
            }

        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void button_Generate_Click(object sender, EventArgs e)
        {
            _ReportLayoutFileName = string.Empty;

            DataRowView dataRow = (DataRowView) comboBox_ReportNames.SelectedItem;
            ReportsDataTable dataTable = _reportManager.DataSource;

            // Column names come from the manager's table but index a row of the local table; both
            // are ReportsDataTable instances with the same columns.
            string reportName = (string) dataRow.Row[dataTable.NameColumn.ColumnName]; 
            string layoutFileName = (string) dataRow.Row[dataTable.LayoutFileNameColumn.ColumnName];

            if (string.Equals(layoutFileName, ReportBuilderMarker))
            {
                _ReportLayoutFileName = reportName;
                _isReportBuilder = true;
            }
            else
            {
                _ReportLayoutFileName = layoutFileName;
                _isReportBuilder = false;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // The bitmap is released here, so the Paint handler must not run after the form
            // closes.
            _BmpGenerateReport.Dispose();
            if (DialogResult == DialogResult.OK)
            {
                // Only an accepted choice is saved; Cancel leaves the previous index in user
                // settings.
                Reporting.Default.LastUsedReport = comboBox_ReportNames.SelectedIndex;
                Reporting.Default.Save();
            }
        }

        private void pictureBox_GenerateReport_Paint(object sender, PaintEventArgs e)
        {
            // Paint background
            e.Graphics.Clear(pictureBox_GenerateReport.BackColor);
           
            // Paint image with transparent color
            ImageAttributes imageAttributes = new ImageAttributes();
            // Black pixels in the bitmap become transparent, letting the cleared back color show
            // through.
            imageAttributes.SetColorKey(Color.Black, Color.Black);
            e.Graphics.DrawImage(_BmpGenerateReport,
                                 pictureBox_GenerateReport.ClientRectangle, // Destination rectangle
                                 0, // Source x-location
                                 0, // Source y-location
                                 _BmpGenerateReport.Width, // Source width
                                 _BmpGenerateReport.Height, // Source hight
                                 GraphicsUnit.Pixel,
                                 imageAttributes);
        }
    }
}
