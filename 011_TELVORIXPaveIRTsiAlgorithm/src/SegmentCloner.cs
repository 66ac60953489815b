using TELVORIX.PaveIR.TsiAlgorithm.Model;

namespace TELVORIX.PaveIR.TsiAlgorithm
{
    /// <summary>
    /// Class which is able to clone a TsiSegment
    /// this class is here because the TsiSegment is Immutable at the moment
    /// </summary>
    class SegmentCloner
    {
        /// <summary>
        /// Builds a deep copy so work on the copy leaves the project's rows untouched; rows are
        /// re-added through AddRow, so the order checks run again.
        /// </summary>
        public TsiSegment Clone(TsiSegment segment)
        {
            var clonedSegment = new TsiSegment(segment.SpotCount, segment.StartDistance, segment.Length);
            foreach (var row in segment.Rows)
            {
                clonedSegment.AddRow(CloneRow(row));
            }

            return clonedSegment;
        }

        private TsiDataRow CloneRow(TsiDataRow row)
        {
            // The spot array is copied so the clone never shares temperature values with the
            // source row; the paver stop flag is carried over.
            return new TsiDataRow(row.Distance, row.TimeStamp, (double[])row.Spots.Clone()) { IsInPaverStop = row.IsInPaverStop };
        }
    }
}
