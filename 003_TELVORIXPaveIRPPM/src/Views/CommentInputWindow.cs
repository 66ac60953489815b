using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Lets the user edit the comment of a profile marker; CommentText holds the edited text.
    /// </summary>
    public partial class CommentInputWindow : Form
    {
        public CommentInputWindow()
        {
            InitializeComponent();
            Text = Strings.Strings.GetInstance().GetString("ProfileControlContextAddComment");
            buttonOK.Text = Strings.Strings.GetInstance().GetString("Ok");
            buttonCancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
        }

        public string CommentText
        {
            get { return textBoxComment.Text; }
            set { textBoxComment.Text = value; }
        }
    }
}
