/*
 * Runs pattern recognition on the current project through an injected plugin and shows the results
 * in a single diagram view. A project change cancels any earlier run and starts a new one. When a
 * run completes without being cancelled, its patterns are grouped by name into chart series, each
 * with a color and a print type. A data change without a project change only re-filters the stored
 * series to the distance range of the current filter view. The plugin reports progress back
 * through the IProgressDisplay members, which update a shared status state that is pushed to the
 * diagram created in onInit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.Modules.Data;
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;

namespace TELVORIX.PaveIR.PPM.Modules
{
    internal class PatternRecognitionModule : DefaultProjectAnalyserModule, IProgressDisplay
    {
        private readonly IPatternRecognitionPlugin _patternRecognitionPlugin;
        /// <summary>
        /// Maps each known pattern name to its chart color. Membership in this map also decides the
        /// print type, so a name that is not here is drawn gray as an unknown spot.
        /// </summary>
        private readonly Dictionary<string, Color> _knownPatternColors;

        private PatternRecognitionDiagram _diagram;
        private IModuleView[] _views;

        private Task<IReadOnlyList<ErrorPattern>>? _pendingPatternAnalysis;
        /// <summary>
        /// Null until a run succeeds without being cancelled, and reset on each project change, so
        /// series from the previous project are never filtered and shown.
        /// </summary>
        private List<RecognizedErrorPatternChartData>? _analysedPatterns;

        private int _currentProgress;
        private string? _currentStatus;
        private bool _statusVisible;

        /// <summary>
        /// Replaced on each project change. Cancelling it makes the previous run's continuation
        /// drop its result instead of publishing it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        public override IModuleView[] Views => _views;

        public PatternRecognitionModule(IPatternRecognitionPlugin patternRecognitionPlugin) : base("ErrorPatterns")
        {
            _patternRecognitionPlugin = patternRecognitionPlugin;
            _knownPatternColors = new Dictionary<string, Color> {
                { "END_OF_LOAD_SEGREGATION", Color.Blue },
                { "LOAD_TO_LOAD_SEGREGATION", Color.Orange },
                { "SCREED_HEAT_EFFECT", Color.Red },
                { "THERMAL_STREAKING", Color.Black },
                { "UNIFORM_THERMAL_RESULTS", Color.Green }
            };
        }

        public override ModuleElement CreateReportData() => new ModuleElement();

        public void StartProgress(bool showAnimation, string message)
        {
            _currentStatus = message;
            _currentProgress = 0;
            _statusVisible = true;
            UpdateStatusInDisplay();
        }

        public void UpdateProgress(double percent)
        {
            // A fractional percent is truncated toward zero, so 42.9 becomes 42.
            _currentProgress = (int) percent;
            UpdateStatusInDisplay();
        }

        public void UpdateMessage(string message)
        {
            _currentStatus = message;
            UpdateStatusInDisplay();
        }

        public void FinishProgress()
        {
            _statusVisible = false;
            UpdateStatusInDisplay();
        }

        public void FinishProgressWithError(string message)
        {
            MessageBox.Show("Analysis failed: " + message);
        }

        public void FinishProgressWithError(string message, Exception ex)
        {
            MessageBox.Show("Analysis failed: " + message);
        }

        protected override void onInit()
        {
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;

            _diagram = new PatternRecognitionDiagram(ProjectManager);
            _views = new IModuleView[] { _diagram };
        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            try
            {
                // A project change takes precedence: it restarts the analysis and skips the
                // redisplay, because the stored series were just discarded.
                if (evt.ProjectChanged)
                {
                    HandleProjectChanged();
                    return;
                }

                if (evt.DataChanged)
                {
                    UpdateChartDataInDisplay();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here, so a display failure does not
                // propagate to the code that raised the event.
                _logger.Error(ex, "Could not update display after project changed");
            }
        }

        private void HandleProjectChanged()
        {
            if (ProjectManager.CurrentProject == null)
            {
                // Closing a project only cancels the source. The source is disposed at the next
                // project change.
                _cancellationTokenSource?.Cancel();
                _diagram.ChartVisible = false;
                return;
            }

            _analysedPatterns = null;

            // The old source is cancelled and disposed, so a previous analysis is stopped by this.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            _pendingPatternAnalysis = _patternRecognitionPlugin.RecognizePatternsAsync(ProjectManager.CurrentProject, this, token);
            // The continuation captures this run's token, so a run that a later project change or
            // a closed project superseded is dropped even if it completed.
            _pendingPatternAnalysis.ContinueWith(t =>
            {
                if (!token.IsCancellationRequested)
                {
                    OnAnalysisFinished(t);
                }
            });

            // The chart is shown at once, while its data arrives only when the analysis finishes.
            _diagram.ChartVisible = true;
        }

        private void OnAnalysisFinished(Task<IReadOnlyList<ErrorPattern>> patterns)
        {
            if (patterns.IsFaulted)
            {
                // Each inner exception is logged and passed to the diagram. When there are
                // several, they reach SetError one after another in order.
                foreach (var e in patterns.Exception!.InnerExceptions)
                {
                    _logger.Error(e, "Pattern recognition analysis failed");
                    _diagram.SetError("Pattern recognition analysis failed: " + e.Message);
                }

                return;
            }

            if (patterns.IsCompleted)
            {
                _analysedPatterns = CollectPatterns(patterns.Result);
            }

            UpdateChartDataInDisplay();
        }

        /// <summary>
        /// Groups by name in first-seen order. For example, patterns A, B, A give series A with two
        /// spots and series B with one.
        /// </summary>
        private List<RecognizedErrorPatternChartData> CollectPatterns(IEnumerable<ErrorPattern> patterns)
        {
            return patterns
                .GroupBy(p => p.Name)
                .Select(kvp => CreateChartData(kvp.Key, kvp))
                .ToList();
        }

        private RecognizedErrorPatternChartData CreateChartData(string key, IEnumerable<ErrorPattern> spots)
        {
            var color = GetColorForPattern(key);
            var printType = GetPrintTypeForPattern(key);

            var chartSpots = spots.Select(ConvertErrorPattern);

            return new RecognizedErrorPatternChartData(key, color, printType, chartSpots);
        }

        private Color GetColorForPattern(string patternName)
        {
            if (!_knownPatternColors.ContainsKey(patternName))
            {
                // Names without a known color fall back to gray.
                return Color.Gray;
            }

            return _knownPatternColors[patternName];
        }

        private ChartPrintType GetPrintTypeForPattern(string patternName)
        {
            // Checked before the color map, so the uniform pattern is drawn as a line even though
            // it also has a known color.
            if ("UNIFORM_THERMAL_RESULTS".Equals(patternName))
            {
                return ChartPrintType.Line;
            }

            if (_knownPatternColors.ContainsKey(patternName))
            {
                return ChartPrintType.KnownSpot;
            }

            return ChartPrintType.UnknownSpot;
        }

        private static ErrorPatternSpot ConvertErrorPattern(ErrorPattern pattern) => new ErrorPatternSpot(pattern.Distance, pattern.Quality);

        /// <summary>
        /// Pushes the whole status state on every call, so each progress method only has to change
        /// its own field.
        /// </summary>
        private void UpdateStatusInDisplay() => _diagram.SetStatus(_statusVisible, _currentProgress, _currentStatus, false);

        private void UpdateChartDataInDisplay()
        {
            var chartDataInRange = GetPatternsInDistanceRange();
            _diagram.DisplayData(chartDataInRange);
        }

        private List<RecognizedErrorPatternChartData>? GetPatternsInDistanceRange()
        {
            if (_analysedPatterns == null)
            {
                return null;
            }

            // A total distance of zero or less leaves no usable range, so null is returned and
            // nothing is shown, the same as when there are no results.
            if (ProjectManager.CurrentProjectFilterView.MetaInformation.TotalDistance <= 0)
            {
                return null;
            }

            var range = DistanceRange.FromMeta(ProjectManager.CurrentProjectFilterView.MetaInformation);

            // The stored full series stay unchanged, and each redisplay builds filtered copies, so
            // zooming back out brings earlier spots back.
            return _analysedPatterns.Select(p => GetChartDataInRange(p, range)).ToList();
        }

        private static RecognizedErrorPatternChartData GetChartDataInRange(RecognizedErrorPatternChartData rawData, DistanceRange range)
        {
            // The range's Contains filters the spots. A series keeps its name, color and print
            // type even when no spot falls inside the range.
            var spotsInRange = rawData.Spots.Where(range.Contains);
            return new RecognizedErrorPatternChartData(rawData.PatternName, rawData.Color, rawData.PrintType, spotsInRange);
        }
    }
}
