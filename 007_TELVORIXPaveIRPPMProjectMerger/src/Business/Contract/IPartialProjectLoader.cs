/*
 * Loads partial projects from file paths and exposes a busy flag, with InProgressChanged tied to
 * that flag.
 */
using System;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract
{
    interface IPartialProjectLoader
    {
        void LoadPartialProjects(IEnumerable<string> filePaths);
        bool IsInProgress { get; }
        event EventHandler InProgressChanged;
    }
}
