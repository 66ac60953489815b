/*
 * Registers report builders with the report manager according to flags read from the shared
 * default parameters, then initializes the manager's data source and hands each of the manager's
 * builders' preference views to the main form controller.
 */
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.ReportBuilders;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Rendering;

namespace TELVORIX.PaveIR.PPM.Controller
{
	internal class ReportsLoader
	{
		private readonly IReportManager _reportManager;

		private readonly IProjectRenderer _projectRenderer;

		private readonly IMainFormController _mainFormController;

		public ReportsLoader(IReportManager reportManager, IMainFormController mainFormController, IProjectRenderer projectRenderer)
		{
			_reportManager = reportManager;
			_projectRenderer = projectRenderer;
			_mainFormController = mainFormController;
		}

		public void LoadReports()
		{
			var instance = DefaultParameters.GetInstance();
			if (instance.IsBmviReportEnabled)
			{
				_reportManager.RegisterReportBuilder(new BmviStandardReport(_projectRenderer));
			}
			if (instance.IsJalrebexReportEnabled)
			{
				_reportManager.RegisterReportBuilder(new JalrebexInternalReport(_projectRenderer));
			}
			if (instance.IsLordazoReportEnabled)
			{
                _reportManager.RegisterReportBuilder(new LordazoReport(_projectRenderer));
            }
			// The Telvorix standard report is registered regardless of any parameter flag.
			_reportManager.RegisterReportBuilder(new TelvorixStandardReport(_projectRenderer));
			if (instance.IsTexReportEnabled)
			{
				// Unlike the other builders, this one takes no renderer; its default segment
				// length is copied from the parameters' segment length.
				var texReportBuilder = new Tex244FReport
				{
					DefaultSegmentLength = instance.LengthSegment
				};
				_reportManager.RegisterReportBuilder(texReportBuilder);
			}
			// Called only after every conditional registration above, and before any preference
			// views are passed on.
			_reportManager.InitializeDataSource();
			// Iterates the manager's own collection rather than the builders created in this
			// method.
			foreach (var reportBuilder in _reportManager.ReportBuilders)
			{
				_mainFormController.RegisterPreferencesViews(reportBuilder.PreferencesViews);
			}
		}
	}
}
