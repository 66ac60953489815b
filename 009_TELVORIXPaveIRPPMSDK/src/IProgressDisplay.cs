using System;

namespace TELVORIX.PaveIR.PPM.SDK
{
  /// <summary>
  /// Display progress bars and message boxes to the enduser
  /// </summary>
  public interface IProgressDisplay
  {
    /// <summary>
    /// Update progress displays
    /// </summary>
    /// <param name="showAnimation">Show animation</param>
    /// <param name="message">Message text</param>
    void StartProgress(bool showAnimation, string message);

    /// <summary>
    /// Update progress display
    /// </summary>
    /// <param name="percent">Percentage (0-100)</param>
    void UpdateProgress(double percent);

    /// <summary>
    /// Update message
    /// </summary>
    /// <param name="message">Message text</param>
    void UpdateMessage(string message);

    /// <summary>
    /// Remove progress display
    /// </summary>
    void FinishProgress();

    /// <summary>
    /// Remove progress display and print error
    /// </summary>
    /// <param name="message">Error message</param>
    void FinishProgressWithError(string message);

    /// <summary>
    /// Remove progress display and print error
    /// </summary>
    /// <param name="message">Error message</param>
    /// <param name="ex">Exception</param>
    void FinishProgressWithError(string message, Exception ex);
  }
}
