/*
 * Maps a station number to a distance in meters on the axis of one reference logfile. The origin
 * is that logfile's start station and the distance of its first sample row, and the scale is its
 * station spacing.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using System;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business
{
    class DistanceStationConverter
    {
        private readonly double _startStation;
        private readonly double _startDistance;
        private readonly double _stationDistance;

        public DistanceStationConverter(SDK.ILogfileV4 logFile)
        {
            // With a zero spacing every station would map to the start distance, so construction
            // fails at once.
            if (logFile.StationDistance == 0)
            {
                throw new ArgumentException("Station distance must not be zero");
            }
            _startStation = logFile.StartStation;
            // First() throws if the reference logfile has no sample rows.
            _startDistance = logFile.Data.First().Distance;
            _stationDistance = logFile.StationDistance; // in meter
        }

        public double GetDistanceByStation(double station, StationOrder order)
        {
            // Example: start station 10, spacing 20 m, station 12.5 gives a 50 m change, added to
            // the start distance for ascending order and subtracted for descending.
            double distanceChangeInMeter = (station - _startStation) * _stationDistance;
            //Note: _startStation is assumed to be the station with the smallest distance
            double distanceInMeter;
            switch (order)
            {
                case StationOrder.Ascending:
                    distanceInMeter = _startDistance + distanceChangeInMeter;
                    break;
                case StationOrder.Descencing:
                    distanceInMeter = _startDistance - distanceChangeInMeter;
                    break;
                default:
                    throw new NotImplementedException($"StationOrder {order} is not implemented");
            }
            return distanceInMeter;
        }
    }
}
