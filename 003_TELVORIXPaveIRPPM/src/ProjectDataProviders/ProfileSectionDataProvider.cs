using System.Threading;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using DraraRen.SDK.Formatting;

namespace TELVORIX.PaveIR.PPM.ProjectDataProviders
{
    /// <summary>
    /// Diese Klasse bereitet die globale Projektdaten für den Zeit und Profilabschnitt auf.
    /// </summary>
    internal class ProfileSectionDataProvider : IProjectDataProvider
    {
        private const double ZOOM_STEP_FACTOR = 1.2; // 20% pro step in pro out

        public event ProjectsChangedEventHandler OnProjectDataChanged;

        public bool Busy => currentActiveThread != null;

        public GeoFence BoundingArea => reducedGeoFence;

        public ProjectMetaInformation MetaInformation => metaInformation;

        public ProjectUserSettings ProjectUserSettings => projectManager.CurrentProject.ProjectUserSettings;

        public double ZoomFactor => zoomFactor; // >= 1.

        public double ScrollOffset => scrollOffset;

        public ProjectFile ProjectFile => projectManager.CurrentProject?.ProjectFile;

        public ProfileSegment[] ProfileSegments => reducedSegments;

        public SingleIRSensor[] Sensors => singleIrSensors;

        public WeatherInfo[] WeatherData => reducedWeatherData;

        public ProfileStation[] Stations => reducedStations;

        public PaverStop[] PaverStops => reducedPaverStops;

        public ProfileRow[] ProfileRows => reducedProfileRows;

        public TMData[] ThicknessData => reducedTmData;

        public ErrorPattern[] ErrorPatterns => reducedPatternErrors;

        private readonly NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly object semaphore = new object();
        private readonly object threadAccessSemaphore = new object();
        private ProfileSegment[] reducedSegments = new ProfileSegment[0];
        private GeoFence reducedGeoFence;
        private ProfileStation[] reducedStations = new ProfileStation[0];
        private WeatherInfo[] reducedWeatherData = new WeatherInfo[0];
        private PaverStop[] reducedPaverStops = new PaverStop[0];
        private ProfileRow[] reducedProfileRows = new ProfileRow[0];
        private TMData[] reducedTmData = new TMData[0];
        private ErrorPattern[] reducedPatternErrors = new ErrorPattern[0];
        private ProjectMetaInformation metaInformation;
        private SingleIRSensor[] singleIrSensors = new SingleIRSensor[0];
        private bool isShutDown;
        private Thread currentActiveThread;
        private Thread computingThread;
        private ProjectChangedEventArgs currentArgs;
        private readonly IProjectManager projectManager;
        private double zoomFactor = 1.0;
        private double scrollOffset;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfileSectionDataProvider"/> Klasse.
        /// </summary>
        public ProfileSectionDataProvider(IProjectManager projectManager)
        {
            this.projectManager = projectManager;
            projectManager.OnProjectsChanged += OnProjectsChanged;
        }

