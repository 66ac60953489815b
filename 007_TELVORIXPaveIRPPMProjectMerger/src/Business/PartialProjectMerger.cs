/*
 * Combines several partial projects into one new version 8 logfile held in memory. MergeProjects
 * checks the validation rules, sorts the projects, builds the header from the first sorted
 * project, then appends each project's sample rows, IR spots and weather snapshots in sorted
 * order. Each item's distance is rebuilt by taking its station from its own logfile and converting
 * it with a single DistanceStationConverter anchored on the first sorted project. This puts every
 * project on one shared distance axis. Progress is reported once per project, and saving is left
 * to the caller.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.MergeRules;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business
{
    /// <summary>
    /// Encapsulates the merging of serveral partiel projects into a single project.
    /// </summary>
    class PartialProjectMerger : Contract.IProjectMerger
    {
        /// <summary>
        /// Checked in list order, and the first failing rule aborts the merge.
        /// </summary>
        private readonly List<IMergeValidationRule> _rules;
        private readonly IPartialProjectSorter _sorter;
        private readonly Domain.Contract.ISampleRowCloner _rowCloner;

        /// <summary>
        /// Creates a new PartialProjectMerger instance.
        /// <param name="sorter">PartialProject sorter that sorts the project into the correct order.</param>
        /// <param name="rowCloner">Cloner that copies a SampleRow from one logfile to another.</param>
        /// </summary>
        public PartialProjectMerger(IPartialProjectSorter sorter, Domain.Contract.ISampleRowCloner rowCloner)
        {
            // At present the list holds one rule, SamePaverRule.
            this._rules = CreateValidationRules();
            this._sorter = sorter;
            this._rowCloner = rowCloner;
        }

        private static List<IMergeValidationRule> CreateValidationRules()
        {
            return new List<IMergeValidationRule>
            {
                new SamePaverRule()
            };
        }

        public SDK.ILogfile MergeProjects(IEnumerable<PartialProject> projects, string targetFilePath, SDK.IProgressDisplay progressDisplay)
        {
            // Validation runs before anything is built, so a rejected set produces no target
            // logfile.
            AssertMergeIsPossible(projects);
            var sortingResult = _sorter.SortProjects(projects);
            // The first sorted project supplies the origin and spacing for all projects, and
            // First() throws if the sorted list is empty.
            var distanceCalculator = new DistanceStationConverter(sortingResult.SortedProjects.First().LogFile);
            var targetLogfile = CreateLogFileBase(targetFilePath, sortingResult);

            //Merge projects
            var projectCount = projects.Count();
            int projectIndex = 1;
            foreach (var project in sortingResult.SortedProjects)
            {
                progressDisplay.UpdateMessage($"Merging Project {projectIndex}/{projectCount}");
                // Integer percent, computed before the project is added: with 3 projects it
                // reports 33, 66 and then 100 while the last one is still being merged.
                int progress = projectIndex * 100 / projectCount;
                progressDisplay.UpdateProgress(progress);
                AddPartialProject(targetLogfile, project, distanceCalculator);
                ++projectIndex;
            }

            return targetLogfile;
        }

        private void AssertMergeIsPossible(IEnumerable<PartialProject> projects)
        {
            //Check each rule to ensure that a merge is possible
            foreach (var rule in _rules)
            {
                var result = rule.ValidateMerge(projects);
                if (!result.IsValid)
                {
                    // The rule's own message is passed on to the caller in a plain Exception.
                    throw new Exception("Projects can not be merged: " + result.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Copies most header fields from the first sorted project. Exceptions: the temperature
        /// range spans all logs, StartTime is the earliest of all logs, and StationsAscending
        /// follows the sort direction. Data, events and spot lists start empty and are filled later
        /// by AddPartialProject.
        /// </summary>
        private Logging.LogfileV8 CreateLogFileBase(string targetFileName, ProjectSortingResult result)
        {
            var projects = result.SortedProjects;
            var firstProject = projects.First().LogFile;
            //Create new logfile result object with base properties from the first project
            var allLogs = projects.Select(p => p.LogFile);
            // DistanceCorrectionFactor is fixed at 1.0 because every distance written to this
            // logfile is already converted to the reference axis.
            var targetLogfile = new Logging.LogfileV8
            {
                Comment = "T.B.D.",
                CreationDate = DateTime.Now,
                CrewID = firstProject.CrewID,
                Data = new List<SDK.ISampleRow>(),
                DeviceID = firstProject.DeviceID,
                DistanceCorrectionFactor = 1.0,
                FileName = targetFileName,
                GeneratedBy = "PaveProjectManager-Merge-Plugin",
                GPSAntennaOffsetFromOuterLeftSensorX = firstProject.GPSAntennaOffsetFromOuterLeftSensorX,
                GPSAntennaOffsetFromOuterLeftSensorY = firstProject.GPSAntennaOffsetFromOuterLeftSensorY,
                JobID = firstProject.JobID,
                LayerThickness = firstProject.LayerThickness,
                LayerThickness2 = firstProject.LayerThickness2,
                Lift = firstProject.Lift,
                MaxTemperature = allLogs.Max((l) => l.MaxTemperature),
                MinTemperature = allLogs.Min((l) => l.MinTemperature),
                MeasureHeight = firstProject.MeasureHeight,
                MotionDataProviderUsed = firstProject.MotionDataProviderUsed,
                NumberOfSensors = firstProject.NumberOfSensors,
                OperatorName = firstProject.OperatorName,
                PaveEvents = new List<SDK.PaveEvent>(),
                PaverID = firstProject.PaverID,
                PavingWidth = firstProject.PavingWidth,
                QualityModerate = firstProject.QualityModerate,
                QualityNoSegregation = firstProject.QualityNoSegregation,
                RoadwayID = firstProject.RoadwayID,
                ReportName = firstProject.ReportName,
                RollingRadius = firstProject.RollingRadius,
                SampleRate = firstProject.SampleRate,
                SegmentLength = firstProject.SegmentLength,
                SensorDistance = firstProject.SensorDistance,
                SensorInfos = new SDK.ThermalSensorInfo[] { },
                SensorsOffMat = firstProject.SensorsOffMat,
                SingleIRSpots = new List<SerTypes.SingleIRSpot>(),
                SingleIRSpots_Original = new List<SerTypes.SingleIRSpot>(),
                ShouldIgnoreSensors = firstProject.ShouldIgnoreSensors,
                StartLocation = firstProject.StartLocation,
                StartStation = firstProject.StartStation,
                StartStationOffset = firstProject.StartStationOffset,
                StationsAscending = result.Direction == StationOrder.Ascending,
                StartTime = allLogs.Min((l) => l.StartTime),
                StationDistance = firstProject.StationDistance,
                ThermalDataProviderUsed = firstProject.ThermalDataProviderUsed,
                TimeZoneBias = firstProject.TimeZoneBias,
                TimeZoneID = firstProject.TimeZoneID,
                UseMINDSUpload = firstProject.UseMINDSUpload,
                Version = new Version(8, 0)
            };
            return targetLogfile;
        }

        /// <summary>
        /// Appends one project to the target in the target's station direction, so projects walked
        /// in the opposite direction have their items reversed first.
        /// </summary>
        private void AddPartialProject(Logging.LogfileV8 targetLogfile, PartialProject project, DistanceStationConverter distanceCalculator)
        {
            var current = project.LogFile;
            // ToList makes copies, so the Reverse calls below leave the source logfile's
            // collections in their original order.
            var newRows = current.Data.ToList();
            var newSingleIrSpots = current.SingleIRSpots.ToList();
            var newWeatherData = current.WeatherSnapshots.ToList();
            if (targetLogfile.StationsAscending != current.StationsAscending)
            {
                newRows.Reverse();
                newSingleIrSpots.Reverse();
                newWeatherData.Reverse();
            }
            var targetOrder = targetLogfile.StationsAscending ? StationOrder.Ascending : StationOrder.Descencing;
            foreach (var row in newRows)
            {
                // The second argument is the target row count before this add: 0 for the very
                // first row, growing by one per row across all projects.
                var clone = _rowCloner.Clone(row, targetLogfile.Data.Count);
                var station = current.GetStation(row.Distance);
                // Example: reference start station 100, spacing 10 m, first distance 0; a row at
                // station 103 lands at 30 m when ascending and at -30 m when descending.
                var newDistance = distanceCalculator.GetDistanceByStation(station, targetOrder);
                clone.Distance = newDistance;
                targetLogfile.Data.Add(clone);
            }
            foreach (var spot in newSingleIrSpots)
            {
                // Spot and snapshot distances are whole centimeters, while GetStation and the
                // converter work in meters.
                var station = current.GetStation(CmToM(spot.Distance));
                var clone = (SerTypes.SingleIRSpot)(spot.Clone());
                clone.Distance = MToCm(distanceCalculator.GetDistanceByStation(station, targetOrder)); //Copy without sorting
                targetLogfile.SingleIRSpots_Original.Add(clone);
                // The same clone object goes into both lists.
                targetLogfile.SingleIRSpots.Add(clone);
            }
            foreach (var snapshot in newWeatherData)
            {
                var clone = (SerTypes.WeatherData)(snapshot.Clone());
                var station = current.GetStation(CmToM(snapshot.Distance));
                clone.Distance = MToCm(distanceCalculator.GetDistanceByStation(station, targetOrder)); //Copy without sorting
                targetLogfile.WeatherSnapshots_Original.Add(clone);
                targetLogfile.WeatherSnapshots.Add(clone);
            }
        }

        private static double CmToM(int cm)
        {
            // Example: 1234 cm gives 12.34 m.
            return cm / 100.0;
        }

        private static int MToCm(double m)
        {
            // The cast truncates toward zero: 12.349 m becomes 1234 cm.
            return (int)(m * 100.0);
        }
    }
}
