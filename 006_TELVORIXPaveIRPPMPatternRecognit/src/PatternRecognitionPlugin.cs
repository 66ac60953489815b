/*
 * Runs an external analyser executable once per profile segment and collects the error patterns it
 * reports. Each segment is written as XML to a fixed input file in a plugin folder beside the
 * assembly. The executable then runs with that folder as its working directory, and its XML result
 * file is read back and mapped to ErrorPattern objects. Every run reuses the same two files, so a
 * one-slot semaphore lets only one segment be analysed at a time. The sync path only logs a
 * non-zero exit code, while the async path throws on it, reports progress and stops between
 * segments on cancellation.
 */
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TELVORIX.PaveIR.PPM.PatternRecognition.Data;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.PatternRecognition
{
  class PatternRecognitionPlugin : IPatternRecognitionPlugin
  {
    private const string APPLICATION_NAME          = "TSat_Application.exe";
    private const string INPUT_FILE_NAME           = "input.xml";
    private const string RESULT_FILE_NAME          = "result.xml";
    private const string PLUGIN_BASE_DIRECTORY_NAME = "PatternRecognition";
    /// <summary>
    /// Two minutes per analyser run; each segment gets its own wait, so a whole profile can take
    /// longer.
    /// </summary>
    private const int    TIMEOUT_MS = 120000;
    private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    private readonly string _pluginBaseDirectory;
    private readonly string _pluginExecutablePath;
    private readonly string _inputFilePath;
    private readonly string _resultFilePath;

    public bool IsInstalled { get; private set; }
    /// <summary>
    /// Serialises analyses because all runs share one input file and one result file; with the
    /// singleton binding, one instance and so one lock serves every caller resolved from that
    /// kernel.
    /// </summary>
    private readonly SemaphoreSlim _analysisLock = new SemaphoreSlim(1, 1);

    public PatternRecognitionPlugin()
    {
      var currentDirectory       = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // The folder is created when missing, so only a missing executable makes IsInstalled false.
      _pluginBaseDirectory       = Path.Combine(currentDirectory, PLUGIN_BASE_DIRECTORY_NAME);
      if (!Directory.Exists(_pluginBaseDirectory))
      {
        Directory.CreateDirectory(_pluginBaseDirectory);
      }
      _pluginExecutablePath      = Path.Combine(_pluginBaseDirectory, APPLICATION_NAME);
      _inputFilePath             = Path.Combine(_pluginBaseDirectory, INPUT_FILE_NAME);
      _resultFilePath            = Path.Combine(_pluginBaseDirectory, RESULT_FILE_NAME);
      // Checked once here; an executable added or removed later is not noticed by this instance.
      IsInstalled                = File.Exists(_pluginExecutablePath);
      _logger.Info($"Initialized PatternRecognitionPlugin Installed: {IsInstalled}");

      _logger.Info("PluginExecutablePath: "+_pluginExecutablePath);
      _logger.Info("PluginBaseDirectory: "  + _pluginBaseDirectory);
    }

    public IReadOnlyList<ErrorPattern> RecognizePatterns(IProjectDataProvider dataProvider, IProgressDisplay progressDisplay)
    {
      if (!IsInstalled)
      {
        throw new InvalidOperationException("Could not execute Pattern-Recognition, the plugin is not installed");
      }

      // ProfileSegments must be an array for Array.IndexOf below; an empty array runs nothing and
      // returns an empty list.
      var totalSegments = dataProvider.ProfileSegments.Count();
      var foundPatterns = new List<ErrorPattern>();
      foreach (var segment in dataProvider.ProfileSegments)
      {
        // The position is found by searching, so a segment that occurs twice reports its first
        // index both times; adding one gives a 1-based display such as 3/10.
        var index     = Array.IndexOf(dataProvider.ProfileSegments, segment) + 1;
        progressDisplay.UpdateMessage($"Analysing Patterns in Segment {index}/{totalSegments}");
        var patterns = AnalyseSegment(segment);
        foundPatterns.AddRange(patterns);
      }
      return foundPatterns;
    }

    private List<ErrorPattern> AnalyseSegment(ProfileSegment segment)
    {
      // Wait blocks the calling thread and holds the lock for the whole clear, write, run and read
      // sequence, so no other analysis can overwrite the shared files mid-run.
      _analysisLock.Wait();
      try
      {
      if (File.Exists(_inputFilePath))
      {
        File.Delete(_inputFilePath);
      }

      // Also deletes any stale result file, so the existence check in DeserializeResultFile passes
      // only if this run wrote one.
      ClearInputAndOutputFiles();
      SerializeSegmentToXml(segment);
      InvokeApplication();
      var resultXmlData = DeserializeResultFile();
      return resultXmlData.Rows.Select(ConvertPatterResult).ToList();
      }
      finally
      {
        _analysisLock.Release();
      }
    }

    private void SerializeSegmentToXml(ProfileSegment segment)
    {
      try
      {
        var segementXml = new SegmentXml { Rows = segment.ProfileRows.Select(ConvertRow).ToList() };
        var serializer  = new XmlSerializer(typeof(SegmentXml));
        // CreateNew throws if the input file still exists, for example after
        // ClearInputAndOutputFiles could only log a failed delete; that error is rethrown below as
        // a serialization failure.
        var stream      = File.Open(_inputFilePath, FileMode.CreateNew);
        serializer.Serialize(stream, segementXml);
        stream.Close();
      }
      catch (Exception exception)
      {
        throw new Exception("Could not serialize input file from segment", exception);
      }
    }

    private void InvokeApplication()
    {
      var process = StartProcess();
      // Reading both redirected streams before waiting keeps the child from stalling on a full
      // pipe buffer, which would otherwise run WaitForExit into the timeout.
      var outputTask      = process.StandardOutput.ReadToEndAsync();
      var errorOutputTask = process.StandardError.ReadToEndAsync();

      // Returns false if the process has not exited after TIMEOUT_MS; the exception then skips the
      // exit code and the result file.
      var hasFinished = process.WaitForExit(TIMEOUT_MS);
      if (!hasFinished)
      {
        throw new TimeoutException("Pattern analyser application took too long");
      }

      // Both output streams are drained while the process runs; the sync path treats a non-zero
      // exit code as a warning and still reads the result file.
      var output      = outputTask.Result;
      var errorOutput = errorOutputTask.Result;
      var exitCode    = process.ExitCode;
      if (exitCode != 0)
      {
        _logger.Warn( $"Pattern recognition application returned error code {exitCode}\n" +
                      $"Output: {output}\n" +
                      $"ErrorOutput: {errorOutput}");
      }
    }

    private PatternResultFileXml DeserializeResultFile()
    {
      // Since any earlier copy was deleted before the run, a missing file means the analyser did
      // not write one.
      if (!File.Exists(_resultFilePath))
      {
        throw new Exception("No result file was created");
      }

      try
      {
        var serializer = new XmlSerializer(typeof(PatternResultFileXml));
        var stream     = File.OpenRead(_resultFilePath);
        var data       = (PatternResultFileXml)serializer.Deserialize(stream);
        stream.Close();

        return data;
      }
      catch (Exception exception)
      {
        // Any read or XML format error is wrapped, with the original kept as the inner exception.
        throw new Exception("Could not deserialize pattern result file",exception);
      }
    }

    private void ClearInputAndOutputFiles()
    {
      try
      {
        if (File.Exists(_inputFilePath))
        {
          File.Delete(_inputFilePath);
        }

        if (File.Exists(_resultFilePath))
        {
          File.Delete(_resultFilePath);
        }

      }
      catch (Exception exception)
      {
        // Failures are only logged, so a locked file does not stop the attempt here.
        _logger.Warn("Could not clear input and result files: "+exception.Message);
      }
    }

    private static RowXml ConvertRow(ProfileRow row)
    {
      // Only each spot's Temperature is written, in the row's spot order, under the row's
      // distance.
      return new RowXml { Distance = row.Distance, Spots = row.Spots.Select(s=>s.Temperature).ToList() };
    }

    private static ErrorPattern ConvertPatterResult(PatternResultEntryXml xmlData)
    {
      // XmlSerializer leaves attributes missing from a result row at their defaults, giving 0 for
      // distance or quality and null for segmentResult.
      return new ErrorPattern(xmlData.Distance,xmlData.Quality,xmlData.SegmentResult);
    }

    #region Async Methods

    public async Task<IReadOnlyList<ErrorPattern>> RecognizePatternsAsync(IProjectDataProvider dataProvider, IProgressDisplay progressDisplay, CancellationToken cancellationToken)
    {
      if (!IsInstalled)
      {
        throw new InvalidOperationException("Could not execute Pattern-Recognition, the plugin is not installed");
      }
      // Each use of progressDisplay in this method goes through the null-conditional operator, so
      // a null display is accepted here.
      progressDisplay?.StartProgress(false, "Start Pattern Analysis");
      var segmentTotalCount = dataProvider.ProfileSegments.Count();
      var allFoundPatterns = new List<ErrorPattern>();
      foreach (var segment in dataProvider.ProfileSegments)
      {
        // Cancellation is checked only between segments and does not interrupt a running analyser.
        // Breaking out still finishes the progress display and returns the patterns found so far
        // instead of throwing.
        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
        var segmentCurrentIndex = Array.IndexOf(dataProvider.ProfileSegments, segment);
        var userCurrentIndex = segmentCurrentIndex + 1;
        // Integer percentage of segments done before this one; for example, index 1 of 4 gives 25.
        // A zero total never reaches this line because the loop body does not run.
        var progress     = (segmentCurrentIndex * 100) / segmentTotalCount;
        progressDisplay?.UpdateProgress(progress);
        progressDisplay?.UpdateMessage($"Analysing Patterns in Segment {userCurrentIndex}/{segmentTotalCount}");
        _logger.Info($"Analysing Patterns in Segment {userCurrentIndex}/{segmentTotalCount}");
        // The zero-based index and the total are passed on so the listener can scale the
        // analyser's own progress into this segment's share.
        var segmentPatterns = await AnalyseSegmentAsync(segment, progressDisplay, segmentCurrentIndex, segmentTotalCount);
        _logger.Info("Pattern analysis finished");
        allFoundPatterns.AddRange(segmentPatterns);
      }
      progressDisplay?.FinishProgress();
      return allFoundPatterns;
    }

    private async Task<List<ErrorPattern>> AnalyseSegmentAsync(ProfileSegment segment, IProgressDisplay progressDisplay, int currentStep, int totalStepCount)
    {
      // Awaited, so the caller's thread is not blocked while another analysis holds the shared
      // files.
      await _analysisLock.WaitAsync();
      try
      {
      ClearInputAndOutputFiles();
      SerializeSegmentToXml(segment);
      await InvokeApplicationAsync(progressDisplay, currentStep, totalStepCount);
      var resultXmlData = DeserializeResultFile();
      return resultXmlData.Rows.Select(ConvertPatterResult).ToList();
      }
      finally
      {
        _analysisLock.Release();
      }
    }

    private async Task InvokeApplicationAsync(IProgressDisplay progressDisplay, int currentStep, int totalStepCount)
    {
      var process           = StartProcess();
      // Only stderr is read to the end here; the listener reads stdout line by line and turns
      // progress lines into display updates.
      var errorOutputTask   = process.StandardError.ReadToEndAsync();
      _logger.Info("Starting waiting for TSAT process");
      var outputListener    = new ProgressOutputListener(process, progressDisplay, currentStep, totalStepCount);
      // WaitForExit blocks, so it runs on a thread-pool thread and the await frees the caller.
      var hasFinishedTask   = Task.Run(() => process.WaitForExit(TIMEOUT_MS));
      if (!await hasFinishedTask)
      {
        throw new TimeoutException("Pattern analyser application took too long");
      }

      var output      = outputListener.GetOutputString();
      var errorOutput = await errorOutputTask;
      var exitCode    = process.ExitCode;

      _logger.Info("TSAT process finished with Exitcode " + exitCode);
      if (exitCode != 0)
      {
        _logger.Warn($"Pattern recognition application returned error code {exitCode}\nOutput: {output}\nErrorOutput: {errorOutput}");
        // Unlike the sync path, a non-zero exit code fails this segment and the whole
        // RecognizePatternsAsync call before the result file is read.
        throw new Exception($"TSAT Error Code '{exitCode}'");
      }
    }

    private Process StartProcess()
    {
      // The input file name is passed as a relative path, which resolves because the working
      // directory is the plugin folder; redirecting the streams requires UseShellExecute to be
      // false.
      var processStartInfo = new ProcessStartInfo
      {
        FileName               = _pluginExecutablePath,
        WorkingDirectory       = _pluginBaseDirectory,
        Arguments              = INPUT_FILE_NAME,
        RedirectStandardError  = true,
        RedirectStandardOutput = true,
        UseShellExecute        = false,
        CreateNoWindow         = true,
      };
      _logger.Info("Starting TSAT process: "+processStartInfo.Arguments);
      var process = Process.Start(processStartInfo);
      return process;
    }

    #endregion
  }
}
