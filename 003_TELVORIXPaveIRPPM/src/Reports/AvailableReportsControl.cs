/*
 * Lets the user manage report definitions held in the report manager's data table. A list box and
 * a read-only layout file box are bound to that same table, so they share one currency position
 * and the file box shows the selected report's layout. New, Delete and Rename edit rows directly,
 * and RowDeleted hides the details and disables Delete and Rename once the list is empty. Browsing
 * writes a chosen XML path into the selected row. The two MouseMove handlers show hover tooltips
 * and share one remembered mouse position.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.Strings;
using NLog;

namespace TELVORIX.PaveIR.PPM.Reports
{
	internal partial class AvailableReportsControl : UserControl
	{
		private readonly Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Last mouse position, relative to whichever control raised MouseMove; both tooltip
		/// handlers read and write these, so the two controls share one position.
		/// </summary>
		private int _MouseX_Old;
		private int _MouseY_Old;

		private readonly IReportManager _reportManager;

		public AvailableReportsControl(IReportManager reportManager)
		{
			InitializeComponent();

			this._reportManager = reportManager;

			// Page 1
			this.button_New.Text = Strings.Strings.GetInstance().GetString("New");
			this.button_Delete.Text = Strings.Strings.GetInstance().GetString("Delete");
			this.button_Rename.Text = Strings.Strings.GetInstance().GetString("Rename");

			this.groupBox_ReportLayout.Text = Strings.Strings.GetInstance().GetString("ReportLayout");
			this.label_ReportLayoutFileName.Text = Strings.Strings.GetInstance().GetString("File") + ":";

			// Databinding
			this.listBox_AvailableReports.DataSource = reportManager.DataSource;
			// Shows the name column. The items themselves are DataRowView objects, which the
			// handlers below cast back to reach the underlying row.
			this.listBox_AvailableReports.DisplayMember = reportManager.DataSource.NameColumn.ColumnName;

			this.textBox_ReportLayoutFileName.DataBindings.Clear();
			// Binds to the same data source as the list box, so both use one currency manager and
			// the box follows whichever row is selected.
			this.textBox_ReportLayoutFileName.DataBindings.Add(
				"Text",
				reportManager.DataSource,
				reportManager.DataSource.LayoutFileNameColumn.ColumnName);

			reportManager.DataSource.RowDeleted += DataSource_RowDeleted;

			// Initial Page 1
			if (this.listBox_AvailableReports.Items.Count == 0)
			{
				// There are no reports
				this.panel_Right.Hide();

				this.button_Delete.Enabled = false;
				this.button_Rename.Enabled = false;
			}
			else
			{
				// Selecting the first row moves the shared currency position, which fills the file
				// box.
				this.listBox_AvailableReports.SelectedIndex = 0;
			}

			this.logger.Info("AvailableReportsControl instantiated.");
		}

		private void DisplayReportDetails(DataRow reportRow)
		{
			logger.Trace("BEGIN AvailableReportsControl.DisplayReportDetails");
			// DataView.Find searches the view's sort key, so the name gives the right index only
			// when the default view is sorted by the name column; Find returns -1 when no row
			// matches.
			int index = reportRow.Table.DefaultView.Find(reportRow[_reportManager.DataSource.NameColumn]);
			// Moving this shared position also moves the list box selection, so the new row
			// becomes the selected one.
			this.textBox_ReportLayoutFileName.DataBindings[0].BindingManagerBase.Position = index;
			logger.Trace("END AvailableReportsControl.DisplayReportDetails");
		}


		private void button_New_Click(object sender, EventArgs e)
		{
			this.logger.Trace("BEGIN AvailableReportsControl.button_New_Click");
			var newRow = _reportManager.DataSource.NewRowWithUniqueName();
			_reportManager.DataSource.Rows.Add(newRow);
			_reportManager.DataSource.AcceptChanges();
			DisplayReportDetails(newRow);

			this.button_Delete.Enabled = true;
			this.button_Rename.Enabled = true;
			this.panel_Right.Show();

			this.logger.Trace("END AvailableReportsControl.button_New_Click");
		}

		private void button_Delete_Click(object sender, EventArgs e)
		{
			this.logger.Trace("BEGIN AvailableReportsControl.button_Delete_Click");
			DataRowView currentRow = (DataRowView)this.listBox_AvailableReports.SelectedItem;
			_reportManager.DataSource.Rows.Remove(currentRow.Row);
			_reportManager.DataSource.AcceptChanges();
			// Removal raises RowDeleted, which handles the empty case. Otherwise the currency
			// manager has already moved to a neighbouring row, and its position is copied to the
			// list box.
			if (this.listBox_AvailableReports.Items.Count > 0)
			{
				this.listBox_AvailableReports.SelectedIndex = this.textBox_ReportLayoutFileName.DataBindings[0].BindingManagerBase.Position;
			}
			this.logger.Trace("END AvailableReportsControl.button_Delete_Click");
		}

		private void button_Rename_Click(object sender, EventArgs e)
		{
			DataRowView currentRow = (DataRowView)this.listBox_AvailableReports.SelectedItem;
			if (currentRow == null || currentRow.Row == null)
			{
				return;
			}

			ChangeReportNameForm form = new ChangeReportNameForm()
			{
				InitialValue = (string)currentRow.Row[_reportManager.DataSource.NameColumn.ColumnName]
			};

			// The report's own current name is left out, so confirming the dialog without a change
			// is not rejected as a duplicate.
			foreach (var existingRow in this.listBox_AvailableReports.Items)
			{
				var existingName = ((string)((DataRowView)existingRow).Row[_reportManager.DataSource.NameColumn.ColumnName]);
				if (existingName != form.InitialValue)
				{
					form.ExistingReportNames.Add(existingName);
				}
			}

			if (form.ShowDialog() == DialogResult.OK)
			{
				// Writing to the row updates the list box text through its binding; on Cancel the
				// row is left as it was.
				currentRow.Row[_reportManager.DataSource.NameColumn.ColumnName] = form.Value;
			}
		}

		private void button_BrowseLayoutFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog folderBrowserDialog = new OpenFileDialog();

			// Set Initial Directory
			// 1. User specific path
			// 2. App specific (ReportTemplates-Directory beside the executing assembly) :: absolute path necessary!
			string layoutDirectory = ConfigurationManager.AppSettings["OpenReportLayoutInitialDirectory"];
			try
			{
				// A missing setting gives null, and GetFullPath then throws; the exception is
				// swallowed and the raw value kept, which Directory.Exists below treats as absent.
				layoutDirectory = Path.GetFullPath(layoutDirectory);
			}
			catch
			{ }
			this.logger.Debug("ReportLayout directory (AppSettings): " + layoutDirectory);

			if (!Directory.Exists(layoutDirectory))
			{
				try
				{
					// Falls back to a ReportTemplates folder beside the executing assembly, made
					// absolute through the assembly location.
					var pavePadDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					layoutDirectory = Path.Combine(pavePadDirectory, "ReportTemplates");
				}
				catch
				{ }
				this.logger.Debug("ReportData directory (AppData): " + layoutDirectory);
			}
			folderBrowserDialog.InitialDirectory = layoutDirectory;
			folderBrowserDialog.Filter = "Report Layout (*.xml)|*.xml";

			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				((DataRowView)this.listBox_AvailableReports.SelectedItem).Row[this._reportManager.DataSource.LayoutFileNameColumn.ColumnName] = folderBrowserDialog.FileName;

				// AppSettings is read-only at run time (NotSupportedException under Mono, ConfigurationErrorsException
				// on .NET Framework); the directory is then not remembered.
				try
				{
					ConfigurationManager.AppSettings["OpenReportLayoutInitialDirectory"] =
						Path.GetDirectoryName(folderBrowserDialog.FileName);
				}
				catch (NotSupportedException)
				{ }
				catch (ConfigurationErrorsException)
				{ }
			}

			folderBrowserDialog.Dispose();
		}

		private void DataSource_RowDeleted(object sender, DataRowChangeEventArgs e)
		{
			if (listBox_AvailableReports.Items.Count == 0)
			{
				this.button_Delete.Enabled = false;
				this.button_Rename.Enabled = false;

				this.panel_Right.Hide();
			}
		}

		private void textBox_ReportLayoutFileName_MouseMove(object sender, MouseEventArgs e)
		{
			// Show tooltip only if mouse stopped shortly
			if (e.X == _MouseX_Old && e.Y == _MouseY_Old)
			{
				return;
			}

			this.toolTip_File.Show(this.textBox_ReportLayoutFileName.Text, this.textBox_ReportLayoutFileName, e.X + 7,
				e.Y + 15);

			_MouseX_Old = e.X;
			_MouseY_Old = e.Y;
		}

		private void textBox_ReportLayoutFileName_MouseLeave(object sender, EventArgs e)
		{
			this.toolTip_File.Hide(this.textBox_ReportLayoutFileName);
		}

		private void button_ReportLayoutInfo_MouseMove(object sender, MouseEventArgs e)
		{
			// Show tooltip only if mouse stopped shortly
			if (e.X == _MouseX_Old && e.Y == _MouseY_Old)
			{
				return;
			}

			this.toolTip_Help.ToolTipTitle = Strings.Strings.GetInstance().GetString("Info_ReportLayout_Title");

			string toolTipText = Strings.Strings.GetInstance().GetString("Info_ReportLayout");
			// string.Format puts a line break wherever the localized text contains {0}.
			this.toolTip_Help.Show(string.Format(toolTipText, Environment.NewLine), this.button_ReportLayoutInfo, e.X + 7, e.Y + 15);

			_MouseX_Old = e.X;
			_MouseY_Old = e.Y;
		}

		private void button_ReportLayoutInfo_MouseLeave(object sender, EventArgs e)
		{
			this.toolTip_Help.Hide(this.button_ReportLayoutInfo);
		}
	}
}
