/*
 * Shows screed widths along the project and keeps the editable screed settings in step with the
 * project manager. On each data change it copies every profile row's distance and its left and
 * right variable screed widths into parallel arrays. It passes these to the diagram together with
 * the fixed base, left and right widths from the meta information. Edits in the diagram's
 * properties are written back through SetScreedWidths. The total width at a distance combines the
 * fixed widths with the variable widths of the row found there.
 */
using System;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;

using TELVORIX.PaveIR.PPM.Modules.Diagrams;

namespace TELVORIX.PaveIR.PPM.Modules
{
    internal class ScreedWidthModule : DefaultProjectAnalyserModule
    {
        private ScreedWidthDiagram diagram;

        public ScreedWidthModule() : base("ScreedWidth")
        {
        }

        protected override void onInit()
        {
            // The diagram is created in onInit, so Views returns a null entry before Init has run.
            this.diagram = new ScreedWidthDiagram(ProjectManager, ProjectManager.UnitConverterFactory, this);
            this.diagram.Properties.OnPropertiesChanged += Properties_OnPropertiesChanged;
            // This handler runs in addition to the base class's worker handler. The base worker
            // path produces nothing for this module, because neither onProcessData nor
            // onDisplayData is overridden.
            this.ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
        }

        private void Properties_OnPropertiesChanged(object sender, EventArgs e)
        {
            this.ProjectManager.SetScreedWidths(
                this.diagram.Properties.BaseScreedWidth,
                this.diagram.Properties.FixScreedWidthLeft,
                this.diagram.Properties.FixScreedWidthRight
            );
        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            if (this.ProjectManager.CurrentProject == null)
            {
                // With no project loaded, the chart is hidden and no arrays are built.
                this.diagram.ChartVisible = false;
                return;
            }

            // get data
            IProjectDataProvider project            = this.ProjectManager.CurrentProjectFilterView;
            ProjectMetaInformation projectMetaData  = project.MetaInformation;
            double[] widthVarioLeft  = new double[project.ProfileRows.Length];
            double[] widthVarioRight = new double[project.ProfileRows.Length];
            double[] distance        = new double[project.ProfileRows.Length];
            // The three arrays share indices, so entry i of each describes the same profile row.
            for (int i = 0; i < project.ProfileRows.Length; i++)
            {
                distance[i]        = project.ProfileRows[i].Distance;
                widthVarioLeft[i]  = project.ProfileRows[i].VarioScreedLeft;
                widthVarioRight[i] = project.ProfileRows[i].VarioScreedRight;
            }

            // diagram
            this.diagram.ChartVisible = true;
            this.diagram.DisplayData(distance, widthVarioLeft, widthVarioRight,
                projectMetaData.ScreedWidthBase, projectMetaData.ScreedWidthFixedLeft, projectMetaData.ScreedWidthFixedRight);
            // Loads the project's stored widths into the editable properties so that edits start
            // from the loaded values.
            this.diagram.SetScreedWidthProperties(
                projectMetaData.ScreedWidthBase,
                projectMetaData.ScreedWidthFixedLeft,
                projectMetaData.ScreedWidthFixedRight
            );
        }

        public override IModuleView[] Views
        {
            get 
            { 
                return new IModuleView[] { this.diagram }; 
            }
        }

        public override ModuleElement CreateReportData()
        {
            // This module produces no report data; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        public double GetTotalScreedWidthAtDistance(double distance)
        {
            IProjectDataProvider project = this.ProjectManager.CurrentProjectFilterView;
            ProfileRow row = project.GetRowAtDistance(distance);
            if (row == null)
            {
                // A distance with no row yields 0 rather than the fixed widths alone.
                return 0;
            }
            // Example: base 2.5, fixed left 0.5, fixed right 0.5, vario left 0.3 and vario right
            // 0.4 give a total of 4.2.
            return project.MetaInformation.ScreedWidthBase + project.MetaInformation.ScreedWidthFixedLeft +
                project.MetaInformation.ScreedWidthFixedRight + row.VarioScreedLeft + row.VarioScreedRight;
        }
    }
}
