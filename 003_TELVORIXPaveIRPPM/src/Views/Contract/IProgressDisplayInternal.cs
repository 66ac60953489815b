/*
 * Extends IProgressDisplay with progress overloads for log file streaming and report creation.
 */
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    public interface IProgressDisplayInternal : IProgressDisplay
    {
        void ShowProgress(LogfileStreamingResult result);
        void ShowProgress(ReportCreatingResult result);
        void HideProgress();
    }
}
