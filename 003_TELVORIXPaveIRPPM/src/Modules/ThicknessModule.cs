/*
 * Shows layer thickness and paved area along the project, using the filtered view's thickness
 * data. On each data change it projects that data into parallel distance, left, right, average and
 * paved-area arrays. It passes them to the two diagrams, with the configured minimum profile
 * thickness going to the thickness diagram. Report data are not supported.
 */
using System;
using System.Linq;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;

namespace TELVORIX.PaveIR.PPM.Modules
{
    internal class ThicknessModule : DefaultProjectAnalyserModule
    {
        private ThicknessDiagram thicknessDiagram;
        private PavedAreaDiagram areaDiagram;

        public ThicknessModule() : base("Thickness")
        {
        }
        public override ModuleElement CreateReportData()
        {
            throw new NotSupportedException();
        }
        protected override void onInit()
        {
            this.thicknessDiagram = new ThicknessDiagram(this.ProjectManager, this.ProjectManager.UnitConverterFactory, this);
            this.areaDiagram = new PavedAreaDiagram(this.ProjectManager);

            // This is subscribed alongside the base class's own handler. The base worker path does
            // nothing for this module, because its processing hooks are not overridden.
            this.ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += this.OnProjectDataChanged;
        }

        public override IModuleView[] Views
        {
            get { return new IModuleView[] { this.thicknessDiagram, this.areaDiagram }; }
        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            if (this.ProjectManager.CurrentProject == null)
            {
                // Only the thickness chart is hidden when no project is loaded; the area diagram
                // keeps its current state.
                this.thicknessDiagram.ChartVisible = false;
                return;
            }

            IProjectDataProvider project = this.ProjectManager.CurrentProjectFilterView;
            // Each array is built from the same sequence in the same order, so index i in every
            // array describes one thickness entry.
            double[] leftThickness = project.ThicknessData.Select(tm => tm.ThicknessLeft).ToArray();
            double[] rightThickness = project.ThicknessData.Select(tm => tm.ThicknessRight).ToArray();
            double[] averageThickness = project.ThicknessData.Select(tm => tm.ThicknessAverage).ToArray();
            double[] distance = project.ThicknessData.Select(tm => tm.Distance).ToArray();

            this.thicknessDiagram.ChartVisible = true;
            // The minimum thickness comes from the application settings, not from the project.
            this.thicknessDiagram.DisplayData(distance, leftThickness, rightThickness, averageThickness, this.ProjectManager.ApplicationSettings.ProfileMinThickness);

            
            double[] pavedAreaData = project.ThicknessData.Select(tm => tm.PavedArea).ToArray();
            this.areaDiagram.ChartVisible = true;
            this.areaDiagram.DisplayData(distance, pavedAreaData);
        }
    }
}
