using System;
using System.Collections.Generic;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Data
{
    /// <summary>
    /// Files the user chose to open as partial projects.
    /// </summary>
    class ProjectsOpenedEventArgs : EventArgs
    {
        public ProjectsOpenedEventArgs(IEnumerable<string> projectFiles)
        {
            ProjectFiles = projectFiles.ToList();
        }

        public IReadOnlyList<string> ProjectFiles { get; }
    }

    /// <summary>
    /// Partial projects an action applies to; the list is copied, as the grid changes while it is handled.
    /// </summary>
    class ProjectListEventArgs : EventArgs
    {
        public ProjectListEventArgs(IEnumerable<PartialProject> projects)
        {
            Projects = projects.ToList();
        }

        public IReadOnlyList<PartialProject> Projects { get; }
    }
}
