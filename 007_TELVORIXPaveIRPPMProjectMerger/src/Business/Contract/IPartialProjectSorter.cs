/*
 * Orders a set of partial projects and returns the outcome as a ProjectSortingResult.
 */
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract
{
    interface IPartialProjectSorter
    {
        ProjectSortingResult SortProjects(IEnumerable<PartialProject> projects);
    }
}
