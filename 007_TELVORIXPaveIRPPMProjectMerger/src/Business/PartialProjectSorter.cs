/*
 * Chooses the merge direction and orders the projects by start station. Descending is chosen only
 * when every project's logfile has descending stations; a mix falls back to ascending. The sorted
 * copy and the chosen direction are returned together.
 */
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business
{
    class PartialProjectSorter : IPartialProjectSorter
    {
        public ProjectSortingResult SortProjects(IEnumerable<PartialProject> projects)
        {
            // Sorting a copy leaves the caller's collection order untouched.
            var partialProjects = projects.ToList();
            //Checks if all logs are in descending order
            if (projects.All(IsDescending))
            {
                partialProjects.Sort(new PartialProjectByStationComparer(StationOrder.Descencing));
                return new ProjectSortingResult(partialProjects, StationOrder.Descencing);
            }
            partialProjects.Sort(new PartialProjectByStationComparer(StationOrder.Ascending));
            return new ProjectSortingResult(partialProjects, StationOrder.Ascending);
        }

        private static bool IsDescending(PartialProject project)
        {
            return !project.LogFile.StationsAscending;
        }
    }
}
