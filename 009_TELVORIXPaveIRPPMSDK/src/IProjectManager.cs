using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;

namespace TELVORIX.PaveIR.PPM.SDK
{
  /// <summary>
  /// Project manager
  /// </summary>
  public interface IProjectManager : ISettingsProvider
  {
    /// <summary>
    /// Event when project is loaded
    /// </summary>
    event System.EventHandler OnAvailableProjectsChanged;
    /// <summary>
    /// Event when profile data was changed
    /// </summary>
    event ProjectsChangedEventHandler OnProjectsChanged;

    /// <summary>
    /// All project files that have been parsed for project meta-information
    /// </summary>
    ProjectMetaInformation[] AvailableProjects { get; }

    /// <summary>
    /// Selected project
    /// </summary>
    IProjectDataProvider CurrentProject { get; }

    /// <summary>
    /// Project with filtered profiles
    /// </summary>
    IProjectDataProvider CurrentProjectFilterView { get; }

    /// <summary>
    /// Selected projects
    /// </summary>
    IProjectDataProvider[] LoadedProjects { get; }

    /// <summary>
    /// Creates unit converters for formatting values.
    /// </summary>
    IUnitConverterFactory UnitConverterFactory { get; }

    /// <summary>
    /// True while a project load is in progress.
    /// </summary>
    bool IsLoading { get; }

    /// <summary>
    /// Recently opened project metadata.
    /// </summary>
    IEnumerable<ProjectMetaInformation> LastOpenedProjects { get; }

    /// <summary>
    /// Set the screed widths for all projects
    /// </summary>
    /// <param name="baseWidth">Base screed width</param>
    /// <param name="fixLeft">Left end screed width</param>
    /// <param name="fixRight">Right end screed width</param>
    void SetScreedWidths(double baseWidth, double fixLeft, double fixRight);

    /// <summary>
    /// Load project and update <see cref="AvailableProjects">AvailableProjects</see>
    /// </summary>
    /// <param name="project">Project to activate</param>
    void LoadProject(ProjectMetaInformation project);

    /// <summary>
    /// Unload project and clear LoadedProjects
    /// </summary>
    void CloseProject();
  }
}
