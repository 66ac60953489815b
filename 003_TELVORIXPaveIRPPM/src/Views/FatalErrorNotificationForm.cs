using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Extensions;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Tells the user that an unhandled exception occurred and shows its details, which can be
    /// copied for a support request.
    /// </summary>
    public partial class FatalErrorNotificationForm : Form
    {
        public FatalErrorNotificationForm(Exception exception)
        {
            InitializeComponent();
            Text = Strings.Strings.GetInstance().GetString("PPMErrorCaption");
            labelMessage.Text = Strings.Strings.GetInstance().GetString("FatalException");
            textBoxDetails.Text = exception.FormatStackedExceptions();
            buttonClose.Text = Strings.Strings.GetInstance().GetString("Ok");
        }

        private void ButtonCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(textBoxDetails.Text);
        }
    }
}
