/*
 * Builds the multi-page paving thermal report. BuildReport first sets up unit converters, date
 * formats and the temperature-scale labels and image, and asks the user whether to print only the
 * filtered range, who the author is and how long a segment is. It then renders a title page, three
 * or four numbered summary pages and, for each distance segment, one or more profile pages plus
 * optional segregation table pages. The converters, formats and scale values live in fields and
 * are read by every drawing helper afterwards, so those helpers only work after BuildReport has
 * set them. Every position and size is a fraction of the page, with 0 to 1 spanning its width and
 * height. Every page gets the same decorator, which draws the frame, the title band, the logo, the
 * title and the page number.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.ReportBuilders.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Derives from MarshalByRefObject, so a caller in another application domain reaches this
    /// instance through a proxy. An Abort call from such a caller sets the flag that a running
    /// BuildReport checks before each segment.
    /// </summary>
    [Serializable]
    public class TelvorixStandardReport : MarshalByRefObject, IReportBuilder
    {
        /// <summary>
        /// Appears in ReportName, giving "Pave-IR Report (v2004)". It is protected, so derived
        /// reports can reuse it in their own names.
        /// </summary>
        protected const int VERSION = 2004;

        /// <summary>
        /// Left edge of the title page's category column. Labels start at OFFSET_H_LABEL_TITLE
        /// (0.1) and values at OFFSET_H_VALUE_TITLE (0.3); PrintTitlePageLine uses all three.
        /// </summary>
        private const float OFFSET_H_CATEGORY_TITLE = 0.01f;
        private const float OFFSET_H_LABEL_TITLE = 0.1f;
        /// <summary>
        /// Segment pages have only two text columns, labels at 0.01 and values at 0.14. Both lie
        /// inside the left-third meta area.
        /// </summary>
        private const float OFFSET_H_LABEL_SEGMENT = 0.01f;
        private const float OFFSET_H_VALUE_TITLE = 0.3f;
        private const float OFFSET_H_VALUE_SEGMENT = 0.14f;
        /// <summary>
        /// Title page rows start at 0.05 and step by LINE_HEIGHT, so row 17, the comment row, sits
        /// at 0.05 + 17 × 0.015 = 0.305.
        /// </summary>
        private const float OFFSET_V_TEXT_TITLE = 0.05f;
        /// <summary>
        /// Row pitch shared by the title page and segment pages. Segment rows start at
        /// SEGMENT_HEADER_HEIGHT instead, so the last one used, row 18, sits at 0.2 + 18 × 0.015 =
        /// 0.47, inside the meta area that ends at 0.5.
        /// </summary>
        private const float LINE_HEIGHT = 0.015f;
        /// <summary>
        /// createDefaultDiagram passes this and CHART_AXIS_HEIGHT to every diagram as the widths of
        /// both y axes and the height of the x axis.
        /// </summary>
        private const float CHART_AXIS_WIDTH = 0.05f;
        private const float CHART_AXIS_HEIGHT = 0.03f;
        /// <summary>
        /// Upper bound on the number of distance labels under a profile.
        /// findSuitableDistanceAxisIterationStep keeps the first 1, 2 or 5 times a power of ten
        /// that gives fewer steps than this over the total distance.
        /// </summary>
        private const int CHART_AXIS_MAX_TICKS = 10;
        /// <summary>
        /// Height of the band under a profile image that holds the distance labels and the axis
        /// caption.
        /// </summary>
        private const float PROFILE_DISTANCE_AXIS_HEIGHT = 0.03f;
        /// <summary>
        /// Size of the profile strip on summary pages. PROFILE_SUMMARY_BOUNDS places it from x 0.05
        /// to 0.95, below the title band.
        /// </summary>
        private const float PROFILE_SUMMARY_HEIGHT = 0.15f;
        private const float PROFILE_SUMMARY_WIDTH = 0.9f;
        /// <summary>
        /// Segment pages split at y 0.2: a full-width header band above, and the meta/map/arrow
        /// column and the profile column below. The same 0.2 also serves as the logo width and as
        /// the first column width of the segregation summary table.
        /// </summary>
        private const float SEGMENT_HEADER_HEIGHT = 0.2f;
        private const float SEGMENT_PROFILE_HEIGHT = 0.8f;
        /// <summary>
        /// Width of the segment page's left column, which holds the meta, map and direction arrow.
        /// The profile column starts at the same x (SEGMENT_PROFILE_OFFSET).
        /// </summary>
        private const float SEGMENT_MAP_WIDTH = 1 / 3f;
        /// <summary>
        /// Height of the title band that the default decorator frames. Segment headers, the logo
        /// and segregation pages all start their content below it.
        /// </summary>
        protected const float SEGMENT_TITLE_HEIGHT = 0.051999997f;
        /// <summary>
        /// The segment page's temperature diagram and scale start at 0.052 and are 0.148 tall, so
        /// they end at 0.2 and fill the header band exactly.
        /// </summary>
        private const float SEGMENT_TEMP_DIAGRAM_HEIGHT = 0.148f;
        private const float SEGMENT_TEMP_DIAGRAM_WIDTH = 1f;
        /// <summary>
        /// Arrow geometry for the segment page's paving-direction arrow: a 0.01 gap from the band
        /// edges, a 0.025 wide head and a 0.02 tall tip.
        /// </summary>
        private const float SEGMENT_ARROW_MARGIN = 0.01f;
        private const float SEGMENT_ARROW_WIDTH = 0.025f;
        private const float SEGMENT_ARROW_TIP_HEIGHT = 0.02f;
        private const float SEGMENT_PROFILE_OFFSET = 1 / 3f;
        private const float SEGMENT_META_HEIGHT = 0.3f;
        private const float SEGMENT_DIRECTION_TEXT_WIDTH = 0.025f;
        /// <summary>
        /// Equals SEGMENT_MAP_WIDTH minus SEGMENT_DIRECTION_TEXT_WIDTH minus half of
        /// SEGMENT_ARROW_WIDTH (1/3 − 0.025 − 0.0125). The arrow's right wing therefore ends where
        /// the rotated direction text band begins.
        /// </summary>
        private const float SEGMENT_ARROW_CENTER = 0.29583335f;
        /// <summary>
        /// Width of the temperature scale at the left of the segment header. The diagram starts at
        /// 0.07 and is 0.93 wide, so it ends at the page edge.
        /// </summary>
        private const float SEGMENT_TEMP_SCALE_WIDTH = 0.07f;
        /// <summary>
        /// Left edges of the annotation bubbles on segment pages. Normal bubbles run from 0.73 to
        /// 0.9; comment bubbles start further left, at 0.695, and with BUBBLE_WIDTH_COMMENT end at
        /// 0.995.
        /// </summary>
        private const float BUBBLE_OFFSET = 0.73f;
        private const float BUBBLE_OFFSET_COMMENT = 0.695f;
        private const float BUBBLE_WIDTH = 0.17f;
        private const float BUBBLE_WIDTH_COMMENT = 0.3f;
        /// <summary>
        /// Height of every bubble type except MarkedArea, which uses the height measured for its
        /// text.
        /// </summary>
        private const float BUBBLE_HEIGHT = 0.03f;
        /// <summary>
        /// Vertical span over which bubbles are spread. A DistributedPosition of 0 puts a bubble's
        /// centre at BUBBLE_VERTICAL_OFFSET (0.215), and 1 puts it at 0.215 + 0.77 = 0.985. The
        /// same span is passed to GetAllBubblesSortedAndDistributed.
        /// </summary>
        private const float BUBBLE_TOTAL_SPACE = 0.77000004f;
        private const float BUBBLE_VERTICAL_OFFSET = 0.215f;
        /// <summary>
        /// Width of the red band drawn at the profile column's right edge for each paver stop.
        /// </summary>
        private const float PAVER_STOP_MARKER_WIDTH = 0.03f;
        /// <summary>
        /// Segregation table geometry: a 0.06 caption, 0.025 rows, a 0.09 profile-number column and
        /// seven 0.13 columns. 0.09 + 7 × 0.13 = 1.0, so a table spans the full page width.
        /// </summary>
        private const float SEGREGATION_TITLE_HEIGHT = 0.06f;
        private const float SEGREGATION_ROW_HEIGHT = 0.025f;
        private const float SEGREGATION_FIRST_COLUMN_WIDTH = 0.09f;
        private const float SEGREGATION_COLUMN_WIDTH = 0.13f;

        /// <summary>
        /// One collection for the whole process, holding both embedded font files. Every Oswald
        /// font of every instance is created from it.
        /// </summary>
        private static readonly PrivateFontCollection _pfc = new PrivateFontCollection();

        /// <summary>
        /// Set once CreateOswaldFont has added both fonts to _pfc, so later calls reuse the same
        /// collection instead of adding the fonts again.
        /// </summary>
        private static bool _fontsLoaded = false;

        /// <summary>
        /// Draws the profile, the map and the colour scheme into caller-supplied bitmaps;
        /// BuildReport and the page helpers only place the resulting images.
        /// </summary>
        private readonly IProjectRenderer _projectRenderer;

        /// <summary>
        /// Exposed through PreferencesViews. Its ReportSettings decide whether to ask about partial
        /// reports and whether the segregation pages are printed.
        /// </summary>
        private readonly TelvorixStandardReportPreferencesView _preferencesView = new TelvorixStandardReportPreferencesView();
        /// <summary>
        /// Built once in the constructor and assigned to every page this builder creates.
        /// </summary>
        private readonly PageDecorator _defaultDecorator;
        /// <summary>
        /// Positioned at (0.5, 1) and anchored top-centre, so it hangs below the bottom edge.
        /// BuildReport sets its prefix each run.
        /// </summary>
        private readonly PageNumberDecoration _pageNumberDecoration = new PageNumberDecoration(new PointF(0.5f, 1f));

        /// <summary>
        /// Custom date-time format made from the application's date format plus timeSegment's time
        /// format. For example "dd.MM.yyyy" with 24-hour time gives "dd.MM.yyyy - HH:mm:ss".
        /// </summary>
        private string dateTimeFormatHeader;
        private string timeFormatSegment;
        /// <summary>
        /// Formatted end labels of the temperature scale and their text colours.
        /// AssignScaleMinMaxValues sets them and PrintColorScheme draws them.
        /// </summary>
        private string _minScaleTemperature;
        private string _maxScaleTemperature;
        private string _defaultDistanceAxisCaption;
        private Color _minScaleColor;
        private Color _maxScaleColor;
        /// <summary>
        /// 40×160 scale bitmap rendered once per BuildReport and reused on every page that shows a
        /// colour scale.
        /// </summary>
        private Bitmap _tempScaleImage;
        /// <summary>
        /// Replaced at the start of each BuildReport. The metric/imperial choice sits inside them,
        /// so every formatted value and chart axis follows them.
        /// </summary>
        private IUnitConverter _distanceConverter;
        private IUnitConverter _highDistanceConverter;
        private IUnitConverter _speedConverter;
        private IUnitConverter _windSpeedConverter;
        private IUnitConverter _temperatureConverter;
        /// <summary>
        /// Read by createDefaultDiagram for stored axis ranges and by the single-temperature
        /// diagram for the channels to print.
        /// </summary>
        private ProjectUserSettings _projectUserSettings;
        /// <summary>
        /// Summary pages are numbered "n/total". BuildReport sets the total to 3 or 4, and
        /// PrintSummaryTitleWithNumber advances the current number once per page it titles.
        /// </summary>
        private uint _totalCountOfSummaryPages;
        private uint _currentNumberOfSummaryPage;
        /// <summary>
        /// Cleared when BuildReport starts and set by Abort. The segment loop checks it before each
        /// segment, so pages already started are finished.
        /// </summary>
        private bool _isAborted;

        // Page Setup
        private readonly PageSetup PAGE_SETUP = new PageSetup(0.1f, 0.05f, 0.05f, 0.05f);

        // Fonts
        private readonly Font REPORT_TITLE_FONT = CreateOswaldFont(16, FontStyle.Bold);
        /// <summary>
        /// Oswald fonts are sized in World units, so their size follows the page's coordinate
        /// system rather than printer points.
        /// </summary>
        private readonly Font REPORT_TEXT_FONT = CreateOswaldFont(11, FontStyle.Regular);
        /// <summary>
        /// Used for the segment page value column. Its fixed width keeps the width-5 padded numbers
        /// aligned.
        /// </summary>
        private readonly Font REPORT_TEXT_FONT_MONOSPACE = new Font("Lucida Console", 11, GraphicsUnit.World);
        private readonly Font REPORT_CHART_TITLE_FONT = CreateOswaldFont(11, FontStyle.Bold);
        private readonly Font REPORT_PROFILE_AXIS_FONT = CreateOswaldFont(9, FontStyle.Regular);
        private readonly Font REPORT_DIAGRAM_AXIS_FONT = CreateOswaldFont(7, FontStyle.Regular);
        private readonly Font REPORT_SEGREGATION_TABLE_FONT = CreateOswaldFont(8, FontStyle.Regular);
        private readonly Font REPORT_SEGREGATION_TABLE_GPS_FONT = CreateOswaldFont(7, FontStyle.Regular);

        // 1.0f page Height & Width
        // Offsets for text rectangles
        private readonly RectangleF PROFILE_SUMMARY_BOUNDS = new RectangleF(0.05f, SEGMENT_TITLE_HEIGHT, PROFILE_SUMMARY_WIDTH, PROFILE_SUMMARY_HEIGHT);
        /// <summary>
        /// Title page profile, from 0.1 to 0.9 across and 0.35 to 0.55 down; its distance labels
        /// follow directly below.
        /// </summary>
        private readonly RectangleF PROFILE_TITLE_BOUNDS = new RectangleF(0.1f, 0.35f, 0.8f, 0.2f);


        /// <summary>
        /// Segment page left column: meta text from 0.2 to 0.5, map from 0.5 to 0.7, and the
        /// direction arrow in the remaining 0.7 to 1.0.
        /// </summary>
        private readonly RectangleF SEGMENT_MAP_AREA = new RectangleF(0, 0.5f, 1 / 3f, 0.2f);
        /// <summary>
        /// Temperature diagram in the header band, to the right of the scale and below the title
        /// band.
        /// </summary>
        private readonly RectangleF SEGMENT_DIAGRAM_AREA = new RectangleF(SEGMENT_TEMP_SCALE_WIDTH, 0.052f, 0.93f, SEGMENT_TEMP_DIAGRAM_HEIGHT);
        private readonly RectangleF SEGMENT_HEADER_AREA = new RectangleF(0.0f, 0.0f, 1.0f, 0.2f);
        private readonly RectangleF SEGMENT_TITLE_AREA = new RectangleF(0.0f, 0.0f, 1.0f, SEGMENT_TITLE_HEIGHT);
        /// <summary>
        /// Middle-third column that holds the profile rotated upright. Bubble leader lines end at
        /// points inside it.
        /// </summary>
        private readonly RectangleF SEGMENT_PROFILE_AREA = new RectangleF(1 / 3f, 0.2f, 1 / 3f, 0.8f);
        private readonly RectangleF SEGMENT_META_AREA = new RectangleF(0, 0.2f, 1 / 3f, 0.3f);
        private readonly RectangleF SEGMENT_TEMP_SCALE_AREA = new RectangleF(0, 0.052f, SEGMENT_TEMP_SCALE_WIDTH, SEGMENT_TEMP_DIAGRAM_HEIGHT);

        /// <summary>
        /// Centre of the rotated "paving direction" text. x is 1/3 − 0.0125 ≈ 0.321 and y is 0.7 +
        /// 0.15 = 0.85, the middle of the arrow band.
        /// </summary>
        private readonly PointF SEGMENT_DIRECTION_TEXT_CENTER = new PointF(
            SEGMENT_MAP_WIDTH - SEGMENT_DIRECTION_TEXT_WIDTH / 2,
            0.7f + SEGMENT_META_HEIGHT / 2);

        /// <summary>
        /// The arrow shaft runs from y 0.71 to 0.99. Its tip is at the bottom, so it points down
        /// the page, the way distance grows in the rotated profile.
        /// </summary>
        private readonly PointF SEGMENT_ARROW_START = new PointF(
            SEGMENT_ARROW_CENTER,
            0.7f + SEGMENT_ARROW_MARGIN);

        private readonly PointF SEGMENT_ARROW_TIP = new PointF(
            SEGMENT_ARROW_CENTER,
            1 - SEGMENT_ARROW_MARGIN);

        /// <summary>
        /// The wings sit 0.02 above the tip, at x 0.2958 ± 0.0125.
        /// </summary>
        private readonly PointF SEGMENT_ARROW_LEFT = new PointF(
            SEGMENT_ARROW_CENTER - SEGMENT_ARROW_WIDTH / 2,
            1 - SEGMENT_ARROW_MARGIN - SEGMENT_ARROW_TIP_HEIGHT);

        private readonly PointF SEGMENT_ARROW_RIGHT = new PointF(
            SEGMENT_ARROW_CENTER + SEGMENT_ARROW_WIDTH / 2,
            1 - SEGMENT_ARROW_MARGIN - SEGMENT_ARROW_TIP_HEIGHT);

        /// <summary>
        /// Colours given to the selected sensor series in turn. The fifth sensor wraps back to
        /// black.
        /// </summary>
        private readonly Color[] chartColors = 
            { Color.Black, Color.Red, Color.Blue, Color.Green };
        #region Constructors

        /// <summary>
        /// Builds the shared decorator: a frame around the page, a frame around the title band, the
        /// logo, the centred title and the page number.
        /// </summary>
        public TelvorixStandardReport(IProjectRenderer projectRenderer)
        {
            this._projectRenderer = projectRenderer;

            _defaultDecorator = new PageDecorator();
            _defaultDecorator.AddDecoration(new RectangleDecoration(Pens.Black, 0, 0, 1, 1));
            _defaultDecorator.AddDecoration(new RectangleDecoration(Pens.Black, SEGMENT_TITLE_AREA));

            // ReportLogoDecoration and ReportTitle are virtual and read here. Overrides in a
            // derived class run before that class's constructor body, so they must not depend on
            // its fields.
            _defaultDecorator.AddDecoration(ReportLogoDecoration);
            _defaultDecorator.AddDecoration(new TextDecoration(ReportTitle, new PointF(.5f, 0), Anchor.TopCenter) { Font = REPORT_TITLE_FONT });

            // NumberingMode PageNumberAndAmount shows the current page number together with the
            // page count; the prefix is set later, in BuildReport.
            _pageNumberDecoration.Anchor = Anchor.TopCenter;
            _pageNumberDecoration.Font = REPORT_TEXT_FONT;
            _pageNumberDecoration.NumberingMode = PageNumberingMode.PageNumberAndAmount;
            _defaultDecorator.AddDecoration(_pageNumberDecoration);
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Name of the report
        /// </summary>
        public virtual string ReportName { get { return "Pave-IR Report (v" + VERSION + ")"; } }
        /// <summary>
        /// Title of the report
        /// </summary>
        protected virtual string ReportTitle { get { return "Pave - IR Report"; } }
        /// <summary>
        /// Decoration which shows logo in each page header
        /// </summary>
        protected virtual ImageDecoration ReportLogoDecoration { get { return new ImageDecoration(ReportIcons.Telvorix_Logo_2017_BLK, new RectangleF(0.8f, 0, SEGMENT_HEADER_HEIGHT, SEGMENT_TITLE_HEIGHT)); } }

        /// <summary>
        /// A single preferences view per builder; BuildReport reads its ReportSettings live, so
        /// changes apply to the next run.
        /// </summary>
        public virtual PluginPreferencesView[] PreferencesViews { get { return new[] { _preferencesView }; } }

        public void BuildReport(IProjectManager projectManager, IModuleManager moduleManager, ReportCreator reportCreator,
            IReportProgressListener progressListener)
        {
            // Settings object read for partial-report handling. RequestPartialReport may change it
            // and store it.
            var reportSettings = _preferencesView.ReportSettings;
            var tracker = new ActivityTimeTracker();
            tracker.Start("Get all data");
            // Clear the abort flag so an Abort from an earlier run does not stop this one.
            _isAborted = false;
            progressListener.SetProgressPercentage(0);
            // Each converter pairs a metric and an imperial unit, and the project picks which one
            // applies. Wind uses km/h or mph while paver speed uses m/s or ft/s.
            _speedConverter = projectManager.UnitConverterFactory.CreateSpeedConverter(MetricSpeedUnit.MeterPerSecond,
                ImperialSpeedUnit.FeetPerSecond, 0);
            _windSpeedConverter = projectManager.UnitConverterFactory.CreateSpeedConverter(MetricSpeedUnit.KilometerPerHour,
                ImperialSpeedUnit.MilesPerHour, 0);
            _distanceConverter = projectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter,
                ImperialDistanceUnit.Yard, 1);
            // Module results such as the quality module's distances come in m or ft.
            _highDistanceConverter = projectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter,
                ImperialDistanceUnit.Feet, 1);
            // Temperatures are stored in Celsius and converted to the project's temperature unit
            // for display.
            _temperatureConverter =
                projectManager.UnitConverterFactory.CreateTemperatureConverter(TemperatureUnit.Celsius);
            _projectUserSettings = projectManager.CurrentProject.ProjectUserSettings;

            // Makes the UI culture on this report thread follow its formatting culture, so text
            // looked up by UI culture matches the number and date formatting.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            // The page number prefix and the distance axis caption are rebuilt each run, so they
            // follow the current language and unit. For example, metric gives a caption such as
            // "Distance[m]".
            _pageNumberDecoration.Prefix = TelvorixStandardReportStrings.Page + " ";
            _defaultDistanceAxisCaption = TelvorixStandardReportStrings.Distance + "[" + _distanceConverter.Unit + "]";
            // Must run before any page is drawn, because PrintColorScheme reads the label strings
            // and colours this sets.
            AssignScaleMinMaxValues(projectManager.ApplicationSettings,
                projectManager.UnitConverterFactory.CreateTemperatureConverter(TemperatureUnit.Celsius));

            var wholeProjectMetaInfo = projectManager.CurrentProject.MetaInformation;
            var currentProjectMetaInfo = projectManager.CurrentProjectFilterView.MetaInformation;
            bool printPartialReport = false;

            // The partial-report question only arises when the filter view covers a different
            // total distance than the whole project. Otherwise the whole project is always
            // printed.
            if (wholeProjectMetaInfo.TotalDistance != currentProjectMetaInfo.TotalDistance)
            {
                // Either ask, which may also store the answer so it is not asked again, or use the
                // stored answer.
                if (reportSettings.AskForPartialReport)
                {
                    printPartialReport = RequestPartialReport(projectManager.UserPreferences, reportSettings);
                }
                else
                {
                    printPartialReport = reportSettings.PrintPartialReport;
                }
            }
            
            // Meta for the printed range. It drives the title profile, the segment boundaries and
            // the progress total.
            var reportProjectMetaInfo = printPartialReport ? currentProjectMetaInfo : wholeProjectMetaInfo;

            // Set maps und profile
            tracker.SelectActivity("Render Main images");
            // Main profile (800×200) and map (800×500) images. The profile image is reused on the
            // title page and all summary pages.
            var profileImage = new Bitmap(800, 200);
            _projectRenderer.RenderProfile(profileImage, reportProjectMetaInfo);

            var mapImage = new Bitmap(800, 500);
            _projectRenderer.RenderMap(mapImage);

            // The scale bitmap is rendered without changes each run and stays in a field for
            // PrintColorScheme.
            _tempScaleImage = new Bitmap(40, 160);
            _projectRenderer.RenderColorScheme(_tempScaleImage, false);

            // Segment pages show only the time. The header format adds the application's date
            // format in front, for example "h:mm:ss tt" with a 12-hour clock.
            timeFormatSegment = projectManager.ApplicationSettings.IsTimeFormat24h ? "HH:mm:ss" : "h:mm:ss tt";
            dateTimeFormatHeader = projectManager.ApplicationSettings.DateFormatString + " - " + timeFormatSegment;

            // Cancelling this prompt throws, which ends BuildReport before any page is drawn. An
            // empty name is accepted but not stored as the last used author.
            var reportAuthor = RequestUserNameForReport(projectManager.ApplicationSettings.LastUsedReportCreator);
            if (!string.IsNullOrEmpty(reportAuthor))
            {
                projectManager.ApplicationSettings.LastUsedReportCreator = reportAuthor;
            }

            // Also throws on cancel. The chosen value, including −1, is stored as the last used
            // length before −1 is turned into the full distance.
            var reportSegmentLength = RequestSegmentLengthForReport(
                projectManager.ApplicationSettings.UnitsMetric,
                projectManager.ApplicationSettings.LastUsedReportSegmentLength);

            projectManager.ApplicationSettings.LastUsedReportSegmentLength = reportSegmentLength;

            // −1 means one segment covering the whole printed distance.
            if (reportSegmentLength == -1)
            {
                reportSegmentLength = reportProjectMetaInfo.TotalDistance;
            }

            tracker.SelectActivity("Calculate Tex Data");
            // Thermal profile results, fetched for the whole project or for the filtered view.
            // They are used by the segregation summary and by the per-segment segregation pages.
            var texData = moduleManager.GetModuleData<NewSDKThermalProfileData>(!printPartialReport);

            tracker.SelectActivity("Render Title");
            // The title page draws onto the creator's current page; every later page starts with
            // GotoNextPage.
            RenderTitlePage(reportCreator, reportAuthor, printPartialReport ? projectManager.CurrentProjectFilterView : projectManager.CurrentProject, profileImage, mapImage);

            // Summary numbering restarts at 1 for each run. The total counts the segregation page
            // only when the TEX report is enabled.
            _currentNumberOfSummaryPage = 1;
            _totalCountOfSummaryPages = (uint) (_preferencesView.ReportSettings.PrintTexReport ? 4 : 3);

            // The order fixes the page order: speed and stops, quality and temperatures, weather,
            // then segregation. The weather page is skipped when there is no weather data.
            RenderSummary1SpeedAndStops(reportCreator, projectManager, moduleManager, profileImage, !printPartialReport);
            RenderSummary2Quality(reportCreator, projectManager, moduleManager, profileImage, !printPartialReport);
            RenderSummary3Weather(reportCreator, projectManager, profileImage, !printPartialReport);

            if (_preferencesView.ReportSettings.PrintTexReport)
            {
                RenderSummary4Segregation(reportCreator, projectManager, texData, profileImage);
            }

            // 1000×200 bitmap reused for every segment's profile. It is rotated upright for the
            // page and rotated back afterwards.
            var profileSnapshot = new Bitmap(1000, 200);
            // Progress denominator: whole segment lengths in the printed distance, at least 1. For
            // example 250 / 100 gives 2.
            int totalReportLenght = Math.Max((int) (reportProjectMetaInfo.TotalDistance / reportSegmentLength), 1);
            int currentReportLenght = 0;

            var segmentExtractor = new SegmentDataExtractor(projectManager.CurrentProject);

            var segmentMetaInformations = new List<ProjectMetaInformation>();

            // Segment boundaries step from StartDistance by the segment length. With start 0, end
            // 250 and length 100 they are 0–100, 100–200 and 200–300, and the last one is cut to
            // 200–250 only for partial reports.
            for (double currentSegmentStart = reportProjectMetaInfo.StartDistance;
                currentSegmentStart < reportProjectMetaInfo.EndDistance;
                currentSegmentStart += reportSegmentLength)
            {
                double segmentEnd = currentSegmentStart + reportSegmentLength;

                if (printPartialReport)
                {
                    segmentEnd = Math.Min(segmentEnd, reportProjectMetaInfo.EndDistance);
                }

                // Each segment gets its own meta copy limited to its range. Renderers, extractors
                // and diagrams take this meta to know what to show.
                var newSegmentMeta = new ProjectMetaInformationBuilder(reportProjectMetaInfo)
                    .SetRange(currentSegmentStart, segmentEnd)
                    .Create();
                segmentMetaInformations.Add(newSegmentMeta);
            }
            
            
            // Stops at the first segment boundary after Abort; nothing is rolled back.
            for (int segmentNumber = 0; (segmentNumber < segmentMetaInformations.Count) && (_isAborted == false); segmentNumber++ )
            {
                var segmentMeta = segmentMetaInformations[segmentNumber];

                tracker.SelectActivity("Extract Segment Data");
                // The height measurer uses the current page, REPORT_TEXT_FONT and
                // BUBBLE_WIDTH_COMMENT, which are the font and width PrintAnnotationBubble uses
                // for MarkedArea bubbles, whose height comes from this data.
                var segmentData = segmentExtractor.ExtractDataToDistance(
                    segmentMeta, 0.03f,
                    new StringHeightMeasurer(reportCreator.CurrentPage, REPORT_TEXT_FONT, BUBBLE_WIDTH_COMMENT));

                tracker.SelectActivity("Render Profile image for Segment");

                // Renders the segment into the landscape bitmap before it is turned.
                _projectRenderer.RenderProfile(profileSnapshot, segmentMeta);

                // Turns the 1000×200 profile into a 200×1000 portrait image for the tall, narrow
                // profile column, where distance runs down the page.
                profileSnapshot.RotateFlip(RotateFlipType.Rotate90FlipNone);

                tracker.SelectActivity("Render Map for Segment");

                // Re-renders mapImage, limited to the segment's geographic bounds; the same bitmap
                // holds each segment's map in turn.
                _projectRenderer.RenderMap(mapImage, segmentData.GeoBounds);

                tracker.SelectActivity("Render segment report page");

                // Segment numbers are 1-based for display. The part count inside the method
                // depends on how many bubbles the segment has.
                RenderProfilePage(reportCreator, projectManager, profileSnapshot, mapImage, segmentMeta, segmentData,
                    segmentNumber + 1, segmentMetaInformations.Count);
                if (_preferencesView.ReportSettings.PrintTexReport)
                {
                    RenderProfilePageSegregation(reportCreator, texData, segmentMeta, segmentNumber + 1, segmentMetaInformations.Count);
                }

                // Restores the landscape orientation so the next RenderProfile call gets a
                // 1000×200 bitmap again.
                profileSnapshot.RotateFlip(RotateFlipType.Rotate270FlipNone);


                currentReportLenght++;
                // Integer percentage. For example segment 1 of a total of 4 reports 25.
                int currentProgress = currentReportLenght * 100 / totalReportLenght;
                progressListener.SetProgressPercentage(currentProgress);

                tracker.SelectActivity(null);
            }

            // Reported even after an abort, so listeners always see completion.
            progressListener.SetProgressPercentage(100);
            tracker.Stop();
            tracker.ToString();
        }

        /// <summary>
        /// Only requests a stop. BuildReport finishes the segment in progress and then leaves its
        /// loop.
        /// </summary>
        public void Abort()
        {
            this._isAborted = true;
        }
        #endregion

        /// <summary>
        /// Builders run on the report thread, while controls belong to the program's UI thread (a modal
        /// prompt disables its windows, and a chart control gets its window when it is made): such work
        /// is handed to that thread, and the report thread waits for its result.
        /// </summary>
        public static T OnUiThread<T>(Func<T> work)
        {
            // Any open form's thread is the UI thread. With no open forms, or when already on that
            // thread, the work runs directly on the calling thread.
            Form window = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            // Control.Invoke blocks the report thread until the delegate has run on the UI thread,
            // and returns its result, which is cast back to T.
            return window != null && window.InvokeRequired ? (T)window.Invoke(work) : work();
        }

        /// <summary>
        /// Draws a chart's statistics box (a black panel framing one white label) into the chart's image,
        /// which is taken from its pane: Mono paints neither the control nor its child panel into it.
        /// </summary>
        public static void DrawInfoBox(Image image, Panel box, System.Windows.Forms.Label label)
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                // Label coordinates are relative to the panel, so the panel's position is added to
                // place the label in image coordinates.
                var labelBounds = new Rectangle(box.Left + label.Left, box.Top + label.Top, label.Width, label.Height);
                // White over black: the panel shows only as a black border around the label, as
                // wide as the label's inset within it.
                graphics.FillRectangle(Brushes.Black, box.Bounds);
                graphics.FillRectangle(Brushes.White, labelBounds);
                graphics.DrawString(label.Text, label.Font, Brushes.Black, labelBounds, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
        }

        /// <summary>
        /// Makes and shows a prompt on the UI thread; its DialogResult holds the answer.
        /// </summary>
        internal static T ShowOnUiThread<T>(Func<T> createPrompt) where T : Form
        {
            // Both creating and showing the form happen on the UI thread, since a form belongs to
            // the thread that creates it. The closed form is returned so its properties can still
            // be read.
            return OnUiThread(() =>
            {
                T prompt = createPrompt();
                prompt.ShowDialog();
                return prompt;
            });
        }

        private bool RequestPartialReport(UserPreferences prefs, TelvorixStandardReportPreferencesView.Settings reportSettings)
        {
            // The answer, and whether to remember it, are read from the closed prompt.
            var prompt = ShowOnUiThread(() => new PartialReportPrompt());

            // Remembering the decision turns the question off and stores the answer with the user
            // preferences, so later runs use PrintPartialReport without asking.
            if (prompt.RememberDecision)
            {
                reportSettings.AskForPartialReport = false;
                reportSettings.PrintPartialReport = prompt.PrintPartialReport;
                prefs.PersistPluginProperties(reportSettings);
            }

            return prompt.PrintPartialReport;
        }

        private string RequestUserNameForReport(string defaultValue = null)
        {
            var textPrompt = ShowOnUiThread(() => new TextPrompt(
                Strings.Strings.GetInstance().GetString("TelvorixDefaultReport_ReportAuthor"),
                Strings.Strings.GetInstance().GetString("TelvorixDefaultReport_EnterNameForReport"),
                defaultValue));
            // Any result other than OK, including closing the window, aborts the report.
            if (textPrompt.DialogResult == DialogResult.OK)
            {
                return textPrompt.UserInput;
            }
            else
            {
                // The localized message is the exception text. Nothing is caught here, so the
                // whole BuildReport stops.
                throw new Exception(Strings.Strings.GetInstance().GetString("TelvorixDefaultReport_ReportAbortedByUser"));
            }
        }

        private double RequestSegmentLengthForReport(bool metric, double initialSegmentLength)
        {
            var prompt = ShowOnUiThread(() => new SegmentLengthPrompt(metric, initialSegmentLength));
            // SelectedDistance comes from the prompt. BuildReport treats −1 as "whole distance".
            if (prompt.DialogResult == DialogResult.OK)
            {
                return prompt.SelectedDistance;
            }
            else
            {
                throw new Exception(Strings.Strings.GetInstance().GetString("TelvorixDefaultReport_ReportAbortedByUser"));
            }
        }

        /// <summary>
        /// Shortens a path by replacing middle folders with "..." until it is at most maxLength
        /// characters, keeping folders from both ends.
        /// </summary>
        private string ReducePath(string path, int maxLength)
        {
            var pathTokens = path.Split(new[] {Path.DirectorySeparatorChar});

            var pathBegin = new List<string>();
            var pathEnd = new List<string>();

            for (int tokenNumber = 0; tokenNumber < pathTokens.Length; tokenNumber++)
            {
                // The first n/2 tokens, rounded down, form the head and the rest the tail. For
                // "a/b/c/d/e" that gives head [a, b] and tail [c, d, e].
                if (tokenNumber < pathTokens.Length/2)
                {
                    pathBegin.Add(pathTokens[tokenNumber]);
                }
                else
                {
                    pathEnd.Add(pathTokens[tokenNumber]);
                }
            }

            var result = path;

            // Each pass drops the last head token if the head is longer, otherwise the first tail
            // token. The example becomes a/b/.../d/e, then a/b/.../e, then a/.../e.
            while (result.Length > maxLength)
            {
                if (pathBegin.Count > pathEnd.Count)
                {
                    pathBegin.RemoveAt(pathBegin.Count - 1);
                }
                else
                {
                    pathEnd.RemoveAt(0);
                }

                var currentResultPath = new List<string>();

                currentResultPath.AddRange(pathBegin);
                currentResultPath.Add("...");
                currentResultPath.AddRange(pathEnd);

                // Path.Combine joins the kept tokens and the "..." marker with the platform
                // separator.
                result = Path.Combine(currentResultPath.ToArray());
            }

            return result;
        }

        private void RenderTitlePage(ReportCreator reportCreator, string author, IProjectDataProvider project, Image profileImage, Image mapImage)
        {
            ProjectMetaInformation meta = project.MetaInformation;
            
            string start = "No Data"; 
            string end = "No Data";

            // With at most one profile row, start and end stay "No Data". Otherwise the start time
            // comes from the meta, the end time from the last row, and the coordinates from the
            // first and last profile segments' valid locations.
            if (project.ProfileRows.Length > 1)
            {
                // The custom format is applied with the invariant culture, so a 12-hour "tt"
                // prints AM or PM whatever the user's locale is.
                string startRecording = meta.StartDate.ToString(dateTimeFormatHeader, System.Globalization.CultureInfo.InvariantCulture);
                string endRecording = project.ProfileRows.Last().TimeStamp.ToString(dateTimeFormatHeader, System.Globalization.CultureInfo.InvariantCulture);

                start = startRecording + "    " + FormatGpsCoordinate(project.ProfileSegments.First().FirstValidLocation, true, true);
                end = endRecording + "    " + FormatGpsCoordinate(project.ProfileSegments.Last().LastValidLocation, true, true);
            }


            // Page setup and decorator are set on each page the report creates, before drawing on
            // it.
            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;

            // Row indices map to heights through PrintTitlePageLine, so the gaps (2, 4, 6, 9, 13)
            // leave blank rows between blocks.
            PrintTitlePageLine(reportCreator, 0, "Report", TelvorixStandardReportStrings.created + " " + DateTime.Now.ToString(dateTimeFormatHeader, System.Globalization.CultureInfo.InvariantCulture), null);
            PrintTitlePageLine(reportCreator, 1, null, TelvorixStandardReportStrings.by + " " + author, null);
            
            // further content starts at 3
            PrintTitlePageLine(reportCreator, 3, TelvorixStandardReportStrings.Type, ReportName, null);
            PrintTitlePageLine(reportCreator, 5, TelvorixStandardReportStrings.File, Path.GetFileName(meta.FileName), null);
            PrintTitlePageLine(reportCreator, 7, TelvorixStandardReportStrings.Project, TelvorixStandardReportStrings.Start + ":", start);
            PrintTitlePageLine(reportCreator, 8, null, TelvorixStandardReportStrings.End + ":", end);
            PrintTitlePageLine(reportCreator, 10, null, TelvorixStandardReportStrings.Operator + ":", meta.Operator);
            PrintTitlePageLine(reportCreator, 11, null, TelvorixStandardReportStrings.RoadwayId + ":", meta.RoadWayId);
            PrintTitlePageLine(reportCreator, 12, null, TelvorixStandardReportStrings.Location + ":", meta.LocationId);
            PrintTitlePageLine(reportCreator, 14, null, TelvorixStandardReportStrings.Length + ":", _distanceConverter.Format(meta.TotalDistance));
            PrintTitlePageLine(reportCreator, 15, null, TelvorixStandardReportStrings.ScannedWidth + ":", _distanceConverter.Format(meta.PavingWidth));
            PrintTitlePageLine(reportCreator, 16, null, TelvorixStandardReportStrings.Layer + ":", meta.Layer);
            // A user-entered comment takes precedence over the stored comment.
            string comment = meta.UserComment ?? meta.Comment;
            PrintTitlePageLine(reportCreator, 17, null, TelvorixStandardReportStrings.Comment + ":", comment);

            // A fill ratio of 0.7 makes the colour scale take the right 70 % of the 0.1 left
            // margin, from x 0.03 to 0.1.
            PrintProfile(reportCreator, profileImage, PROFILE_TITLE_BOUNDS, meta, 0.70f);

            // Map below the profile and its distance axis, from 0.6 to 0.95 down the page.
            reportCreator.CurrentPage.AddImage(mapImage, new RectangleF(OFFSET_H_LABEL_TITLE, 0.6f, SEGMENT_PROFILE_HEIGHT, 0.35f));
        }

        private void RenderSummary1SpeedAndStops(ReportCreator reportCreator, IProjectManager manager, IModuleManager moduleManager, Image profileImage,
            bool fullReport)
        {
            // Uses the whole-project meta for a full report and the filter view's meta otherwise.
            // The same choice is passed to GetModuleData.
            ProjectMetaInformation relevantMeta = fullReport ? manager.CurrentProject.MetaInformation : manager.CurrentProjectFilterView.MetaInformation;
            reportCreator.GotoNextPage();

            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;

            // Draws "Summary n/total" and advances the counter, so the call order of the summary
            // methods sets their numbers.
            PrintSummaryTitleWithNumber(reportCreator);

            PrintProfile(reportCreator, profileImage, PROFILE_SUMMARY_BOUNDS, relevantMeta);

            // Stops come from the whole project, while the x axis is limited to the relevant
            // range. The title counts every stop passed in.
            var paverStopsDiagram = createPaverStopsDiagram(
                manager.CurrentProject.PaverStops,
                relevantMeta,
                manager.UserPreferences.PaverStopThreshold);
            reportCreator.CurrentPage.DrawDiagram(paverStopsDiagram, new RectangleF(0, 0.25f, 1, 0.2f));

            // Paver stops at 0.25–0.45 and speed at 0.5–0.7, below the profile strip and its
            // distance labels that end near 0.23.
            var speedData = moduleManager.GetModuleData<SpeedData>(fullReport);
            var speedDiagram = createSpeedDiagram(speedData, relevantMeta, manager);
            reportCreator.CurrentPage.DrawDiagram(speedDiagram, new RectangleF(0, 0.5f, 1, 0.2f));
        }

        private void RenderSummary2Quality(ReportCreator reportCreator, IProjectManager manager, IModuleManager moduleManager, Image profileImage,
            bool fullReport)
        {
            ProjectMetaInformation relevantMeta = fullReport ? manager.CurrentProject.MetaInformation : manager.CurrentProjectFilterView.MetaInformation;
            reportCreator.GotoNextPage();

            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;

            PrintSummaryTitleWithNumber(reportCreator);

            PrintProfile(reportCreator, profileImage, PROFILE_SUMMARY_BOUNDS, relevantMeta);

            // Three diagrams of height 0.22, at tops 0.27, 0.52 and 0.77; the last one ends at
            // 0.99.
            float chartHeight = 0.22f;

            var qualityResult = moduleManager.GetModuleData<QualityResult>(fullReport);
            // With no quality result the top slot stays empty and the other two keep their
            // positions.
            if (qualityResult != null)
            {
                var qualityDiagram = createQualityDiagram(qualityResult, relevantMeta);
                reportCreator.CurrentPage.DrawDiagram(qualityDiagram, new RectangleF(0, 0.27f, 1, chartHeight));
            }

            // Same builder as the segment pages, here over the relevant range.
            var singleTempDiagram = createSingleTempDiagram(manager, relevantMeta);
            reportCreator.CurrentPage.DrawDiagram(singleTempDiagram, new RectangleF(0, 0.52f, 1, chartHeight));

            // The temperature classes diagram is built without a meta, so its x axis comes from
            // the class temperatures, not from distance.
            var tempClassesData = moduleManager.GetModuleData<TemperatureClassesData>(fullReport);
            var tempClassesDiagram = createTemperatureClassesDiagram(tempClassesData);
            reportCreator.CurrentPage.DrawDiagram(tempClassesDiagram, new RectangleF(0, 0.77f, 1, chartHeight));

        }

        private void RenderSummary3Weather(ReportCreator reportCreator, IProjectManager manager, Image profileImage, bool fullReport)
        {
            ProjectMetaInformation relevantMeta = fullReport ? manager.CurrentProject.MetaInformation : manager.CurrentProjectFilterView.MetaInformation;

            // Built before moving to a new page, so a project without weather data gets no weather
            // page at all.
            var diagrams = createWeatherDiagrams(manager, relevantMeta);
            if (diagrams.Length == 0)
            {
                return;
            }

            reportCreator.GotoNextPage();

            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;

            PrintSummaryTitleWithNumber(reportCreator);

            PrintProfile(reportCreator, profileImage, PROFILE_SUMMARY_BOUNDS, relevantMeta);

            float diagramMargin = 0.01f*1;

            // Diagrams fill from just below the profile's distance labels to the page bottom. The
            // top is 0.052 + 0.15 + 0.03 = 0.232, leaving 0.768 for four diagrams of 0.192 each.
            float diagramAreaTop = PROFILE_SUMMARY_BOUNDS.Bottom + 0.03f * 1; 
            float diagramAreaHeight = 1 - diagramAreaTop;
            float diagramHeight = diagramAreaHeight / diagrams.Length;

            for (int index = 0; index < diagrams.Length; index++)
            {
                // Each diagram keeps half the 0.01 margin above and below. Diagram i starts at
                // 0.237 + i × 0.192 and is 0.182 tall.
                var diagramRect = new RectangleF(
                    0,
                    diagramAreaTop + (diagramMargin / 2) + index * diagramHeight,
                    1,
                    diagramHeight - diagramMargin
                    );

                

                reportCreator.CurrentPage.DrawDiagram(diagrams[index], diagramRect);
            }
        }

        /// <summary>
        /// Overall segregation summary table. Unlike the other summaries it always uses the
        /// whole-project meta.
        /// </summary>
        private void RenderSummary4Segregation(ReportCreator reportCreator, IProjectManager manager, NewSDKThermalProfileData thermalData, Image profileImage)
        {
            reportCreator.GotoNextPage();

            ProjectMetaInformation relevantMeta = manager.CurrentProject.MetaInformation;

            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;

            PrintSummaryTitleWithNumber(reportCreator);

            PrintProfile(reportCreator, profileImage, PROFILE_SUMMARY_BOUNDS, relevantMeta);

            // Positions and size of the segregation Table
            var tableAreaTop = 0.3f;
            // The table starts at 0.3 with a 0.08 caption row. The legend row follows at 0.38 and
            // the column title row at 0.44.
            var tableTitleHeight = 0.08f;

            var segmentationTitleHeight = SEGREGATION_TITLE_HEIGHT;
            var columnsTitleHeight = SEGREGATION_TITLE_HEIGHT;
            var statisticColumnWidth = (float) SEGMENT_HEADER_HEIGHT;

            var segregationTitleTop = tableAreaTop + tableTitleHeight;
            var columnsTitleTop = segregationTitleTop + segmentationTitleHeight;

            // The first column is 0.2 wide and the remaining 0.8 is split into two 0.4 groups,
            // each made of two 0.2 cells. Value cells are 0.03 tall.
            var segregationStatisticWidth = (1 - statisticColumnWidth)/2;
            var valueCellHeight = columnsTitleHeight/2;
            var segregationColumnWidth = segregationStatisticWidth/2;

            // Cell size for all cells
            // Row 0
            var columnsTitleBounds = new RectangleF(0, tableAreaTop, 1, tableTitleHeight);

            // Row 1
            var legendCellSummary = new RectangleF(0, segregationTitleTop, statisticColumnWidth, segmentationTitleHeight);
            var legendCellWithoutSegregation = new RectangleF(statisticColumnWidth, segregationTitleTop, segregationStatisticWidth, segmentationTitleHeight);
            var legendCellWithSegregation =
                new RectangleF(legendCellWithoutSegregation.Right, segregationTitleTop, segregationStatisticWidth, segmentationTitleHeight);

            // Row 2 
            var segregationLineCount = new RectangleF(0, columnsTitleTop, statisticColumnWidth, columnsTitleHeight);
            var noItemsWithoutSegregation = new RectangleF(statisticColumnWidth, columnsTitleTop, segregationColumnWidth, valueCellHeight);
            var percentWithoutSegration = new RectangleF(noItemsWithoutSegregation.Right, columnsTitleTop, segregationColumnWidth, valueCellHeight);
            var noItemsWithSegregation = new RectangleF(percentWithoutSegration.Right, columnsTitleTop, segregationColumnWidth, valueCellHeight);
            var percenWithSegregation = new RectangleF(noItemsWithSegregation.Right, columnsTitleTop, segregationColumnWidth, valueCellHeight);

            // Row 3 
            var modearateColumnValue = new RectangleF(
                statisticColumnWidth,
                percenWithSegregation.Bottom,
                segregationColumnWidth,
                valueCellHeight);
            var modeeratePercentValue = new RectangleF(
                noItemsWithoutSegregation.Right,
                percenWithSegregation.Bottom,
                segregationColumnWidth,
                valueCellHeight);
            var severeColumnValue = new RectangleF(
                percentWithoutSegration.Right,
                percenWithSegregation.Bottom,
                segregationColumnWidth,
                valueCellHeight);
            var severePercentValue = new RectangleF(
                noItemsWithSegregation.Right,
                percenWithSegregation.Bottom,
                segregationColumnWidth,
                valueCellHeight);

          

            // The trailing true and 0.5 match every other text field on this page.
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.ThermalProfileResultsSummary,
                REPORT_CHART_TITLE_FONT,
                columnsTitleBounds,
                true,
                0.5);

           

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.NumberOfProfiles,
                REPORT_TEXT_FONT,
                legendCellSummary,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Moderate,
                REPORT_TEXT_FONT,
                legendCellWithoutSegregation,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Severe,
                REPORT_TEXT_FONT,
                legendCellWithSegregation,
                true,
                0.5);

            // Total number of analysed profiles in the project, shown in the first column.
            reportCreator.CurrentPage.DrawTextField(
                thermalData.AnalysedResults.Count.ToString(),
                REPORT_TEXT_FONT,
                segregationLineCount,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Number,
                REPORT_TEXT_FONT,
                noItemsWithoutSegregation,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Percent,
                REPORT_TEXT_FONT,
                percentWithoutSegration,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Number,
                REPORT_TEXT_FONT,
                noItemsWithSegregation,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Percent,
                REPORT_TEXT_FONT,
                percenWithSegregation,
                true,
                0.5);

            reportCreator.CurrentPage.DrawTextField(
                thermalData.ModerateResults.Count.ToString(),
                REPORT_TEXT_FONT,
                modearateColumnValue,
                true,
                0.5);
            // Percentages are rounded to whole numbers; for example 12.6 prints as "13".
            reportCreator.CurrentPage.DrawTextField(
                thermalData.PercentModerate.ToString("0"),
                REPORT_TEXT_FONT,
                modeeratePercentValue,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                thermalData.SevereResults.Count.ToString(),
                REPORT_TEXT_FONT,
                severeColumnValue,
                true,
                0.5);
            reportCreator.CurrentPage.DrawTextField(
                thermalData.PercentSevere.ToString("0"),
                REPORT_TEXT_FONT,
                severePercentValue,
                true,
                0.5);
        }

        private void RenderProfilePage(ReportCreator reportCreator, IProjectManager manager, Image profileImage, 
            Image mapImage, ProjectMetaInformation segmentMeta, SegmentData segmentData,
            int currentSegmentNumber, int totalSegmentNumber)
        {
            // A segment whose bubbles do not fit on one page is split into parts. Each part gets a
            // full page with the same header, profile, map and meta, but only its own bubbles.
            int currentPart = 1;
            // Built once per segment and drawn on every part page.
            var temperatureDiaram = createSingleTempDiagram(manager, segmentMeta);

            // Bubbles are sorted and distributed over BUBBLE_TOTAL_SPACE. Each returned group
            // becomes one page.
            var bubbleParts = segmentData.GetAllBubblesSortedAndDistributed(BUBBLE_TOTAL_SPACE);
            foreach (var currentBubbles in bubbleParts)
            {
                reportCreator.GotoNextPage();

                reportCreator.CurrentPage.Setup = PAGE_SETUP;
                reportCreator.CurrentPage.Decorator = _defaultDecorator;

                // Grey background behind the meta text column, drawn before the text so the text
                // lies on top.
                reportCreator.CurrentPage.FillRect(Color.LightGray, SEGMENT_META_AREA);

                reportCreator.CurrentPage.AddImage(profileImage, SEGMENT_PROFILE_AREA);

                PrintColorScheme(reportCreator, SEGMENT_TEMP_SCALE_AREA);

                reportCreator.CurrentPage.AddImage(mapImage, SEGMENT_MAP_AREA);

                reportCreator.CurrentPage.DrawDiagram(temperatureDiaram, SEGMENT_DIAGRAM_AREA);
                reportCreator.CurrentPage.DrawRect(Pens.Black, SEGMENT_HEADER_AREA);
                reportCreator.CurrentPage.DrawRect(Pens.Black, SEGMENT_DIAGRAM_AREA);

                // Segment range in display units without decimals, for example "(100m - 200m)",
                // printed in the lower half of the title band.
                reportCreator.CurrentPage.DrawString(
                    string.Format("({0:0}{2} - {1:0}{2})",
                        _distanceConverter.ToCurrent(segmentMeta.StartDistance),
                        _distanceConverter.ToCurrent(segmentMeta.EndDistance),
                        _distanceConverter.Unit),
                    REPORT_TEXT_FONT,
                    new PointF(OFFSET_H_LABEL_SEGMENT, 0.5f * SEGMENT_TITLE_HEIGHT),
                    Anchor.TopLeft);

                // Rows 8, 10, 14 and 17 stay blank as spacers. Row 18, the last used, is at y
                // 0.47.
                int lineNumber = 0;
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Start, null);
                // Times use the invariant culture with the segment time format.
                PrintSegmentPageLine(reportCreator, lineNumber++, null, segmentData.StartTime.ToString(timeFormatSegment, System.Globalization.CultureInfo.InvariantCulture));
                // Latitude and longitude are printed on separate rows to fit the narrow column.
                PrintSegmentPageLine(reportCreator, lineNumber++, null, FormatGpsCoordinate(segmentData.StartCoordinate, true, false));
                PrintSegmentPageLine(reportCreator, lineNumber++, null, FormatGpsCoordinate(segmentData.StartCoordinate, false, true));
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.End, null);
                PrintSegmentPageLine(reportCreator, lineNumber++, null, segmentData.EndTime.ToString(timeFormatSegment, System.Globalization.CultureInfo.InvariantCulture));
                PrintSegmentPageLine(reportCreator, lineNumber++, null, FormatGpsCoordinate(segmentData.EndCoordinate, true, false));
                PrintSegmentPageLine(reportCreator, lineNumber++, null, FormatGpsCoordinate(segmentData.EndCoordinate, false, true));
                lineNumber++;
                // Count of paver stop bubbles in this segment, followed by the configured minimum
                // stop duration in seconds, for example "2 (>30s)".
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Stops, string.Format("{0} (>{1}s)", segmentData.PaverStopBubbles.Count, manager.UserPreferences.PaverStopThreshold));
                lineNumber++;
                // double.MinValue means no maximum was found, for example when the segment has no
                // data. A dash is shown instead of a number.
                if (segmentData.MaxTemp != double.MinValue)
                {
                    // Width 5 with one decimal pads short values, so 8.2 becomes "  8.2" and lines
                    // up under 152.4 in the monospace font.
                    PrintSegmentPageLine(reportCreator, lineNumber++, "Max", string.Format("{0,5:##0.0} {1}", _temperatureConverter.ToCurrent(segmentData.MaxTemp), _temperatureConverter.Unit));
                }
                else
                {
                    PrintSegmentPageLine(reportCreator, lineNumber++, "Max", "-");
                }
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Avg, string.Format("{0,5:##0.0} {1}", _temperatureConverter.ToCurrent(segmentData.AvgTemp), _temperatureConverter.Unit));
                // double.MaxValue is the matching marker for no minimum.
                if (segmentData.MinTemp != double.MaxValue)
                {
                    PrintSegmentPageLine(reportCreator, lineNumber++, "Min", string.Format("{0,5:##0.0} {1}", _temperatureConverter.ToCurrent(segmentData.MinTemp), _temperatureConverter.Unit));
                }
                else
                {
                    PrintSegmentPageLine(reportCreator, lineNumber++, "Min", "-");
                }
                lineNumber++;
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Ambient, string.Format("{0,5:##0.0} {1}", _temperatureConverter.ToCurrent(segmentData.AmbientTemp), _temperatureConverter.Unit));
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Wind, string.Format("{0,5:##0.0} {1}", _windSpeedConverter.ToCurrent(segmentData.WindSpeed), _windSpeedConverter.Unit));
                // Humidity and pressure are printed as stored, with fixed units.
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Humidity, string.Format("{0,5:##0.0} {1}", segmentData.Humidity, "%"));
                PrintSegmentPageLine(reportCreator, lineNumber++, TelvorixStandardReportStrings.Pressure, string.Format("{0,5:##0.0} {1}", segmentData.Pressure, "hPa"));

                // Shaft and two wings, all drawn from the same tip.
                reportCreator.CurrentPage.DrawLine(Pens.Black, SEGMENT_ARROW_START, SEGMENT_ARROW_TIP);
                reportCreator.CurrentPage.DrawLine(Pens.Black, SEGMENT_ARROW_LEFT, SEGMENT_ARROW_TIP);
                reportCreator.CurrentPage.DrawLine(Pens.Black, SEGMENT_ARROW_RIGHT, SEGMENT_ARROW_TIP);

                // Rotated 90° and centred in the strip to the right of the arrow.
                reportCreator.CurrentPage.DrawString(TelvorixStandardReportStrings.PavingDirection, REPORT_TEXT_FONT, 
                    SEGMENT_DIRECTION_TEXT_CENTER, Anchor.Center, 90);
                
                // Bubbles are drawn after the profile image, so their leader lines lie on top of
                // it.
                foreach (var currentBubble in currentBubbles)
                {
                    PrintAnnotationBubble(reportCreator, currentBubble, manager.UserPreferences, segmentMeta);
                }

                string segmentHeader = null;
                // "[Part k]" appears only when the segment needs more than one page.
                if (bubbleParts.Count <= 1)
                {
                    segmentHeader = string.Format("Segment {0}/{1}", currentSegmentNumber, totalSegmentNumber);
                }
                else
                {
                    segmentHeader = string.Format("Segment {0}/{1}  [Part {2}]", currentSegmentNumber, 
                        totalSegmentNumber, currentPart);
                }

                reportCreator.CurrentPage.DrawString(segmentHeader,
                    REPORT_TEXT_FONT, new PointF(0.01f, 0), Anchor.TopLeft);

                // Part numbers start at 1 and count the pages of this segment.
                currentPart++;
            }
        }

        private void RenderProfilePageSegregation(ReportCreator reportCreator, NewSDKThermalProfileData thermalData, ProjectMetaInformation segmentMeta,
            int currentSegmentNumber, int totalSegmentNumber)
        {
            // Every segregation section starts on a new page. Its first table begins just below
            // the title band.
            float currentYPosition = StartNewSegregationPage(reportCreator, segmentMeta, currentSegmentNumber, totalSegmentNumber);

            currentYPosition = PrintSegregationTable(reportCreator, thermalData, segmentMeta, currentYPosition, currentSegmentNumber, totalSegmentNumber,
                withSegregation: true);
            // A 0.05 gap separates the with-segregation table from the without-segregation table.
            // PrintSegregationTable moves to a new page if the second one's start no longer fits.
            currentYPosition += 0.05f;
            PrintSegregationTable(reportCreator, thermalData, segmentMeta, currentYPosition, currentSegmentNumber, totalSegmentNumber,
                withSegregation: false);
        }

        #region Diagram Creation

        private Diagram createSpeedDiagram(SpeedData speedData, ProjectMetaInformation meta, IProjectManager manager)
        {
            // A stored filter level above 0 smooths the series and adds "(Smoothed)" to the title.
            int filterLevel = manager.ApplicationSettings.GetFilterLevel("SpeedDiagram");

            string title = TelvorixStandardReportStrings.PaverSpeed;
            if (filterLevel > 0)
            {
                title += " (" + TelvorixStandardReportStrings.Smoothed + ")";
            }

            var diagram = createDefaultDiagram(title,
                _defaultDistanceAxisCaption, TelvorixStandardReportStrings.Speed + " [" + _speedConverter.Unit + "]",
                DefaultModules.Speed, meta);
            // The lower bound is always 0, even after createDefaultDiagram applied a stored range.
            diagram.Axis1Min = 0;

            var speedSeries = new DiagramSeries() { SmoothingLevel = filterLevel, Color = Color.Gray };
            float previousSpeedValue = 0;
            for (int index = 0; index < speedData.Distances.Length; ++index)
            {
                float distanceValue = (float)_distanceConverter.ToCurrent(speedData.Distances[index]);
                float speedValue = (float)_speedConverter.ToCurrent(speedData.Speeds[index]);
                // A zero speed repeats the last non-zero speed, so stops do not drop the line to
                // 0. Zeros before the first non-zero value stay 0.
                if (speedValue == 0)
                {
                    speedValue = previousSpeedValue;
                }
                else
                {
                    previousSpeedValue = speedValue;
                }
                speedSeries.DataPoints.Add(new PointF(distanceValue, speedValue));
            }

            // Without a stored range, the top of the axis is the series maximum.
            if (!diagram.IsAxis1Defined)
            {
                diagram.Axis1Max = speedSeries.GetMinAndMaxValues().Item2;
            }

            diagram.Axis1Series.Add(speedSeries);
            return diagram;
        }

        private Diagram createPaverStopsDiagram(PaverStop[] paverStops, ProjectMetaInformation meta, int paverStopTimeThresholdSeconds)
        {
            string title = string.Format(TelvorixStandardReportStrings.PaverStops + ": {0} (> {1}s)", paverStops.Length, paverStopTimeThresholdSeconds);
            var diagram = createDefaultDiagram(title,
                _defaultDistanceAxisCaption, TelvorixStandardReportStrings.Duration + "[min]",
                DefaultModules.PaverStops, meta);
            diagram.Axis1Min = 0;

            
            // Vertical line marks: x is the stop's distance in display units, y is its duration in
            // minutes.
            var marksSeries = new DiagramSeries() { Type = SeriesType.VLine };
            foreach (var paverStop in paverStops)
            {
                marksSeries.DataPoints.Add(new PointF(
                    (float)_distanceConverter.ToCurrent(paverStop.Distance),
                    (float)paverStop.Duration.TotalMinutes)
                    );
            }

            // Skipped when there are no stops, so an empty series never sets the maximum.
            if (marksSeries.DataPoints.Count > 0 && !diagram.IsAxis1Defined)
            {
                diagram.Axis1Max = marksSeries.GetMinAndMaxValues().Item2;
            }

            diagram.Axis1Series.Add(marksSeries);
            return diagram;
        }

        private Diagram createQualityDiagram(QualityResult qualityResult, ProjectMetaInformation meta)
        {
            // The homogeneity factor goes into the title with one decimal, for example "(87.5%)".
            string title = TelvorixStandardReportStrings.ThermalHomogeneity + " (" + qualityResult.QualityFactor.ToString("0.0") + "%)";
            var diagram = createDefaultDiagram(title,
                _defaultDistanceAxisCaption, "[" + _temperatureConverter.Unit + "]",
                DefaultModules.QualityFactorDiagram, meta);
            diagram.IsLegendVisible = true;
            var sensorMax = new DiagramSeries() { Color = Color.Red, Name = "Max" };
            // The upper and lower average series have no name and are drawn light grey between the
            // red maximum, yellow average and blue minimum.
            var sensorUpper = new DiagramSeries() { Color = Color.LightGray, Name = null };
            var sensorAvg = new DiagramSeries() { Color = Color.Yellow, Name = TelvorixStandardReportStrings.Avg };
            var sensorLower = new DiagramSeries() { Color = Color.LightGray, Name = null };
            var sensorMin = new DiagramSeries() { Color = Color.Blue, Name = "Min" };
            for (int index = 0; index < qualityResult.DistanceArray.Length; ++index)
            {
                // Module distances are in m or ft. ToBase turns them into meters and ToCurrent
                // into the display unit; for example 300 ft becomes 91.44 m and then 100 yd.
                float distanceValue = (float)_distanceConverter.ToCurrent(_highDistanceConverter.ToBase(qualityResult.DistanceArray[index]));
                // Temperature values are plotted as the module supplies them; no
                // _temperatureConverter is applied here.
                sensorMax.DataPoints.Add(new PointF(distanceValue, (float)qualityResult.MaxValues[index]));
                sensorUpper.DataPoints.Add(new PointF(distanceValue, (float)qualityResult.UpperAverages[index]));
                sensorAvg.DataPoints.Add(new PointF(distanceValue, (float)qualityResult.Average[index]));
                sensorLower.DataPoints.Add(new PointF(distanceValue, (float)qualityResult.LowerAverages[index]));
                sensorMin.DataPoints.Add(new PointF(distanceValue, (float)qualityResult.MinValues[index]));
            }
            diagram.Axis1Series.Add(sensorMax);
            diagram.Axis1Series.Add(sensorUpper);
            diagram.Axis1Series.Add(sensorAvg);
            diagram.Axis1Series.Add(sensorLower);
            diagram.Axis1Series.Add(sensorMin);
            // Without a stored range, the axis runs from the smallest minimum value to the largest
            // maximum value.
            if (!diagram.IsAxis1Defined)
            {
                diagram.Axis1Min = sensorMin.GetMinAndMaxValues().Item1;
                diagram.Axis1Max = sensorMax.GetMinAndMaxValues().Item2;
            }
            return diagram;
        }

        private Diagram createSingleTempDiagram(IProjectManager manager, ProjectMetaInformation meta)
        {
            var dataProvider = manager.CurrentProject;
            var settings = dataProvider.ProjectUserSettings;
            var sensors = dataProvider.Sensors;
            // One filter level applies to every series of this diagram, including the average
            // channel.
            int filterLevel = manager.ApplicationSettings.GetFilterLevel("SingleSensorDiagram");

            string title = TelvorixStandardReportStrings.SingleTemperatures;
            if (filterLevel > 0)
            {
                title += " (" + TelvorixStandardReportStrings.Smoothed + ")";
            }

            var diagram = createDefaultDiagram(title,
                _defaultDistanceAxisCaption, "[" + _temperatureConverter.Unit + "]",
                DefaultModules.SingleIrSensorsDiagram, meta);
            diagram.IsLegendVisible = true;

            // Running limits over every plotted value. They set the axis when no stored range
            // exists.
            float minimumValue = float.MaxValue;
            float maximumValue = float.MinValue;

            // The average channel is optional per project and is drawn first, in grey.
            if (settings.IsAverageChannelPrintedInReport)
            {
                var averageChannelSeries = new DiagramSeries { SmoothingLevel = filterLevel, Name = Strings.Strings.GetInstance().GetString("ScannerAverageTemperature"), Color = Color.Gray };
                var avgChannel = createAverageChannel(dataProvider, meta);
                foreach (var element in avgChannel)
                {
                    averageChannelSeries.DataPoints.Add(new PointF((float)element.Item1, (float)element.Item2));
                    minimumValue = (float)Math.Min(element.Item2, minimumValue);
                    maximumValue = (float)Math.Max(element.Item2, maximumValue);
                }
                diagram.Axis1Series.Add(averageChannelSeries);
            }

            int colorIndex = 0;
            foreach (var sensor in sensors)
            {
                // Only channels enabled for the report are drawn. A colour is used only by a drawn
                // sensor, so the colours do not skip.
                if (settings.IsChannelPrintedInReport(sensor.Name))
                {
                    var sensorSeries = new DiagramSeries { SmoothingLevel = filterLevel, Name = sensor.Name };
                    foreach (var spot in sensor.Spots)
                    {
                        double currentTemperature = _temperatureConverter.ToCurrent(spot.Temperature);
                        // Only spots within the meta's range become points, but the minimum and
                        // maximum below take every spot of the sensor.
                        if (meta.StartDistance <= spot.Distance && spot.Distance <= meta.EndDistance)
                        {
                            sensorSeries.DataPoints.Add(new PointF((float)_distanceConverter.ToCurrent(spot.Distance), (float)currentTemperature));
                        }
                        minimumValue = (float)Math.Min(currentTemperature, minimumValue);
                        maximumValue = (float)Math.Max(currentTemperature, maximumValue);
                    }
                    diagram.Axis1Series.Add(sensorSeries);
                    // With six printed sensors the colours are black, red, blue, green, black,
                    // red.
                    sensorSeries.Color = chartColors[colorIndex];
                    colorIndex = (colorIndex + 1) % chartColors.Length;
                }
            }

            if (!diagram.IsAxis1Defined)
            {
                diagram.Axis1Max = maximumValue;
                diagram.Axis1Min = minimumValue;
            }
            return diagram;
        }

        /// <summary>
        /// Returns (distance, temperature) pairs in display units for every profile row within the
        /// meta's range, including both ends.
        /// </summary>
        private List<Tuple<double, double>> createAverageChannel(IProjectDataProvider dataProvider, ProjectMetaInformation meta)
        {
            var result = new List<Tuple<double, double>>();
            foreach (var row in dataProvider.ProfileRows)
            {
                if (row.Distance >= meta.StartDistance && meta.EndDistance >= row.Distance)
                {
                    double x = _distanceConverter.ToCurrent(row.Distance);
                    // The whole-project meta is passed here, not the range meta, and the third
                    // tuple component is used as the row's value.
                    var QGrndmaxavg = SegmentDataExtractor.getRowGroundMinAvgMax(row, dataProvider.MetaInformation, 1.0f);
                    double y = QGrndmaxavg.Item3;
                    result.Add(new Tuple<double, double>(x, _temperatureConverter.ToCurrent(y)));
                }
            }

            return result;
        }

        private Diagram createTemperatureClassesDiagram(TemperatureClassesData data)
        {
            // No meta is passed, so the x axis is set from the data below instead of from
            // distance.
            var diagram = createDefaultDiagram(TelvorixStandardReportStrings.TemperatureClasses,
                TelvorixStandardReportStrings.TemperatureClass + "[" + _temperatureConverter.Unit + "]",
                "[%]", DefaultModules.Tempfrequency);

            float minimumTemperature = float.MaxValue;
            float maximumTemperature = float.MinValue;
            float maximumMagnitude = float.MinValue;
            var magnitudeSeries = new DiagramSeries { Color = Color.Gray, Type = SeriesType.Bar };
            // Class temperatures are plotted as stored, without unit conversion; magnitudes are
            // percentages.
            for (int index = 0; index < data.TemperatureClasses.Length; ++index)
            {
                float temperatureValue = (float)data.TemperatureClasses[index];
                float magnitudeValue = (float)data.Magnitudes[index];
                magnitudeSeries.DataPoints.Add(new PointF(temperatureValue, magnitudeValue));
                minimumTemperature = Math.Min(minimumTemperature, temperatureValue);
                maximumTemperature = Math.Max(maximumTemperature, temperatureValue);
                maximumMagnitude = Math.Max(maximumMagnitude, magnitudeValue);
            }
            diagram.Axis1Series.Add(magnitudeSeries);
            // The y axis always runs from 0 to the largest magnitude; any stored range is
            // overwritten. The x axis adds 10 on both sides, so classes from 120 to 160 give an
            // axis from 110 to 170.
            diagram.Axis1Max = maximumMagnitude;
            diagram.Axis1Min = 0;
            diagram.XAxisMax = maximumTemperature + 10;
            diagram.XAxisMin = minimumTemperature - 10;
            return diagram;
        }

        private Diagram[] createWeatherDiagrams(IProjectManager manager, ProjectMetaInformation meta)
        {
            WeatherInfo[] weatherData = manager.CurrentProject.WeatherData;
            // Returning an empty array tells RenderSummary3Weather to skip its page.
            if (weatherData.Length == 0)
            {
                return new Diagram[0];
            }

            var temperatureDiagram = createDefaultDiagram(TelvorixStandardReportStrings.AmbientTemperature,
                _defaultDistanceAxisCaption, "[" + _temperatureConverter.Unit + "]",
                DefaultModules.Weather, meta);
            var humidityDiagram = createDefaultDiagram(TelvorixStandardReportStrings.Humidity,
                _defaultDistanceAxisCaption, "[%]",
                DefaultModules.Weather, meta);
            var airPressureDiagram = createDefaultDiagram(TelvorixStandardReportStrings.AirPressure,
                _defaultDistanceAxisCaption, "[hPa]",
                DefaultModules.Weather, meta);
            var windSpeedDiagram = createDefaultDiagram(TelvorixStandardReportStrings.WindSpeed,
                _defaultDistanceAxisCaption, "[" + _windSpeedConverter.Unit + "]",
                DefaultModules.Weather, meta);

            int filterLevel = manager.ApplicationSettings.GetFilterLevel("WeatherDiagram");

            var temperatureSeries = new DiagramSeries();
            var humiditySeries = new DiagramSeries();
            var airPressureSeries = new DiagramSeries();
            var windSpeedSeries = new DiagramSeries();

            // Every weather record of the project is added; only the diagrams' x range limits what
            // shows.
            foreach (var info in weatherData)
            {
                float distanceValue = (float)_distanceConverter.ToCurrent(info.Distance);

                temperatureSeries.DataPoints.Add(new PointF(distanceValue, (float)_temperatureConverter.ToCurrent(info.Temperature)));
                humiditySeries.DataPoints.Add(new PointF(distanceValue, (float)info.Humidity));
                airPressureSeries.DataPoints.Add(new PointF(distanceValue, (float)info.Pressure));
                windSpeedSeries.DataPoints.Add(new PointF(distanceValue, (float)_windSpeedConverter.ToCurrent(info.WindSpeed)));
            }

            temperatureDiagram.Axis1Series.Add(temperatureSeries);
            humidityDiagram.Axis1Series.Add(humiditySeries);
            airPressureDiagram.Axis1Series.Add(airPressureSeries);
            windSpeedDiagram.Axis1Series.Add(windSpeedSeries);

            // The order fixes the page layout from top to bottom: temperature, wind, humidity,
            // pressure.
            return new[]{temperatureDiagram, windSpeedDiagram, humidityDiagram, airPressureDiagram};
        }

        /// <summary>
        /// Common diagram setup. With a meta the x axis spans its range in display units. A stored
        /// range for the module then sets the y axis, and callers check IsAxis1Defined before
        /// deriving limits from data.
        /// </summary>
        private Diagram createDefaultDiagram(string title, string xAxisTitle, string yAxisTitle, DefaultModules defaultModule, ProjectMetaInformation meta = null)
        {
            var diagram = new Diagram
            {
                Title = title,
                XAxisHeight = CHART_AXIS_HEIGHT,
                Axis1Width = CHART_AXIS_WIDTH,
                Axis2Width = CHART_AXIS_WIDTH,
                Axis1Title = yAxisTitle,
                XAxisTitle = xAxisTitle,
                TitleFont = REPORT_CHART_TITLE_FONT,
                AxisTickFont = REPORT_DIAGRAM_AXIS_FONT,
                AxisTitleFont = REPORT_DIAGRAM_AXIS_FONT
            };
            if (meta != null)
            {
                diagram.XAxisMin = (float)_distanceConverter.ToCurrent(meta.StartDistance);
                diagram.XAxisMax = (float)_distanceConverter.ToCurrent(meta.EndDistance);
            }

            // Stored ranges come from the project user settings, keyed by diagram module.
            var rangeSetting = _projectUserSettings.GetDiagramRangeSetting(defaultModule);
            if (rangeSetting != null)
            {
                diagram.Axis1Min = (float)rangeSetting.MinValue;
                diagram.Axis1Max = (float)rangeSetting.MaxValue;
            }

            return diagram;
        }
        #endregion

        #region Report Page Printing
        /// <summary>
        /// Draws a profile image with three pieces around it: distance labels below, the width axis
        /// to its right, and the colour scale in the left margin.
        /// </summary>
        private void PrintProfile(ReportCreator reportCreator, Image profileImage, RectangleF bounds, ProjectMetaInformation meta, float tempScaleFillRatio = 1f)
        {
            reportCreator.CurrentPage.AddImage(profileImage, bounds);
            PrintDistanceAxis(
                reportCreator,
                new RectangleF(bounds.Left, bounds.Bottom, bounds.Width, PROFILE_DISTANCE_AXIS_HEIGHT),
                meta);
            // The width axis takes half of the space right of the image. For
            // PROFILE_SUMMARY_BOUNDS that is (1 − 0.95) / 2 = 0.025 wide.
            PrintAnalysedWithAxis(
                reportCreator,
                new RectangleF(bounds.Right, bounds.Top, (1 - bounds.Right) / 2, bounds.Height),
                meta);
            // The scale fills the right tempScaleFillRatio part of the left margin. Ratio 1 with
            // left 0.05 gives x 0 to 0.05; ratio 0.7 with left 0.1 gives x 0.03 to 0.1.
            var colorSchemeRect = new RectangleF(bounds.Left * (1 - tempScaleFillRatio), bounds.Top, bounds.Left * tempScaleFillRatio, bounds.Height);
            PrintColorScheme(reportCreator, colorSchemeRect);
        }

        private void PrintColorScheme(ReportCreator reportCreator, RectangleF bounds)
        {
            reportCreator.CurrentPage.AddImage(_tempScaleImage, bounds);
            // End labels sit centred at the top and bottom of the scale, in colours chosen to
            // stand out from the scale's end colours. The bottom label is lifted by 0.002.
            reportCreator.CurrentPage.DrawString(_maxScaleTemperature, REPORT_PROFILE_AXIS_FONT,
                _maxScaleColor, new PointF((bounds.Left + bounds.Right) / 2, bounds.Top), Anchor.TopCenter);
            reportCreator.CurrentPage.DrawString(_minScaleTemperature, REPORT_PROFILE_AXIS_FONT,
                _minScaleColor, new PointF((bounds.Left + bounds.Right) / 2, bounds.Bottom - 0.002f), Anchor.BottomCenter);
        }

        /// <summary>
        /// Draws up to three texts on one title page row; a null part is skipped, so a row can have
        /// only a label and value.
        /// </summary>
        private void PrintTitlePageLine(ReportCreator reportCreator, int line, string category, string label, string value)
        {
            float verticalPos = OFFSET_V_TEXT_TITLE + line * LINE_HEIGHT;
            if (category != null)
            {
                reportCreator.CurrentPage.DrawString(category, REPORT_TEXT_FONT, new PointF(OFFSET_H_CATEGORY_TITLE, verticalPos), Anchor.TopLeft);
            }
            if (label != null)
            {
                reportCreator.CurrentPage.DrawString(label, REPORT_TEXT_FONT, new PointF(OFFSET_H_LABEL_TITLE, verticalPos), Anchor.TopLeft);
            }
            if (value != null)
            {
                reportCreator.CurrentPage.DrawString(value, REPORT_TEXT_FONT, new PointF(OFFSET_H_VALUE_TITLE, verticalPos), Anchor.TopLeft);
            }
        }

        private void PrintSegmentPageLine(ReportCreator reportCreator, int line, string label, string value)
        {
            // Rows start below the header band. Values are dropped by 0.006 so the smaller
            // monospace text sits level with the proportional labels.
            float verticalPos = SEGMENT_HEADER_HEIGHT + line * LINE_HEIGHT;
            if (label != null)
            {
                // The colon is added here, so callers pass bare labels.
                reportCreator.CurrentPage.DrawString(label + ":", REPORT_TEXT_FONT, new PointF(OFFSET_H_LABEL_SEGMENT, verticalPos), Anchor.TopLeft);
            }

            if (value != null)
            {
                reportCreator.CurrentPage.DrawString(value, REPORT_TEXT_FONT_MONOSPACE, new PointF(OFFSET_H_VALUE_SEGMENT, verticalPos + 0.006f), Anchor.TopLeft);
            }
        }

        private void PrintSummaryTitleWithNumber(ReportCreator reportCreator)
        {
            // Draws for example "Summary 2/4". The counter goes up after each call.
            reportCreator.CurrentPage.DrawString(string.Format("{0} {1}/{2}", TelvorixStandardReportStrings.Summary, _currentNumberOfSummaryPage, _totalCountOfSummaryPages), REPORT_TEXT_FONT,
                new PointF(0.01f, 0),
                Anchor.TopLeft);

            _currentNumberOfSummaryPage++;
        }

        /// <summary>
        /// Prints the table of thermal profiles with or without segregation within the segment.
        /// </summary>
        /// <param name="reportCreator"></param>
        /// <param name="thermalData"></param>
        /// <param name="segmentMeta"></param>
        /// <param name="yPosition"></param>
        /// <param name="currentSegmentNumber"></param>
        /// <param name="totalSegments"></param>
        /// <param name="withSegregation">true == with, false == without</param>
        /// <returns></returns>
        private float PrintSegregationTable(ReportCreator reportCreator, NewSDKThermalProfileData thermalData, ProjectMetaInformation segmentMeta,
            float yPosition, int currentSegmentNumber, int totalSegments, bool withSegregation)
        { 
            // Start a new page if the next part doesn't fit on the remaining page
            if (yPosition + SEGREGATION_TITLE_HEIGHT + 0.075f > 1.0f)
            {
                yPosition = StartNewSegregationPage(reportCreator, segmentMeta, currentSegmentNumber, totalSegments);
            }
            
            yPosition = PrintSegregationTableHeader(reportCreator, yPosition, withSegregation);
            
            for (int index = 0; index < thermalData.AnalysedResults.Count; index++)
            {
                var profileData = thermalData.AnalysedResults[index];

                // only print results which are between start and stop distance
                if(profileData.ProfileEnding.Distance < segmentMeta.StartDistance || segmentMeta.EndDistance < profileData.ProfileBeginning.Distance)
                    continue;

                // only print withsegregation if this value has not a good temperature differential
                // only print withoutSegregation if this value has a good temperature differential
                if (withSegregation == thermalData.GoodResults.Contains(profileData))
                    continue;

                // When a row would pass the page bottom, a new page is started and the table
                // header repeated.
                if (yPosition + SEGREGATION_ROW_HEIGHT > 1.0f)
                {
                    // New page 
                    yPosition = StartNewSegregationPage(reportCreator, segmentMeta, currentSegmentNumber, totalSegments);
                    yPosition = PrintSegregationTableHeader(reportCreator, yPosition, withSegregation);
                }

                // Rows are numbered by position in the full AnalysedResults list, so numbers in
                // one table can have gaps.
                yPosition = PrintSegregationLocation(reportCreator, yPosition, index + 1, profileData);
            }

            return yPosition;
        }

        private float PrintSegregationTableHeader(ReportCreator reportCreator, float yPosition, bool withSegregation)
        {
            // Caption across the full width, then a two-row column header. Returns the y just
            // below the header: y + 0.06 + 0.025 + 0.025.
            string tableCaption = withSegregation ? TelvorixStandardReportStrings.SummaryWithSegregation : TelvorixStandardReportStrings.SummaryWithoutSegration;

            reportCreator.CurrentPage.DrawTextField(
                tableCaption,
                REPORT_CHART_TITLE_FONT,
                new RectangleF(0, yPosition, 1, SEGREGATION_TITLE_HEIGHT),
                true, 0.5);

            yPosition += SEGREGATION_TITLE_HEIGHT;

            // The profile number, max, min and differential cells are two rows tall. The beginning
            // and ending cells span two columns in the first row and split into station and GPS
            // below.
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.ProfileNumber,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(0, yPosition, SEGREGATION_FIRST_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT * 2),
                true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.BeginningLocation,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH * 2, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.EndingLocation,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 2, yPosition, SEGREGATION_COLUMN_WIDTH * 2,
                    SEGREGATION_ROW_HEIGHT), true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.MaxTemp,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 4, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT * 2),
                true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.MinTemp,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 5, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT * 2),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.TemperatureDifferential,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 6, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT * 2),
                true, 0.5);

            yPosition += SEGREGATION_ROW_HEIGHT;

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Station,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.GPSinDegree,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.Station,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 2, yPosition, SEGREGATION_COLUMN_WIDTH,
                    SEGREGATION_ROW_HEIGHT),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                TelvorixStandardReportStrings.GPSinDegree,
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 3, yPosition,
                    SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            // Returns the top of the first data row.
            return yPosition + SEGREGATION_ROW_HEIGHT;
        }

        /// <summary>
        /// Draws one 0.025 tall data row: the list position, stations with two decimals, GPS
        /// latitude over longitude in half-height cells, and temperatures with one decimal. Returns
        /// the next row's top.
        /// </summary>
        private float PrintSegregationLocation(ReportCreator reportCreator, float yPosition, int index, NewSDKThermalProfileResult location)
        {
            reportCreator.CurrentPage.DrawTextField(
                index.ToString(),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(0, yPosition, SEGREGATION_FIRST_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            reportCreator.CurrentPage.DrawTextField(
                location.ProfileStartStation.ToString("0.00"),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            string beginLat = FormatGpsCoordinate(location.ProfileBeginning.Location, true, false);
            string beginLon = FormatGpsCoordinate(location.ProfileBeginning.Location, false, true);
            // Latitude and longitude share one cell with a transparent background. A single
            // rectangle is drawn around the pair afterwards.
            reportCreator.CurrentPage.DrawTextField(
                beginLat,
                Color.Black, Color.Transparent,
                REPORT_SEGREGATION_TABLE_GPS_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH,
                    SEGREGATION_ROW_HEIGHT / 2),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                beginLon,
                Color.Black, Color.Transparent,
                REPORT_SEGREGATION_TABLE_GPS_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH, yPosition + SEGREGATION_ROW_HEIGHT / 2, SEGREGATION_COLUMN_WIDTH,
                    SEGREGATION_ROW_HEIGHT / 2),
                true, 0.5);
            reportCreator.CurrentPage.DrawRect(Pens.Black, new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH, yPosition, SEGREGATION_COLUMN_WIDTH,
                SEGREGATION_ROW_HEIGHT));

            reportCreator.CurrentPage.DrawTextField(
                location.ProfileEndStation.ToString("0.00"),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 2, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            string endLat = FormatGpsCoordinate(location.ProfileEnding.Location, true, false);
            string endLon = FormatGpsCoordinate(location.ProfileEnding.Location, false, true);
            reportCreator.CurrentPage.DrawTextField(
                endLat,
                Color.Black, Color.Transparent,
                REPORT_SEGREGATION_TABLE_GPS_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 3, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT / 2),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                endLon,
                Color.Black, Color.Transparent,
                REPORT_SEGREGATION_TABLE_GPS_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 3, yPosition + SEGREGATION_ROW_HEIGHT / 2, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT / 2),
                true, 0.5);
            reportCreator.CurrentPage.DrawRect(Pens.Black, new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 3,
                yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT));

            reportCreator.CurrentPage.DrawTextField(
                _temperatureConverter.ToCurrent(location.TemperatureMax).ToString("0.0"),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 4, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);
            reportCreator.CurrentPage.DrawTextField(
                _temperatureConverter.ToCurrent(location.TemperatureMin).ToString("0.0"),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 5, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);
            // The differential is the converted maximum minus the converted minimum. For example
            // 150.0 and 135.5 give "14.5".
            reportCreator.CurrentPage.DrawTextField(
                (_temperatureConverter.ToCurrent(location.TemperatureMax) - _temperatureConverter.ToCurrent(location.TemperatureMin)).ToString("0.0"),
                REPORT_SEGREGATION_TABLE_FONT,
                new RectangleF(SEGREGATION_FIRST_COLUMN_WIDTH + SEGREGATION_COLUMN_WIDTH * 6, yPosition, SEGREGATION_COLUMN_WIDTH, SEGREGATION_ROW_HEIGHT),
                true, 0.5);

            return yPosition + SEGREGATION_ROW_HEIGHT;
        }

        private float StartNewSegregationPage(ReportCreator reportCreator, ProjectMetaInformation segmentMeta, int currentSegmentNumber, int totalSegmentNumber)
        {
            // New page with setup and decorator, then the segment range and "Segment n/N" in the
            // title band. Returns the title band height as the first free y.
            reportCreator.GotoNextPage();
            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = _defaultDecorator;
            reportCreator.CurrentPage.DrawString(
                string.Format("({0:0}{2} - {1:0}{2})",
                    _distanceConverter.ToCurrent(segmentMeta.StartDistance),
                    _distanceConverter.ToCurrent(segmentMeta.EndDistance),
                    _distanceConverter.Unit),
                REPORT_TEXT_FONT,
                new PointF(OFFSET_H_LABEL_SEGMENT, 0.5f * SEGMENT_TITLE_HEIGHT),
                Anchor.TopLeft);
            string segmentHeader = string.Format("Segment {0}/{1}", currentSegmentNumber, totalSegmentNumber);
            reportCreator.CurrentPage.DrawString(segmentHeader,
                REPORT_TEXT_FONT,
                new PointF(OFFSET_H_LABEL_SEGMENT, 0),
                Anchor.TopLeft);

            return SEGMENT_TITLE_HEIGHT;
        }

        /// <summary>
        /// Tries steps 1, 2, 5, 10, 20, 50 and so on. For 360 it stops at 50, since 360 / 50 = 7.2
        /// is below 10. A total of 0 returns 1 at once.
        /// </summary>
        private double findSuitableDistanceAxisIterationStep(double totalDistance)
        {
            double multiplier = 1;
            while (true)
            {
                foreach (double iterationFactor in new double[] { 1.0, 2.0, 5.0 })
                {
                    double testStepSize = iterationFactor * multiplier;
                    if (totalDistance / testStepSize < CHART_AXIS_MAX_TICKS)
                    {
                        return testStepSize;
                    }
                }

                // prepare for next decade
                multiplier *= 10;
            }
        }

        private void PrintDistanceAxis(ReportCreator reportCreator, RectangleF axisArea, ProjectMetaInformation meta)
        {
            double minDistance = _distanceConverter.ToCurrent(meta.StartDistance);
            double maxDistance = _distanceConverter.ToCurrent(meta.EndDistance);
            double currentTotalDistance = _distanceConverter.ToCurrent(meta.TotalDistance);

            double stepDistance = findSuitableDistanceAxisIterationStep(currentTotalDistance);
            // The first label is the first multiple of the step at or after the start. With start
            // 120 and step 50, labels are at 150, 200, … below the end.
            double currentDistance = Math.Ceiling(minDistance / stepDistance) * stepDistance;

            while (currentDistance < maxDistance)
            {
                // Positions are relative to the total distance. With start 120, total 360 and
                // label 150, the label sits (150 − 120) / 360 = 1/12 of the way across.
                float horizontalPos = (float)((currentDistance - minDistance) / currentTotalDistance) * axisArea.Width + axisArea.Left;

                string distanceValue = currentDistance.ToString("0.#");
                reportCreator.CurrentPage.DrawString(distanceValue, REPORT_PROFILE_AXIS_FONT,
                    new PointF(horizontalPos, axisArea.Top), Anchor.TopCenter);

                currentDistance += stepDistance;
            }

            // The caption is centred across the band, half its height down, below the tick labels.
            reportCreator.CurrentPage.DrawString(_defaultDistanceAxisCaption, REPORT_PROFILE_AXIS_FONT,
                    new PointF(axisArea.Left + axisArea.Width / 2, axisArea.Top + axisArea.Height / 2), Anchor.TopCenter);
        }

        /// <summary>
        /// Splits the right-hand strip into three bands: sensors ignored at the start, the analysed
        /// width, and sensors ignored at the end. Each band is labelled with its width in display
        /// units.
        /// </summary>
        private void PrintAnalysedWithAxis(ReportCreator reportCreator, RectangleF axisArea, ProjectMetaInformation meta)
        {
            // Each share is an ignored count divided by the number of displayed sensors. A band is
            // its share of the strip height and is labelled PavingWidth × share.
            float topEmptyShare = meta.GetIgnoredSensorsAtStart() / meta.DisplayedSensors.Length;
            float bottomEmptyShare = meta.GetIgnoredSensorsAtEnd() / meta.DisplayedSensors.Length;

            float topEmptyHeight = topEmptyShare * axisArea.Height;
            float bottomEmptyHeight = bottomEmptyShare * axisArea.Height;

            float topEmptyBottom = axisArea.Top + topEmptyHeight;
            float bottomEmptyTop = axisArea.Bottom - bottomEmptyHeight;

            double emptyMeters = meta.PavingWidth * topEmptyShare;
            double nonEmptyMeters = meta.PavingWidth * bottomEmptyShare;

            float horizontalPos = axisArea.Left + 0.01f;

            // Four lines mark the strip's top, the two band borders and the strip's bottom. When
            // no sensors are ignored the borders lie on the outer lines.
            reportCreator.CurrentPage.DrawLine(Pens.Black, new PointF(axisArea.Left, axisArea.Top), new PointF(axisArea.Right, axisArea.Top));
            reportCreator.CurrentPage.DrawLine(Pens.Black, new PointF(axisArea.Left, topEmptyBottom), new PointF(axisArea.Right, topEmptyBottom));
            reportCreator.CurrentPage.DrawLine(Pens.Black, new PointF(axisArea.Left, bottomEmptyTop), new PointF(axisArea.Right, bottomEmptyTop));
            reportCreator.CurrentPage.DrawLine(Pens.Black, new PointF(axisArea.Left, axisArea.Bottom), new PointF(axisArea.Right, axisArea.Bottom));
            // Band labels are drawn only for bands with height, centred in the band and lifted by
            // 0.005. The analysed width is always labelled.
            if (topEmptyHeight > 0)
            {

                float verticalPos = (axisArea.Top + topEmptyBottom) / 2 - .005f;
                reportCreator.CurrentPage.DrawString(_distanceConverter.Format(emptyMeters), REPORT_PROFILE_AXIS_FONT,
                    new PointF(horizontalPos, verticalPos), Anchor.CenterLeft);
            }
            if (bottomEmptyHeight > 0)
            {

                float verticalPos = (axisArea.Bottom + bottomEmptyTop) / 2 - .005f;
                reportCreator.CurrentPage.DrawString(_distanceConverter.Format(nonEmptyMeters), REPORT_PROFILE_AXIS_FONT,
                    new PointF(horizontalPos, verticalPos), Anchor.CenterLeft);
            }
            float analysedVerticalPos = (topEmptyBottom + bottomEmptyTop) / 2 - .005f;
            reportCreator.CurrentPage.DrawString(_distanceConverter.Format(meta.GetAnalysedWidth()), REPORT_PROFILE_AXIS_FONT,
                new PointF(horizontalPos, analysedVerticalPos), Anchor.CenterLeft);

        }

        private void PrintAnnotationBubble(ReportCreator reportCreator, AnnotationBubble bubble, UserPreferences preferences, ProjectMetaInformation meta)
        {
            // The defaults give a grey bubble with black frame and text at BUBBLE_OFFSET. The
            // switch changes colours, text and, for MarkedArea, position, width, height and
            // alignment.
            var backBrushColor = Color.LightGray;
            var frameColor = Color.Black;
            var textBrushColor = Color.Black;
            var bubbleText = "";
            float horizontalOffset = BUBBLE_OFFSET;
            float bubbleWidth = BUBBLE_WIDTH;
            float bubbleHeight = BUBBLE_HEIGHT;
            bool centerText = true;

            switch (bubble.Type)
            {
                case AnnotationBubble.BubbleType.MinTemperature:
                    backBrushColor = Color.LightBlue;
                    frameColor = Color.Blue;
                    bubbleText = "Min: " + _temperatureConverter.Format(bubble.Value);
                    break;
                case AnnotationBubble.BubbleType.MaxTemperature:
                    backBrushColor = Color.OrangeRed;
                    frameColor = Color.Red;
                    bubbleText = "Max: " + _temperatureConverter.Format(bubble.Value);
                    break;
                case AnnotationBubble.BubbleType.GroundTemperature:
                    backBrushColor = Color.Black;
                    frameColor = Color.LightGray;
                    textBrushColor = Color.White;
                    bubbleText = TelvorixStandardReportStrings.Ground + ": " + _temperatureConverter.Format(bubble.Value);
                    break;
                case AnnotationBubble.BubbleType.PaverStop:
                    // Duration as minutes and seconds, for example "Stop: 02:15 min".
                    bubbleText = TelvorixStandardReportStrings.Stop + ": " + bubble.Duration.ToString("mm\\:ss") + " min";
                    break;
                case AnnotationBubble.BubbleType.MarkedArea:
                    bubbleText = bubble.Text;
                    horizontalOffset = BUBBLE_OFFSET_COMMENT;
                    bubbleWidth = BUBBLE_WIDTH_COMMENT;
                    bubbleHeight = bubble.Height;
                    centerText = false;
                    break;
            }

            var framePen = new Pen(frameColor, 0.5f);

            // The bubble's centre is 0.215 plus its distributed position times 0.77, and the box
            // is centred on it vertically.
            float bubbleTop = BUBBLE_VERTICAL_OFFSET + bubble.DistributedPosition * BUBBLE_TOTAL_SPACE;

            var bubbleTopRect = new RectangleF(horizontalOffset, bubbleTop - bubbleHeight / 2, bubbleWidth, bubbleHeight);

            reportCreator.CurrentPage.FillRect(backBrushColor, bubbleTopRect);
            reportCreator.CurrentPage.DrawRect(framePen, bubbleTopRect);

            PointF lineStartPoint = new PointF(horizontalOffset, bubbleTop);
            // The profile is drawn rotated, so the bubble's relative X (along distance) gives the
            // y within the profile column and its relative Y, mirrored, gives the x. (0.5, 0.25)
            // ends at x 1/3 + 1/3 × 0.75 ≈ 0.583 and y 0.2 + 0.8 × 0.5 = 0.6.
            PointF lineEndPoint = new PointF(SEGMENT_PROFILE_AREA.Left + SEGMENT_PROFILE_AREA.Width * (1 - bubble.RelativePosition.Y), SEGMENT_PROFILE_AREA.Top + SEGMENT_PROFILE_AREA.Height * bubble.RelativePosition.X);
            reportCreator.CurrentPage.DrawLine(framePen, lineStartPoint, lineEndPoint);
            
            // text like "min" or "max" (with different format)
            reportCreator.CurrentPage.DrawTextField(bubbleText, textBrushColor, frameColor, REPORT_TEXT_FONT, bubbleTopRect, centerText, 0.5);

            if (bubble.Type == AnnotationBubble.BubbleType.PaverStop)
            {
                // paver stop marker
                float ignoreBefore = (float)(SEGMENT_PROFILE_HEIGHT * preferences.LengthIgnoredBeforePaverStop / meta.TotalDistance);

                float totalIgnoreWidth = (float)(SEGMENT_PROFILE_HEIGHT * preferences.LengthIgnoredAfterPaverStop / meta.TotalDistance) + ignoreBefore;
                // The red band lies at the right edge of the profile column, starting ignoreBefore
                // above the stop point, and a short black line joins it to the leader line's end.
                var sectionArea = new RectangleF(
                    SEGMENT_PROFILE_AREA.Right - PAVER_STOP_MARKER_WIDTH, 
                    lineEndPoint.Y - ignoreBefore, 
                    PAVER_STOP_MARKER_WIDTH, 
                    totalIgnoreWidth);
                reportCreator.CurrentPage.FillRect(Color.Red, sectionArea);
                reportCreator.CurrentPage.DrawRect(Pens.Black, sectionArea);

                // line to section
                reportCreator.CurrentPage.DrawLine(Pens.Black, lineEndPoint,
                    new PointF(lineEndPoint.X - PAVER_STOP_MARKER_WIDTH, lineEndPoint.Y));
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// The first colour node's colour sets the minimum label's text colour and the last node's
        /// the maximum label's. Scale temperatures are formatted by the converter passed in.
        /// </summary>
        private void AssignScaleMinMaxValues(ApplicationSettings settings, IUnitConverter temperatureConverter)
        {
            var colorScheme = settings.ColorScheme;
            _minScaleTemperature = temperatureConverter.Format(settings.ProfileMinTemperature);
            _maxScaleTemperature = temperatureConverter.Format(settings.ProfileMaxTemperature);

            _minScaleColor = GetComplementaryTextColor(colorScheme.ColorNodes.First().Item2);
            _maxScaleColor = GetComplementaryTextColor(colorScheme.ColorNodes.Last().Item2);
        }

        private Color GetComplementaryTextColor(Color color)
        {
            // Brightness above 0.5 gets black text; 0.5 and below get white.
            if (color.GetBrightness() > .5f)
            {
                 return Color.Black;
            }
            return Color.White;
        }

        private string FormatGpsCoordinate(GeoCoordinate location, bool showLatitude, bool showLongitude)
        {
            // Only strictly positive values get N or E, so 0 is labelled S or W. Negative values
            // keep their minus sign as well, for example "-11.50000 W".
            string latitudeSignum = location.Latitude > 0 ? "N" : "S";
            string longitudeSignum = location.Longitude > 0 ? "E" : "W";

            // Right-aligned to width 9 with five decimals: 48.1234567 becomes " 48.12346 N". The
            // current culture sets the decimal separator.
            string lat = string.Format("{0,9:##0.00000} {1}", location.Latitude, latitudeSignum);
            string lon = string.Format("{0,9:##0.00000} {1}", location.Longitude, longitudeSignum);
            // Both flags give "lat, lon", latitude alone gives lat, and anything else, including
            // both false, gives the longitude.
            if (showLatitude & showLongitude)
                return lat + ", " + lon;
            else if (showLatitude)
                return lat;
            else
                return lon;
        }

        private static void LoadFont(byte[] fontBytes)
        {
            // Copies the font file into unmanaged memory, which AddMemoryFont needs instead of a
            // managed array.
            IntPtr pFont = Marshal.AllocCoTaskMem(fontBytes.Length);
            Marshal.Copy(fontBytes, 0, pFont, fontBytes.Length);
            // The block stays allocated, because the shared collection keeps reading from it for
            // the rest of the process.
            _pfc.AddMemoryFont(pFont, fontBytes.Length);
        }

        private static Font CreateOswaldFont(float size, FontStyle fontStyle)
        {
            // The first call, from the first instance's field initializers, loads both font files
            // into the shared collection.
            if (!_fontsLoaded)
            {
                LoadFont(global::TELVORIX.PaveIR.PPM.ReportBuilders.FontResources.Oswald_Light);
                LoadFont(global::TELVORIX.PaveIR.PPM.ReportBuilders.FontResources.Oswald_Bold);
                _fontsLoaded = true;
            }
            // Takes the first family in the collection with the requested style and a World-unit
            // size.
            return new Font(_pfc.Families[0], size, fontStyle, GraphicsUnit.World);
        }
        #endregion
    }
}
