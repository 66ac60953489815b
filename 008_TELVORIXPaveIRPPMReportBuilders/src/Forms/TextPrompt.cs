/*
 * Shows one label, a text box prefilled with the default value, and OK and Cancel buttons. The
 * caller reads UserInput after ShowDialog; the text is there whichever button closed the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.Forms
{
    /// <summary>
    /// Asks for one line of text; ShowDialog returns OK or Cancel.
    /// </summary>
    public class TextPrompt : Form
    {
        private readonly TextBox _input = new TextBox { Location = new Point(12, 36), Width = 360 };

        public string UserInput => _input.Text;

        public TextPrompt(string title, string text, string defaultValue)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(384, 100);
            // A null default shows an empty box.
            _input.Text = defaultValue ?? "";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 66) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 66) };
            Controls.AddRange(new Control[] { new Label { Text = text, Location = new Point(12, 9), Size = new Size(360, 20) }, _input, ok, cancel });
            // Enter confirms and Escape cancels.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
