/*
 * Connects the map window and the project manager in both directions. Project manager events
 * refresh the list of available projects, pass a distance hovered in a profile on to the map, and
 * schedule redraws of the filtered project data. Map events for a selected project or an added
 * marker go back to the project manager as load and custom-location calls. Redraws run on a
 * BackgroundWorker, with at most one running and at most one further change waiting. The
 * controller also renders map images on request.
 */
using System;
using System.ComponentModel;
using System.Device.Location;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Events;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.Controller
{
    class MapWindowController : IMapWindowController
    {
        private readonly BackgroundWorker worker;
        /// <summary>
        /// The change to redraw once the running redraw finishes; null when nothing is waiting.
        /// </summary>
        private ProjectChangedEventArgs pendingChange;
        private readonly IMapWindow mapWindow;
        private readonly IProjectManagerInternal projectManager;

        public MapWindowController(IMapWindow mapWindow, IProjectManagerInternal projectManager)
        {
            this.mapWindow = mapWindow;
            this.projectManager = projectManager;

            projectManager.OnAvailableProjectsChanged += OnAvailableProjectsChanged;
            projectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectsChanged;
            projectManager.DistanceHoverTransmitter.OnDistanceHoveredInProfile += DistanceHoverTransmitter_OnDistanceHoveredInProfile;
            
            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            
            mapWindow.MapProjectSelected += MapWindow_MapProjectSelected;
            mapWindow.MarkerAdded += MapWindow_MarkerAdded;
        }

        private void MapWindow_MarkerAdded(object sender, MarkerAddedEventArgs e)
        {
            MarkLocation(e.Coordinate);
        }

        private void MapWindow_MapProjectSelected(object sender, MapProjectSelectEventArgs e)
        {
            LoadProject(e.SelectedProject);
        }

        private void DistanceHoverTransmitter_OnDistanceHoveredInProfile(object sender, DistanceHoverEventArgs e)
        {
            mapWindow.HoveredDistance = e.HoveredDistance;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a thread-pool thread, so the map window receives its mode, colour
            // mapping and data off the UI thread.
            var projectChanging = ((ProjectChangedEventArgs)e.Argument);
            ApplicationSettings settings = projectManager.ApplicationSettings;

            mapWindow.DataMode = settings.DataMode;
             // Only Temperature and Thickness set a new mapping; any other mode keeps the map's
             // previous ColorMapping. The thickness scheme is built from the same thickness limits
             // that bound the mapping.
             switch (settings.DataMode)
             {
                 case DataMode.Temperature:
                     mapWindow.ColorMapping = new ColorMapping(settings.ColorScheme, settings.ProfileMinTemperature, settings.ProfileMaxTemperature, 100);
                     break;
                 case DataMode.Thickness:
                     mapWindow.ColorMapping = new ColorMapping(ColorScheme.CreateThicknessScheme(settings.ProfileMinThickness, settings.ProfileMaxThickness, false), settings.ProfileMinThickness, settings.ProfileMaxThickness, 100);
                     break;
             }
            mapWindow.SetData(projectManager.CurrentProjectFilterView, projectManager.LoadedProjects, projectChanging.ProjectChanged);
        }
        
        /// <summary>
        /// Changes that arrive while a redraw is running are coalesced into one follow-up redraw
        /// that starts once the current one has finished.
        /// </summary>
        private void OnProjectsChanged(object sender, ProjectChangedEventArgs e)
        {
            if (worker.IsBusy)
            {
                // While redraw A runs, a change B with ProjectChanged false becomes pending. A
                // later change C with ProjectChanged true replaces B. A later change D with
                // ProjectChanged false cannot replace C, so C is redrawn next and neither B nor D
                // gets a redraw of its own.
                if (pendingChange == null || !pendingChange.ProjectChanged)
                    pendingChange = e;
                return;
            }

            worker.RunWorkerAsync(e);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var next = pendingChange;
            pendingChange = null;
            // Clearing the field before restarting keeps the same change from being redrawn twice.
            // The IsBusy check keeps RunWorkerAsync from being called on a worker that is still
            // running, which would throw.
            if (next != null && !worker.IsBusy)
                worker.RunWorkerAsync(next);
        }

        private void OnAvailableProjectsChanged(object sender, EventArgs e)
        {
            mapWindow.SetAvailableProjects(projectManager.AvailableProjects);
        }

        private void LoadProject(ProjectMetaInformation project)
        {
            projectManager.LoadProject(project);
        }

        private void MarkLocation(GeoCoordinate geoCoordinate)
        {
            this.projectManager.MarkCustomLocation(geoCoordinate);
        }

        public Bitmap GetMapImage(int width, int height)
        {
            // With null bounds, the map window decides the extent of the image.
            return mapWindow.GetMapImage(width, height, null);
        }

        public Bitmap GetMapImage(int width, int height, GeoFence bounds)
        {
            return mapWindow.GetMapImage(width, height, bounds);
        }
    }
}
