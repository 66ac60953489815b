/*
 * Builds the property sheet for the open project each time the project manager reports a project
 * change, and pushes it and some derived metrics into the properties window. The constructor
 * subscribes to the change event. The handler reads meta information, project settings and the
 * sensor list from the current project, converts station distances to the current unit and formats
 * enum values as localized strings. Version 7 settings also add GPS antenna offsets, a report
 * name, sensor infos and a time-zone shift. After the window receives the new object, metrics are
 * computed, and comment edits on that object are written back to the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.Properties;
using DraraRen.SDK;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class ProjectPropertiesWindowController
    {
        /// <summary>
        /// Receives both the property object and the metrics; it is never read from here.
        /// </summary>
        private readonly IProjectPropertiesWindow projectPropertiesWindow;
        /// <summary>
        /// Supplies the current project, the unit converter factory and the change event that
        /// drives every refresh.
        /// </summary>
        private readonly IProjectManager projectManager;

        public ProjectPropertiesWindowController(IProjectPropertiesWindow projectPropertiesWindow, IProjectManager projectManager)
        {
            this.projectPropertiesWindow = projectPropertiesWindow;
            this.projectManager = projectManager;

            // The window is filled only when OnProjectsChanged is next raised; nothing is
            // populated at construction.
            projectManager.OnProjectsChanged += ProjectPropertiesWindowController_OnProjectsChanged;
        }

        private void ProjectPropertiesWindowController_OnProjectsChanged(object source, ProjectChangedEventArgs evt)
        {
            // With no project open, the sheet is cleared, and no metrics are set and no comment
            // handler is attached.
            if (projectManager.CurrentProject == null)
            {
                projectPropertiesWindow.Properties = null;
                return;
            }

            var provider = projectManager.CurrentProject;
            var metaData = provider.MetaInformation;
            var projectSettings = provider.ProjectFile.ProjectSettings;

            // A new property object is built on every change event. Version uses the settings
            // version as major and 0 as minor (7 gives 7.0), MeasureHeight comes from BeamLength,
            // and the station offset and distance go through the Units singleton into the current
            // distance unit.
            var props = new ProjectMetaInformationProperties(projectManager.UnitConverterFactory)
            {
                FileName =  metaData.FileName,
                Version = new Version((int)projectSettings.Version, 0),
                CreationDate = projectSettings.CreationDate,
                SampleRate = projectSettings.SampleRate,
                RollingRadius = projectSettings.RollingRadius,
                NumberOfSensors = projectSettings.NumberOfSensors,
                StartTime = projectSettings.StartTime.ToShortTimeString(),
                Comment = projectSettings.Comment,
                MeasureHeight = projectSettings.BeamLength,
                OperatorName = projectSettings.OperatorName,
                PavingWidth = projectSettings.PavingWidth,
                Lift = projectSettings.Lift,
                LayerThickness = projectSettings.LayerThickness,
                SegmentLength = metaData.SegmentLength,
                StartLocation = projectSettings.StartLocation,
                RoadwayID = projectSettings.RoadwayID,
                Stations =
                {
                    StartStation = metaData.StartStation,
                    StartStationOffset = Units.getInstance().ConvertHighDistanceToCurrent(metaData.StartStationOffset),
                    StationDistance = Units.getInstance().ConvertHighDistanceToCurrent(metaData.StationDistance),
                    StationsAscending = metaData.StationsAscending,
                },
                SensorsIgnored = formatSensorsIgnoredString(provider.ProjectFile.ProjectSettings.SensorsOffMat),
                DeviceID = projectSettings.DeviceID,
                PaverID = projectSettings.PaverID,
                UniqueID = projectSettings.UniqueID,
                ShouldIgnoreSensors = projectSettings.ShouldIgnoreSensors,
                MotionDataProviderUsed = FormatMotionDataProviderUsed(projectSettings.MotionDataProviderUsed),
                ThermalDataProviderUsed = FormatThermalDataProviderUsed(projectSettings.ThermalDataProviderUsed),
                UseMINDSUpload = projectSettings.UseMINDSUpload,
                QualityNoSegregation = DefaultParameters.GetInstance().TemperatureThresholdModerate,
                QualityModerate = DefaultParameters.GetInstance().TemperatureThresholdSevere 
            };
            // Only version 7 settings carry these fields. The time-zone bias is added as minutes,
            // so a bias of 60 turns a stored start of 08:00 into 09:00. StartTime is re-formatted
            // from the settings value rather than from the string set above.
            if (projectSettings is SerTypes.ProjectSettingsV7)
            {
                var v7ProjectSettings = projectSettings as SerTypes.ProjectSettingsV7;
                props.GPSAntennaOffsetFromOuterLeftSensorX = v7ProjectSettings.GPSAntennaOffsetFromOuterLeftSensorX;
                props.GPSAntennaOffsetFromOuterLeftSensorY = v7ProjectSettings.GPSAntennaOffsetFromOuterLeftSensorY;
                props.ReportName = v7ProjectSettings.ReportName;
                props.AdditionalSensorInfo = v7ProjectSettings.SensorInfos;

                props.TimeZoneID = v7ProjectSettings.TimeZoneID;
                props.TimeZoneBias = v7ProjectSettings.TimeZoneBias;

                props.CreationDate = props.CreationDate.AddMinutes(props.TimeZoneBias);
                props.StartTime = (v7ProjectSettings.StartTime.AddMinutes(props.TimeZoneBias)).ToShortTimeString();

            }

            // One row per sensor, with its id as the address, its name as the mounting location
            // and its status enum as text.
            var list = new List<SingleIRSensorProperties>();
            foreach (var sensor in provider.Sensors)
            {
                var sensorProps = new SingleIRSensorProperties
                {
                    Address = sensor.SensorId,
                    MountingLocation = sensor.Name,
                    Status = sensor.Status.ToString()
                };
                list.Add(sensorProps);
            }
            // With no sensors, SingleIRSensorInfos keeps the value the property object was
            // constructed with.
            if (list.Count > 0)
            {
                props.SingleIRSensorInfos = list.ToArray();
            }

            projectPropertiesWindow.Properties = props;

            // Metrics are set only after the window holds the new properties.
            AssignMetrics(provider);
            // The handler is attached to this freshly built object, so only edits made to the
            // current sheet reach the project.
            props.OnCommentChanged += Props_OnCommentChanged;
        }

        private void Props_OnCommentChanged(object sender, EventArgs e)
        {
            // The sender is cast back to the property object, and any other sender is ignored.
            var props = sender as ProjectMetaInformationProperties;
            if (props == null) return;

            // The edited comment is stored on whatever project is current when the event fires.
            projectManager.CurrentProject.SetUserComment(props.Comment);
        }

        /// <summary>
        /// Work time is the last row's timestamp in the last segment minus the first row's
        /// timestamp in the first segment. Average speed is total distance divided by those
        /// minutes, so 1200 over 60 minutes gives 20. totalSeconds holds the last timestamp itself,
        /// and stop durations are summed. With no segments, all four values stay zero or default.
        /// </summary>
        private void AssignMetrics(IProjectDataProvider provider)
        {
            var totalWorkTime = new TimeSpan();
            var totalPavingStopTime = new TimeSpan();
            double averageSpeed = 0.0;
            var totalSeconds = default(DateTime);

            if (provider.ProfileSegments.Length != 0)
            {
                totalWorkTime = provider.ProfileSegments.Last().ProfileRows.Last().TimeStamp -
                                provider.ProfileSegments.First().ProfileRows.First().TimeStamp;
                averageSpeed = provider.MetaInformation.TotalDistance / totalWorkTime.TotalMinutes;
                totalSeconds = provider.ProfileSegments.Last().ProfileRows.Last().TimeStamp;
                foreach (var stop in provider.PaverStops)
                {
                    totalPavingStopTime = totalPavingStopTime.Add(stop.Duration);
                }
            }

            projectPropertiesWindow.SetMetrics(totalWorkTime, totalPavingStopTime,
                averageSpeed, totalSeconds);
        }

        /// <summary>
        /// Maps the thermal provider to a localized name. GMP uses the "Bars" key, and any unlisted
        /// value gives an empty string.
        /// </summary>
        private string FormatThermalDataProviderUsed(ThermalDataProviders thermalDataProviders)
        {
            Strings.Strings stringsInstance = Strings.Strings.GetInstance();
            switch (thermalDataProviders)
            {
                case ThermalDataProviders.None:
                    return stringsInstance.GetString("ThermalDataProvider_None");
                case ThermalDataProviders.GMP:
                    return stringsInstance.GetString("ThermalDataProvider_Bars");
                case ThermalDataProviders.MTPS:
                    return stringsInstance.GetString("ThermalDataProvider_MTPS");
                case ThermalDataProviders.MTPSDummy:
                    return stringsInstance.GetString("ThermalDataProvider_MTPSDummy");
                case ThermalDataProviders.MTSC:
                    return stringsInstance.GetString("ThermalDataProvider_MTSC");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the motion provider to a localized name the same way, with an empty string for
        /// unlisted values.
        /// </summary>
        string FormatMotionDataProviderUsed(MotionDataProviders motionDataProviders)
        {
            switch (motionDataProviders)
            {
                case MotionDataProviders.None:
                    return Strings.Strings.GetInstance().GetString("MotionDataProvider_None");
                case MotionDataProviders.ODO:
                    return Strings.Strings.GetInstance().GetString("MotionDataProvider_Odo");
                case MotionDataProviders.GPS:
                    return Strings.Strings.GetInstance().GetString("MotionDataProvider_GPS");
                case MotionDataProviders.ODO_DUMMY:
                    return Strings.Strings.GetInstance().GetString("MotionDataProvider_OdoDummy");
                case MotionDataProviders.DF135:
                    return Strings.Strings.GetInstance().GetString("MotionDataProvider_DF135");
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Lists the 1-based positions of the true entries, each followed by "; ". For example,
        /// {false, true, true} gives "2; 3; ", and null or all-false gives "".
        /// </summary>
        private string formatSensorsIgnoredString(bool[] sensorsOffMat)
        {
            string sensors = "";
            if (sensorsOffMat != null)
            {
                for (int i = 0; i < sensorsOffMat.Length; i++)
                {
                    if (sensorsOffMat[i])
                    {
                        sensors += String.Format("{0}; ", i + 1);
                    }
                }
            }

            return sensors;
        }
    }
}
