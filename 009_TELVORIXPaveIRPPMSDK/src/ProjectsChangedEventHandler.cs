using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK
{
  /// <summary>
  /// Generic ProjectsChanged event
  /// </summary>
  /// <param name="source">Source</param>
  /// <param name="evt">Arguments</param>
  public delegate void ProjectsChangedEventHandler(object source, ProjectChangedEventArgs evt);
}
