/*
 * Contract between the main window and the code that drives it. User actions leave the form only
 * as events, covering file open and close, menu commands, data and editor mode changes, GPS option
 * toggles and shutdown. The driving code pushes state back through the setters and Show methods.
 * Load, MouseWheel, Bounds and PointToScreen match members of System.Windows.Forms.Form by name
 * and signature, so a Form subclass can satisfy them with its inherited members.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Views;
using WeifenLuo.WinFormsUI.Docking;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System.Drawing;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    internal interface IMainForm
    {
        event MouseEventHandler MouseWheel;
        event EventHandler<OpenFileRequestedEventArgs> OpenFileRequested;
        event EventHandler<DefaultViewSelectedEventArgs> DefaultViewSelected;
        event EventHandler<MenuActionEventArgs> MenuActionSelected;
        event EventHandler<DataModeSelectedEventArgs> DataModeSelected;
        event EventHandler CloseFileRequested;
        event EventHandler Load;
        event EventHandler ProfileEditorModeChanged;
        event EventHandler ShutDownRequested;
        event EventHandler RestoreDefaultViewRequested;
        event EventHandler ScreenshotsRequested;
        event EventHandler DebugFileOpenerRequested;
        event EventHandler<MenuOptionToggledEventArgs> GpsPostProcessingOptionChanged;
        event EventHandler<MenuOptionToggledEventArgs> GpsSmoothingOptionChanged;

        EProfileEditorMode EditorMode { get; set; }
        DockPanel DockPanel { get; }
        Rectangle Bounds { get; }
        IProgressDisplayInternal ProgressDisplay { get; }

        void ShowDockContent(DockContent content);
        void AddViewToMenu(string displayName, Icon icon, DockContent content);
        void InitFromSettings(ApplicationSettings settings, DefaultParameters parameters, UserPreferences userPreferences);
        /// <summary>
        /// Only mainMenu is required. mainMenuEntry and subMenu default to null, so a call can name
        /// just the top-level menu.
        /// </summary>
        void OpenMenu(string mainMenu, string mainMenuEntry = null, string subMenu = null);
        void CloseAllMenus();

        void EnableAllModuleViews();
        /// <summary>
        /// Takes an array, so several views can be disabled in a single call.
        /// </summary>
        void DisableModuleView(string[] viewNames);
        void AddShadowControl(Control shadowControl);
        Point PointToScreen(Point point);
        void SetDataMode(DataMode dataMode);
        void SetProjectRelatedButtonsEnabled(bool enable);
        void SetLastUsedProjects(IEnumerable<ProjectMetaInformation> projects);
        void SetLastOpenedMetaInfo(ProjectMetaInformation meta);
        void SetTitle(string title);
        void SetFilterActive(bool active);
        void SetDistanceHoveringActive(bool active);
        void SetCursorPositionRelative(int x, int y);
        void SetSize(Size size);
        void ShowAsChild(Form form);
        void ShowMessage(string message);
        void ShutDown();
        void InvokeSafe(Action unsafeOperation);
        void UpdateUserPreferences(UserPreferences userPreferences);
    }
}
