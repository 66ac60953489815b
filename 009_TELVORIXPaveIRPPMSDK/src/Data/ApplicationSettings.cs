/*
 * Holds the application's user preferences in memory and stores them in a text file with one
 * NAME;VALUE line per setting. Load reads the file once and assigns fields directly, without
 * raising events, then repairs the thickness range. Most property setters call
 * fireSettingsChanged, which rewrites the whole file and then raises OnSettingsChanged. Between
 * SuspendEvents and ResumeEvents those calls are collected and delivered as one save and one
 * event. Filter levels, the last-used values and the quality-average flag save at once through
 * persist and raise no event. With a null file path, nothing is loaded or saved, and settings live
 * only in memory.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// Manages all settings of the application, such as:
    /// - specified color scheme
    /// - user preferences
    /// 
    /// For persitence purposes, all options are stored as semicolon separated lines of text:
    /// - NAME;VALUE
    /// 
    /// For booleans, values are encoded as "true" and "false"
    /// For doubles, double encoding is used
    /// </summary>
    public class ApplicationSettings
    {
        // constants for data and time format
        private const string DATE_FORMAT_STRING_GERMAN = "dd.MM.yyyy";
        /// <summary>
        /// DateFormatString chooses between this pattern and the German one according to
        /// dateFormatGerman.
        /// </summary>
        private const string DATE_FORMAT_STRING_ENGLISH = "MM/dd/yyyy";

        /// <summary>
        /// Used only to log load and save failures, which are otherwise swallowed.
        /// </summary>
        readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once in the constructor; null turns both Load and persist into no-ops.
        /// </summary>
        private readonly string filePath;

        /// <summary>
        /// The German culture writes and reads doubles with a decimal comma, so 0.05 becomes "0,05"
        /// and does not clash with the semicolon separator. Temperatures, thicknesses and the month
        /// date use this culture on both save and load, so the file reads back the same whatever
        /// the machine's culture is.
        /// </summary>
        readonly CultureInfo persistingCulture = new CultureInfo("de");

        // filter levels
        private const string FILTER_LEVEL_TAG = "filterlevel.";
        /// <summary>
        /// Keyed by filter type without the "filterlevel." prefix; persist adds the prefix and Load
        /// strips it.
        /// </summary>
        readonly Dictionary<string, int> filterLevels = new Dictionary<string, int>();

        // optional events (e.g., OnSettingsChanged)
        private bool eventsSuspended = false;
        /// <summary>
        /// Set when a change arrives while events are suspended, so ResumeEvents knows it must fire
        /// once.
        /// </summary>
        private bool eventsPending = false;
        /// <summary>
        /// Stays true across suspended changes: if any one of them asked for a reload, the single
        /// event raised later carries true. It is cleared only after an event has actually been
        /// raised.
        /// </summary>
        private bool pendingEventReloadRequired = false;
        /// <summary>
        /// Raised after the file has been saved, with the collected reload flag passed in
        /// SettingsChangedEventArgs.
        /// </summary>
        public event SettingsChangedEventHandler OnSettingsChanged;

        /// <summary>
        /// Does not read the file; call Load afterwards to replace the field defaults.
        /// </summary>
        public ApplicationSettings(string filePath = null)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// Suspension is one flag, not a counter, so a single ResumeEvents ends it even after
        /// several SuspendEvents calls.
        /// </summary>
        public void SuspendEvents()
        {
            eventsSuspended = true;
        }

        /// <summary>
        /// Fires only if something changed in the meantime; a suspend/resume pair with no changes
        /// neither saves nor raises an event.
        /// </summary>
        public void ResumeEvents()
        {
            eventsSuspended = false;

            if (eventsPending)
            {
                fireSettingsChanged();
            }
        }

        /// <summary>
        /// Setters call this after updating their field. While suspended it only records the
        /// change. Otherwise it saves first, then notifies, then clears both pending flags, so a
        /// handler that reads the file already sees the new values. Example: suspend, set
        /// IsBadSpotFilterActive (reload true) and UnitsMetric (reload false), then resume; this
        /// gives one save and one event with reload true.
        /// </summary>
        private void fireSettingsChanged(bool projectReloadRequired = false)
        {
            if (projectReloadRequired)
            {
                pendingEventReloadRequired = true;
            }

            if (eventsSuspended)
            {
                eventsPending = true;
                return;
            }

            persist();

            OnSettingsChanged?.Invoke(this, new SettingsChangedEventArgs(pendingEventReloadRequired));

            eventsPending = false;
            pendingEventReloadRequired = false;
        }

        /// <summary>
        /// Reads, validates, and assigns all settings from the settings file
        /// </summary>
        public void Load()
        {
            if (filePath == null)
            {
                return;
            }

            // Any exception ends reading at that line: a missing file, a line without a semicolon,
            // an unparsable value or an unknown scheme name. Values assigned before that line are
            // kept, later ones keep their defaults, and the error is logged.
            try
            {
                // The using block disposes the reader even when a parse throws partway through the
                // file.
                using (StreamReader sr = new StreamReader(filePath))
                {
                    while (!sr.EndOfStream)
                    {
                        var line = sr.ReadLine();
                        var values = line.Split(';');
                        // A line without ';' makes this index throw, which aborts the load as
                        // described above; any text after a second semicolon is ignored.
                        var value = values[1];

                        // Checked before the switch because the part after the prefix is
                        // open-ended. Example: "filterlevel.X;3" stores 3 under key "X".
                        if (values[0].StartsWith(FILTER_LEVEL_TAG))
                        {
                            var type = values[0].Substring(FILTER_LEVEL_TAG.Length);
                            filterLevels[type] = int.Parse(value);
                            continue;

                        }

                        // Names are matched case-sensitively. Unknown names fall through and are
                        // ignored, so a file with extra lines still loads.
                        switch (values[0])
                        {
                            case "tmin":
                                profileMinTemperature = double.Parse(value, persistingCulture);
                                break;
                            case "tmax":
                                profileMaxTemperature = double.Parse(value, persistingCulture);
                                break;
                            case "dmin":
                                profileMinThickness = double.Parse(value, persistingCulture);
                                break;
                            case "dmax":
                                profileMaxThickness = double.Parse(value, persistingCulture);
                                break;

                            case "schema":
                                // ColorScheme.Parse accepts only "Iron" or "Rainbow" and throws
                                // ArgumentException for any other name, which ends the load.
                                colorScheme = ColorScheme.Parse(value);
                                break;

                            case "metric":
                                // bool.Parse ignores case, so the "True" and "False" that persist
                                // writes read back correctly.
                                unitsMetric = bool.Parse(value);
                                break;

                            case "time24h":
                                timeFormat24h = bool.Parse(value);
                                break;

                            case "dateGerman":
                                dateFormatGerman = bool.Parse(value);
                                break;

                            case "badSpotFilter":
                                badSpotfilterActive = bool.Parse(value);
                                break;

                            case "distanceHovering":
                                distanceHoveringActive = bool.Parse(value);
                                break;

                            case "gpsPostProcessing":
                                useGpsPostProcessing = bool.Parse(value);
                                break;

                            case "gpsSmoothing":
                                isGpsSmoothed = bool.Parse(value);
                                break;

                            case "qualityAverageVisible":
                                isQualityAverageVisible = bool.Parse(value);
                                break;

                            case "lastUsedExport":
                                lastUsedExport = value;
                                break;

                            case "lastUsedFleet":
                                lastUsedFleetFetch = value;
                                break;

                            case "lastUsedReportCreator":
                                lastUsedReportCreator = value;
                                break;

                            case "lastUsedReportSegmentLength":
                                lastUsedReportSegmentLength = double.Parse(value);
                                break;

                            case "lastUsedMonthFetch":
                                // Parsed with the same German culture that persist uses to write
                                // the date.
                                lastUsedMonthFetch = DateTime.Parse(value, persistingCulture);
                                break;

                            case "interpolate":
                                interpolateProfile = bool.Parse(value);
                                break;

                            case "showStations":
                                stationsVisible = bool.Parse(value);
                                break;

                            case "profileDetailsVisible":
                                profileDetailsVisible = bool.Parse(value);
                                break;

                            case "profileDistanceVisible":
                                profileDistanceVisible = bool.Parse(value);
                                break;

                            case "profileGpsVisible":
                                profileGpsVisible = bool.Parse(value);
                                break;

                            case "profileStationVisible":
                                profileStationVisible = bool.Parse(value);
                                break;

                            case "profile.tooltip.visible":
                                toolTipVisible = bool.Parse(value);
                                break;

                            case "profile.tooltip.distance":
                                toolTipDistanceVisible = bool.Parse(value);
                                break;

                            case "profile.tooltip.gps":
                                toolTipGpsVisible = bool.Parse(value);
                                break;

                            case "profile.tooltip.station":
                                toolTipStationVisible = bool.Parse(value);
                                break;

                            case "profile.tooltip.time":
                                toolTipTimeStampVisible = bool.Parse(value);
                                break;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not load application settings");
            }

            // Runs even when reading failed, so the thickness range never ends up empty or
            // inverted. Example: dmin 0.05 and dmax 0.05 from the file give a maximum of 0.06. The
            // field is assigned directly, so no event or save is triggered.
            if (profileMaxThickness <= ProfileMinThickness)
            {
                profileMaxThickness = ProfileMinThickness + 0.01;
            }
        }

        /// <summary>
        /// Overwrite application data file with current settings
        /// </summary>
        private void persist()
        {
            // Without a path nothing is written, and changes stay in memory only.
            if (filePath == null)
            {
                return;
            }

            try
            {
                // Opened with append false, so every call rewrites the whole file from the current
                // fields instead of updating single lines.
                using (StreamWriter sw = new StreamWriter(filePath, false))
                {
                    // The temperature and thickness bounds are formatted with persistingCulture to
                    // match the parsing in Load.
                    sw.WriteLine(string.Format(persistingCulture, "{0};{1}", "tmin", profileMinTemperature));
                    sw.WriteLine(string.Format(persistingCulture, "{0};{1}", "tmax", profileMaxTemperature));
                    sw.WriteLine(string.Format(persistingCulture, "{0};{1}", "dmin", profileMinThickness));
                    sw.WriteLine(string.Format(persistingCulture, "{0};{1}", "dmax", profileMaxThickness));

                    // Stores the scheme's Name, which is the same string ColorScheme.Parse expects
                    // when reading it back.
                    sw.WriteLine(string.Format("{0};{1}", "schema", colorScheme.Name));

                    // Booleans use default formatting, which produces "True" or "False".
                    sw.WriteLine(string.Format("{0};{1}", "metric", unitsMetric));
                    sw.WriteLine(string.Format("{0};{1}", "time24h", timeFormat24h));
                    sw.WriteLine(string.Format("{0};{1}", "dateGerman", dateFormatGerman));
                    sw.WriteLine(string.Format("{0};{1}", "badSpotFilter", badSpotfilterActive));
                    sw.WriteLine(string.Format("{0};{1}", "distanceHovering", distanceHoveringActive));
                    sw.WriteLine(string.Format("{0};{1}", "interpolate", interpolateProfile));
                    sw.WriteLine(string.Format("{0};{1}", "showStations", stationsVisible));
                    sw.WriteLine(string.Format("{0};{1}", "gpsPostProcessing", useGpsPostProcessing));
                    sw.WriteLine(string.Format("{0};{1}", "gpsSmoothing", isGpsSmoothed));
                    sw.WriteLine(string.Format("{0};{1}", "qualityAverageVisible", isQualityAverageVisible));

                    sw.WriteLine(string.Format("{0};{1}", "lastUsedExport", lastUsedExport));
                    sw.WriteLine(string.Format("{0};{1}", "lastUsedReportCreator", lastUsedReportCreator));
                    sw.WriteLine(string.Format("{0};{1}", "lastUsedReportSegmentLength", lastUsedReportSegmentLength));
                    sw.WriteLine(string.Format("{0};{1}", "lastUsedFleet", lastUsedFleetFetch));
                    // Formatted with the German culture to match DateTime.Parse in Load.
                    sw.WriteLine(string.Format(persistingCulture, "{0};{1}", "lastUsedMonthFetch", lastUsedMonthFetch));

                    sw.WriteLine(string.Format("{0};{1}", "profileDetailsVisible", profileDetailsVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profileDistanceVisible", profileDistanceVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profileGpsVisible", profileGpsVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profileStationVisible", profileStationVisible));

                    sw.WriteLine(string.Format("{0};{1}", "profile.tooltip.visible", toolTipVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profile.tooltip.distance", toolTipDistanceVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profile.tooltip.gps", toolTipGpsVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profile.tooltip.station", toolTipStationVisible));
                    sw.WriteLine(string.Format("{0};{1}", "profile.tooltip.time", toolTipTimeStampVisible));

                    // persist Filter levels
                    foreach (var config in filterLevels)
                    {
                        // Written last, one line per filter type, in the dictionary's enumeration
                        // order.
                        sw.WriteLine("{0}{1};{2}", FILTER_LEVEL_TAG, config.Key, config.Value);
                    }
                }
            }
            catch (Exception e)
            {
                // Save errors are logged and swallowed. The in-memory values stay changed, and
                // fireSettingsChanged still raises OnSettingsChanged afterwards.
                logger.Error(e, "Could not save application settings");
            }
        }

        #region Profile color configuration

        private double profileMinTemperature;
        /// <summary>
        /// value at which the temperature color scheme begins
        /// </summary>
        public double ProfileMinTemperature
        {
            get { return profileMinTemperature; }
            set
            {
                profileMinTemperature = value;
                fireSettingsChanged();
            }
        }

        private double profileMaxTemperature;
        /// <summary>
        /// value at which the temperature color scheme ends
        /// </summary>
        public double ProfileMaxTemperature
        {
            get { return profileMaxTemperature; }
            set
            {
                profileMaxTemperature = value;
                fireSettingsChanged();
            }
        }

        /// <summary>
        /// Default minimum thickness, used until Load reads a dmin line.
        /// </summary>
        private double profileMinThickness = 0.05;
        /// <summary>
        /// value at which the density color scheme begins
        /// </summary>
        public double ProfileMinThickness
        {
            get { return profileMinThickness; }
            set { profileMinThickness = value; fireSettingsChanged(); }
        }

        /// <summary>
        /// Default maximum (0.0525), just above the default minimum, so the range starts out
        /// positive.
        /// </summary>
        private double profileMaxThickness = (0.05 + 0.0025);
        /// <summary>
        /// value at which the color scheme ends
        /// </summary>
        public double ProfileMaxThickness
        {
            get { return profileMaxThickness; }
            set { profileMaxThickness = value; fireSettingsChanged(); }
        }

        /// <summary>
        /// Iron is used until Load reads a schema line.
        /// </summary>
        private ColorScheme colorScheme = ColorScheme.Iron;
        public ColorScheme ColorScheme
        {
            get { return colorScheme; }
            set
            {
                colorScheme = value;
                fireSettingsChanged();
                return;
            }
        }

        #endregion

        #region Format configuration
        private bool unitsMetric;
        /// <summary>
        /// True if metric units are to be used, false for imperial units
        /// </summary>
        public bool UnitsMetric
        {
            get { return unitsMetric; }
            set
            {
                unitsMetric = value;
                fireSettingsChanged();
            }
        }

        private bool timeFormat24h = true;
        /// <summary>
        /// True if 24h format is to be used, false if am/pm format is required
        /// </summary>
        public bool IsTimeFormat24h
        {
            get { return timeFormat24h; }
            set
            {
                timeFormat24h = value;
                fireSettingsChanged();
            }
        }

        // true if date format is german (dd.mm.yyyy), false if us (mm/dd/yyyy)
        private bool dateFormatGerman = true;
        /// <summary>
        /// True if german format is to be used, false for us format
        /// </summary>
        public bool IsDateFormatGerman
        {
            get { return dateFormatGerman; }
            set
            {
                dateFormatGerman = value;
                fireSettingsChanged();
            }
        }

        /// <summary>
        /// returns date format string based on active setting
        /// </summary>
        public string DateFormatString
        {
            get
            {
                // Example: true gives "dd.MM.yyyy", false gives "MM/dd/yyyy".
                return dateFormatGerman ? DATE_FORMAT_STRING_GERMAN :
                    DATE_FORMAT_STRING_ENGLISH;
            }
        }

        #endregion

        #region Profile filters

        private bool badSpotfilterActive = false;
        /// <summary>
        /// True if spot filter for distance outliers is active
        /// </summary>
        public bool IsBadSpotFilterActive
        {
            get { return badSpotfilterActive; }
            set
            {
                // Setting the value it already holds neither saves nor notifies.
                if (badSpotfilterActive != value)
                {
                    badSpotfilterActive = value;
                    // Passing true marks the resulting event as needing a project reload.
                    fireSettingsChanged(true);
                }
            }
        }

        private bool distanceHoveringActive;
        /// <summary>
        /// True if distance hovering filter active
        /// </summary>
        public bool IsDistanceHoveringActive
        {
            get { return distanceHoveringActive; }
            set
            {
                // Same change check as the bad-spot filter, but here the event asks for no reload.
                if (distanceHoveringActive != value)
                {
                    distanceHoveringActive = value;
                    fireSettingsChanged(false);
                }
            }
        }

        private bool interpolateProfile = true;
        /// <summary>
        /// True if profile data is to be interpolated
        /// </summary>
        public bool IsProfileInterpolated
        {
            get { return interpolateProfile; }
            set
            {
                interpolateProfile = value;
                fireSettingsChanged();
            }
        }

        private bool stationsVisible = true;
        /// <summary>
        /// True if station markers are visible
        /// </summary>
        public bool IsStationsVisible
        {
            get { return stationsVisible; }
            set
            {
                stationsVisible = value;
                fireSettingsChanged();
            }
        }

        private bool profileDetailsVisible = true;
        public bool IsProfileDetailsVisible
        {
            get { return profileDetailsVisible; }
            set
            {
                profileDetailsVisible = value;
                fireSettingsChanged();
            }
        }

        private bool profileDistanceVisible = true;
        public bool IsProfileDistanceVisible
        {
            get { return profileDistanceVisible; }
            set
            {
                profileDistanceVisible = value;
                fireSettingsChanged();
            }
        }
        private bool profileGpsVisible = true;
        public bool IsProfileGpsVisible
        {
            get { return profileGpsVisible; }
            set
            {
                profileGpsVisible = value;
                fireSettingsChanged();
            }
        }
        private bool profileStationVisible = true;
        public bool IsProfileStationVisible
        {
            get { return profileStationVisible; }
            set
            {
                profileStationVisible = value;
                fireSettingsChanged();
            }
        }

        private bool toolTipVisible = true;
        public bool IsToolTipVisible
        {
            get { return toolTipVisible; }
            set
            {
                toolTipVisible = value;
                fireSettingsChanged();
            }
        }
        private bool toolTipDistanceVisible = true;
        public bool IsToolTipDistanceVisible
        {
            get { return toolTipDistanceVisible; }
            set
            {
                toolTipDistanceVisible = value;
                fireSettingsChanged();
            }
        }
        private bool toolTipGpsVisible = true;
        public bool IsToolTipGpsVisible
        {
            get { return toolTipGpsVisible; }
            set
            {
                toolTipGpsVisible = value;
                fireSettingsChanged();
            }
        }
        private bool toolTipStationVisible = true;
        public bool IsToolTipStationVisible
        {
            get { return toolTipStationVisible; }
            set
            {
                toolTipStationVisible = value;
                fireSettingsChanged();
            }
        }
        private bool toolTipTimeStampVisible = true;
        public bool IsToolTipTimeStampVisible
        {
            get { return toolTipTimeStampVisible; }
            set
            {
                toolTipTimeStampVisible = value;
                fireSettingsChanged();
            }
        }

        private bool useGpsPostProcessing = false;
        /// <summary>
        /// True if analyse logfiles are to use GPS post processing during import
        /// </summary>
        public bool IsGpsPostProcessingUsed
        {
            get { return useGpsPostProcessing; }
            set
            {
                useGpsPostProcessing = value;
                fireSettingsChanged();
            }
        }

        // true if using GPS smoothing for data analysis
        private bool isGpsSmoothed = false;

        /// <summary>
        /// True if calculating GPS smoothing for data analysis
        /// </summary>
        public bool IsGpsSmoothed
        {
            get { return isGpsSmoothed; }
            set
            {
                isGpsSmoothed = value;
                fireSettingsChanged();
            }
        }
        /// <summary>
        /// True if quality average to be shown instead of number of satelites 
        /// </summary>
        private bool isQualityAverageVisible = false;
        /// <summary>
        /// Unlike the other flags, this setter saves directly and does not raise OnSettingsChanged.
        /// It saves even while events are suspended.
        /// </summary>
        public bool IsQualityAverageVisible
        {
            get { return isQualityAverageVisible; }
            set { isQualityAverageVisible = value; persist(); }
        }

        /// <summary>
        /// Provides access to the current filter level for a given filter type
        /// </summary>
        /// <param name="type">The type of filter for which the level is requested</param>
        /// <returns>The current filter level for the given type, or 0 if not yet set</returns>
        public int GetFilterLevel(string type)
        {
            // An unknown type reads as 0, and nothing is added to the dictionary.
            if (filterLevels.ContainsKey(type))
            {
                return filterLevels[type];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets the current filter level for a given filter type
        /// </summary>
        /// <param name="type">The filter type for which to set the level</param>
        /// <param name="value">The current filter level</param>
        public void SetFilterLevel(string type, int value)
        {
            // Saves at once, ignoring suspension, and raises no event; a new type adds one more
            // line to the file.
            filterLevels[type] = value;
            persist();
        }
        #endregion

        #region Last Used

        private string lastUsedExport;
        /// <summary>
        ///  Last Used export type
        /// </summary>
        public string LastUsedExport
        {
            get { return lastUsedExport; }
            // Each last-used value saves directly on every set, with no change check and no event.
            set { lastUsedExport = value; persist(); }
        }


        private string lastUsedFleetFetch;
        /// <summary>
        /// Last Used Fleet file fetch type
        /// </summary>
        public string LastUsedFleetFetch
        {
            get { return lastUsedFleetFetch; }
            set { lastUsedFleetFetch = value; persist(); }
        }

        private string lastUsedReportCreator;
        /// <summary>
        /// last used report creator file 
        /// </summary>
        public string LastUsedReportCreator
        {
            get { return lastUsedReportCreator; }
            set { lastUsedReportCreator = value; persist(); }
        }

        private double lastUsedReportSegmentLength;
        /// <summary>
        /// last used report segment length 
        /// </summary>
        public double LastUsedReportSegmentLength
        {
            get { return lastUsedReportSegmentLength; }
            set { lastUsedReportSegmentLength = value; persist(); }
        }

        private DateTime lastUsedMonthFetch;
        /// <summary>
        /// last used month for fleet fetch 
        /// </summary>
        public DateTime LastUsedMonthFetch
        {
            get { return lastUsedMonthFetch; }
            set { lastUsedMonthFetch = value; persist(); }
        }

        #endregion

        #region PaveMobil 

        private DataMode dataMode;
        /// <summary>
        /// Defines current mode of data set
        /// </summary>
        public DataMode DataMode
        {
            get { return dataMode; }
            // DataMode is not among the lines that Load reads or persist writes, so it starts at
            // its default on every run.
            set { dataMode = value; fireSettingsChanged(); persist(); }
        }
        #endregion
    }
}
