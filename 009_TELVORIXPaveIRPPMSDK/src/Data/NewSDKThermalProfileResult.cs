/*
 * Collects the outcome of analysing one thermal profile stretch, bounded by a beginning row and an
 * ending row. It holds analysed spots, segregated locations, the temperature extremes and two
 * status flags. Both lists are created empty and handed out by reference, so callers fill them
 * directly. The flags can only be set and never cleared. Station values are recomputed on each
 * read from the project's meta information at the rows' distances.
 */
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class NewSDKThermalProfileResult
    {
        readonly ProfileRow _ProfileBeginning;
        readonly ProfileRow _ProfileEnding;

        double _TemperatureMax;
        double _TemperatureMin;
        bool _CoveredByPaverStops;
        bool _NoSensorsAnalysed;

        readonly List<ThermalSpot> _AnalysedSpots;
        readonly List<NewSDKSegregatedLocation> _SegregatedLocations;

        public List<NewSDKSegregatedLocation> SegregatedLocations
        {
            get { return _SegregatedLocations; }
        }
        public List<ThermalSpot> AnalysedSpots
        {
            get { return _AnalysedSpots; }
        }

        public bool NoSensorsAnalysed
        {
            get { return _NoSensorsAnalysed; }
        }
        public bool CoveredByPaverStops
        {
            get { return _CoveredByPaverStops; }
        }

        public double TemperatureMin
        {
            get { return _TemperatureMin; }
        }

        public double TemperatureMax
        {
            get { return _TemperatureMax; }
        }

        /// <summary>
        /// Computed on every read from the stored extremes; for example, 160 and 130 give 30.
        /// </summary>
        public double TemperatureDifferential
        {
            get { return _TemperatureMax - _TemperatureMin; }
        }

        public ProfileRow ProfileEnding
        {
            get { return _ProfileEnding; }
        }
        public ProfileRow ProfileBeginning
        {
            get { return _ProfileBeginning; }
        }

        readonly IProjectDataProvider project;

        /// <summary>
        /// Each read calls GetStationAtDistance again with the beginning row's distance; nothing is
        /// cached.
        /// </summary>
        public double ProfileStartStation
        {
            get { return project.MetaInformation.GetStationAtDistance(_ProfileBeginning.Distance); }
        }

        public double ProfileEndStation
        {
            get { return project.MetaInformation.GetStationAtDistance(_ProfileEnding.Distance); }
        }

        /// <summary>
        /// The provider passed as logfile is kept only for the station lookups; the boundary rows
        /// are stored as given.
        /// </summary>
        public NewSDKThermalProfileResult(ProfileRow beginning, ProfileRow ending, IProjectDataProvider logfile)
        {
            _ProfileBeginning = beginning;
            _ProfileEnding = ending;

            _AnalysedSpots = new List<ThermalSpot>();
            _SegregatedLocations = new List<NewSDKSegregatedLocation>();

            this.project = logfile;
        }

        /// <summary>
        /// This flag and NoSensorsAnalysed start false and have no reset.
        /// </summary>
        public void SetCoveredByPaverStops()
        {
            _CoveredByPaverStops = true;
        }
        public void SetNoSensorsAnalysed()
        {
            _NoSensorsAnalysed = true;
        }

        /// <summary>
        /// Takes the maximum first and the minimum second, the reverse of the usual min/max order;
        /// swapped arguments make TemperatureDifferential negative.
        /// </summary>
        public void SetTemperatures(double maxTemp, double minTemp)
        {
            this._TemperatureMax = maxTemp;
            this._TemperatureMin = minTemp;
        }
    }
}
