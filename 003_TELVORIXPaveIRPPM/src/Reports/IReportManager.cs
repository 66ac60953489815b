using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Reports
{
    /// <summary>
    /// Invoked with the same result type that CreateReportAsync returns, once creation has ended.
    /// </summary>
    public delegate void ReportFinishedCallback(ReportCreatingResult result);
}

namespace TELVORIX.PaveIR.PPM.Reports.Contract
{
    /// <summary>
    /// Owns the report data table and the registered builders; InitializeDataSource must run before
    /// DataSource is touched.
    /// </summary>
    internal interface IReportManager
    {
        ReportsDataTable DataSource { get; }
        IEnumerable<IReportBuilder> ReportBuilders { get; }

        /// <summary>
        /// RejectChanges and AcceptChanges discard or commit pending edits to DataSource; AcceptChanges also
        /// saves DataSource to the user's report settings file.
        /// </summary>
        void RejectChanges();
        void AcceptChanges();
        /// <summary>
        /// Returns a result object at once; the final outcome arrives through callback.
        /// useReportBuilder chooses whether a registered builder takes part.
        /// </summary>
        ReportCreatingResult CreateReportAsync(string reportLayoutFileName, string reportOutputFileName, bool useReportBuilder, ReportFinishedCallback callback);
        /// <summary>
        /// Stops a creation started by CreateReportAsync.
        /// </summary>
        void AbortReportCreation();
        void RegisterReportBuilder(IReportBuilder builder);


        ///<summary>
        /// Must be called once before DataSource can be used.
        /// If this is not called, then we are running without data source.
        ///</summary>
        void InitializeDataSource();

        ///<summary>
        /// Let the report manager know we are closing app. Clean up resources.
        ///</summary>
        void Shutdown();
    }
}
