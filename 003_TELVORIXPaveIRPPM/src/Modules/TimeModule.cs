/*
 * Plots the time gap between consecutive profile rows of the filtered project view against
 * distance. The result goes to a diagram and to a report chart that is also registered with the
 * segmentation module. The diagram is created in onInit, so Views and the change handler rely on
 * onInit having run. createTimeChart returns null when there is no provider or no segment; the
 * handler turns that into a no-data signal, and the report into a chart with no series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Logging;

namespace TELVORIX.PaveIR.PPM.Modules
{
    class TimeModule : DefaultProjectAnalyserModule
    {
        private TimeDiagram timeDiagram;

        public TimeModule() : base("Time")
        {
        }

        protected override void onInit()
        {
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += projectManager_OnProjectsChanged;
            timeDiagram = new TimeDiagram(ProjectManager);
        }

        void projectManager_OnProjectsChanged(object source, SDK.Data.ProjectChangedEventArgs evt)
        {
            if (!evt.ProjectChanged && !evt.DataChanged)
                return;

            // The chart is hidden first, so it stays hidden when there is no project or no data.
            timeDiagram.ChartVisible = false;
            if (ProjectManager.CurrentProject == null)
                return;

            // Create Time data series
            Tuple<double[], double[], string> timeData = createTimeChart(ProjectManager.CurrentProjectFilterView);

            if (timeData != null)
            {
                timeDiagram.ChartVisible = true;

                timeDiagram.DisplayData(timeData.Item1, timeData.Item2, timeData.Item3);
            }
            else
            {
                fireNoDataAvailable();
            }
        }

        public override IModuleView[] Views
        {
            get { return new IModuleView[] { timeDiagram }; }
        }

        public override ModuleElement CreateReportData()
        {
            ModuleElement module = new ModuleElement();
            module.key = "Time";
            // With no segments the result is null and the chart gets no series.
            Tuple<double[], double[], string> data = createTimeChart(ProjectManager.CurrentProjectFilterView);

            ChartElement chart = new ChartElement();
            chart.limits.xmin = double.MaxValue;
            chart.key = "diagram";
            chart.captions.title = "Paver Stops";
            chart.captions.category = "Distance " + Model.Units.getInstance().HighDistance;
            chart.captions.axis = data != null ? "Time " + data.Item3 : "Time min";
            if (data != null)
                ReportBuilder.AddSeriesToChart(chart, data.Item1, data.Item2, "Time", "blue");
            

            module.Items.Add(chart);
            // The chart is registered under the key "time" whether or not it received a series.
            SegmentationModule.getInstance().addChart("time", chart);

            return module;
        }

        private Tuple<double[], double[], string> createTimeChart(SDK.Data.IProjectDataProvider dataProvider)
        {
            if (dataProvider == null)
            {
                return null;
            }

            if (dataProvider.ProfileSegments.Length == 0)
                return null;

            List<double> time = new List<double>();
            List<double> entries = new List<double>();

            // lastRow is not reset per segment, so the first row of each later segment is measured
            // against the last row of the segment before it. Only the very first row gets 0.
            ProfileRow lastRow = null;
            // Starts at -1, so with a single row, or with every gap zero, the values stay in
            // seconds.
            double maxValue = -1;

            foreach (ProfileSegment segment in dataProvider.ProfileSegments)
            {
                foreach (ProfileRow row in segment.ProfileRows)
                {
                    entries.Add(Model.Units.getInstance().ConvertHighDistanceToCurrent(row.Distance));
                    if (lastRow == null)
                    {
                        time.Add(0);
                    }
                    else
                    {
                        TimeSpan diff = row.TimeStamp - lastRow.TimeStamp;
                        // A negative difference is raised by one day. For example, 23:59:50 to
                        // 00:00:10 gives -23:59:40, and adding one day gives 00:00:20, i.e. 20
                        // seconds.
                        if (diff.Ticks < 0)
                        {
                            diff = diff.Add(new TimeSpan(1, 0, 0, 0));
                        }
                        // Only the hours, minutes, seconds and milliseconds parts are summed; the
                        // Days part of the span does not enter the total.
                        double seconds = diff.Milliseconds / 1000.0
                            + diff.Seconds + 60 * diff.Minutes + 3600 * diff.Hours;

                        time.Add(seconds);
                        maxValue = Math.Max(maxValue,seconds);
                    }
                    lastRow = row;
                }
            }

            string timeName = Strings.Strings.GetInstance().GetString("TD_Seconds");

            // The unit follows the largest gap. Above 3600 s every value is divided by 3600 and
            // labelled hours; above 60 s every value is divided by 60 and labelled minutes. For
            // example, a largest gap of 5400 s turns 5400 into 1.5 hours and 30 into about 0.0083.
            if(maxValue > 60*60)
            {
                for (int i = 0; i < time.Count; i++)
                {
                    time[i] /= 60*60;
                }
                timeName = Strings.Strings.GetInstance().GetString("TD_Hours");
            }else if(maxValue > 60)
            {
                for (int i = 0; i < time.Count; i++)
                {
                    time[i] /= 60;
                }
                timeName = Strings.Strings.GetInstance().GetString("TD_Minutes");
            }
            return new Tuple<double[], double[], string>(entries.ToArray(), time.ToArray(), timeName);
        }
    }
}
