using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Data
{
    /// <summary>
    /// Partial projects in merge order and the station direction they run in.
    /// </summary>
    class ProjectSortingResult
    {
        public ProjectSortingResult(IReadOnlyList<PartialProject> sortedProjects, StationOrder direction)
        {
            SortedProjects = sortedProjects;
            Direction = direction;
        }

        public IReadOnlyList<PartialProject> SortedProjects { get; }
        public StationOrder Direction { get; }
    }
}
