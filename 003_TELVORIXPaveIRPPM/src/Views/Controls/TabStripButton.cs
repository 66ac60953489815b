using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// One tab of a <see cref="TabStrip"/>; IsSelected marks the tab whose page is shown.
    /// </summary>
    public class TabStripButton : ToolStripButton
    {
        private bool isSelected;

        public TabStripButton()
        {
            DisplayStyle = ToolStripItemDisplayStyle.Text;
        }

        [DefaultValue(false)]
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                Checked = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Text colour while the mouse is over an unselected tab.
        /// </summary>
        public Color HotTextColor { get; set; } = SystemColors.ControlText;

        public Color SelectedTextColor { get; set; } = SystemColors.ControlText;

        /// <summary>
        /// Font of the selected tab's text; null keeps the strip's font.
        /// </summary>
        public Font SelectedFont { get; set; }
    }
}
