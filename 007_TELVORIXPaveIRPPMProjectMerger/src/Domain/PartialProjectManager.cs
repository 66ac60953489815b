using System;
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Domain
{
    /// <summary>
    /// Holds the partial projects chosen for merging.
    /// </summary>
    class PartialProjectManager : Contract.IPartialProjectManager
    {
        private readonly List<PartialProject> _projects = new List<PartialProject>();

        public event EventHandler PartialProjectsChanged;

        /// <summary>
        /// A copy, as the loader adds projects from its worker thread.
        /// </summary>
        public IReadOnlyList<PartialProject> PartialProjects
        {
            get { lock (_projects) return _projects.ToArray(); }
        }

        public void Add(PartialProject project)
        {
            lock (_projects) _projects.Add(project);
            PartialProjectsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(PartialProject project)
        {
            lock (_projects) _projects.Remove(project);
            PartialProjectsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
