using System;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Model
{
    /// <summary>
    /// Factory defaults of the program: analysis thresholds, paver stop handling, the default
    /// window layout and the features this build offers. Distances in m, temperatures in °C.
    /// </summary>
    public class DefaultParameters
    {
        private static DefaultParameters instance;

        public static DefaultParameters GetInstance()
        {
            return instance ?? (instance = new DefaultParameters());
        }

        private DefaultParameters() { }

        /// <summary>
        /// Dock layout (DockPanelSuite XML) of the default view.
        /// </summary>
        public string DefaultViewConfig => global::TELVORIX.PaveIR.PPM.Properties.Resources.DockPanel_DefaultSettings;

        public ColorScheme ColorScheme => ColorScheme.Iron;
        public double TemperatureRangeMinimum => 80.0;
        public double TemperatureRangeMaximum => 180.0;
        public double TemperatureClassWidth => 5.0;
        /// <summary>
        /// Differential above which a segment counts as moderately segregated (as SegregationAnalyzer).
        /// </summary>
        public double TemperatureThresholdModerate => 13.9;
        public double TemperatureThresholdSevere => 27.8;
        /// <summary>
        /// 150 ft, the Tex-244-F segment.
        /// </summary>
        public double LengthSegment => 45.72;
        public TimeSpan DurationPaverStop => TimeSpan.FromSeconds(60);
        public TimeSpan DurationPaverStopNextDay => TimeSpan.FromHours(8);
        public double LengthIgnoredAheadOfPaverStop => 0.61;
        public double LengthIgnoredBehindPaverStop => 2.44;
        /// <summary>
        /// Rows on each side that the bad-spot filter looks at.
        /// </summary>
        public int BadSpotFilterWidth => 3;

        public bool IsBadSpotfilterEnabled => true;
        public bool IsDownloadFromTelvorixEnabled => true;
        public bool IsSensorsIgnorable => true;
        public bool IsMarkerModeEnabled => true;
        public bool IsGpsLocationInputEnabled => true;
        public bool IsLastOpenedProjectsEnabled => true;
        public bool IsPaveTMEnabled => true;
        public bool IsGoogleMapsProviderEnabled => true;
        public bool IsQualityIndicatorEnabled => true;
        public bool IsBmviReportEnabled => true;
        public bool IsJalrebexReportEnabled => true;
        public bool IsLordazoReportEnabled => true;
        public bool IsTexReportEnabled => true;
    }
}
