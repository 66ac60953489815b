/*
 * Merges partial projects into one ILogfile, given an output file path and a progress display.
 */
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract
{
    interface IProjectMerger
    {
        ILogfile MergeProjects(IEnumerable<PartialProject> projects, string filePath, IProgressDisplay progressDisplay);
    }
}
