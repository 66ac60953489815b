using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Data
{
    /// <summary>
    /// One loaded project that is merged with others; the dialog binds its properties by name.
    /// </summary>
    class PartialProject
    {
        public PartialProject(string name, ILogfileV7 logFile)
        {
            Name = name;
            LogFile = logFile;
        }

        public string Name { get; }
        public ILogfileV7 LogFile { get; }
        public string RoadwayId => LogFile.RoadwayID;
        public int Lift => LogFile.Lift;
        public double StationStart => LogFile.StartStation;
        /// <summary>
        /// Set by the loader from the log's distance range.
        /// </summary>
        public double StationEnd { get; set; }
    }
}
