/*
 * Shows a modal dialog that lets the user pick a coordinate format in a combo box and type a
 * location in the matching input control. Each format entry in the combo box has the same index as
 * its control in inputControls, and the shown control is swapped into panelInput whenever the
 * selection changes. OK asks the shown control to validate its text, then copies its location into
 * EnteredLocation and closes the dialog.
 */
using System;
using System.Device.Location;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput
{
    /// <summary>
    /// Asks for a location in one of the offered coordinate formats. EnteredLocation is set only
    /// when the dialog closes with OK.
    /// </summary>
    public partial class GeoCoordinateInputForm : Form
    {
        /// <summary>
        /// Both controls live for the whole dialog, so text typed in one format stays there when
        /// the user switches away and back.
        /// </summary>
        private readonly IGeoCoordinateInputControl[] inputControls =
        {
            new GeoCoordinateTextInputControl(false),
            new GeoCoordinateTextInputControl(true),
        };

        public GeoCoordinate EnteredLocation { get; private set; }

        public GeoCoordinateInputForm()
        {
            InitializeComponent();
            Text = Strings.Strings.GetInstance().GetString("GeoInput_Title");
            labelFormat.Text = Strings.Strings.GetInstance().GetString("GeoInput_Format");
            buttonOK.Text = Strings.Strings.GetInstance().GetString("Ok");
            buttonCancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
            foreach (var inputControl in inputControls)
            {
                // Items are added in array order, which keeps combo index and array index aligned
                // for SelectedInput; a missing translation falls back to the id itself.
                comboBoxFormat.Items.Add(Strings.Strings.GetInstance().GetString(inputControl.CoordinateTypeNameId) ?? inputControl.CoordinateTypeNameId);
            }
            // Setting the index raises SelectedIndexChanged, which puts the first control into the
            // panel before the dialog is shown.
            comboBoxFormat.SelectedIndex = 0;
        }

        private IGeoCoordinateInputControl SelectedInput => inputControls[comboBoxFormat.SelectedIndex];

        private void ComboBoxFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear only detaches the previous control without disposing it, so it can be shown
            // again later.
            panelInput.Controls.Clear();
            SelectedInput.AsControl.Dock = DockStyle.Fill;
            panelInput.Controls.Add(SelectedInput.AsControl);
        }

        /// <summary>
        /// Invalid input keeps the dialog open.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (!SelectedInput.ValidateInput())
            {
                MessageBox.Show(this, Strings.Strings.GetInstance().GetString("WrongFormat"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            EnteredLocation = SelectedInput.EnteredLocation;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the shown input control is a child; the others are disposed here.
                foreach (var inputControl in inputControls)
                    inputControl.AsControl.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
