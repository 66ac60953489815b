/*
 * Holds the per-segment results and the paver-stop markers of one analysis. Instances come only
 * from the nested ResultBuilder. It collects entries and markers and copies them into a new result
 * when CreateResult is called.
 */
using System.Collections.Generic;
using System.IO;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    public class TsiAnalysisResult
    {
        public IList<TsiAnalysisResultEntry> Segments
        {
            get { return _entries; }
        }

        public IList<PaverStopMarker> PaverStops
        {
            get { return _paverStops; }
        }

        private readonly List<TsiAnalysisResultEntry> _entries = new List<TsiAnalysisResultEntry>();
        private readonly List<PaverStopMarker> _paverStops = new List<PaverStopMarker>();

        private TsiAnalysisResult()
        {
        }

        /// <summary>
        /// Writes a CSV with the entry header line, then one line for each segment entry.
        /// Paver-stop markers are not written, and an existing file at the path is overwritten.
        /// </summary>
        public void SaveToFile(string filePath)
        {
            using (var sw = new StreamWriter(filePath))
            {
                sw.WriteLine(TsiAnalysisResultEntry.GetCsvHeader());
                foreach (var entry in _entries)
                {
                    sw.WriteLine(entry.ToString());
                }
            }
        }

        internal class ResultBuilder
        {
            private readonly List<TsiAnalysisResultEntry> _entries = new List<TsiAnalysisResultEntry>();
            private readonly List<PaverStopMarker> _paverStops = new List<PaverStopMarker>();

            public void AddSegmentEntry(TsiAnalysisResultEntry segment)
            {
                _entries.Add(segment);
            }

            public void AddPaverStops(IList<PaverStopMarker> paverStops)
            {
                _paverStops.AddRange(paverStops);
            }

            /// <summary>
            /// The builder keeps its own lists, so entries added after this call do not show up in
            /// results already created.
            /// </summary>
            public TsiAnalysisResult CreateResult()
            {
                var result = new TsiAnalysisResult();

                result._entries.AddRange(_entries);
                result._paverStops.AddRange(_paverStops);

                return result;
            }
        }
    }
}
