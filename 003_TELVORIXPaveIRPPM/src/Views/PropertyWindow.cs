using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking window with a property grid on the properties of the last activated window that has
    /// any (<see cref="IWindowProperties"/>); edits in the grid go straight into that object.
    /// </summary>
    public partial class PropertyWindow : DockContent, IMessageFilter
    {
        private IWindowProperties shownWindow;

        public PropertyWindow()
        {
            InitializeComponent();
            Text = Strings.Strings.GetInstance().GetString("WindowName_Properties");
            TabText = Text;
            if (Win32Helper.IsRunningOnMono)
                Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Under Mono the dock panel tracks no active content (its focus hook is Windows-only), so a
        /// mouse press on a window's body or pane caption shows its properties as activating it does.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (m.Msg != 0x201 && m.Msg != 0x204)
                return false;
            for (var control = FromChildHandle(m.HWnd); control != null; control = control.Parent)
            {
                var content = control as IDockContent ?? (control as DockPane)?.ActiveContent;
                if (content == null)
                    continue;
                if (content is IWindowProperties windowProperties && windowProperties != shownWindow)
                    ShowProperties(windowProperties);
                break;
            }
            return false;
        }

        /// <summary>
        /// Follows the active content of the dock panel; activating this window or one without
        /// properties keeps the grid as it is.
        /// </summary>
        public void Handle_DockPanelActiveContentChanged(object sender, EventArgs e)
        {
            if ((sender as DockPanel)?.ActiveContent is IWindowProperties windowProperties)
            {
                ShowProperties(windowProperties);
            }
        }

        /// <summary>
        /// A window that is hidden takes its properties off the grid; one that is shown fills an
        /// empty grid.
        /// </summary>
        public void Handle_DockContentVisibleChanged(object sender, EventArgs e)
        {
            if (!(sender is IWindowProperties windowProperties) || !(sender is Control control))
                return;
            if (!control.Visible && windowProperties == shownWindow)
                ShowProperties(null);
            else if (control.Visible && shownWindow == null)
                ShowProperties(windowProperties);
        }

        private void ShowProperties(IWindowProperties windowProperties)
        {
            if (shownWindow != null)
                shownWindow.PropertiesChanged -= ShownWindow_PropertiesChanged;
            shownWindow = windowProperties;
            if (shownWindow != null)
                shownWindow.PropertiesChanged += ShownWindow_PropertiesChanged;
            labelWindowName.Text = shownWindow?.WindowDisplayName ?? string.Empty;
            propertyGrid.SelectedObject = shownWindow?.GetProperties();
        }

        /// <summary>
        /// The window may have replaced or changed its properties (e.g. another data mode), so the
        /// grid asks for them again. Raised on any thread.
        /// </summary>
        private void ShownWindow_PropertiesChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(ShownWindow_PropertiesChanged), sender, e);
                return;
            }
            var properties = shownWindow?.GetProperties();
            if (propertyGrid.SelectedObject != properties)
                propertyGrid.SelectedObject = properties;
            else
                propertyGrid.Refresh();
        }
    }
}
