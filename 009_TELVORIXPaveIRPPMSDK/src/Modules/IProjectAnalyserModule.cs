using System;

namespace TELVORIX.PaveIR.PPM.SDK.Modules {
  /// <summary>
  /// Project analyser module interface
  /// </summary>
  public interface IProjectAnalyserModule {
    /// <summary>
    /// Event to inform that this module has no data available
    /// </summary>
    event EventHandler OnNoDataAvailable;

    /// <summary>
    /// Before extension display
    /// </summary>
    /// <param name="projectManager">Project manager</param>
    void Init(IProjectManager projectManager);

    /// <summary>
    /// Component for extension a tab page (typically a control)
    /// </summary>
    IModuleView[] Views { get; }

    /// <summary>
    /// Builds this module's contribution to the report.
    /// </summary>
    Report.ModuleElement CreateReportData();

    /// <summary>
    /// Module name
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Shut down the module
    /// </summary>
    void ShutDown();
  }

  /// <summary>
  /// Typed project analyser module interface
  /// </summary>
  public interface IProjectAnalyserModule<T> : IProjectAnalyserModule {
    /// <summary>
    /// Analysed module data of the complete project
    /// </summary>
    T GetModuleDataForCompleteProject();

    /// <summary>
    /// Analysed module data of the filtered range
    /// </summary>
    T GetModuleDataForZoomedProject();
  }
}
