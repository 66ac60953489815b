/*
 * Borderless dialog for entering a report name. The caller sets InitialValue and fills
 * ExistingReportNames before ShowDialog, and OnShown copies the initial value into the text box
 * and selects it. When the dialog closes with OK, OnClosing rejects any name found in
 * ExistingReportNames and keeps the dialog open. Otherwise it stores the text in Value, which
 * stays null after Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Strings;

namespace TELVORIX.PaveIR.PPM.Reports
{
	public partial class ChangeReportNameForm : Form
	{
		private string _InitialValue;
		private string _Value;
		private List<string> _ExistingReportNames;

		#region Properties

		public List<string> ExistingReportNames
		{
			get { return _ExistingReportNames; }
			set { _ExistingReportNames = value; }
		}

		public string Value
		{
			get { return _Value; }
		}

		public string InitialValue
		{
			get { return _InitialValue; }
			set { _InitialValue = value; }
		}

		#endregion

		public ChangeReportNameForm()
		{
			InitializeComponent();

			this._ExistingReportNames = new List<string>();

			this.label1.Text = Strings.Strings.GetInstance().GetString("ReportName") + ":";
			this.button_OK.Text = Strings.Strings.GetInstance().GetString("Ok");
			this.button_Cancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
		}

		protected override void OnShown(EventArgs e)
		{
			this.textBox_ReportName.Text = this._InitialValue;
			this.textBox_ReportName.SelectAll();
			this.textBox_ReportName.Focus();
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				if (_ExistingReportNames.Contains(this.textBox_ReportName.Text))
				{
					MessageBox.Show(Strings.Strings.GetInstance().GetString("Msg_ReportNameAlreadyExists"));
					this.textBox_ReportName.SelectAll();
					this.textBox_ReportName.Focus();

					// Cancelling the close keeps the form open. The comparison is exact and
					// case-sensitive, so a name differing only in case is accepted.
					e.Cancel = true;

					return;
				}

				_Value = this.textBox_ReportName.Text;
			}
		}
	}
}
