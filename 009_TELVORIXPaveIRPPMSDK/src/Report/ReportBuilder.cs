/*
 * Collects report content into one ReportDataFS instance and supplies static helpers that build
 * its elements. The instance methods append text labels and module elements to that report's item
 * list in call order. The static helpers build image and text elements, fill a chart with series
 * while widening its axis limits, and cut a finished chart into fixed-width x segments.
 * AddLogFileData turns a project's settings and thermal rows into labelled header values through
 * the units object and the application settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using TELVORIX.PaveIR.PPM.SDK.Data;
using DraraRen.SDK.Formatting;
using static TELVORIX.PaveIR.PPM.SDK.Utils;

namespace TELVORIX.PaveIR.PPM.SDK.Report
{
    public class ReportBuilder
    {
        /// <summary>
        /// The one report this builder fills, exposed by Report; every Add call appends to its
        /// Items list, so the order of calls is the order of the items.
        /// </summary>
        private readonly ReportDataFS report = new ReportDataFS();

        public ReportBuilder()
        {
        }

        public ReportDataFS Report
        {
            get
            {
                return report;
            }
        }

        public static ImageElement CreateImageElement(string imageId, Image image)
        {
            var imageElement = new ImageElement
            {
                key = imageId
            };

            if (image != null)
            {
                // The image is written as PNG and its bytes stored as base64 text in Value; a null
                // image gives an element with only its key set.
                using (var imageStream = new MemoryStream())
                {
                    image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
                    imageElement.Value = System.Convert.ToBase64String(imageStream.ToArray());
                }
            }

            return imageElement;
        }

        public static TextElement CreateTextElement(string key, string value)
        {
            return new TextElement()
            {
                key = key,
                Value = value
            };
        }

        /// <summary>
        /// A null chart is ignored. Points pair x[i] with the (possibly smoothed) y[i], so y needs
        /// at least x.Length entries, and any extra y values are dropped.
        /// </summary>
        public static void AddSeriesToChart(ChartElement chart, double[] x, double[] y, string name, string color, int smoothingLevel = 0)
        {
            if(chart == null)
            {
                return;
            }

            var series = new ChartElementSeries()
            {
                color = color,
                name = name
            };

            //level of smoothing depenend on one's choice
            double[] avarageValues = y;
            // The private SmoothValues below is the one called here. The level is a half-width, so
            // each point averages up to 2*level+1 neighbours; 0 or less keeps the raw values.
            if (smoothingLevel > 0)
            {
                avarageValues = SmoothValues(y, smoothingLevel);
            }

            for (int i = 0; i < x.Length; i++)
            {
                var point = new ChartElementSeriesPoint()
                {
                    x = x[i],
                    y = avarageValues[i]
                };

                series.point.Add(point);

                // Limits only ever widen, starting from whatever the chart already holds, so the
                // limits cover every series added so far.
                if (point.x < chart.limits.xmin)
                    chart.limits.xmin = point.x;
                if (point.x > chart.limits.xmax)
                    chart.limits.xmax = point.x;
                if (point.y < chart.limits.ymin)
                    chart.limits.ymin = point.y;
                if (point.y > chart.limits.ymax)
                    chart.limits.ymax = point.y;
            }

            chart.series.Add(series);
        }

        /// <summary>
        /// Each series' first and last point are taken as its x extent, so points must be in
        /// ascending x order and every series must hold at least one point. Example with
        /// segmentLength 100 and x from 0 to 250: segments [0,100], [100,200] and [200,300]; a
        /// point at exactly 100 lands in both of the first two. The loop ends only if segmentLength
        /// is positive.
        /// </summary>
        public static List<ChartElement> SplitChartInSegments(ChartElement chart, double segmentLength)
        {
            List<ChartElement> segmentCharts = new List<ChartElement>();
            double xMin = double.MaxValue;
            double xMax = double.MinValue;
            foreach (var serie in chart.series)
            {
                xMin = Math.Min(serie.point[0].x, xMin);
                xMax = Math.Max(serie.point[serie.point.Count - 1].x, xMax);
            }

            // The end of the current segment, advanced by segmentLength alongside segmentStart.
            double nextSegmentStart = xMin + segmentLength;

            for (double segmentStart = xMin; segmentStart < xMax; segmentStart += segmentLength)
            {
                // The segments share the captions object with the source chart, so a change to one
                // shows in all of them. Each segment spans its own x range with the chart's y limits,
                // and each series keeps the points within that range, both ends included.
                var segmentChart = new ChartElement()
                {
                    key = chart.key,
                    captions = chart.captions,
                    limits = new ChartElementLimits() { xmin = segmentStart, xmax = nextSegmentStart, ymin = chart.limits.ymin, ymax = chart.limits.ymax }
                };
                foreach (var serie in chart.series)
                {
                    segmentChart.series.Add(new ChartElementSeries()
                    {
                        name = serie.name,
                        color = serie.color,
                        point = serie.point.Where(p => segmentStart <= p.x && p.x <= nextSegmentStart).ToList()
                    });
                }

                segmentCharts.Add(segmentChart);

                nextSegmentStart += segmentLength;
            }

            return segmentCharts;
        }

        public void AddLabel(string key, string value)
        {
            var textElement = new TextElement()
            {
                key = key,
                Value = value
            };

            report.Items.Add(textElement);
        }

        public void AddModuleData(ModuleElement moduleData)
        {
           report.Items.Add(moduleData);
        }

        /// <summary>
        /// Writes the header labels in a fixed order: profile, dates, course, file name, print
        /// date, then the time range and operator when rows exist, then width and length.
        /// </summary>
        public void AddLogFileData(ProjectFile projectFile, IUnits units, ApplicationSettings settings)
        {
            var projectSettings = projectFile.ProjectSettings;
            AddLabel("lt", "<");
            AddLabel("profileId", projectSettings.RoadwayID);
            AddLabel("date", projectSettings.CreationDate.ToShortDateString());
            // A negative Lift is shown as "-" instead of the number.
            if (projectSettings.Lift < 0)
            {
                AddLabel("course", "-");
            }
            else
            {
                AddLabel("course", projectSettings.Lift.ToString());
            }
            AddLabel("logFile", System.IO.Path.GetFileName(projectFile.Filename));
            // The print date comes from the local clock at call time, always in dd.MM.yyyy form.
            AddLabel("printDate", DateTime.Now.ToString("dd.MM.yyyy"));


            // The start, end and operator labels are added only when the project holds thermal
            // rows, because their timestamps come from the first and last row.
            if (projectFile.ThermalData.Count > 0)
            {
                var faststart = projectFile.ThermalData.First().TimeStamp;
                var end = projectFile.ThermalData.Last().TimeStamp;
                // Only V7 settings carry TimeZoneBias; its value in minutes shifts both
                // timestamps.
                if (projectSettings is SerTypes.ProjectSettingsV7 settingsV7)
                {
                    faststart = faststart.AddMinutes(settingsV7.TimeZoneBias);
                    end = end.AddMinutes(settingsV7.TimeZoneBias);
                }
                // The invariant culture keeps the output independent of the machine's locale; with
                // the 12-hour choice, "tt" gives AM or PM.
                string strFormat = (settings.IsTimeFormat24h ? "HH:mm" : "h:mm tt") + " - dd.MM.yyyy";
                AddLabel("startDate", faststart.ToString(strFormat, CultureInfo.InvariantCulture));
                AddLabel("endDate", end.ToString(strFormat, CultureInfo.InvariantCulture));
                if ((projectSettings.OperatorName == null) || (projectSettings.OperatorName == ""))
                {
                    AddLabel("operator", "-");
                }
                else
                {
                    AddLabel("operator", projectSettings.OperatorName);
                }
            }
            // Width is converted to the current high-distance unit and printed with one decimal,
            // followed by that unit's name.
            AddLabel("projectWidth", units.ConvertHighDistanceToCurrent(projectSettings.PavingWidth).ToString("0.0 ") + units.HighDistance);
            // Length is the distance between the first and last row, 0.0 without rows, and is
            // divided by 100 before the same conversion as the width.
            double projectLength = projectFile.ThermalData.Count > 0 ? projectFile.ThermalData.Last().Distance - projectFile.ThermalData.First().Distance : 0.0;
            AddLabel("length", units.ConvertHighDistanceToCurrent(projectLength / 100.0).ToString("0.0 ") + units.HighDistance);
        }

        /// <summary>
        /// Centred moving average over up to width values on each side, shortened at the array
        /// ends. Example: [1, 2, 3, 6] with width 1 gives [1.5, 2, 3.67, 4.5]; width 0 returns the
        /// same array.
        /// </summary>
        private static double[] SmoothValues(double[] rawValues, int smoothingFilterWidth)
        {
            if (smoothingFilterWidth == 0)
            {
                return rawValues;
            }
            double[] smoothed = new double[rawValues.Length];
            for (int i = 0; i < rawValues.Length; i++)
            {
                int first = Math.Max(0, i - smoothingFilterWidth);
                int last = Math.Min(rawValues.Length - 1, i + smoothingFilterWidth);
                double total = 0;
                for (int j = first; j <= last; j++)
                {
                    total += rawValues[j];
                }
                smoothed[i] = total / (last - first + 1);
            }
            return smoothed;
        }
        //-------------------------------------------------------------------------------------
    }
}
