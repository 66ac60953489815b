using System.Collections.Generic;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
  /// <summary>
  /// Module manager
  /// </summary>
  public interface IModuleManager
  {
    /// <summary>
    /// All loaded analysis modules.
    /// </summary>
    IReadOnlyList<IProjectAnalyserModule> Modules { get; }

    /// <summary>
    /// Get module data for current view or complete project
    /// </summary>
    /// <param name="completeProject">Require module result for complete project</param>
    /// <returns>Module data</returns>
    T GetModuleData<T>(bool completeProject) where T : class;
  }
}
