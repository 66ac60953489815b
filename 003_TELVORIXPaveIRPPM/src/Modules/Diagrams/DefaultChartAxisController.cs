/*
 * Keeps a chart's axis range in step with the current project's user settings. Each controller
 * binds one chart to one settings key, chosen by the constructor used: either a DefaultModules
 * value or the view's type name. When the user edits the axis, the range is stored or cleared
 * under that key. When projects change, any range stored under the key is read back and applied to
 * the chart.
 */
namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    using TELVORIX.PaveIR.PPM.SDK;
    using TELVORIX.PaveIR.PPM.SDK.Data;
    using TELVORIX.PaveIR.PPM.SDK.Modules;
    using TELVORIX.PaveIR.PPM.Strings;
    using TELVORIX.PaveIR.PPM.Views.Controls;
    using System;

    class DefaultChartAxisController
    {
        private readonly IProjectManager _projectManager;
        private readonly DefaultChartControl _chart;
        /// <summary>
        /// Key for the view-only constructor; it stays null when the DefaultModules constructor is
        /// used.
        /// </summary>
        private readonly string _viewName;
        
        /// <summary>
        /// Tells both handlers which key to use; it is true only for the DefaultModules
        /// constructor.
        /// </summary>
        private readonly bool _isDefaultModule;
        private readonly DefaultModules _defaultModule;


        public DefaultChartAxisController(IProjectManager projectManager, IModuleView view, DefaultChartControl chart)
        {
            _projectManager = projectManager;
            _chart = chart;
            // Lets the user edit the axis, which raises OnAxisRangeChangedByUser and so reaches
            // Chart_OnAxisRangeChangedByUser.
            _chart.IsAxisRangeEditable = true;
            _projectManager.OnProjectsChanged += ProjectManager_OnProjectsChanged;
            _chart.OnAxisRangeChangedByUser += Chart_OnAxisRangeChangedByUser;

            // The runtime type name is used, so every view of the same type shares one stored
            // range.
            _viewName = view.GetType().Name;
        }

        public DefaultChartAxisController(IProjectManager projectManager, IModuleView view, DefaultModules module, DefaultChartControl chart)
        {
            _isDefaultModule = true;

            _projectManager = projectManager;
            _chart = chart;
            _defaultModule = module;

            _chart.IsAxisRangeEditable = true;
            _projectManager.OnProjectsChanged += ProjectManager_OnProjectsChanged;
            _chart.OnAxisRangeChangedByUser += Chart_OnAxisRangeChangedByUser;
        }     

        private void Chart_OnAxisRangeChangedByUser(object sender, EventArgs e)
        {
            // A modified scale is saved under the key. An unmodified one clears the stored range,
            // so a later project change leaves the chart's axis as it is.
            if (_chart.IsScaleModified)
            {
                if (_isDefaultModule)
                {
                    _projectManager.CurrentProject.ProjectUserSettings.SetDiagramRange(_defaultModule, _chart.AxisMinValue, _chart.AxisMaxValue);
                    return;
                }
                _projectManager.CurrentProject.ProjectUserSettings.SetDiagramRange(_viewName, _chart.AxisMinValue, _chart.AxisMaxValue);
            }
            else
            {
                if (_isDefaultModule)
                {
                    _projectManager.CurrentProject.ProjectUserSettings.ClearDiagramRange(_defaultModule);
                    return;
                }
                _projectManager.CurrentProject.ProjectUserSettings.ClearDiagramRange(_viewName);
            }

        }

        private void ProjectManager_OnProjectsChanged(object source, TELVORIX.PaveIR.PPM.SDK.Data.ProjectChangedEventArgs evt)
        {
            // With no project open there are no settings to read, so the chart keeps its current
            // axis.
            if (_projectManager.CurrentProject == null)
            {
                return;
            }

            DiagramRangeSetting diagramRange;
            
            if (_isDefaultModule)
            {
                diagramRange = _projectManager.CurrentProject.ProjectUserSettings.GetDiagramRangeSetting(_defaultModule);
            }
            else{
                diagramRange = _projectManager.CurrentProject.ProjectUserSettings.GetDiagramRangeSetting(_viewName);
            }
            
            if (diagramRange == null) return;

            _chart.AxisMinValue = diagramRange.MinValue;
            _chart.AxisMaxValue = diagramRange.MaxValue;
        }
    }
}
