/*
 * Describes the merger dialog as a view that raises events when the user opens or deletes
 * projects, edits the output path or requests a merge, and that takes project lists and paths back
 * from the caller. It extends IProgressDisplay, the same type that IProjectMerger accepts for
 * progress.
 */
using System;
using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.ProjectMerger.View
{
    interface IProjectMergerDialog : IProgressDisplay
    {
        event EventHandler<ProjectsOpenedEventArgs> ProjectsOpened;
        event EventHandler<ProjectListEventArgs> ProjectsDeleted;

        event EventHandler MergeProjectsRequested;
        event EventHandler OutputFilePathChanged;

        bool Enabled { get; set; }
        System.Windows.Forms.DialogResult ShowDialog();

        string OutputFilePath { get; set; }

        string ProjectDirectory { get; set; }

        void SetProjects(IEnumerable<PartialProject> projects);
    }
}
