/*
 * Reports 0% progress, runs a ten-pass loop that only checks for an abort, then reports 100%,
 * without writing any report content.
 */
using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    public class TsiAnalysisReport : IReportBuilder
    {
        /// <summary>
        /// Set by Abort and read by the loop in BuildReport.
        /// </summary>
        private bool _aborted;

        public string ReportName => "Thermal Semivariogram Analysis";

        public PluginPreferencesView[] PreferencesViews => Array.Empty<PluginPreferencesView>();

        public void Abort()
        {
            _aborted = true;
        }

        public void BuildReport(IProjectManager projectManager, IModuleManager moduleManager, ReportCreator reportCreator, IReportProgressListener progressListener)
        {
            // Cleared here so an Abort from an earlier run doesn't stop this one at once.
            _aborted = false;
            progressListener.SetProgressPercentage(0);
            for (var i = 0; i < 10; i++)
            {
                if (_aborted) break;
            }

            // Also reached after an abort.
            progressListener.SetProgressPercentage(100);
        }
    }
}
