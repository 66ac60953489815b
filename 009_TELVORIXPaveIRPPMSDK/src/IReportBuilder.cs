using System;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;

namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// Abstract report building plugin
  /// </summary>
  public interface IReportBuilder {
    /// <summary>
    /// Report type name
    /// </summary>
    string ReportName { get; }

    /// <summary>
    /// Report configuration dialogue
    /// </summary>
    PluginPreferencesView[] PreferencesViews { get; }

    /// <summary>
    /// Start asynchronous report creation
    /// </summary>
    void BuildReport(IProjectManager projectManager, IModuleManager moduleManager,
      ReportCreator reportCreator, IReportProgressListener progressListener);

    /// <summary>
    /// Abort asynchronous report creation
    /// </summary>
    void Abort();
  }

  /// <summary>
  /// Progress listener interface for IReportBuilder progress update callback
  /// </summary>
  public interface IReportProgressListener {
    /// <summary>
    /// Update progress (note: valid range is 0 - 100)
    /// </summary>
    /// <param name="percentage">Progress value</param>
    void SetProgressPercentage(int percentage);
  }
}