        /// <summary>
        /// Verkleinert die sichtbare Länge pro Schritt um den Faktor <see cref="ZOOM_STEP_FACTOR"/>
        /// </summary>
        /// <param name="center">Zentrum in das gezommt werden soll [0..1]</param>
        public void ZoomIn(double center = 0.5)
        {
            // Reconstructs the currently visible fraction under the given centre, so that the same
            // point stays under that centre after the zoom step.
            double focalDelta = (scrollOffset + (center - scrollOffset) / zoomFactor);
            zoomFactor *= ZOOM_STEP_FACTOR;
            // Solves for the offset at which the new visible window puts the same point under the
            // centre. The denominator is zoomFactor - 1, which is at least 0.2 here, because
            // zoomFactor is at least 1.2 after the multiplication above.
            double offset = (zoomFactor * focalDelta - center) / (zoomFactor - 1.0);
            // Clamped because the solved offset leaves [0,1] near the ends of the track.
            scrollOffset = Math.Min(1, Math.Max(0, offset));
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Vergrößert die sichtbare Länge pro Schritt um den Faktor <see cref="ZOOM_STEP_FACTOR"/>
        /// </summary>
        /// <param name="center">Zentrum in das gezommt werden soll [0..1]</param>
        public void ZoomOut(double center = 0.5)
        {
            // Never drops below 1, where the whole track is visible. The centre is ignored and the
            // offset is kept as it is.
            zoomFactor = Math.Max(zoomFactor / ZOOM_STEP_FACTOR, 1);
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Setzt den Zoomfaktor direkt.
        /// </summary>
        public void ZoomTo(double zoomFactor)
        {
            // Not clamped, unlike ZoomOut and ZoomToDistance. A value below 1 makes the visible
            // length longer than the track.
            this.zoomFactor = zoomFactor;
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Zoomt so, dass die angegebene Strecke sichtbar ist.
        /// </summary>
        public void ZoomToDistance(double totalVisibleDistance)
        {
            if (totalVisibleDistance <= 0)
            {
                // Can prevent controller from zooming in indefinitely
                zoomFactor = 1;
            }
            else
            {
                // Example: a total distance of 1000 and a visible distance of 250 give a zoom
                // factor of 4.
                zoomFactor = projectManager.CurrentProject.MetaInformation.TotalDistance / totalVisibleDistance;
            }

            zoomFactor = Math.Max(1, zoomFactor);
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Scrollt durch den Visuellen Bereich.
        /// </summary>
        /// <param name="largeIncrement">Bestimmt die Schrittweite (ganzer oder viertel sichtbarer Bereich)</param>
        /// <param name="forward">gibt die Scroll Richtung an (vor , zurück)</param>
        public void Scroll(bool largeIncrement, bool forward)
        {
            // The offset is a fraction of the hidden part (1 - 1/zoom), not of the whole track, so
            // one visible width has to be converted into that scale.
            var visibleFactor = 1 / zoomFactor;
            var remaining = 1 - visibleFactor;
            // Example: at zoom 4 the visible part is 0.25 and the hidden part is 0.75, so one page
            // is 1/3 of the offset range. At zoom 1 this divides by zero and gives infinity, which
            // the clamps below turn into 0 or 1.
            var percentageStep = visibleFactor / remaining; // for zoom f·p=(1-p), p=1/f

            if (!largeIncrement)
            {
                // A small step is a quarter of the visible width.
                percentageStep /= 4;
            }

            if (forward)
            {
                scrollOffset = Math.Min(1, scrollOffset + percentageStep);
            }
            else
            {
                scrollOffset = Math.Max(0, scrollOffset - percentageStep);
            }

            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Verschiebt das Ziel zu einer bestimmten prozentualen Position der Fahrt.
        /// </summary>
        public void Scroll(double offset)
        {
            // Taken as given with no clamp to [0,1].
            scrollOffset = offset;
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Verschiebt das Ziel zu einer bestimmten Startdistanz der Fahrt.
        /// </summary>
        public void ScrollToDistance(double startDistance)
        {
            // At zoom 1 nothing is hidden, and the division below would be by zero.
            if (zoomFactor == 1)
            {
                scrollOffset = 0;
                CreateSectionData(zoomFactor, scrollOffset);
                return;
            }

            var totalDistance = projectManager.CurrentProject.MetaInformation.TotalDistance;
            var visibleDistance = totalDistance / zoomFactor;
            var remaining = totalDistance - visibleDistance;
            // Converts the absolute start distance into a fraction of the hidden length. Example:
            // start 0, total 1000 and zoom 2 give a hidden length of 500, so a start distance of
            // 250 becomes offset 0.5.
            var pos = (startDistance - projectManager.CurrentProject.MetaInformation.StartDistance) / remaining;
            scrollOffset = Math.Max(0, Math.Min(1, pos));
            CreateSectionData(zoomFactor, scrollOffset);
        }

        /// <summary>
        /// Fährt den laufenden Thread dieses Providers herunter.
        /// </summary>
        public void ShutDown()
        {
            NewSDKProjectManager.AddLastAction("ProfileSectionDataProvider_ShutDown");
            // Set before the Join so that CreateSectionData refuses to start a new worker once
            // shutdown has begun.
            isShutDown = true;
            currentActiveThread?.Join();
            // The worker that hands its data on is no longer the active one; it is joined as well, so that
            // it ends while the UI thread still runs the views' updates.
            computingThread?.Join();
        }

        /// <summary>
        /// Methode reagiert auf einen <see cref="ProjectChangedEventArgs"/> Aufruf.
        /// </summary>
        private void OnProjectsChanged(object sender, ProjectChangedEventArgs e)
        {
            if (projectManager.CurrentProject == null)
            {
                // Clears the shown data and fires the change event without starting a worker.
                CreateSectionData(1, 0);
                return;
            }

            if (e.ProjectChanged)
            {
                // A different project always starts fully zoomed out at the beginning of the
                // track.
                zoomFactor = 1;
                scrollOffset = 0;
                // Data changes inside the project are routed through the same handler, so they
                // also recompute the section.
                projectManager.CurrentProject.OnProjectDataChanged += OnProjectsChanged;
            }

            CreateSectionData(zoomFactor, scrollOffset, e);
        }

        /// <summary>
        /// Methode ruft <see cref="OnProjectDataChanged"/> auf. Leitet Event weiter.
        /// </summary>
        /// <param name="args">optionales Eventargument für sender.</param>
        private void FireProjectDataChanged(ProjectChangedEventArgs args = null)
        {
            if (OnProjectDataChanged != null)
            {
                if (args == null)
                {
                    // The data-changed flag is always set when events are forwarded.
                    OnProjectDataChanged(this, new ProjectChangedEventArgs(true, false, false));
                }
                else
                {
                    OnProjectDataChanged(this,
                        new ProjectChangedEventArgs(true, args.ProjectChanged, args.OtherProjectsChanged));
                }
            }
        }

        /// <summary>
        /// Startet einen neuen Thread, in dem die datenaufbereitung für die derzeitige Zoom und Offset Einstellung erneut berechnet wird.
        /// </summary>
        /// <param name="zoom"></param>
        /// <param name="offsetFactor"></param>
        /// <param name="args"></param>
        private void CreateSectionData(double zoom, double offsetFactor, ProjectChangedEventArgs args = null)
        {
            lock (this)
            {
                if (isShutDown)
                {
                    NewSDKProjectManager.AddLastAction("ProfileSectionDataProvider_createSectionData: return because isShutdown");
                    return;
                }

                // Without a project, only segments, geofence and meta information are reset. The
                // other reduced arrays keep their last contents. A worker still computing the
                // closed project is aborted and joined, as before a new computation.
                if (projectManager.CurrentProject == null)
                {
                    lock (threadAccessSemaphore)
                    {
                        var t = currentActiveThread;
                        if (t != null && t == computingThread)
                        {
                            t.Abort();
                            t.Join();
                        }
                        currentActiveThread = null;
                    }
                    reducedSegments = new ProfileSegment[0];
                    reducedGeoFence = null;
                    metaInformation = ProjectMetaInformationBuilder.CreateEmpty();
                    FireProjectDataChanged(args);
                    return;
                }

                lock (threadAccessSemaphore)
                {
                    // Only one worker may run at a time. A running computation is aborted and
                    // joined before the next one starts, so that stale zoom or offset results
                    // cannot overwrite newer ones.
                    var t = currentActiveThread;
                    if (t != null)
                    {
                        // Thread.Abort is supported on .NET Framework. The worker catches the
                        // resulting ThreadAbortException. A worker that has not begun computing is
                        // not aborted: it finds itself replaced and ends, as an abort outside its
                        // catch would end the process when the thread's culture context is restored.
                        if (t == computingThread)
                        {
                            t.Abort();
                            t.Join();
                        }
                        // A project change that the aborted worker had not handed on yet goes
                        // with the next computation, so that every subscriber still receives it.
                        if (currentArgs?.ProjectChanged == true && args?.ProjectChanged != true)
                        {
                            args = currentArgs;
                        }
                    }

                    // The parameters are passed boxed in an object array, because
                    // ParameterizedThreadStart takes a single object.
                    var thread = new Thread(CreateSectionDataSync) { Name = "ProfileSectionDataProvider - Create sections" };
                    currentActiveThread = thread;
                    currentArgs = args;
                    thread.Start(new object[] { zoom, offsetFactor, args });
                    NewSDKProjectManager.AddLastAction("ProfileSectionDataProvider_createSectionData: started new Thread");
                }
            }
        }

        /// <summary>
        /// Datenaufbereitung für den derzeitigen Zoom und Offset Faktor
        /// </summary>
        /// <param name="data">Argumente {Zoom, ScrollOffset, ProjectChangedEventArgs } </param>
        private void CreateSectionDataSync(object data)
        {
            NewSDKProjectManager.AddLastAction("ProfileSectionDataProvider_createSectionDataSync: Enter Thread");
            object[] array = (object[])data;
            double zoom = (double)array[0];
            double offsetFactor = (double)array[1];
            ProjectChangedEventArgs args = (ProjectChangedEventArgs)array[2];

            // Serializes workers, so the reduced arrays are written by one computation at a time.
            lock (semaphore)
            {
                try
                {
                    lock (threadAccessSemaphore)
                    {
                        if (currentActiveThread != Thread.CurrentThread)
                        {
                            return;
                        }
                        computingThread = Thread.CurrentThread;
                    }
                    var distanceStart = projectManager.CurrentProject.MetaInformation.StartDistance;
                    var distance = (double)projectManager.CurrentProject.MetaInformation.EndDistance - distanceStart;

                    double visibleDistance = distance / zoom;
                    double remainingDistance = distance - visibleDistance;
                    // The offset factor spans only the hidden distance, so the window never
                    // extends past the end. Example: a distance of 1000 at zoom 4 gives a visible
                    // distance of 250 and a hidden distance of 750; an offset factor of 0.5 then
                    // gives a window from start+375 to start+625.
                    double offset = (remainingDistance) * offsetFactor;
                    var start = distanceStart + offset;
                    var end = start + visibleDistance;


                    metaInformation = new ProjectMetaInformationBuilder(projectManager.CurrentProject.MetaInformation).SetRange(start, end).Create();
                    List<ProfileSegment> projSegList = new List<ProfileSegment>();
                    List<ProfileRow> profileList = new List<ProfileRow>();

                    //Profilesegmente
                    foreach (var projSeg in projectManager.CurrentProject.ProfileSegments)
                    {
                        if (projSeg.ProfileRows.Length == 0)
                        {
                            continue;
                        }

                        // The segment is skipped only when it lies entirely outside the window.
                        // Partially overlapping segments are trimmed row by row below.
                        if (projSeg.MaxDistance < start || projSeg.MinDistance > end) // Check if segment overlaps with region.
                        {
                            continue;
                        }

                        var rowCache = new List<ProfileRow>();
                        foreach (var row in projSeg.ProfileRows)
                        {
                            if (row.Distance < start || row.Distance > end)
                            {
                                continue;
                            }

                            profileList.Add(row);
                            rowCache.Add(row);
                        }

                        // A segment can end up with no rows if none of its rows fall inside the
                        // window, even though the segment's range overlaps it.
                        projSegList.Add(new ProfileSegment(rowCache.ToArray(), projSeg.Color));
                    }

                    reducedGeoFence = GeoFence.FromSegments(projSegList);
                    reducedSegments = projSegList.ToArray();
                    reducedProfileRows = profileList.ToArray();

                    //Stationen
                    var stations = new List<ProfileStation>();
                    foreach (var station in projectManager.CurrentProject.MetaInformation.Stations)
                    {
                        // Bounds are exclusive for stations and paver stops. Sensor spots are
                        // half-open, and weather, thickness and patterns include both ends.
                        if (station.Distance > start && station.Distance < end)
                        {
                            stations.Add(station);
                        }
                    }

                    reducedStations = stations.ToArray();

                    //Paverstops
                    var paverStops = new List<PaverStop>();
                    foreach (var paverStop in projectManager.CurrentProject.PaverStops)
                    {
                        if (paverStop.Distance > start && paverStop.Distance < end)
                        {
                            paverStops.Add(paverStop);
                        }
                    }

                    reducedPaverStops = paverStops.ToArray();

                    //SingleIrSensors
                    List<SingleIRSensor> irSensors = new List<SingleIRSensor>();
                    foreach (var irSensor in projectManager.CurrentProject.Sensors)
                    {
                        var spots = new List<SingleIRSensor.SingleIRSensorSpot>();
                        foreach (var spot in irSensor.Spots)
                        {
                            if (start <= spot.Distance && spot.Distance < end)
                            {
                                spots.Add(spot);
                            }
                        }
                        // Every sensor is kept, even with no spots in range, so the sensor list
                        // stays the same size.
                        var reducedIrSensor = new SingleIRSensor(irSensor.SensorId, irSensor.Name, irSensor.Status, spots);
                        irSensors.Add(reducedIrSensor);
                    }

                    singleIrSensors = irSensors.ToArray();

                    //weather
                    List<WeatherInfo> info = new List<WeatherInfo>();
                    foreach (var weatherInfo in projectManager.CurrentProject.WeatherData)
                    {
                        if (start <= weatherInfo.Distance && weatherInfo.Distance <= end)
                        {
                            info.Add(weatherInfo);
                        }
                    }

                    reducedWeatherData = info.ToArray();


                    reducedTmData = projectManager.CurrentProject.ThicknessData
                        .Where(tm => start <= tm.Distance && tm.Distance <= end).ToArray();


                    reducedPatternErrors = projectManager.CurrentProject.ErrorPatterns
                        .Where(p => start <= p.Distance && p.Distance <= end).ToArray();


                    // Cleared first, so that a computation started by a subscriber does not abort
                    // this worker while it hands the finished data on.
                    lock (threadAccessSemaphore)
                    {
                        currentActiveThread = null;
                    }
                    // The event is raised from the worker thread, not the UI thread.
                    FireProjectDataChanged(args);
                }
                catch (ThreadAbortException ex)
                {
                    logger.Debug(ex, "Section thread was aborted");
                    // Cleared so that Busy reports false after an abort. This is set without
                    // threadAccessSemaphore.
                    currentActiveThread = null;
                    // Ends the abort here, so that it does not reach the restore of the thread's culture context.
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Section thread failed");
                    // Cleared so that Busy reports false, unless a newer worker has already taken over.
                    lock (threadAccessSemaphore)
                    {
                        if (currentActiveThread == Thread.CurrentThread)
                        {
                            currentActiveThread = null;
                        }
                    }
                }
                NewSDKProjectManager.AddLastAction("ProfileSectionDataProvider_createSectionDataSync: Exit Thread");
            }
        }

        /// <summary>
        /// Fragt pro im derzeitigen Datenausschnitt (<see cref="ZoomFactor"/>)  nach einer Zeile.
        /// </summary>
        /// <param name="relativeDistance">Prozentuale Lage der Zeile bezogen auf den Distanz Ausschnitt, der derzeit angezeigt wird.</param>
        /// <returns>angefragte Zeile.</returns>
        public ProfileRow GetRowForRelativeDistance(double relativeDistance)
        {
            var visibleFactor = 1 / zoomFactor;
            var remaining = (1.0 - visibleFactor);
            // Maps a position in the visible window to a position on the whole track. Example: at
            // zoom 2 and offset 1, a relative distance of 0 gives 0.5 and a relative distance of 1
            // gives 1.0.
            var focalPoint = remaining * scrollOffset + visibleFactor * relativeDistance;
            return projectManager.CurrentProject.GetRowForRelativeDistance(focalPoint);
        }

        /// <summary>
        /// Holt eine Profilzeile anhand der Distanz.
        /// </summary>
        /// <param name="distance">Distanz im Projekt.</param>
        /// <returns>eine Profilzeile oder null wenn kein Projekt offen ist.</returns>
        public ProfileRow GetRowAtDistance(double distance)
        {
            if (projectManager.CurrentProject == null)
            {
                return null;
            }

            return projectManager.CurrentProject.GetRowAtDistance(distance);
        }

        /// <summary>
        /// Giebt den Kommentar des Users an das Formatter weiter.
        /// </summary>
        /// <param name="text">Usertext</param>
        public void SetUserComment(string text)
        {
            this.projectManager.CurrentProject.SetUserComment(text);
        }
    }
}
