/*
 * Assembles a ProjectMetaInformation through fluent setters. Each setter writes a group of fields
 * into one working object and returns the builder, so calls can be chained. The working object
 * either comes from Clone() of an existing instance or is made fresh from an id, a file name and
 * an optional fleet entry. Setters may be called in any order, and a repeated call overwrites the
 * earlier values. Create hands out the result of Clone() rather than the working object itself.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Device.Location;
using TelvorixAccessFileFormat.SDK;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class ProjectMetaInformationBuilder
    {
        readonly ProjectMetaInformation meta;

        public ProjectMetaInformationBuilder(ProjectMetaInformation meta)
        {
            // The builder keeps the object returned by Clone(), not the argument that was passed
            // in.
            this.meta = (ProjectMetaInformation)meta.Clone();
        }

        public ProjectMetaInformationBuilder(Guid id, string fileName, MaffEntry fleet = null)
        {
            meta = new ProjectMetaInformation();
            meta.projectId = id;
            meta.fileName = fileName;
            meta.fleet = fleet;
        }

        /// <summary>
        /// A builder made from a file name alone gets Guid.Empty as its id and no fleet entry.
        /// </summary>
        public ProjectMetaInformationBuilder(string fileName)
            : this(Guid.Empty, fileName, null)
        {
        }

        public ProjectMetaInformationBuilder SetLocation(GeoCoordinate location,
            string roadwayId, string locationId, string layer)
        {
            meta.projectLocation = location;
            meta.roadWayId = roadwayId;
            meta.locationId = locationId;
            meta.layer = layer;
            return this;
        }

        public ProjectMetaInformationBuilder SetComment(string comment)
        {
            meta.comment = comment;
            return this;
        }

        public ProjectMetaInformationBuilder SetUserComment(string comment)
        {
            meta.userComment = comment;
            return this;
        }

        public ProjectMetaInformationBuilder SetDates(DateTime creationDate,
                                                    DateTime startDate, DateTime endDate, bool isFinished, int timeZoneBias = 0)
        {
            // timeZoneBias is in minutes and may be negative. A creation time of 08:00 with a bias
            // of 120 is stored as 10:00.
            meta.creationDate = creationDate.AddMinutes(timeZoneBias);
            meta.startDate = startDate.AddMinutes(timeZoneBias);
            // DateTime.MinValue stands for an end date that is not set. Adding a negative bias to
            // it would throw ArgumentOutOfRangeException, so it is stored unchanged.
            if (endDate > DateTime.MinValue)
            {
                /* adjust only if it is valid */
                meta.endDate = endDate.AddMinutes(timeZoneBias);
            }
            else /* otherwise it is anyway invalid in epoch or so that regardless of the offset it would be */
            {
                meta.endDate = endDate;
            }
            meta.isFinished = isFinished;
            return this;
        }

        public ProjectMetaInformationBuilder SetPaverId(string paverId,
            string operatorName, string crewId)
        {
            meta.paverId = paverId;
            meta.operatorName = operatorName;
            meta.crewId = crewId;
            return this;
        }

        public ProjectMetaInformationBuilder SetProjectStartRange(double startDistance, double endDistance)
        {
            // Unlike SetRange, this pair sets no total distance.
            meta.projectStartDistance = startDistance;
            meta.projectEndDistance = endDistance;
            return this;
        }

        public ProjectMetaInformationBuilder SetRange(double startDistance, double endDistance)
        {
            meta.startDistance = startDistance;
            meta.endDistance = endDistance;
            // The total is end minus start, with no check on order: 120 to 450 gives 330, and
            // swapped bounds give a negative total.
            meta.totalDistance = endDistance - startDistance;
            return this;
        }

        public ProjectMetaInformationBuilder SetVisibleSensors(bool[] visibleSensors)
        {
            // The array reference is stored as given, so later changes to the caller's array show
            // up in the working object.
            meta.displayedSensors = visibleSensors;
            return this;
        }

        public ProjectMetaInformationBuilder SetPavingWidthAndThickness(double pavingWidth, double layerThickness)
        {
            meta.pavingWidth = pavingWidth;
            meta.layerThickness = layerThickness;
            return this;
        }

        public ProjectMetaInformationBuilder SetStationData(int startStation, double startStationOffset, double stationDistance, bool stationsAscending)
        {
            meta.startStation = startStation;
            meta.startStationOffset = startStationOffset;
            meta.stationDistance = stationDistance;
            meta.stationsAscending = stationsAscending;
            return this;
        }

        public ProjectMetaInformationBuilder SetScreedData(double baseScreedWidth, double leftFixed, double rightFixed)
        {
            meta.screedWidthBase = baseScreedWidth;
            meta.screedWidthFixedLeft = leftFixed;
            meta.screedWidthFixedRight = rightFixed;
            return this;
        }

        public ProjectMetaInformationBuilder SetMarkers(IList<ProfileMarker> markers)
        {
            // ToArray copies the list into a new array, so later edits to the list do not reach
            // the metadata. A null list throws ArgumentNullException.
            meta.markers = markers.ToArray<ProfileMarker>();
            return this;
        }

        public ProjectMetaInformationBuilder SetPointsOfInterest(IList<PointOfInterest> pois)
        {
            // Points of interest are snapshotted the same way as markers in SetMarkers.
            meta.pointsOfInterest = pois.ToArray<PointOfInterest>();
            return this;
        }

        public ProjectMetaInformationBuilder SetFilterSetting(Boolean useFilter)
        {
            meta.useFilter = useFilter;
            return this;
        }

        public ProjectMetaInformationBuilder SetSegmentLength(double segmentLength)
        {
            meta.segmentLength = segmentLength;
            return this;
        }
        public ProjectMetaInformationBuilder SetSensorMetrics(double spotDistance)
        {
            meta.spotDistance = spotDistance;
            return this;
        }

        public ProjectMetaInformation Create()
        {
            return (ProjectMetaInformation)meta.Clone();
        }

        public static ProjectMetaInformation CreateEmpty()
        {
            // Bypasses the builder and returns a new ProjectMetaInformation that holds only its
            // default values.
            return new ProjectMetaInformation();
        }
    }
}
