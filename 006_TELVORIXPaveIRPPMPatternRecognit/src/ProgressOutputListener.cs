/*
 * Reads the analyser's standard output line by line from construction on. Lines starting with
 * Progress become overall progress updates, and all other lines are kept as text. The segment
 * index and count place the analyser's own progress inside that segment's share of the whole run.
 */
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace TELVORIX.PaveIR.PPM.PatternRecognition
{
  class ProgressOutputListener
  {
    private readonly StreamReader  _stdOutReader;
    private readonly IProgressDisplay _progressDisplay;
    private readonly int              _currentOverallStep;
    private readonly int              _totalOverallStepCount;
    private readonly StringBuilder    _output = new StringBuilder();

    public ProgressOutputListener(Process process, IProgressDisplay progressDisplay, int currentOverallStep, int totalOverallStepCount)
    {
      _stdOutReader          = process.StandardOutput;
      _progressDisplay       = progressDisplay;
      _currentOverallStep    = currentOverallStep;
      _totalOverallStepCount = totalOverallStepCount;

      ListenForInputAsync();
    }

    public string GetOutputString()
    {
      return _output.ToString();
    }

    private async void ListenForInputAsync()
    {
      // Reads line by line without blocking until the process closes stdout.
      string line;
      while ((line = await _stdOutReader.ReadLineAsync()) != null)
      {
        HandleTsatProcessOutput(line);
      }
    }

    private void HandleTsatProcessOutput(string output)
    {
      // Progress lines are not stored, so GetOutputString returns only the other output.
      if (!output.StartsWith("Progress"))
      {
        _output.AppendLine(output);
        return;
      }
      // The text after the last colon is parsed with the current culture and default style, which
      // allow surrounding spaces; values that fail to parse are ignored.
      var lastToken = output.Split(':').LastOrDefault();

      var success = double.TryParse(lastToken, out var progress);
      if (success)
      {
        var totalProgress = CalculateTotalProgress(progress);
        _progressDisplay.UpdateProgress(totalProgress);
      }
    }

    private double CalculateTotalProgress(double subProgressFactor)
    {
      // The sub-progress is added to the zero-based segment index; for example, segment 1 of 4 at
      // 0.5 gives 25 × 1.5 = 37.5, and Min caps the result at 100.
      var progress= (100.0 / _totalOverallStepCount) * (subProgressFactor + _currentOverallStep);
      return Math.Min(100.0, progress);
    }
  }
}
