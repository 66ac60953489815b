using System;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Lets the user pick the time range of the project to export as a segment. The range is
    /// limited to MinTime..MaxTime and starts at InitialStartTime..InitialEndTime; all four must be
    /// set before ShowDialog.
    /// </summary>
    public partial class ExportSegmentDialog : Form
    {
        public DateTime MinTime { get; set; }
        public DateTime MaxTime { get; set; }
        public DateTime InitialStartTime { get; set; }
        public DateTime InitialEndTime { get; set; }

        public DateTime SelectedStartTime => dateTimePickerStart.Value;
        public DateTime SelectedEndTime => dateTimePickerEnd.Value;

        public ExportSegmentDialog()
        {
            InitializeComponent();
            buttonOK.Text = Strings.Strings.GetInstance().GetString("Ok");
            buttonCancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (var picker in new[] { dateTimePickerStart, dateTimePickerEnd })
            {
                // MaxDate goes first, so MinDate never exceeds it while both change.
                picker.MaxDate = MaxTime;
                picker.MinDate = MinTime;
            }
            dateTimePickerStart.Value = Clamp(InitialStartTime);
            dateTimePickerEnd.Value = Clamp(InitialEndTime);
            UpdateOkButton(this, EventArgs.Empty);
        }

        private DateTime Clamp(DateTime time)
        {
            return time < MinTime ? MinTime : (time > MaxTime ? MaxTime : time);
        }

        /// <summary>
        /// OK is offered only for a range that ends after it starts.
        /// </summary>
        private void UpdateOkButton(object sender, EventArgs e)
        {
            buttonOK.Enabled = SelectedStartTime < SelectedEndTime;
        }
    }
}
