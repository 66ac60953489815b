using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Dialog for choosing one project file (.paveproj or legacy .log) to open.
    /// </summary>
    public class OpenPaveProjectDialog : Component
    {
        private readonly OpenFileDialog fileDialog = new OpenFileDialog
        {
            Multiselect = false,
            CheckFileExists = true,
            RestoreDirectory = true,
        };

        /// <summary>
        /// "description|pattern" pairs separated by '|', as for <see cref="FileDialog.Filter"/>.
        /// </summary>
        public string FileDlgFilter
        {
            get { return fileDialog.Filter; }
            set { fileDialog.Filter = value; }
        }

        /// <summary>
        /// Folder shown first; null or empty leaves the choice to the system.
        /// </summary>
        public string FileDlgInitialDirectory
        {
            get { return fileDialog.InitialDirectory; }
            set { fileDialog.InitialDirectory = value ?? string.Empty; }
        }

        /// <summary>
        /// Full path of the chosen file once ShowDialog returned OK.
        /// </summary>
        public string FileDlgFileName
        {
            get { return fileDialog.FileName; }
            set { fileDialog.FileName = value; }
        }

        public DialogResult ShowDialog()
        {
            return fileDialog.ShowDialog();
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return fileDialog.ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                fileDialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
