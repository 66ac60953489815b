/*
 * Lets a caller drive the main window by forwarding each request to the main form, the dock
 * content manager, the project manager or the profile and map windows. A caller can show and hide
 * views by dock content name, read screen bounds, open menus and context menus, place the cursor,
 * resize the form, switch the editor mode and toggle the bad-spot filter. Operations that touch
 * controls directly are marshalled onto the UI thread through InvokeSafe or Control.Invoke. The
 * generic HideView takes the type's Name as the view name.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GMap.NET;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class ScreenshotController : IScreenshotController
    {
        private readonly IMainForm _mainForm;
        private readonly IDockContentManager _dockContentManager;
        private readonly IProjectManager _projectManager;
        private readonly ProfileWindow _profileWindow;
        private readonly MapWindow _mapWindow;

        public ScreenshotController(IMainForm mainForm, IDockContentManager dockContentManager,
            IProjectManager projectManager, ProfileWindow profileWindow, MapWindow mapWindow)
        {
            _mainForm = mainForm;
            _dockContentManager = dockContentManager;
            _projectManager = projectManager;
            _profileWindow = profileWindow;
            _mapWindow = mapWindow;
        }

        /// <summary>
        /// An unknown view name throws instead of doing nothing.
        /// </summary>
        public void SelectView(string viewName)
        {
            var dock = _dockContentManager.GetDockContentByName(viewName);
            if (dock == null)
            {
                throw new Exception("Could not find dock content with name: " + viewName);
            }

            _mainForm.ShowDockContent(dock);
        }

        /// <summary>
        /// A view docked in a DockPane reports the bounds of the pane's parent container. Other
        /// views report their PanelPane bounds.
        /// </summary>
        public Rectangle GetViewScreenBounds(string viewName)
        {
            var dock = _dockContentManager.GetDockContentByName(viewName);
            if (dock.Parent is DockPane)
            {
                return dock.Parent.Parent.Bounds;
            }

            return dock.PanelPane.Bounds;
        }

        public Rectangle GetFormBounds()
        {
            return _mainForm.Bounds;
        }

        /// <summary>
        /// res is written inside the delegate passed to InvokeSafe and returned afterwards. It
        /// stays default(Point) unless the delegate has already run.
        /// </summary>
        public Point ConvertToScreenCoordinates(Point relativePoint)
        {
            var res = default(Point);
            _mainForm.InvokeSafe(new Action(() =>
            {
                res = _mainForm.PointToScreen(relativePoint);
            }));
            return res;
        }

        /// <summary>
        /// Hide runs on the dock content's own thread when called from another thread.
        /// </summary>
        public void HideView(string viewName)
        {
            var dock = _dockContentManager.GetDockContentByName(viewName);
            if (dock.InvokeRequired)
            {
                dock.Invoke(new MethodInvoker(() => dock.Hide()));
            }
            else
            {
                dock.Hide();
            }
        }

        /// <summary>
        /// The type name must match the dock content name, so HideView&lt;ProfileWindow&gt;() hides
        /// the content named "ProfileWindow".
        /// </summary>
        public void HideView<T>()
        {
            HideView(typeof(T).Name);
        }

        public void OpenMenu(string mainMenu, string mainMenuEntry = null, string subMenu = null)
        {
            _mainForm.OpenMenu(mainMenu, mainMenuEntry, subMenu);
        }

        public void CloseAllMenus()
        {
            _mainForm.CloseAllMenus();
        }

        /// <summary>
        /// Showing the menu and selecting entries all happen inside one UI-thread call.
        /// </summary>
        public void OpenContextMenu(string viewName, Point location, string entryName = null, string subEntryName = null)
        {
            _mainForm.InvokeSafe(new Action(() => OpenContextMenuUnsafe(viewName, location, entryName, subEntryName)));
        }

        public void CloseContextMenu(string viewName)
        {
            var view = _dockContentManager.GetModuleViewByDockContentName(viewName);
            // A missing view or context menu ends the call without error, unlike SelectView.
            if (view == null || view.ContextMenu == null) return;
            view.View.Invoke(new MethodInvoker(() => view.ContextMenu.Close()));
        }

        public void CloseProject()
        {
            _projectManager.CloseProject();
            // The last-opened meta information is cleared after closing, as well as the project
            // itself.
            _mainForm.SetLastOpenedMetaInfo(null);
        }

        public void SetMousePositionInMainForm(int x, int y)
        {
            _mainForm.SetCursorPositionRelative(x, y);
        }

        public void SetSize(Size size)
        {
            _mainForm.SetSize(size);
        }

        public void SetEditorMode(EProfileEditorMode mode)
        {
            _mainForm.EditorMode = mode;
        }

        public void ShowFormWithMainAsParent(Form form)
        {
            _mainForm.ShowAsChild(form);
        }

        public void ZoomMapToArea(RectLatLng bounds)
        {
            _mapWindow.ZoomToArea(bounds);
        }

        public void ZoomMapToCurrentProject()
        {
            _mapWindow.ZoomToCurrentProject();
        }

        public Rectangle OpenProfileContextMenu(int x, int y)
        {
            return _profileWindow.OpenProfileContextMenu(x, y);
        }

        public void CloseProfileContextMenu()
        {
            _profileWindow.CloseProfileContextMenu();
        }

        public void ToggleBadSpotFilter()
        {
            // The setting is flipped first, and the new state is then passed to the main form so
            // its filter indicator matches.
            var settings = _projectManager.ApplicationSettings;
            settings.IsBadSpotFilterActive = !settings.IsBadSpotFilterActive;
            _mainForm.SetFilterActive(settings.IsBadSpotFilterActive);
        }

        public void InvokeSafe(Action unsafeOperation)
        {
            _mainForm.InvokeSafe(unsafeOperation);
        }

        #region private methods
        /// <summary>
        /// Shows the view's context menu at a location relative to the view, then optionally walks
        /// down to an entry. Only ToolStripMenuItem entries are matched by Name. An entry with no
        /// submenu, or a call without a sub-entry name, ends with that entry selected. Otherwise
        /// its dropdown is opened and the named sub-entry is selected, and any name that is not
        /// found ends the walk silently.
        /// </summary>
        private void OpenContextMenuUnsafe(string viewName, Point location, string entryName = null, string subEntryName = null)
        {
            var view = _dockContentManager.GetModuleViewByDockContentName(viewName);
            if (view == null || view.ContextMenu == null) return;

            view.ContextMenu.Show(view.View, location);

            if (entryName == null) return;

            var entry = view.ContextMenu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Name == entryName);
            if (entry == null) return;

            if (entry.DropDownItems.Count == 0 || subEntryName == null)
            {
                entry.Select();
                return;
            }

            entry.ShowDropDown();
            var subEntry = entry.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Name == subEntryName);
            if (subEntry == null) return;

            subEntry.Select();
        }
        #endregion

    }
}
