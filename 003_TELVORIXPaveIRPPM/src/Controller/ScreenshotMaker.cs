/*
 * Drives the running application through a fixed script on a background thread and saves PNG
 * captures of the main window, parts of it, menus and dialogs into a folder named after the
 * current UI language. MakeScreenShots starts one worker thread. The worker's DoMakeScreenshots
 * calls small helpers that change the layout, window size, pointer, project, sensors, markers,
 * filters and views through the injected controller and managers. Each helper waits a fixed time
 * so the UI can redraw before the next capture. TakeScreenShot copies a screen rectangle to a
 * file, then closes menus and the report dialog, so each capture resets the transient UI for the
 * next step. The order of steps matters: the project must be loaded before the sensor, marker and
 * POI helpers run, because they cast CurrentProject to LogfileDataProvider.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GMap.NET;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// Holds the collaborators and two dialog fields; TakeScreenShot clears both fields after every
    /// capture.
    /// </summary>
    internal class ScreenshotMaker : IScreenshotMaker
    {
        /// <summary>
        /// Sizes passed to SetWindowSize. The low size is used for the property detail capture and
        /// the narrow size for the smoothing context menu; every other capture uses the default.
        /// </summary>
        private readonly Size WINDOW_SIZE_DEFAULT = new Size(1300, 780);
        private readonly Size WINDOW_SIZE_NARROW = new Size(800, 780);
        private readonly Size WINDOW_SIZE_LOW = new Size(1300, 530);

        /// <summary>
        /// Areas passed to ZoomMapToArea. In GMap.NET a RectLatLng is given by its top-left
        /// latitude and longitude followed by its extent.
        /// </summary>
        private readonly RectLatLng AREA_OF_AIRPORT = new RectLatLng(41.835051460000002, 12.2661, 0.001, 0.001);
        private readonly RectLatLng AREA_OF_GERMANY = new RectLatLng(55.47510100000000, 2.4959720000000, 10, 8);

        // Shipped beside the program (net48/Resources); "..\..\" pointed from bin\Debug to the project folder.
        private readonly string demoProject = Path.Combine(Program.AssemblyDirectory, "Resources", "ExampleProjectForScreenshots.paveproj");
        /// <summary>
        /// Static, and reassigned at the start of every run to the language subfolder;
        /// TakeScreenShot builds each file path from it.
        /// </summary>
        private static string imageSaveDirectory = "ScreenShots";

        #region Win32 API for mouse input

        /// <summary>
        /// Declares user32 mouse_event; ClickMouse is its only caller in this class.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(
            UInt32 dwFlags,
            UInt32 dx,
            UInt32 dy,
            UInt32 cButtons,
            UInt32 dwExtraInfo
            );

        /// <summary>
        /// Bit flags for dwFlags; ClickMouse ORs the left down and up flags so one call sends a
        /// full click.
        /// </summary>
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const int MOUSEEVENTF_LEFTUP = 0x0004;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
        private const int MOUSEEVENTF_RIGHTUP = 0x0010;

        #endregion

        /// <summary>
        /// Collaborators set once by the constructor and used by the worker thread for the whole
        /// run.
        /// </summary>
        private readonly IDockLayoutManager _dockLayoutManager;
        private readonly IScreenshotController _screenshotController;
        private readonly IReportManager _reportManager;
        private readonly IProjectManagerInternal _projectManager;

        public ScreenshotMaker(
            IDockLayoutManager dockLayoutManager,
            IScreenshotController screenshotController,
            IReportManager reportManager,
            IProjectManagerInternal projectManager)
        {
            _dockLayoutManager = dockLayoutManager;
            _screenshotController = screenshotController;
            _reportManager = reportManager;
            _projectManager = projectManager;
        }

        /// <summary>
        /// Non-null while a run is in progress; the finally block of DoMakeScreenshots resets it.
        /// </summary>
        private Thread runner;
        private OpenPaveProjectDialog openPaveProjectDlg;

        /// <summary>
        /// Returns at once. A second call during a run is ignored because runner is still set. The
        /// worker blocks in Thread.Sleep, so running it on its own thread keeps those waits off the
        /// caller's thread.
        /// </summary>
        public void MakeScreenShots()
        {
            if (runner != null) { return; }
            runner = new Thread(DoMakeScreenshots) { Name = "Screenshotmaker" };
            runner.Start();
        }

        private void DoMakeScreenshots()
        {
            // For a German UI culture this gives "ScreenShots\de", relative to the current working
            // directory.
            imageSaveDirectory = Path.Combine("ScreenShots", Strings.Strings.GetInstance().UsedCulture.TwoLetterISOLanguageName);
            if (!Directory.Exists(imageSaveDirectory))
            {
                // A failure is only reported and the run goes on. Saving the first image into a
                // missing folder would then throw, and the outer catch ends the run.
                try { Directory.CreateDirectory(imageSaveDirectory); }
                catch (Exception e)
                {
                    MessageBox.Show("Could not create Screenshot directory: " + e.Message);
                }
            }
            else
            {
                // Clears earlier images so the folder holds only this run's files. Only top-level
                // files are removed; a file that cannot be deleted is reported and the loop
                // continues.
                foreach (var file in Directory.GetFiles(imageSaveDirectory))
                {
                    try { File.Delete(file); }
                    catch (Exception e)
                    {
                        MessageBox.Show("Could not delete existing file " + Path.GetFileName(file) + " in image directory: " + e.Message);
                    }
                }
            }

            // Every step below runs in order. The first exception skips the rest and shows the
            // error, and finally still frees runner.
            try
            {
                // set view to default layout
                ApplyViewDefinition(DefaultParameters.GetInstance().DefaultViewConfig);
                // Sets a known window size and pointer position before any capture, so later
                // form-relative coordinates land on the same controls.
                SetWindowSize(WINDOW_SIZE_DEFAULT);
                PositionMouseInMainForm(0, 0);
                UnloadProject();

                // Take screenshot of main window with closed project 
                TakeScreenShot(1, "PaveProjectManager");

                // screenshots of menus
                OpenMenu("menu_Options", "menu_Options_Language", "menu_Options_Language_dynamic_de");
                // OpenMenu expands the main menu, its entry and the sub entry; the menus stay open
                // until TakeScreenShot calls CloseAllMenus after saving.
                TakeScreenShot(2, "Sprache einstellen");

                OpenMenu("menu_View", "menu_View_Default", null);
                TakeScreenShot(3, "Standardansicht auswählen");

                OpenMenu("menu_File", "menu_File_Open", "menu_File_Open_FromDrive");
                TakeScreenShot(31, "Datei öffnen");

                // set view to custom layout
                ApplyViewDefinition(Properties.Resources.DockPanel_CustomLayout);
                // Gives the custom dock layout time to draw before the capture.
                Thread.Sleep(200);
                TakeScreenShot(1, "Benutzerdefinierte Ansicht");

                // load project
                ApplyViewDefinition(DefaultParameters.GetInstance().DefaultViewConfig);
                // Returns only after loading has finished, so the sensor and marker helpers below
                // find CurrentProject set.
                LoadProject(demoProject);
                Thread.Sleep(300);

                // make all sensors visible   
                SetSensorsVisible();

                // Sets the colour scheme directly in the settings. SetMarkerMode then also removes
                // all markers, because Normal adds none back.
                _projectManager.ApplicationSettings.ColorScheme = SDK.Data.ColorScheme.Iron;
                SetMarkerMode(EProfileEditorMode.Normal);

                RemoveAllPois();

                this.SelectView<ProfileWindow>();
                TakeScreenShot(4, "Eigenschaften konfigurieren");

                // make properties bar small to allow more space for the profile
                SetWindowSize(WINDOW_SIZE_LOW);
                PositionMouseInMainForm(1275, 260);

                Thread.Sleep(1000);
                ClickMouse();
                Thread.Sleep(100);
                ClickMouse();
                Thread.Sleep(300);

                // The view overload captures the ProfileWindow area, starting 50 pixels below its
                // reported top.
                TakeScreenShot(5, "Eigenschaften konfigurieren - Details", typeof(PropertyWindow));
                ClickMouse();

                // restore normal size
                SetWindowSize(WINDOW_SIZE_DEFAULT);

                // images for color schemes
                _projectManager.ApplicationSettings.ColorScheme = SDK.Data.ColorScheme.Rainbow;
                Thread.Sleep(3000); // Zeit zum neu rendern des Diagramms
                // A rectangle relative to the main form: 3 pixels in from the left, 50 down, the
                // form width minus 7 wide and 341 high. TakeScreenShot converts its top-left
                // corner to screen coordinates.
                TakeScreenShot(6, "Farbschema Rainbow(US-Default)", new Rectangle(3, 50, _screenshotController.GetFormBounds().Width - 7, 341), true);

                _projectManager.ApplicationSettings.ColorScheme = SDK.Data.ColorScheme.Iron;
                Thread.Sleep(3000);
                TakeScreenShot(7, "Farbschema Iron(EU-Default)", new Rectangle(3, 50, _screenshotController.GetFormBounds().Width - 7, 341), true);

                // images for filters
                this.SelectView<SingleSensorDiagram>();
                // Adds one POI and moves the pointer onto the diagram for capture 8; the POIs are
                // removed again right after.
                AddPoi();
                PositionMouseInMainForm(330, 130);
                TakeScreenShot(8, "Thermales Profil");

                PositionMouseInMainForm(0, 0);
                RemoveAllPois();

                // The returned bounds are passed with relativeToMainForm false, so they are used
                // as screen coordinates without conversion.
                var contextMenuBounds = _screenshotController.OpenProfileContextMenu(100, 100);
                Thread.Sleep(2000);
                TakeScreenShot(9, "Kontextmenü", contextMenuBounds, false);
                _screenshotController.CloseProfileContextMenu();

                // SetFilterActive only toggles when the setting differs, so the repeated true call
                // after the zoom does nothing unless the state has changed.
                SetFilterActive(true);
                Thread.Sleep(300);
                TakeScreenShot(10, "Filter", new Rectangle(3, 26, _screenshotController.GetFormBounds().Width - 7, 200), true);

                ZoomToBadSpotRegion();

                SetFilterActive(true);
                TakeScreenShot(11, "Profil mit Filter", typeof(ProfileWindow));

                SetFilterActive(false);
                TakeScreenShot(12, "Profil ohne Filter", typeof(ProfileWindow));

                // Shows the full range, then only sensors 10 to 37 for the ignore-mode capture.
                ZoomToMaxRange();
                SetSensorsVisible(10, 37);

                SetMarkerMode(EProfileEditorMode.Ignore);
                Thread.Sleep(2000);
                // The returned bounds are ignored here. The offset of -30 against the fixed 50
                // makes the capture start 20 pixels below the view top.
                _screenshotController.OpenProfileContextMenu(620, 100);
                Thread.Sleep(2000);
                TakeScreenShot(13, "Ausblendemodus", typeof(ProfileWindow), 0, -30);

                SetSensorsVisible();
                // All sensors are made visible again before marker mode, which replaces the ignore
                // markers with index markers.
                SetMarkerMode(EProfileEditorMode.Marker);
                Thread.Sleep(2000);
                _screenshotController.OpenProfileContextMenu(620, 100);
                Thread.Sleep(2000);
                TakeScreenShot(14, "Markiermodus", typeof(ProfileWindow), 0, -30);
                _screenshotController.CloseProfileContextMenu();

                SetMarkerMode(EProfileEditorMode.Normal);

                // Diagrams
                this.SelectView<TemperatureClassesDiagram>();
                TakeScreenShot(15, "Temperaturklassendiagramm");

                this.SelectView<WeatherDiagram>();
                TakeScreenShot(16, "Wetterdiagramm");

                // Opens the view's context menu at a point inside the view and expands the named
                // entry before the capture.
                this.OpenContextMenu<WeatherDiagram>(new Point(300, 100), "pressureToolStripMenuItem");
                TakeScreenShot(17, "Wetterdiagramm - Details", typeof(WeatherDiagram));
                this.CloseContextMenu<WeatherDiagram>();

                this.SelectView<ProjectPropertiesWindow>();
                TakeScreenShot(18, "Projekteigenschaften");

                this.SelectView<MapWindow>();
                Thread.Sleep(300);
                TakeScreenShot(19, "Kartendiagramm");
                TakeScreenShot(20, "Distanzleiste", typeof(ProfileWindow));

                // ZoomToAirport moves the profile section; the map is zoomed separately to its own
                // area.
                ZoomToAirport();
                _screenshotController.ZoomMapToArea(AREA_OF_AIRPORT);
                Thread.Sleep(1000);

                TakeScreenShot(21, "Einbaurichtung", typeof(MapWindow));

                ZoomToMaxRange();
                _screenshotController.ZoomMapToArea(AREA_OF_GERMANY);
                // ShowMapBig hides the profile and colour map views so the map fills the space for
                // the overview capture.
                ShowMapBig();

                var bounds = _screenshotController.GetFormBounds();
                // A form-relative rectangle starting 50 pixels down, 17 pixels narrower and 110
                // pixels lower than the form.
                TakeScreenShot(22, "Übersichtskarte", new Rectangle(0, 50, bounds.Width - 17, bounds.Height - 110), true);
                _screenshotController.ZoomMapToCurrentProject();

                // Reapplies the default layout, which brings back the views that ShowMapBig hid.
                ApplyViewDefinition(DefaultParameters.GetInstance().DefaultViewConfig);
                this.SelectView<SingleSensorDiagram>();
                TakeScreenShot(23, "Einzeltemperaturdiagramm");

                this.SelectView<TimeDiagram>();
                TakeScreenShot(24, "Zeitdiagramm");

                this.SelectView<SpeedDiagram>();
                TakeScreenShot(25, "Geschwindigkeitsdiagramm");

                // The narrow window is used only for the smoothing menu capture and is restored
                // straight after it.
                SetWindowSize(WINDOW_SIZE_NARROW);
                this.OpenContextMenu<SpeedDiagram>(new Point(200, 100), "smoothingMenuItem", "smoothing2xToolStripMenuItem");
                Thread.Sleep(300);
                TakeScreenShot(30, "Glättungsfilter", typeof(SpeedDiagram));
                this.CloseContextMenu<SpeedDiagram>();
                SetWindowSize(WINDOW_SIZE_DEFAULT);

                // Sensors 12 to 35 stay visible for the rest of the run; they are not reset
                // afterwards.
                SetSensorsVisible(12, 35);
                this.SelectView<QualityDiagram>();
                Thread.Sleep(2000); // Zeit zum neu rendern des Diagramms
                TakeScreenShot(26, "ThermischeHomogenität");

                this.SelectView<SingleSensorDiagram>();

                // optinal View Settings
                this.SelectView<ColourMapWindow>();
                // Each of the three captures below clicks a fixed form point in the selected view
                // and waits before the capture.
                PositionMouseInMainForm(1100, 140);
                ClickMouse();
                Thread.Sleep(300);
                TakeScreenShot(27, "Temperaturbereich anpassen");

                this.SelectView<ProfileWindow>();
                PositionMouseInMainForm(1100, 270);
                ClickMouse();
                Thread.Sleep(300);
                TakeScreenShot(28, "Anpassung der Längeneinheit");

                this.SelectView<TemperatureClassesDiagram>();
                PositionMouseInMainForm(1100, 140);
                ClickMouse();
                Thread.Sleep(300);
                TakeScreenShot(29, "Anpassung des Temperaturklassendiagramms");

                // file menu contents
                OpenMenu("menu_File", "menu_File_SaveCopy");
                TakeScreenShot(33, "Kopie speichern");

                OpenMenu("menu_File", "menu_File_Close");
                TakeScreenShot(35, "Datei schließen");

                OpenMenu("menu_File", "menu_File_Export");
                TakeScreenShot(36, "Exportieren");

                OpenMenu("menu_File", "menu_File_Quit");
                TakeScreenShot(38, "PPM verlassen");

                // Reporting
                OpenMenu("menu_Report", "menu_Report_Generate");
                TakeScreenShot(39, "Report erstellen");

                // The dialog is closed by the capture itself, so the following close call finds
                // the field null and returns.
                OpenDialogCreateReport();
                TakeScreenShot(40, "Report erstellen - Details");
                CloseDialogCreateReport();

                // tell user, we are done
                MessageBox.Show("Screenshots created successfully");
            }
            catch (Exception e)
            {
                // Shows all stacked exception messages; the remaining steps are skipped.
                MessageBox.Show(e.FormatStackedExceptions(), "Could not create Screenshots", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { runner = null; }
        }

        /// <summary>
        /// An empty rectangle makes the overload below capture the whole main form.
        /// </summary>
        private void TakeScreenShot(int imageIndex, string imageName)
        {
            TakeScreenShot(imageIndex, imageName, Rectangle.Empty);
        }

        /// <summary>
        /// Index 5 with name "X" gives "05 - X.png". Indices of 100 or more keep all their digits.
        /// A name with characters that are not allowed in paths makes Path.Combine or Save throw.
        /// </summary>
        private void TakeScreenShot(int imageIndex, string imageName, Rectangle imageBounds, bool relativeToMainForm = true)
        {
            var fileName = Path.Combine(imageSaveDirectory, $"{imageIndex:00} - {imageName}.png");

            // The form bounds are used as screen coordinates and stay in effect whenever no
            // rectangle is given.
            Rectangle bounds = _screenshotController.GetFormBounds();
            if (imageBounds != Rectangle.Empty)
            {
                if (relativeToMainForm)
                {
                    // Only the top-left corner is converted; the size is kept as given.
                    var topLeft = new Point(imageBounds.Left, imageBounds.Top);
                    var screenTopLeft = _screenshotController.ConvertToScreenCoordinates(topLeft);
                    bounds = new Rectangle(screenTopLeft, imageBounds.Size);
                }
                else { bounds = imageBounds; }
            }

            // A zero or negative width or height makes the Bitmap constructor throw, which ends
            // the run through the outer catch.
            using (var screenshot = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
            {
                using (var gr = Graphics.FromImage(screenshot))
                {
                    gr.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
                }
                screenshot.Save(fileName, ImageFormat.Png);
            }
            // Resets transient UI after every capture: open menus are closed, and the report
            // dialog is closed on the UI thread through InvokeSafe.
            _screenshotController.CloseAllMenus();
            if (openPaveProjectDlg != null) { openPaveProjectDlg = null; }
            if (_createReportDlg != null)
            {
                _screenshotController.InvokeSafe(() => { _createReportDlg.Close(); });
                _createReportDlg = null;
            }
        }

        /// <summary>
        /// Bounds come from the view's name, moved down by 50 plus offsetY and right by offsetX,
        /// with the size unchanged. A view top of 200 with offsetY -30 gives a capture top of 220.
        /// </summary>
        private void TakeScreenShot(int imageIndex, string imageName, Type view, int offsetX = 0, int offsetY = 0)
        {
            var bounds = _screenshotController.GetViewScreenBounds(view.Name);
            bounds = new Rectangle(new Point(bounds.Left + offsetX, bounds.Top + 50 + offsetY), bounds.Size);
            TakeScreenShot(imageIndex, imageName, bounds, false);
        }

        /// <summary>
        /// Builds meta information with an empty Guid for the file, starts loading and polls
        /// IsLoading every 10 ms. It waits for as long as the flag stays true.
        /// </summary>
        private void LoadProject(string projectFileName)
        {
            var metaInformation = new ProjectMetaInformationBuilder(Guid.Empty, projectFileName)
                .Create();
            _projectManager.LoadProject(metaInformation);
            while (_projectManager.IsLoading)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Each wrapper below calls the controller once and then sleeps for a fixed time. That
        /// sleep is the only thing that lets the UI settle before the next step.
        /// </summary>
        private void UnloadProject()
        {
            _screenshotController.CloseProject();
            Thread.Sleep(500);
        }

        private void SetWindowSize(Size size)
        {
            _screenshotController.SetSize(size);
            Thread.Sleep(300);
        }

        private void SelectView<T>()
        {
            _screenshotController.SelectView(typeof(T).Name);
            Thread.Sleep(500);
        }

        private void SetViewSize(Type type, Size size)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Null arguments mean only the higher menu levels are opened.
        /// </summary>
        private void OpenMenu(string mainMenu, string mainMenuEntry = null, string subEntry = null)
        {
            _screenshotController.OpenMenu(mainMenu, mainMenuEntry, subEntry);
            Thread.Sleep(300);
        }

        private void OpenDialogLoadFromFile()
        {
            openPaveProjectDlg = new OpenPaveProjectDialog
            {
                FileDlgFilter = "All Project Files (*.log;*.paveproj) |*.log;*.paveproj|Legacy Projects (*.log)|*.log|DraraRen Projects (*.paveproj)|*.paveproj",
                FileDlgInitialDirectory = ConfigurationManager.AppSettings["OpenFileInitialDirectory"],
            };

            _screenshotController.InvokeSafe(() => { openPaveProjectDlg.ShowDialog(); });
            Thread.Sleep(300);
        }

        /// <summary>
        /// Does not wait, so callers sleep or capture right after.
        /// </summary>
        private void OpenContextMenu<T>(Point location, string entryName = null, string subEntryName = null)
        {
            _screenshotController.OpenContextMenu(typeof(T).Name, location, entryName, subEntryName);
        }

        private void CloseContextMenu<T>()
        {
            _screenshotController.CloseContextMenu(typeof(T).Name);
        }

        /// <summary>
        /// Set by OpenDialogCreateReport and closed and cleared by TakeScreenShot.
        /// </summary>
        private LoadReportDataAndLayoutForm _createReportDlg;
        /// <summary>
        /// The dialog is created on the worker thread but shown and placed on the UI thread. Its
        /// location is set after showing, which overrides CenterParent. With a form from x 100 to
        /// 1400 and a dialog 500 wide, the left edge is (100 + 1400 − 500) / 2 = 500.
        /// </summary>
        private void OpenDialogCreateReport()
        {
            _createReportDlg = new LoadReportDataAndLayoutForm(_reportManager) { StartPosition = FormStartPosition.CenterParent };
            _screenshotController.InvokeSafe(() =>
            {
                var mainBounds = _screenshotController.GetFormBounds();
                _screenshotController.ShowFormWithMainAsParent(_createReportDlg);
                _createReportDlg.Location = new Point(
                    (mainBounds.Left + mainBounds.Right - _createReportDlg.Width) / 2,
                    (mainBounds.Top + mainBounds.Bottom - _createReportDlg.Height) / 2);
            });
            Thread.Sleep(300);
        }

        /// <summary>
        /// Returns if the dialog was never opened or is already hidden.
        /// </summary>
        private void CloseDialogCreateReport()
        {
            if (_createReportDlg == null || !_createReportDlg.Visible) { return; }
            _screenshotController.InvokeSafe(() => { _createReportDlg.Close(); });
        }

        /// <summary>
        /// Distances are passed to the section as they stand, then the method waits one second for
        /// redraw.
        /// </summary>
        private void ZoomToBadSpotRegion()
        {
            _projectManager.DataProviderSection.ZoomToDistance(50);
            _projectManager.DataProviderSection.ScrollToDistance(2035);
            Thread.Sleep(1000);
        }

        private void ZoomToAirport()
        {
            _projectManager.DataProviderSection.ZoomToDistance(110);
            _projectManager.DataProviderSection.ScrollToDistance(50);
        }

        /// <summary>
        /// A zoom factor of 1.0 shows the full range again after the distance zooms.
        /// </summary>
        private void ZoomToMaxRange()
        {
            _projectManager.DataProviderSection.ZoomTo(1.0);
        }

        /// <summary>
        /// Sets the editor mode and removes all markers. Marker and Ignore then add two markers of
        /// the matching type at the same fixed positions, and Normal leaves none.
        /// </summary>
        private void SetMarkerMode(EProfileEditorMode editorMode)
        {
            _screenshotController.SetEditorMode(editorMode);
            ((LogfileDataProvider)_projectManager.CurrentProject).RemoveAllMarkers();

            switch (editorMode)
            {
                case EProfileEditorMode.Marker:
                    ((LogfileDataProvider)_projectManager.CurrentProject).AddMarker(new ProfileMarker(ProfileMarkerType.Index, 800, 1100, 10, 25));
                    ((LogfileDataProvider)_projectManager.CurrentProject).AddMarker(new ProfileMarker(ProfileMarkerType.Index, 1800, 2300, 13, 30));
                    break;
                case EProfileEditorMode.Ignore:
                    ((LogfileDataProvider)_projectManager.CurrentProject).AddMarker(new ProfileMarker(ProfileMarkerType.Ignore, 800, 1100, 10, 25));
                    ((LogfileDataProvider)_projectManager.CurrentProject).AddMarker(new ProfileMarker(ProfileMarkerType.Ignore, 1800, 2300, 13, 30));
                    break;
            }
            Thread.Sleep(2000); // Zeit zum neu rendern des Profils
        }

        /// <summary>
        /// Takes the row at 60 % of the section and the spot at its middle index: 9 spots give
        /// index 4. A row without spots throws IndexOutOfRangeException.
        /// </summary>
        private void AddPoi()
        {
            var row = _projectManager.DataProviderSection.GetRowForRelativeDistance(0.6);
            ((LogfileDataProvider)_projectManager.CurrentProject).AddPointOfInterest(new PointOfInterest(row, row.Spots[row.Spots.Length / 2]));
            Thread.Sleep(1000); // Zeit zum neu rendern des Profils
        }

        /// <summary>
        /// Removes every POI from the current project and waits one second for the profile to
        /// redraw.
        /// </summary>
        private void RemoveAllPois()
        {
            ((LogfileDataProvider)_projectManager.CurrentProject).RemoveAllPointsOfInterest();
            Thread.Sleep(1000); // Zeit zum neu rendern des Profils
        }

        /// <summary>
        /// Hides two views and selects the map so it takes the freed space.
        /// </summary>
        private void ShowMapBig()
        {
            _screenshotController.HideView<ProfileWindow>();
            _screenshotController.HideView<ColourMapWindow>();
            this.SelectView<MapWindow>();
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Coordinates are relative to the main form. The 2 second wait follows every move, so the
        /// pointer has settled before the next click or capture.
        /// </summary>
        private void PositionMouseInMainForm(int x, int y)
        {
            _screenshotController.SetMousePositionInMainForm(x, y);
            Thread.Sleep(2000);
        }

        private void ApplyViewDefinition(string viewXmlConfig)
        {
            // Replaces the dock layout with the given XML at once, without waiting.
            _dockLayoutManager.ApplyViewDefinition(viewXmlConfig);
        }

        private void ClickMouse()
        {
            var x = (uint)Cursor.Position.X;
            var y = (uint)Cursor.Position.Y;
            // Down and up are sent in one call at the current cursor position. The coordinates are
            // ignored because no absolute or move flag is set.
            // Where no user32 exists (Mono on Linux) no click is sent and the run goes on without it.
            try { mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, x, y, 0, 0); }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) { }
        }

        /// <summary>
        /// With 40 sensors and the arguments 10 and 37, indices 10 to 37 are visible and 0 to 9 and
        /// 38 to 39 are hidden. The defaults of −1 leave every sensor visible, and a first value
        /// above the last hides all of them.
        /// </summary>
        private void SetSensorsVisible(int firstVisibleSensor = -1, int lastVisibleSensor = -1)
        {
            var count = _projectManager.CurrentProject.MetaInformation.DisplayedSensors.Length;
            var visibleSensors = new bool[count];
            for (int i = 0; i < count; i++)
            {
                var visible = true;
                if (firstVisibleSensor >= 0 && i < firstVisibleSensor) { visible = false; }
                if (lastVisibleSensor >= 0 && i > lastVisibleSensor) { visible = false; }
                visibleSensors[i] = visible;
            }
            _projectManager.SetVisibleSensors(visibleSensors);
        }

        /// <summary>
        /// Compares against the stored setting and toggles once only when it differs, then waits
        /// for the profile to redraw.
        /// </summary>
        private void SetFilterActive(bool active)
        {
            if (_projectManager.ApplicationSettings.IsBadSpotFilterActive == active) { return; }
            _screenshotController.ToggleBadSpotFilter();
            Thread.Sleep(2000); // Zeit zum neu rendern des Profils
        }
    }
}
