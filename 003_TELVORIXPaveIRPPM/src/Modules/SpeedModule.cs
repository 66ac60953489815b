/*
 * Shows paver speed against distance, with one value per profile row. getChartData collects
 * distances and speeds from either the complete project or the filtered view. The diagram redraws
 * from the filtered view whenever project data changes. The report chart uses the complete project
 * and is also registered with the segmentation module under "speed".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;

namespace TELVORIX.PaveIR.PPM.Modules
{
	/// <summary>
	///     Represents a speed Module that displays a <see cref="Diagrams.SpeedDiagram" />.
	/// </summary>
	internal class SpeedModule : DefaultProjectAnalyserModule<SpeedData>
	{
	    private SpeedDiagram diagram;

		public override IModuleView[] Views
		{
			get { return new IModuleView[] {diagram,}; }
		}


        /// <summary>
        /// Initialize the speed module
        /// </summary>
        public SpeedModule() : base("Speed")
        {
        }


	    /// <summary>
	    /// Subscribes before the diagram exists, so the handler, which writes to diagram, must not
	    /// fire until onInit has finished.
	    /// </summary>
	    protected override void onInit()
	    {
            // Event stellvertretend weiterleiten
	        ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
	        diagram = new SpeedDiagram(ProjectManager);
        }


        /// <summary>
        /// Creates Report data
        /// </summary>
        /// <returns></returns>
        public override ModuleElement CreateReportData()
        {
            // The key is the literal "Speed" rather than Name, and the captions are fixed text
            // independent of the unit settings.
            var module = new ModuleElement() { key = "Speed" };

             // Chart aufbauen
            var reportChart = new ChartElement();
            reportChart.limits.xmin = double.MaxValue;
            reportChart.key = "diagram";
            reportChart.captions.title = "Paver Speed";
            reportChart.captions.category = "Distance m";
            reportChart.captions.axis = "Speed m/s";
            
            var data = getChartData(true);
            // The smoothing width is read from the on-screen diagram, so the report uses the
            // smoothing currently chosen there.
            ReportBuilder.AddSeriesToChart(reportChart, data.Item1, data.Item2, "Speed", "blue", diagram.SmoothingWidth);


            module.Items.Add(reportChart);


            SegmentationModule.getInstance().addChart("speed", reportChart);

            return module;
        }




        /// <summary>
        /// Returns two arrays of equal length in profile-row order, distances in Item1 and speeds
        /// in Item2; a project without rows yields two empty arrays.
        /// </summary>
        private Tuple<double[], double[]> getChartData(bool completeProject)
		{
            var project = completeProject ? ProjectManager.CurrentProject : ProjectManager.CurrentProjectFilterView;
			var distances = new List<double>();
			var speed = new List<double>();
			foreach (var row in project.ProfileRows)
			{
				distances.Add(row.Distance);
				speed.Add(row.Speed);
			}

			return new Tuple<double[], double[]>(distances.ToArray(), speed.ToArray());
		}


        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
		{
		    if (ProjectManager.CurrentProject == null)
		    {
                diagram.ChartVisible = false;
		        return;
		    }

            diagram.ChartVisible = true;
            var data = getChartData(false);
		    diagram.DisplayData(data.Item1, data.Item2);
		}

        public override SpeedData GetModuleDataForCompleteProject()
        {
            var data = getChartData(true);
            return new SpeedData(data.Item1, data.Item2);
        }

        public override SpeedData GetModuleDataForZoomedProject()
        {
            var data = getChartData(false);
            return new SpeedData(data.Item1, data.Item2);
        }
    }
}
