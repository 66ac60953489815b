/*
 * Event arguments exposing the ProjectMetaInformation handed to the constructor as
 * SelectedProject, stored without any check.
 */
using System;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views.Events
{
  public class MapProjectSelectEventArgs : EventArgs
  {
    public ProjectMetaInformation SelectedProject { get; private set; }

    public MapProjectSelectEventArgs(ProjectMetaInformation project)
    {
      SelectedProject = project;
    }
  }
}
