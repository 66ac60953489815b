using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Controls;
using TELVORIX.PaveIR.PPM.Views.Events;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking window with the map of the current project (profile, trace, direction and the
    /// available projects, as the map diagram properties choose). A second map, the shadow control,
    /// renders map images of any size for reports without moving the visible map. Setters may be
    /// called from any thread.
    /// </summary>
    internal partial class MapWindow : DockContent, IMapWindow, IWindowProperties
    {
        private readonly IProjectManagerInternal projectManager;
        private readonly MapDiagramProperties properties;
        private readonly ExtendedGmapControl shadowMap = new ExtendedGmapControl { Name = "mapShadowControl", Size = new Size(300, 300) };
        private IProjectDataProvider currentProject;
        private Point contextMenuLocation;
        private bool showProjects;

        public event EventHandler<MapProjectSelectEventArgs> MapProjectSelected;
        public event EventHandler<MarkerAddedEventArgs> MarkerAdded;
        public event EventHandler PropertiesChanged;

        public MapWindow(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            this.projectManager = projectManager;
            Text = Strings.Strings.GetInstance().GetString("MapDiagram_Name");
            TabText = Text;
            menuItemMarkLocation.Text = Strings.Strings.GetInstance().GetString("MapWindow_MarkLocation");

            // Projects of the last month are offered once ShowProjects is switched on.
            properties = new MapDiagramProperties
            {
                Provider = MapDiagramProvider.OSM,
                ProjectLoadStartDate = DateTime.Today.AddMonths(-1),
                ProjectLoadEndDate = DateTime.Today.AddDays(1),
            };
            properties.PropertiesChanged += (s, e) => OnUiThread(ApplyProperties);
            properties.ProjectSearchSettingsChanged += (s, e) => SearchProjects();
            ApplyProperties();

            mapControl.OnMarkerClick += MapControl_OnMarkerClick;
            mapControl.OnCenterMap += (s, e) => ZoomToCurrentProject();
        }

        /// <summary>
        /// Hidden map behind the main window's docking area, used by GetMapImage.
        /// </summary>
        public Control MapShadowControl => shadowMap;

        public ColorMapping ColorMapping
        {
            get { return mapControl.ColorMapping; }
            set { OnUiThread(() => mapControl.ColorMapping = shadowMap.ColorMapping = value); }
        }

        public DataMode DataMode
        {
            get { return mapControl.DataMode; }
            set { OnUiThread(() => mapControl.DataMode = shadowMap.DataMode = value); }
        }

        /// <summary>
        /// Distance hovered in the profile; a negative value hides the hover marker.
        /// </summary>
        public double HoveredDistance
        {
            get { return mapControl.HoveredDistance; }
            set { OnUiThread(() => mapControl.HoveredDistance = value); }
        }

        /// <summary>
        /// Only the current project is drawn; the other loaded projects are shown as markers through
        /// SetAvailableProjects. init zooms to the project, as on its first load.
        /// </summary>
        public void SetData(IProjectDataProvider currentProject, IProjectDataProvider[] other, bool init)
        {
            OnUiThread(() =>
            {
                this.currentProject = currentProject;
                if (currentProject == null)
                    return;
                foreach (var map in new[] { mapControl, shadowMap })
                {
                    map.IsGpsSmoothed = projectManager.ApplicationSettings.IsGpsSmoothed;
                    map.SetDataProviders(currentProject);
                }
                if (init)
                    ZoomToCurrentProject();
            });
        }

        public void SetAvailableProjects(ProjectMetaInformation[] projects)
        {
            mapControl.SetProjectLocations(projects);
            shadowMap.SetProjectLocations(projects);
        }

        public void ZoomToCurrentProject()
        {
            var area = currentProject?.BoundingArea;
            if (area != null)
                ZoomToArea(ToRect(area));
        }

        public void ZoomToArea(RectLatLng area)
        {
            OnUiThread(() => mapControl.SetZoomToFitRect(area));
        }

        /// <summary>
        /// Renders the shadow map at the given size, either over zoomArea or over the visible map's
        /// view. Blocks until the image is drawn on the UI thread.
        /// </summary>
        public Bitmap GetMapImage(int width, int height, GeoFence zoomArea = null)
        {
            if (InvokeRequired)
                return (Bitmap)Invoke(new Func<Bitmap>(() => GetMapImage(width, height, zoomArea)));

            shadowMap.Size = new Size(width, height);
            shadowMap.ShowProfile = mapControl.ShowProfile;
            shadowMap.ShowTrace = mapControl.ShowTrace;
            shadowMap.ShowDirection = mapControl.ShowDirection;
            shadowMap.ShowProjects = mapControl.ShowProjects;
            shadowMap.MapProvider = mapControl.MapProvider;
            if (zoomArea != null)
            {
                shadowMap.SetZoomToFitRect(ToRect(zoomArea));
            }
            else
            {
                shadowMap.Position = mapControl.Position;
                shadowMap.Zoom = mapControl.Zoom;
            }
            return (Bitmap)shadowMap.ToImage();
        }

        #region IWindowProperties

        public object GetProperties()
        {
            MapDiagramProviderConverter.IsGsiJapanProviderEnabled = projectManager.UserPreferences.IsGsiJapanProviderEnabled;
            return properties;
        }

        public string WindowDisplayName => Text;

        public void PersistProperties(string fileName)
        {
        }

        public void ReadPropertiesFromFile(string fileName)
        {
        }

        #endregion

        private static RectLatLng ToRect(GeoFence area)
        {
            return RectLatLng.FromLTRB(area.MinLongitude, area.MaxLatitude, area.MaxLongitude, area.MinLatitude);
        }

        /// <summary>
        /// Shows the map diagram properties on the map; switching ShowProjects on searches projects.
        /// </summary>
        private void ApplyProperties()
        {
            mapControl.ShowDirection = properties.ShowArrow;
            mapControl.ShowTrace = properties.ShowTrace;
            mapControl.ShowProfile = properties.ShowProfile;
            mapControl.ShowProjects = properties.ShowProjects;
            // No tiles are loaded, so GSI Japan is shown like OpenStreetMap.
            mapControl.MapProvider = properties.Provider == MapDiagramProvider.Google ? GMapProviders.GoogleMap : GMapProviders.OpenStreetMap;
            mapControl.Invalidate();
            if (properties.ShowProjects && !showProjects)
                SearchProjects();
            showProjects = properties.ShowProjects;
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lists the projects of the chosen time range from the fleet's server, or from the local
        /// project folder when no fleet is chosen; the result arrives through SetAvailableProjects.
        /// </summary>
        private void SearchProjects()
        {
            if (!properties.ShowProjects)
                return;
            if (properties.Fleet == null)
                projectManager.LoadAvailableProjectsFromDirectory(ConfigurationManager.AppSettings["OpenFileInitialDirectory"], properties.ProjectLoadStartDate, properties.ProjectLoadEndDate);
            else
                projectManager.LoadAvailableProjectsFromServer(properties.Fleet, properties.ProjectLoadStartDate, properties.ProjectLoadEndDate);
        }

        private void MapControl_OnMarkerClick(GMapMarker item, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && item.Tag is ProjectMetaInformation project)
                MapProjectSelected?.Invoke(this, new MapProjectSelectEventArgs(project));
        }

        private void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                contextMenuLocation = e.Location;
        }

        private void MenuItemMarkLocation_Click(object sender, EventArgs e)
        {
            MarkerAdded?.Invoke(this, new MarkerAddedEventArgs(mapControl.GetCoordinateAtPoint(contextMenuLocation)));
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
