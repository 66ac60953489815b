using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.SDK.Report;

namespace TELVORIX.PaveIR.PPM.Modules
{
    /// <summary>
    /// Collects the report charts of the modules by key while one report is built, so they can be
    /// shared between modules; init starts a new report.
    /// </summary>
    internal class SegmentationModule
    {
        private static SegmentationModule instance;
        private readonly Dictionary<string, ChartElement> charts = new Dictionary<string, ChartElement>();

        public static SegmentationModule getInstance()
        {
            return instance ?? (instance = new SegmentationModule());
        }

        public IReadOnlyDictionary<string, ChartElement> Charts => charts;

        public void init()
        {
            charts.Clear();
        }

        /// <summary>
        /// A chart added under a key already in use replaces the earlier one.
        /// </summary>
        public void addChart(string key, ChartElement chart)
        {
            charts[key] = chart;
        }
    }
}
