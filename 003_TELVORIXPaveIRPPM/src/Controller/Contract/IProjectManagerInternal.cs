/*
 * Internal project manager contract that extends IProjectManager and ISettingsProvider. It adds
 * opening projects from eRoutes and reloading the current one, and editing profile markers and
 * points of interest. It also covers toggling distance hovering, choosing visible sensors, and
 * listing available projects from a fleet entry on a server or from a directory within a date
 * range. User preferences can be updated and stored, and the manager can be shut down.
 */
using System.Collections.Generic;
using System.Device.Location;
using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IProjectManagerInternal : IProjectManager, ISettingsProvider
	{
        bool IsDistanceHoveringEnabled { get; }

        IEnumerable<IProjectExporter> Exporters { get; }

        DistanceHoverTransmitter DistanceHoverTransmitter { get; }

        ProfileSectionDataProvider DataProviderSection { get; }

        void MarkCustomLocation(GeoCoordinate gpsPosition);

        /// <summary>
        /// The parameters run domain, project setting, session, whereas
        /// OpenFromERoutesCommandEventArgs takes session before project setting.
        /// </summary>
        void OpenProjectFromeRoutes(string domainID, string projectSettingID, string sessionID);

		void ReloadCurrentProject();

		void StoreUserPreferences();

		void ShutDown();

        void ToggleDistanceHovering();

        void SetMarkerComment(ProfileMarker marker, string comment);

        void CreateProfileMarker(System.Drawing.RectangleF rect, ProfileMarkerType markerType);

        void DeleteProfileMarker(ProfileMarker marker);

        void SetVisibleSensors(bool[] visibleSensors);

        void AddPointOfInterest(PointOfInterest poi);

        void DeletePointOfInterest(PointOfInterest poi);

        void LoadAvailableProjectsFromServer(MaffEntry fleet, DateTime start, DateTime end);

        void LoadAvailableProjectsFromDirectory(string directory, DateTime start, DateTime end);

        void UpdateUserPreferences(UserPreferences userPreferences);

    }
}
