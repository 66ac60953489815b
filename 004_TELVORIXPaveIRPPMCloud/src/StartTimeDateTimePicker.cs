/*
 * Shows a small fixed-size modal dialog with a date-and-time picker and OK and Cancel buttons. The
 * chosen value stays readable through the public dateTimePicker_StartTime field after the dialog
 * closes.
 */
using System;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Cloud
{
    /// <summary>
    /// Asks for the local time from which a "download now" fetches projects.
    /// </summary>
    public class StartTimeDateTimePicker : Form
    {
        /// <summary>
        /// The custom format joins the current culture's short date and short time patterns, so
        /// hours and minutes can be edited too. The picker starts one day before the moment the
        /// form is created.
        /// </summary>
        public DateTimePicker dateTimePicker_StartTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, Dock = DockStyle.Top, Value = DateTime.Now.AddDays(-1) };

        public StartTimeDateTimePicker()
        {
            // Setting DialogResult on each button makes a click close the modal dialog with that
            // result, without a click handler.
            var buttonOk = new Button { Text = Strings.Strings.GetInstance().GetString("Ok"), DialogResult = DialogResult.OK, Dock = DockStyle.Left };
            var buttonCancel = new Button { Text = Strings.Strings.GetInstance().GetString("Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            panelButtons.Controls.AddRange(new Control[] { buttonOk, buttonCancel });
            Controls.AddRange(new Control[] { panelButtons, dateTimePicker_StartTime });
            Text = Strings.Strings.GetInstance().GetString("LogV4_StartTime");
            Width = 260;
            Height = 110;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // AcceptButton and CancelButton let Enter and Escape close the dialog as OK or Cancel.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }
    }
}
