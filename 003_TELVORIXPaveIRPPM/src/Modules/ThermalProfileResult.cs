/*
 * Holds analysis results for thermal profiles, and both types here are marked obsolete.
 * ThermalProfileResult describes one profile between a beginning and an ending sample row, with
 * its temperature range, analysed spots, segregated locations and two status flags.
 * SegregatedLocation groups sample spots marked hot or cold and derives its hottest and coldest
 * spot and its extent along the distance and across the sensor index. Values are filled through
 * internal setters and the exposed lists, so results are built inside this assembly and read
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Modules
{
    /// <summary>
    /// Result of a single thermal profile
    /// </summary>
    [Obsolete]
    public class ThermalProfileResult
    {
        private readonly SDK.ISampleRow _ProfileBeginning;
        public SDK.ISampleRow ProfileEnding => _ProfileEnding;
        public SDK.ISampleRow ProfileBeginning => _ProfileBeginning;

        /// <summary>
        /// Stations are computed on each read, by passing the beginning and ending rows' distances
        /// to the logfile.
        /// </summary>
        public double ProfileStartStation => _Logfile.GetStation(_ProfileBeginning.Distance);
        public double ProfileEndStation => _Logfile.GetStation(_ProfileEnding.Distance);

        private readonly SDK.ISampleRow _ProfileEnding;

        private double _TemperatureMax;
        private double _TemperatureMin;
        /// <summary>
        /// Both temperatures stay 0 until SetTemperatures is called, so the differential reads 0
        /// before that.
        /// </summary>
        public double TemperatureDifferential => _TemperatureMax - _TemperatureMin;
        public double TemperatureMin => _TemperatureMin;
        public double TemperatureMax => _TemperatureMax;

        private bool _CoveredByPaverStops;
        private bool _NoSensorsAnalysed;

        public bool CoveredByPaverStops => _CoveredByPaverStops;
        public bool NoSensorsAnalysed => _NoSensorsAnalysed;

        private readonly List<SDK.ISampleSpot> _AnalysedSpots;
        public List<SDK.ISampleSpot> AnalysedSpots => _AnalysedSpots;
        
        private readonly List<SegregatedLocation> _SegregatedLocations;
        public List<SegregatedLocation> SegregatedLocations => _SegregatedLocations;



        private readonly SDK.ILogfileV4 _Logfile;

        internal ThermalProfileResult(SDK.ISampleRow beginning, SDK.ISampleRow ending, SDK.ILogfileV4 logfile)
        {
            _ProfileBeginning = beginning;
            _ProfileEnding = ending;
            _AnalysedSpots = new List<SDK.ISampleSpot>();
            _SegregatedLocations = new List<SegregatedLocation>();
            _Logfile = logfile;
        }

       
        /// <summary>
        /// Both flags can only be switched on; nothing here resets them.
        /// </summary>
        internal void SetCoveredByPaverStops()
        {
            _CoveredByPaverStops = true;
        }

        internal void SetNoSensorsAnalysed()
        {
            _NoSensorsAnalysed = true;
        }

        internal void SetTemperatures(double maxTemp, double minTemp)
        {
            _TemperatureMax = maxTemp;
            _TemperatureMin = minTemp;
        }
    }

    /// <summary>
    /// A single segregated location
    /// </summary>
    [Obsolete]
    public class SegregatedLocation
    {
        public static readonly double MaxSampleSpotDistance = 0.3048;
        public static readonly double MaxWidth = 5;
        private readonly List<SDK.ISampleSpot> _SpotList;
        public SDK.ISampleSpot OuterLeft => _OuterLeft;

        public SDK.ISampleSpot OuterRight => _OuterRight;

        public SDK.ISampleSpot FarProjectStart => _FarProjectStart;

        public SDK.ISampleSpot NearProjectStart => _NearProjectStart;
        public List<SDK.ISampleSpot> SpotList
        {
            get { return _SpotList; }
        }
        private readonly bool _IsHotLocation;
        public bool IsHotLocation => _IsHotLocation;


        private SDK.ISampleSpot _OuterLeft;
        private SDK.ISampleSpot _OuterRight;
        private SDK.ISampleSpot _NearProjectStart;
        private SDK.ISampleSpot _FarProjectStart;

        internal SegregatedLocation(bool isHot)
        {
            _SpotList = new List<SDK.ISampleSpot>();
            _IsHotLocation = isHot;
        }

        /// <summary>
        /// Returns the first spot with the highest IRValue; null for an empty list or when no value
        /// exceeds -1000.
        /// </summary>
        public SDK.ISampleSpot GetMaxTemperatureSpot()
        {
            SDK.ISampleSpot maxSpot = null;
            var maxTemp = -1000.0f;
            foreach (var spot in _SpotList)
            {
                if (spot.IRValue > maxTemp)
                {
                    maxSpot = spot;
                    maxTemp = spot.IRValue;
                }
            }
            return maxSpot;
        }

        /// <summary>
        /// Mirrors GetMaxTemperatureSpot: returns the first spot with the lowest IRValue, or null
        /// when the list is empty or no value is below 1000.
        /// </summary>
        public SDK.ISampleSpot GetMinTemperatureSpot()
        {
            SDK.ISampleSpot minSpot = null;
            var minTemp = 1000.0f;
            foreach (var spot in _SpotList)
            {
                if (spot.IRValue < minTemp)
                {
                    minSpot = spot;
                    minTemp = spot.IRValue;
                }
            }
            return minSpot;
        }

        /// <summary>
        /// Recomputes the four cached boundary spots from SpotList and must be called again after
        /// the list changes. Near and far compare the spot's row distance, while outer left and
        /// right compare the spot index. Strict comparisons keep the first spot on ties, and an
        /// empty list leaves all four null.
        /// </summary>
        public void CalculateBoundary()
        {
            _NearProjectStart = null;
            _FarProjectStart = null;
            _OuterLeft = null;
            _OuterRight = null;

            var minStart = double.MaxValue;
            var maxStart = double.MinValue;

            // maxIndex starts at -1, so any spot with index 0 or more can become OuterRight.
            var minIndex = double.MaxValue;
            double maxIndex = -1;
            foreach (var spot in _SpotList)
            {
                if (spot.SampleRow.Distance < minStart)
                {
                    minStart = spot.SampleRow.Distance;
                    _NearProjectStart = spot;
                }
                if (spot.SampleRow.Distance > maxStart)
                {
                    maxStart = spot.SampleRow.Distance;
                    _FarProjectStart = spot;
                }

                if (spot.Index < minIndex)
                {
                    minIndex = spot.Index;
                    _OuterLeft = spot;
                }
                if (spot.Index > maxIndex)
                {
                    maxIndex = spot.Index;
                    _OuterRight = spot;
                }
            }
        }

       
    }
}
