using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TELVORIX.PaveIR.PPM.PatternRecognition.Contract
{
  /// <summary>
  /// Runs the external analyser over every profile segment; both methods throw
  /// InvalidOperationException when IsInstalled is false.
  /// </summary>
  public interface IPatternRecognitionPlugin
  {
    /// <summary>
    ///   Is the plugin installed.
    /// </summary>
    bool IsInstalled { get; }

    /// <summary>
    ///   Recognize Patterns in the profile. 
    /// </summary>
    /// <param name="dataProvider">Thermal Profile that need to be analized.</param>
    /// <param name="progressDisplay">Displays progress, and information to the user about the current analyzing step</param>
    /// <returns>Returns the recognized error patterns</returns>
    IReadOnlyList<ErrorPattern> RecognizePatterns(IProjectDataProvider dataProvider, IProgressDisplay progressDisplay);

    /// <summary>
    ///   Recognize Patterns in the profile asynchronously. 
    /// </summary>
    /// <param name="dataProvider">Thermal Profile that need to be analized.</param>
    /// <param name="progressDisplay">Displays progress, and information to the user about the current analyzing step</param>
    /// <param name="cancellationToken">Cancel the analysys task</param>
    /// <returns>Returns the recognized error patterns</returns>
    Task<IReadOnlyList<ErrorPattern>> RecognizePatternsAsync(IProjectDataProvider dataProvider, IProgressDisplay progressDisplay, CancellationToken cancellationToken);
  }
}
