using System.Collections.Generic;
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class SegregationResult
    {
        #region public members

        /// <summary>
        /// Used for consistency analysis/comparison
        /// </summary>
        public bool IsModerateSegregation;
        /// <summary>
        /// Used for consistency analysis/comparison
        /// </summary>
        public bool IsSevereSegregation;
        /// <summary>
        /// TemperatureDifferential excluding outliers
        /// </summary>
        public ushort TemperatureDifferential;
        /// <summary>
        /// In tenths of a degree C
        /// </summary>
        public short MaxTemperature;
        /// <summary>
        /// In tenths of a degree C
        /// </summary>
        public short MinTemperature;
        /// <summary>
        /// in meter from start of the session
        /// </summary>
        public double BeginningLocation;
        /// <summary>
        /// In metres, from the segment length setting in centimetres.
        /// </summary>
        public double SegmentLength;
        /// <summary>
        /// True if this segment is being covered by paver stops
        /// </summary>
        public bool CoveredByPaverStops;
        /// <summary>
        /// There are no sensors on mat to form a good segment to analyze
        /// </summary>
        public bool NoSensorsToAnalyse;
        /// <summary>
        /// The number of this segment within the session
        /// </summary>
        public int SegmentIndex;
        /// <summary>
        /// Count after the coldest and hottest spots are trimmed.
        /// </summary>
        public int NumberOfSpotsAnalysed;
        /// <summary>
        /// True if we had enough spots on mat to analyze the segment
        /// </summary>
        public bool IsEvaluated;

        #region List<ThermalSpot> AnalysedSpots

        /// <summary>
        /// A list of all spots evaluated in this segment
        /// </summary>
        public List<ThermalSpot> AnalysedSpots;

        #endregion //List<ThermalSpot> AnalysedSpots


        #region List<HotLocations> HotLocations

        public List<HotLocation> HotLocations;

        #endregion

        #endregion //public members


        public AnalysisVariables AnalysisVariables;
        public ThermalRow FirstRow;
        public ThermalRow LastRow;
    }
}
