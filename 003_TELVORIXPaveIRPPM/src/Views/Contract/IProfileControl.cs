/*
 * Contract through which the profile window listens to its profile chart control. User gestures on
 * the chart arrive as events: point-of-interest creation and deletion, area creation, clicks and
 * deletion, measuring, zooming, and tooltip, comment, copy-coordinates and map requests.
 * MouseLeave matches the event of the same name on Control.
 */
using System;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Model.Properties;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Views.Controls;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    public interface IProfileControl
    {

        bool[] VisibleSensors { get; }

        event EventHandler MouseLeave;

        event PointOfInterestHandler OnPointOfInterestDeleted;
        event ProfileClickedHandler OnPointOfInterestCreated;
        event ProfileClickedHandler OnShowBingRequested;
        event ProfileAreaEditedHandler OnCommentRequested;

        event ProfileAreaEditedHandler OnAreaCreated;
        event ProfileAreaEditedHandler OnAreaClicked;
        event ProfileAreaEditedHandler OnAreaDeleted;
        event ProfileMeasureHandler OnProfileMeasured;

        event EventHandler OnVisibleSensorsChanged;

        event ProfileZoomedHandler OnProfileZoomed;
        event ProfileClickedHandler OnCopyCoordinatesRequested;
        event ProfileClickedHandler OnToolTipRequested;
        event EventHandler<PatternMarkerHoveredEventArgs> PatternMarkerHovered;
    }
}
