/*
 * Exposes partial projects as a read-only list, changed through Add and Remove, alongside a
 * PartialProjectsChanged event.
 */
using System;
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract
{
    interface IPartialProjectManager
    {
        event EventHandler PartialProjectsChanged;
        IReadOnlyList<PartialProject> PartialProjects { get; }

        void Add(PartialProject project);
        void Remove(PartialProject project);
    }
}
