/*
 * Builds a multi-page Letter-size "Tex 244-F" thermal profile summary report through the host's
 * report creation API. BuildReport sets the page size, optionally asks the user for title-page
 * details, and then renders three sections in order: the title page, the table of segregated
 * locations followed by a cumulative temperature chart, and the list of paver stops. Every page
 * gets the same PageSetup and the same PageDecorator instance, so footers look alike throughout.
 * An abort flag set by Abort is checked between sections and before each table row, so rendering
 * can stop partway through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Device.Location;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using TELVORIX.PaveIR.PPM.SDK.Units;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Report builder for the Tex 244-F summary. The table layouts that use the font fields are
    /// built in the constructor, because C# field initializers cannot read other instance fields.
    /// </summary>
    public class Tex244FReport : IReportBuilder
    {
        #region Constants

        /// <summary>
        /// Fonts shared by all pages. The GPS font is smaller so that two eight-decimal coordinates
        /// fit in a location table cell.
        /// </summary>
        private readonly Font FONT_TITLE = new Font(@"Arial", 18, FontStyle.Bold);
        private readonly Font FONT_TABLE = new Font(@"Arial", 11, FontStyle.Regular);
        private readonly Font FONT_GPS = new Font(@"Arial", 8, FontStyle.Regular);
        private readonly Font FONT_TABLE_TITLE = new Font(@"Arial", 12, FontStyle.Bold);

        /// <summary>
        /// One setup instance is assigned to the first page and to every page added through
        /// InitNewPageWithSetupAndDecorator.
        /// </summary>
        private readonly PageSetup PAGE_SETUP = new PageSetup(0.072f, 0.05f, 0.072f, 0.05f);

        /// <summary>
        /// Shared by all pages. SetupPageDecorator fills it once per BuildReport with the bottom
        /// rule, the ID text and the page number.
        /// </summary>
        private readonly PageDecorator PAGE_DECORATOR = new PageDecorator();

        /// <summary>
        /// Chart positions as page fractions. The left margin plus the width is 0.04185 * 2 +
        /// 0.9163 = 1.0, so the chart is centred horizontally. BELOW is used when the chart fits
        /// under the location table, and TOP is used on a fresh page.
        /// </summary>
        private readonly RectangleF TEMP_DIST_IMG_LOCATION_BELOW = new RectangleF(0.04185f, 0.5f, 0.9163f, 0.4487f);
        private readonly RectangleF TEMP_DIST_IMG_LOCATION_TOP = new RectangleF(0.04185f, 0.1f, 0.9163f, 0.4487f);

        /// <summary>
        /// Assigned in the constructor, because they depend on the instance font fields.
        /// </summary>
        private readonly TableLayout LAYOUT_TABLE_TITLE;

        private readonly TableLayout LAYOUT_TABLE_LOCATION_HEADER_PROFILE_NR;
        private readonly TableLayout LAYOUT_TABLE_LOCATION_HEADER_LOCATION;
        private readonly TableLayout LAYOUT_TABLE_LOCATION_HEADER_TEMPS;
        private readonly TableLayout LAYOUT_TABLE_LOCATION_HEADER_STATION_GPS;
        private readonly TableLayout LAYOUT_TABLE_LOCATION_ENTRY;
        private readonly TableLayout LAYOUT_TABLE_PAVERSTOPS_ENTRY;

        /// <summary>
        /// Y position of the footer rule as a fraction of page height, just above the footer text
        /// anchored at y = 1.
        /// </summary>
        private const float BOTTOM_LINE_Y = 0.98f;

        /// <summary>
        /// Row heights as page fractions: normal for single-line cells, extended for cells with a
        /// "\n" such as "Controlling\nCSJ:", and title rows for the section headings.
        /// </summary>
        private const float TABLE_ROW_HEIGHT_NORMAL = 0.029f;
        private const float TABLE_ROW_HEIGHT_EXTENDED = 0.048f;
        private const float TABLE_ROW_HEIGHT_TITLE = 0.088f;

        /// <summary>
        /// The four widths sum to 1.0 (0.19 + 0.38 + 0.16 + 0.27), so the label/value table spans
        /// the full page width.
        /// </summary>
        private const float META_TABLE_COLUMN_WIDTH_FIRST = 0.19f;
        private const float META_TABLE_COLUMN_WIDTH_SECOND = 0.38f;
        private const float META_TABLE_COLUMN_WIDTH_THIRD = 0.16f;
        private const float META_TABLE_COLUMN_WIDTH_LAST = 0.27f;

        /// <summary>
        /// Four columns of 0.20 placed after the 0.2-wide "Number of Profiles" cell fill the
        /// remaining 0.8 of the results summary.
        /// </summary>
        private const float PROFILE_TABLE_COLUMN_WIDTH = 0.20f;
        private const float PROFILE_TABLE_ROW_HEIGHT = 0.03f;

        /// <summary>
        /// Location entry rows use 0.083 for the number column plus seven columns of 0.131, which
        /// adds up to 1.0.
        /// </summary>
        private const float LOCATION_TABLE_ROW_HEIGHT = 0.03f;
        private const float LOCATION_TABLE_COLUMN_WIDTH = 0.131f;

        #endregion

        #region IReportBuilder

        /// <summary>
        /// Gets the report name, which should be unique for a given report builder.
        /// </summary>
        public string ReportName => "Tex 244-F";

        /// <summary>
        /// Gets the preference views for a report builder.
        /// </summary>
        public PluginPreferencesView[] PreferencesViews => new PluginPreferencesView[0];

        /// <summary>
        /// User interaction may be activated or deactivated for automated execution.
        /// </summary>
        public bool IsUserInteractionEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets the default segment length.
        /// </summary>
        /// <value>The default segment length.</value>
        public double DefaultSegmentLength { get; set; }

        /// <summary>
        /// Set by Abort, possibly from another caller while BuildReport runs. It is cleared at the
        /// start of each BuildReport and checked between sections and per row.
        /// </summary>
        private bool _aborted;

        /// <summary>
        /// Aborts the report building.
        /// </summary>
        public void Abort()
        {
            // Only raises the flag. Rendering stops at the next check, so the current row or page
            // element still finishes.
            _aborted = true;
        }

        #endregion

        /// <summary>
        /// Starts the report building execution with the given parameters.
        /// </summary>
        /// <param name="projectManager">Provides access to the current project.</param>
        /// <param name="moduleManager">Provides access to all loaded modules or plugins.</param>
        /// <param name="reportCreator">Provides access to the report creation API.</param>
        /// <param name="progressListener">Provides progress information to the host.</param>
        /// <seealso cref="IProjectManager"/>
        /// <seealso cref="IModuleManager"/>
        /// <seealso cref="ReportCreator"/>
        /// <seealso cref="IReportProgressListener"/>
        public void BuildReport(IProjectManager projectManager, IModuleManager moduleManager, ReportCreator reportCreator, IReportProgressListener progressListener)
        {
            // Clears any abort left over from an earlier run, so the report can be rebuilt on the
            // same instance.
            _aborted = false;
            // Makes the localized report strings follow the culture of the thread doing the
            // rendering.
            TexReportStrings.Culture = Thread.CurrentThread.CurrentCulture;
            // Sets both the default and the current page to Letter, so the title page and later
            // pages from GotoNextPage share one size.
            reportCreator.DefaultPageSize = EReportPageSize.Letter;
            reportCreator.CurrentPage.PageSize = EReportPageSize.Letter;

            // Thermal results used by all sections: all, moderate and severe result lists,
            // percentages, and the per-profile analysed results.
            var thermalData = moduleManager.GetModuleData<NewSDKThermalProfileData>(true);

            var projectSettings = projectManager.CurrentProject.ProjectFile.ProjectSettings;
            var meta = projectManager.CurrentProject.MetaInformation;

            // Stays null when user interaction is disabled. RenderTitlePage then prints
            // placeholder values instead of form fields.
            DataRowView inputForm = null;
            if (IsUserInteractionEnabled)
            {
                // The input form is a WinForms window, so it is created and shown on the UI
                // thread. Result supplies the row the user filled in.
                var inputFormWindow = TelvorixStandardReport.ShowOnUiThread(() =>
                {
                    var form = new Forms.InputForm();
                    form.SetProjectMeta(projectManager.CurrentProject.MetaInformation);
                    return form;
                });
                inputForm = inputFormWindow.Result;
            }

            // Must run before any page is rendered, because every page gets the decorator that it
            // fills.
            SetupPageDecorator(projectSettings.RoadwayID);
            // Abort checks sit between sections, so a cancelled build skips every later section.
            if (_aborted) return;
            RenderTitlePage(reportCreator, inputForm, thermalData, meta, projectSettings, projectManager.UnitConverterFactory);
            if (_aborted) return;
            RenderSummaryOfLocationsWithThermalSegregation(reportCreator, thermalData, projectManager.UnitConverterFactory);
            if (_aborted) return;
            RenderPaverstops(reportCreator, projectManager.CurrentProject.PaverStops, projectSettings);
        }

        /// <summary>
        /// Adds three footer items in page-fraction coordinates: a full-width line, "ID:
        /// &lt;roadway id&gt;" anchored bottom-left at (0, 1), and "Page: n" anchored bottom-right
        /// at (1, 1).
        /// </summary>
        private void SetupPageDecorator(string id)
        {
            PAGE_DECORATOR.AddDecoration(new LineDecoration(Pens.Black, 0, BOTTOM_LINE_Y, 1, BOTTOM_LINE_Y));
            PAGE_DECORATOR.AddDecoration(new TextDecoration("ID: " + id, new PointF(0, 1), Anchor.BottomLeft));
            PAGE_DECORATOR.AddDecoration(new PageNumberDecoration(new PointF(1, 1)) {Anchor = Anchor.BottomRight, Prefix = "Page: "});
        }

        /// <summary>
        /// Draws the first page: two centred title lines, the project details table, the
        /// course/segment settings table, and the moderate/severe results summary. All tables share
        /// one renderer, moved by setting its VerticalOffset to fixed positions.
        /// </summary>
        private void RenderTitlePage(ReportCreator reportCreator, DataRowView userInput, NewSDKThermalProfileData thermalData, ProjectMetaInformation meta, SerTypes.ProjectSettings projectSettings, IUnitConverterFactory unitConverterFactory)
        {
            // The first page comes from the creator as-is, so its setup and decorator are applied
            // here rather than through InitNewPageWithSetupAndDecorator.
            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = PAGE_DECORATOR;

            reportCreator.CurrentPage.DrawString("Tex 244-F", FONT_TITLE, new PointF(0.5f, 0.038f), Anchor.TopCenter);
            reportCreator.CurrentPage.DrawString("Thermal Profile Summary Report", FONT_TITLE, new PointF(0.5f, 0.09f), Anchor.TopCenter);

            // Converts the meter-based segment length to feet for the "Segment Length(ft)" row.
            var lengthConverter = unitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet);

            // Top table layouts
            TableLayout tableLayoutDouble = new TableLayout
            {
                DoubleLineHeight = TABLE_ROW_HEIGHT_EXTENDED,
                SingleLineHeight = TABLE_ROW_HEIGHT_NORMAL,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = META_TABLE_COLUMN_WIDTH_FIRST},
                    new TableColumn {Width = META_TABLE_COLUMN_WIDTH_SECOND, IsCentered = true},
                    new TableColumn {Width = META_TABLE_COLUMN_WIDTH_THIRD},
                    new TableColumn {Width = META_TABLE_COLUMN_WIDTH_LAST, IsCentered = true}
                }
            };
            // Two-column variant for full-width values (Material Name, Producer). 0.19 + 0.81 =
            // 1.0 keeps it aligned with the four-column rows.
            TableLayout tableLayoutDoubleSin = new TableLayout
            {
                DoubleLineHeight = TABLE_ROW_HEIGHT_EXTENDED,
                SingleLineHeight = TABLE_ROW_HEIGHT_NORMAL,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = META_TABLE_COLUMN_WIDTH_FIRST},
                    new TableColumn {Width = 0.81f, IsCentered = true}
                }
            };

            // Four equal quarter-width columns for the course/lift and segment rows.
            TableLayout tableLayoutQuad = new TableLayout
            {
                DoubleLineHeight = TABLE_ROW_HEIGHT_EXTENDED,
                SingleLineHeight = TABLE_ROW_HEIGHT_NORMAL,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.25f},
                    new TableColumn {Width = 0.25f, IsCentered = true},
                    new TableColumn {Width = 0.25f},
                    new TableColumn {Width = 0.25f, IsCentered = true}
                }
            };

            // Middle table 1 and 2 layouts
            TableLayout tableLayoutTrip = new TableLayout
            {
                SingleLineHeight = 0.07f,
                DoubleLineHeight = 0.07f,
                TripleLineHeight = 0.07f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.2f, IsCentered = true},
                    new TableColumn {Width = 0.4f, IsCentered = true},
                    new TableColumn {Width = 0.4f, IsCentered = true}
                }
            };

            // One column of width 0.2, matching the first column of tableLayoutTrip, for the total
            // profile count.
            TableLayout tableLayoutSin = new TableLayout
            {
                SingleLineHeight = 0.06f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.2f, IsCentered = true}
                }
            };

            // Bottom table
            TableLayout tableLayoutProfile = new TableLayout
            {
                SingleLineHeight = PROFILE_TABLE_ROW_HEIGHT,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = PROFILE_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = PROFILE_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = PROFILE_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = PROFILE_TABLE_COLUMN_WIDTH, IsCentered = true}
                }
            };

            // Computed before any drawing. Yields "-" when every sensor is displayed, otherwise
            // ignored leading and trailing sensor ranges such as "1-2;5".
            string ignoredSensors = FormatIgnoredSensorsString(meta);

            // Render top table
            TableRenderer tableRendererTop = new TableRenderer(reportCreator) {VerticalOffset = 0.125f};
            // With form input, each cell shows the matching column of the row. Without it, fixed
            // sample values fill the table.
            if (userInput != null)
            {
                var letting = "";
                // Only a real DateTime is shown as a short date. Any other value, such as DBNull,
                // leaves the Letting Date cell empty.
                if (userInput["LettingDate"] is DateTime)
                {
                    var date1 = (DateTime)userInput["LettingDate"];
                    letting = date1.ToShortDateString();
                }

                // Labels with "\n" wrap to two lines. The layout's DoubleLineHeight gives those
                // rows extra height.
                tableRendererTop.RenderRow(tableLayoutDouble, "Profile ID:", userInput["ProfileID"].ToString(), "Profile Date:", userInput["ProfileDate"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Profile Number:", userInput["ProfileNumber"].ToString(), "Letting Date:", letting);
                tableRendererTop.RenderRow(tableLayoutDouble, "Status:", userInput["Status"].ToString(), "Controlling\nCSJ:", userInput["ControllingCSJ"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "County:", userInput["County"].ToString(), "Spec Year:", userInput["SpecYear"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Tested By:", userInput["TestedBy"].ToString(), "Spec Item:", userInput["SpecItem"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Test Location:", userInput["TestLocation"].ToString(), "Special\nProvision:", userInput["SpecialProvision"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Material Code:", userInput["MaterialCode"].ToString(), "Mix Type:", userInput["MixType"].ToString());
                tableRendererTop.RenderRow(tableLayoutDoubleSin, "Material Name:", userInput["MaterialName"].ToString());
                tableRendererTop.RenderRow(tableLayoutDoubleSin, "Producer:", userInput["Producer"].ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Area Engineer:", userInput["AreaEngineer"].ToString(), "Project\nManager:", userInput["ProjectManager"].ToString());
            }
            else
            {
                // Placeholder rows used when no form input exists. They mirror the labels of the
                // input branch row for row.
                tableRendererTop.RenderRow(tableLayoutDouble, "Profile ID:", "ID", "Profile Date:", DateTime.Now.ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Profile Number:", "ProfileNumber", "Letting Date:", DateTime.Now.ToString());
                tableRendererTop.RenderRow(tableLayoutDouble, "Status:", "OK", "Controlling\nCSJ:", "");
                tableRendererTop.RenderRow(tableLayoutDouble, "County:", "", "Spec Year:", "2020");
                tableRendererTop.RenderRow(tableLayoutDouble, "Tested By:", "Tester", "Spec Item:", "Item");
                tableRendererTop.RenderRow(tableLayoutDouble, "Test Location:", "Location", "Special\nProvision:", "Special");
                tableRendererTop.RenderRow(tableLayoutDouble, "Material Code:", "XXYYZZ", "Mix Type:", "Mix");
                tableRendererTop.RenderRow(tableLayoutDoubleSin, "Material Name:", "Asphalt");
                tableRendererTop.RenderRow(tableLayoutDoubleSin, "Producer:", "Producer");
                tableRendererTop.RenderRow(tableLayoutDouble, "Area Engineer:", "Engineer", "Project\nManager:", "Manager");
            }

            // Render middle table 1
            tableRendererTop.VerticalOffset = 0.521f;
            // The differential threshold shown here is fixed text and is not read from the
            // project.
            tableRendererTop.RenderRow(tableLayoutQuad, "Course/Lift:", projectSettings.Lift.ToString(), "Temperature\nDifferential Threshold:", "25.0");
            // The segment length is rounded to whole feet. For example, 30.48 m converts to 100.0
            // ft and prints "100".
            tableRendererTop.RenderRow(tableLayoutQuad, "Segment Length(ft):", lengthConverter.ToCurrent(meta.SegmentLength).ToString("0"), "Sensors Ignored:", ignoredSensors);

            // Render middle table 2
            tableRendererTop.VerticalOffset = 0.646f;

            // The two trailing blank lines make the heading take three lines, and the title layout
            // keeps every line count at the same 0.088 height.
            tableRendererTop.RenderRow(LAYOUT_TABLE_TITLE, "Thermal Profile Results Summary\n\n");

            // Header row for the results block. The Moderate and Severe columns are each 0.4 wide,
            // so each spans one Number and one Percent column of width 0.2 below it.
            tableRendererTop.RenderRow(tableLayoutTrip, new[] {"Number of\nProfiles\n", "Moderate\n25.0°F < differential <= 50.0°F", "Severe\ndifferential > 50.0°F"});
            // Remembers the top of the count cell. The tall single-column count cell is drawn
            // first, then the offset is reset so the Number/Percent rows start at the same height
            // to its right.
            float value = tableRendererTop.VerticalOffset;
            tableRendererTop.RenderRow(tableLayoutSin, thermalData.AllResults.Count.ToString());
            tableRendererTop.VerticalOffset = value;
            // Shifts the following rows right by 0.2, the count column's width. The renderer is
            // local, so the offset is not reset afterwards.
            tableRendererTop.HorizontalOffset = tableLayoutSin.Columns.First().Width;
            tableRendererTop.RenderRow(tableLayoutProfile, "Number", "Percent", "Number", "Percent");
            // Percentages are rounded to whole numbers with Math.Round, which uses banker's
            // rounding. For example, 12.5 prints "12".
            tableRendererTop.RenderRow(tableLayoutProfile, thermalData.ModerateResults.Count.ToString(), Math.Round(thermalData.PercentModerate).ToString(), thermalData.SevereResults.Count.ToString(), Math.Round(thermalData.PercentSevere).ToString());
        }

        /// <summary>
        /// Lists every analysed result that also appears in the moderate or severe lists, in
        /// analysed order, with one row each and headers repeated on each new page. It then places
        /// the cumulative temperature chart under the table or on a fresh page.
        /// </summary>
        private void RenderSummaryOfLocationsWithThermalSegregation(ReportCreator reportCreator, NewSDKThermalProfileData thermalData, IUnitConverterFactory unitFactory)
        {
            // Temperatures and differentials are shown in Fahrenheit. The range converter is used
            // for the differential because it is a temperature span, not a reading.
            var temperatureConverter = unitFactory.CreateTemperatureConverter(TemperatureUnit.Fahrenheit);
            var temperatureRangeConverter = unitFactory.CreateTemperatureRangeConverter(TemperatureUnit.Fahrenheit);
            // VerticalOffset of this renderer is what decides page breaks below.
            // StartNewSummaryPageWithHeader resets it to 0 for each page.
            TableRenderer tableRenderer = new TableRenderer(reportCreator);
            StartNewSummaryPageWithHeader(reportCreator, tableRenderer);

            // Once the next row would start below this page fraction, a new page with a fresh
            // header is started before drawing it.
            var pageBreakOffset = 0.95000005f;
            // Contains is evaluated per entry, so a result listed in both lists still produces
            // only one row.
            foreach (var sec in thermalData.AnalysedResults.Where(entry => thermalData.ModerateResults.Contains(entry) || thermalData.SevereResults.Contains(entry)))
            {
                if (_aborted) return;
                // Checked before the row is drawn, so the row that crosses the threshold lands on
                // the new page.
                if (tableRenderer.VerticalOffset > pageBreakOffset)
                {
                    StartNewSummaryPageWithHeader(reportCreator, tableRenderer);
                }

                // Default value used when there are no valid sensor measurements
                double temperatureMin = 0d;
                double temperatureMax = 0d;
                double temperatureDifferential = 0d;
                // Results covered by paver stops or with no analysed sensors keep the 0.0 defaults
                // for all three temperature cells.
                if (!sec.CoveredByPaverStops && !sec.NoSensorsAnalysed)
                {
                    temperatureMin = temperatureConverter.ToCurrent(sec.TemperatureMin);
                    temperatureMax = temperatureConverter.ToCurrent(sec.TemperatureMax);
                    temperatureDifferential = temperatureRangeConverter.ToCurrent(sec.TemperatureDifferential);
                }

                // The row number is the result's position in AnalysedResults plus one, not a
                // running count. For example, if only the 3rd and 7th results are segregated, the
                // rows are numbered 3 and 7.
                tableRenderer.RenderRow(LAYOUT_TABLE_LOCATION_ENTRY,
                    (thermalData.AnalysedResults.IndexOf(sec) + 1).ToString(),
                    sec.ProfileStartStation.ToString("0.00", CultureInfo.InvariantCulture),
                    FormatGps(sec.ProfileBeginning.Location),
                    sec.ProfileEndStation.ToString("0.00", CultureInfo.InvariantCulture),
                    FormatGps(sec.ProfileEnding.Location),
                    temperatureMax.ToString("0.0", CultureInfo.InvariantCulture),
                    temperatureMin.ToString("0.0", CultureInfo.InvariantCulture),
                    temperatureDifferential.ToString("0.0", CultureInfo.InvariantCulture)
                );
            }

            // The chart covers spots from all analysed results, not only the segregated ones
            // listed above.
            var tempSpots = thermalData.AnalysedResults.SelectMany(ar => ar.AnalysedSpots).ToList();
            // The chart is built from WinForms/ZedGraph controls, so it is created on the UI
            // thread.
            var tempImage = TelvorixStandardReport.OnUiThread(() => CreateTemperatureDistributionImage(tempSpots, temperatureConverter));

            // A table ending at or above 0.45 of the page leaves room for the chart, which starts
            // at 0.5 and is 0.4487 tall. Otherwise a new page is started and the chart goes at the
            // top.
            var position = TEMP_DIST_IMG_LOCATION_BELOW;
            if (tableRenderer.VerticalOffset > 0.45)
            {
                InitNewPageWithSetupAndDecorator(reportCreator);
                position = TEMP_DIST_IMG_LOCATION_TOP;
            }

            // With no spots, CreateTemperatureDistributionImage returns null and no chart is
            // added, though a page break above may already have happened.
            if (tempImage != null)
            {
                reportCreator.CurrentPage.AddImage(tempImage, position);
            }
        }

        /// <summary>
        /// Builds a cumulative frequency chart of spot temperatures rounded to whole units, with an
        /// inset box showing mean, median and standard deviation. It returns a rendered image, or
        /// null when there are no spots.
        /// </summary>
        private Image CreateTemperatureDistributionImage(List<ThermalSpot> temperatureSpots, IUnitConverter tempConverter)
        {
            if (temperatureSpots.Count == 0)
            {
                // Since we have no data, don't create the graph
                return null;
            }

            // Fixed pixel size of the rendered chart. AddImage later scales it into the target
            // rectangle.
            ZedGraphControl zg1 = new ZedGraphControl {Width = 480, Height = 320};
            GraphPane myPane = zg1.GraphPane;

            // Zero grace keeps the Y axis from padding beyond the data range, so the cumulative
            // curve ends at the top edge.
            myPane.YAxis.Scale.MinGrace = 0;
            myPane.YAxis.Scale.MaxGrace = 0;
            myPane.YAxis.MajorGrid.PenWidth = 1;
            myPane.YAxis.MajorGrid.DashOn = 5;
            myPane.YAxis.MajorGrid.DashOff = 5;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = Color.DarkGray; // darker the line for y-axis
            myPane.Title.Text = "Distribution of Placement Temperatures";
            myPane.XAxis.Title.Text = "Temperature (" + tempConverter.Unit + ")";
            myPane.YAxis.Title.Text = "Cumulative Frequency (Percent)";

            // Get all temperature values and add them to a list. Convert to ints to avoid floating point errors
            List<int> sorted = temperatureSpots.Select(ts => (int) Math.Round(tempConverter.ToCurrent(ts.Temperature))).ToList();

            // Sort lowest to highest
            sorted.Sort();

            // Add every temp value from min to max (inclusive) to dict
            SortedDictionary<int, int> tempFreqDict = new SortedDictionary<int, int>();
            // Fills every integer from min to max, including temperatures with zero count. For
            // example, readings 100, 100, 101 and 103 give 100→2, 101→1, 102→0, 103→1.
            for (var i = sorted.Min(); i <= sorted.Max(); i++)
            {
                tempFreqDict.Add(i, sorted.Count(rt => rt == i));
            }

            double freqSum = 0;

            // The mean is truncated toward zero by the int cast. For example, an average of 101.75
            // becomes 101.
            int meanTemperature = (int) sorted.Average();
            // Picks the element at index Count/2 of the sorted list. With 100, 100, 101, 103 that
            // is index 2, so 101.
            int medianTemperature = sorted[sorted.Count / 2];
            // Sample standard deviation around the truncated integer mean. Dividing by Math.Max(n
            // - 1, 1) keeps a single reading at 0 instead of dividing by zero. For example, 10 and
            // 12 give a mean of 11, a squared sum of 2, and sqrt(2/1) ≈ 1.41.
            double standardDeviation = Math.Sqrt((double) sorted.Sum(t => (t - meanTemperature) * (t - meanTemperature)) / Math.Max(sorted.Count - 1, 1));

            // Render Curve
            PointPairList pointPairList = new PointPairList();
            // Zero-count temperatures are skipped, so the curve only has points where readings
            // exist. With the example above, the points are (100, 50), (101, 75) and (103, 100).
            foreach (var entry in tempFreqDict.Where(e => e.Value > 0))
            {
                double temp = freqSum + entry.Value;
                pointPairList.Add(entry.Key, temp / temperatureSpots.Count * 100);
                freqSum = temp;
            }

            myPane.Legend.IsVisible = false;

            // The label is not shown because the legend is hidden above. With SymbolType.None, the
            // symbol fill and size settings below have no visible markers.
            var curve = myPane.AddCurve("label", pointPairList, Color.Black, SymbolType.None);
            curve.Line.Width = 1.5f;
            
            curve.Symbol.Fill = new Fill(Color.White);
            curve.Symbol.Size = 5;

            // Recomputes axis scales from the added curve. It must run before GetImage, or the
            // image would use default axis ranges.
            zg1.AxisChange();

            // A black 130x80 panel holding a 128x78 white label at (1, 1) leaves a one-pixel black
            // border around the statistics text.
            Panel infoPanel = new Panel {Location = new Point(85, 65), Width = 130, Height = 80, BackColor = Color.Black};

            // The median and mean are integers here. Only σ is printed with two decimals.
            var texttext = $"Mean: {meanTemperature} {tempConverter.Unit}\r\nMedian: {medianTemperature} {tempConverter.Unit}\r\nσ: {standardDeviation:0.00} {tempConverter.Unit}";
            System.Windows.Forms.Label textLabel = new System.Windows.Forms.Label {Location = new Point(1, 1), Width = 128, Height = 78, BackColor = Color.White, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSerif, 12, FontStyle.Bold), Text = texttext};
            infoPanel.Controls.Add(textLabel);
            zg1.Controls.Add(infoPanel);

            // The pane and the info panel are drawn straight into the image: painting the control
            // itself (Refresh, DrawToBitmap) on the report's worker thread blocked for good under Mono.
            var image = zg1.MasterPane.GetImage();
            // Paints the info box onto the pane image at the panel's location, as the stats
            // overlay.
            TelvorixStandardReport.DrawInfoBox(image, infoPanel, textLabel);

            return image;
        }

        /// <summary>
        /// Starts a new page with headers and lists each paver stop lasting strictly longer than
        /// one minute, with its station and duration. The same page-break rule as the summary table
        /// applies.
        /// </summary>
        private void RenderPaverstops(ReportCreator reportCreator, IEnumerable<PaverStop> paverStops, SerTypes.ProjectSettings projectSettings)
        {
            var pageBreakOffset = 0.95000005f;
            TableRenderer tableRenderer = new TableRenderer(reportCreator);
            StartNewPaverStopPageWithHeader(reportCreator, tableRenderer);

            // A stop of exactly 1:00 is excluded because the comparison is strict.
            foreach (var p in paverStops.Where(s => s.Duration > new TimeSpan(0, 1, 0)
            ))
            {
                if (_aborted) return;
                if (tableRenderer.VerticalOffset > pageBreakOffset)
                {
                    StartNewPaverStopPageWithHeader(reportCreator, tableRenderer);
                }

                // Paver stop distances are converted to project stations so they match the station
                // numbers in the location table.
                var station = ConvertDistanceToStation(p.Distance, projectSettings);
                // The custom format "h" prints only the hours component of the TimeSpan, so days
                // are not shown. For example, 90 seconds prints "0:01:30".
                tableRenderer.RenderRow(LAYOUT_TABLE_PAVERSTOPS_ENTRY, station.ToString("0.00", CultureInfo.InvariantCulture), p.Duration.ToString(@"h\:mm\:ss"));
            }
        }

        /// <summary>
        /// Converts a distance (in m) to a Station (as per ProjectSettings).
        /// </summary>
        /// <param name="distance">the distance (in meters) to convert to Station.</param>
        /// <returns>The Station (as per ProjectSettings).</returns>
        private double ConvertDistanceToStation(double distance, SerTypes.ProjectSettings projectSettings)
        {
            // The direction sign comes first. When stations descend, distance past the start
            // offset lowers the station value.
            var station = projectSettings.StationsAscending ? 1.0 : -1.0;
            // Distance past the start offset, divided by the length of one station. For example,
            // distance 250, offset 50 and station distance 100 give 2.
            station *= (distance - projectSettings.StartStationOffset) / projectSettings.StationDistance;
            // Continuing the example with start station 10, ascending stations give 12 and
            // descending stations give 8.
            station += projectSettings.StartStation;
            return station;
        }

        /// <summary>
        /// Formats longitude first, then latitude, with eight decimals and a line break between
        /// them so both fit in one narrow cell.
        /// </summary>
        private string FormatGps(GeoCoordinate location)
        {
            char longHemi = 'E';
            char latHemi = 'N';

            // The hemisphere letters are fixed as E and N, while the sign of each value stays in
            // the number. InvariantCulture keeps '.' as the decimal separator.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00000000} {1},\n{2:0.00000000} {3}", location.Longitude, longHemi, location.Latitude, latHemi);
        }

        /// <summary>
        /// Describes hidden sensors (false entries in DisplayedSensors) as 1-based ranges. Only a
        /// run at the start and a run at the end are reported, joined by ";". For example, false,
        /// false, true, true, false gives "1-2;5".
        /// </summary>
        private string FormatIgnoredSensorsString(ProjectMetaInformation meta)
        {
            // No hidden sensors, including an empty array, yields "-".
            if (meta.DisplayedSensors.All(s => s))
            {
                return @"-";
            }

            var sb = new StringBuilder();
            var length = meta.DisplayedSensors.Length;
            var range = Enumerable.Range(0, length);
            // True when the first sensor is hidden. It also decides whether a ";" separator is
            // needed before the trailing range.
            bool first = !meta.DisplayedSensors[0];
            if (first)
            {
                // draw first skipped lines.
                var temp = range.First(s => meta.DisplayedSensors[s]);
                // The leading run is 1 through the first displayed index, which is also the count
                // of hidden sensors. A single hidden sensor, with first displayed index 1, prints
                // just "1".
                sb.Append("1");
                if (temp > 1)
                    sb.Append("-").Append(temp);
            }

            // Handles a hidden run at the end of the array. Hidden sensors between displayed ones
            // are not described by either branch.
            if (!meta.DisplayedSensors.Last())
            {
                // draw last skipped lines.
                if (first)
                {
                    sb.Append(";");
                }

                // dispEnd is the 1-based number of the last sensor. skipStart is the 1-based
                // number just after the last displayed sensor, which is index + 2. With 5 sensors
                // where index 3 is last displayed, both are 5, so "5" prints without a range.
                var dispEnd = range.Last() + 1;
                var skipStart = range.Last(s => meta.DisplayedSensors[s]) + 2;
                sb.Append(skipStart);
                if (dispEnd != skipStart)
                    sb.Append("-").Append(dispEnd);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every page after the first is created here, so the shared setup and decorator apply to
        /// all of them.
        /// </summary>
        private void InitNewPageWithSetupAndDecorator(ReportCreator reportCreator)
        {
            reportCreator.GotoNextPage();
            reportCreator.CurrentPage.Setup = PAGE_SETUP;
            reportCreator.CurrentPage.Decorator = PAGE_DECORATOR;
        }

        /// <summary>
        /// Draws the section title and a two-level table header on a new page. The renderer's
        /// offsets are moved by hand so the tall Profile Nr and temperature cells sit beside the
        /// two stacked location header rows.
        /// </summary>
        private void StartNewSummaryPageWithHeader(ReportCreator reportCreator, TableRenderer renderer)
        {
            InitNewPageWithSetupAndDecorator(reportCreator);
            renderer.VerticalOffset = 0;

            // As with the results title, the blank lines make the title take three lines at the
            // single title row height.
            renderer.RenderRow(LAYOUT_TABLE_TITLE, "Summary of Locations with Thermal Segregation\n\n");
            // Top of the header band. Each header block below restarts from this height.
            float old = renderer.VerticalOffset;
            renderer.RenderRow(LAYOUT_TABLE_LOCATION_HEADER_PROFILE_NR, "Profile\nNr");
            renderer.VerticalOffset = old;
            // Places the location headers right of the 0.083-wide Profile Nr cell, so their
            // columns line up with the entry rows.
            renderer.HorizontalOffset = LAYOUT_TABLE_LOCATION_HEADER_PROFILE_NR.Columns.First().Width;
            renderer.RenderRow(LAYOUT_TABLE_LOCATION_HEADER_LOCATION, "Beginning Location", "Ending Location");
            renderer.RenderRow(LAYOUT_TABLE_LOCATION_HEADER_STATION_GPS, "Station", "GPS in °", "Station", "GPS in °");
            renderer.VerticalOffset = old;
            // 0.607 is 0.083 + 4 * 0.131, the right edge of the four Station/GPS columns, where
            // the three temperature headers begin. HorizontalOffset is reset to 0 afterwards for
            // the entry rows.
            renderer.HorizontalOffset = 0.607f;
            renderer.RenderRow(LAYOUT_TABLE_LOCATION_HEADER_TEMPS, "Max Temp", "Min Temp", "Temperature \nDifferential");
            renderer.HorizontalOffset = 0;
        }

        /// <summary>
        /// Starts a paver-stop page with its title and a column header row that uses the same
        /// two-column layout as the entries.
        /// </summary>
        private void StartNewPaverStopPageWithHeader(ReportCreator reportCreator, TableRenderer renderer)
        {
            InitNewPageWithSetupAndDecorator(reportCreator);
            renderer.VerticalOffset = 0;

            renderer.RenderRow(LAYOUT_TABLE_TITLE, "Location of Paver Stops greater than One Minute\n\n");
            renderer.RenderRow(LAYOUT_TABLE_PAVERSTOPS_ENTRY, "Location (stations)", "Duration (h:min:sec)");
        }

        /// <summary>
        /// Builds the layouts that depend on the instance font fields. All column widths are page
        /// fractions.
        /// </summary>
        public Tex244FReport()
        {
            // A single full-width centred column with equal heights for one to three lines, so a
            // title's height does not depend on its line count.
            LAYOUT_TABLE_TITLE = new TableLayout
            {
                SingleLineHeight = TABLE_ROW_HEIGHT_TITLE,
                DoubleLineHeight = TABLE_ROW_HEIGHT_TITLE,
                TripleLineHeight = TABLE_ROW_HEIGHT_TITLE,
                Font = FONT_TABLE_TITLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 1.0f, IsCentered = true}
                }
            };
            // Same 0.083 width as the first entry column. Its 0.06 height equals the two stacked
            // 0.03 location header rows beside it.
            LAYOUT_TABLE_LOCATION_HEADER_PROFILE_NR = new TableLayout
            {
                SingleLineHeight = 0.06f,
                DoubleLineHeight = 0.06f,
                TripleLineHeight = 0.06f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.083f, IsCentered = true}
                }
            };
            // Each location header spans two entry columns (Station and GPS), so it uses twice the
            // base column width.
            LAYOUT_TABLE_LOCATION_HEADER_LOCATION = new TableLayout
            {
                SingleLineHeight = 0.03f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 2 * LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = 2 * LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true}
                }
            };
            LAYOUT_TABLE_LOCATION_HEADER_STATION_GPS = new TableLayout
            {
                SingleLineHeight = 0.03f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true}
                }
            };
            LAYOUT_TABLE_LOCATION_HEADER_TEMPS = new TableLayout
            {
                SingleLineHeight = 0.06f,
                DoubleLineHeight = 0.06f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true}
                }
            };
            // Eight columns matching the header: number, begin station, begin GPS, end station,
            // end GPS, max, min, differential. The GPS columns use the smaller font for the
            // two-line coordinate text.
            LAYOUT_TABLE_LOCATION_ENTRY = new TableLayout
            {
                SingleLineHeight = LOCATION_TABLE_ROW_HEIGHT,
                DoubleLineHeight = LOCATION_TABLE_ROW_HEIGHT,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.083f, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true, Font = FONT_GPS},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true, Font = FONT_GPS},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true},
                    new TableColumn {Width = LOCATION_TABLE_COLUMN_WIDTH, IsCentered = true}
                }
            };
            // Two half-width columns, used for both the paver stop header row and its entries.
            LAYOUT_TABLE_PAVERSTOPS_ENTRY = new TableLayout
            {
                SingleLineHeight = 0.03f,
                Font = FONT_TABLE,
                Columns = new List<TableColumn>
                {
                    new TableColumn {Width = 0.5f, IsCentered = true},
                    new TableColumn {Width = 0.5f, IsCentered = true}
                }
            };
        }
    }
}
