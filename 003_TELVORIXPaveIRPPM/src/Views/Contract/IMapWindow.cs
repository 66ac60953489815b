/*
 * Contract for the map view. SetData hands it the current project plus the other projects, with
 * the init flag passed through, and the view reports back through MapProjectSelected and
 * MarkerAdded. GetMapImage returns a width-by-height bitmap, and zoomArea defaults to null.
 */
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;
using TELVORIX.PaveIR.PPM.Views.Events;
using System.Drawing;
using TELVORIX.PaveIR.PPM.Model;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    internal interface IMapWindow
    {
        ColorMapping ColorMapping { get; set; }
        DataMode DataMode { get; set; }
        double HoveredDistance { get; set; }
        event EventHandler<MapProjectSelectEventArgs> MapProjectSelected;
        event EventHandler<MarkerAddedEventArgs> MarkerAdded;

        void SetData(IProjectDataProvider currentProject, IProjectDataProvider[] other, bool init);
        void SetAvailableProjects(ProjectMetaInformation[] projects);
        void ZoomToCurrentProject();
        Bitmap GetMapImage(int width, int height, GeoFence zoomArea = null);
    }
}
