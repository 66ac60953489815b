/*
 * Flags spots whose temperature dips below both neighbours by a slope-derived threshold, row by
 * row, and passes each row's candidate flags to a FilterBufferRow built over a FilterMask. Both
 * public methods compute the same threshold and index set. They differ only in which rows they
 * walk: the whole profile, or trailing segments aligned with the mask's last segments.
 */
using System;
using System.Collections.Generic;
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
	/// <summary>
	/// Filter that detects spots being colder than both of their neighbours.
	/// </summary>
	public class ColdBarFilter : IProfileFilter
	{
		private FilterParameters m_Parameters;

		public FilterParameters Parameters
		{
			get { return m_Parameters; }
		}

		public ColdBarFilter()
		{
			m_Parameters = new FilterParameters();
		}

		public ColdBarFilter(FilterParameters filterParams)
		{
			m_Parameters = filterParams;
		}

		public void FindIgnoredSpotsOnCompleteProfile(FilterMask filterMask, ThermalRow[] profile, double spotDistanceInM)
		{
			if (!m_Parameters.IsEnabled)
				return;

			if (profile.Length == 0)
				return;

			// The spot count comes from the first row only, and every later row is indexed as if
			// it had the same width.
			int spotCount = profile[0].Spots.Length;

			if (spotCount != filterMask.SpotCount)
			{
				throw new Exception(string.Format("Could not Filter profile. Number of spots in profile[{0}] does not match number of spots in filter mask[{1}]", spotCount, filterMask.SpotCount));
			}

			FilterBufferRow bufferRow = new FilterBufferRow(filterMask, spotCount, m_Parameters);
			int[] processedIndices = CreateProcessedIndices(spotCount);
			// The threshold scales the configured slope by the spot spacing and a factor of ten;
			// e.g. a slope of -4.0 with 0.5 m spacing gives -20.
			short criticalDelta = (short)(m_Parameters.CriticalSlope * spotDistanceInM * 10.0);

			foreach (ThermalRow row in profile)
			{
				bool[] candidates = DetectCandidatesInRow(row, processedIndices, criticalDelta);
				bufferRow.ProcessCandidates(candidates);
			}
		}

		public void FindIgnoredSpotsOnLastSegments(FilterMask filterMask, ThermalProfileSegment[] segments, double spotDistanceInM)
		{
			if (!m_Parameters.IsEnabled)
				return;

			if (segments == null)
				return;

			if (segments.Length == 0)
				return;

			List<ThermalRow> firstRows = segments[0].Rows;

			if (firstRows.Count == 0)
				return;

			int spotCount = firstRows[0].Spots.Length;

			if (spotCount != filterMask.SpotCount)
			{
				throw new Exception(string.Format("Could not Filter profile. Number of spots in profile[{0}] does not match number of spots in filter mask[{1}]", spotCount, filterMask.SpotCount));
			}

			// The passed segments are matched to the last segments of the mask; e.g. with 5 mask
			// segments and 2 passed, mask segment 3 is used. The row index of its first filter row
			// tells the buffer row where to start.
			FilterRow firstFilterRow = filterMask.Segments[filterMask.Segments.Count - segments.Length].FilterRows[0];
			int startRowIndex = filterMask.Rows.IndexOf(firstFilterRow);

			FilterBufferRow bufferRow = new FilterBufferRow(filterMask, spotCount, m_Parameters, startRowIndex);
			int[] processedIndices = CreateProcessedIndices(spotCount);
			short criticalDelta = (short)(m_Parameters.CriticalSlope * spotDistanceInM * 10.0);

			foreach (ThermalProfileSegment segment in segments)
			{
				foreach (ThermalRow row in segment.Rows)
				{
					bool[] candidates = DetectCandidatesInRow(row, processedIndices, criticalDelta);
					bufferRow.ProcessCandidates(candidates);
				}
			}
		}

		/// <summary>
		/// Indices of the outer thirds of a row, excluding the first and the last spot.
		/// </summary>
		private int[] CreateProcessedIndices(int spotCount)
		{
			List<int> indices = new List<int>();

			// For 10 spots, leftEnd is 3 and rightStart is 6, giving indices 3, 2, 1, 6, 7, 8. The
			// middle third is skipped. Leaving out 0 and 9 keeps index - 1 and index + 1 in range.
			// Fewer than three spots yields no indices.
			int leftEnd = spotCount / 3;
			int rightStart = spotCount * 2 / 3;

			for (int i = leftEnd; i > 0; i--)
			{
				indices.Add(i);
			}

			for (int i = rightStart; i < spotCount - 1; i++)
			{
				indices.Add(i);
			}

			return indices.ToArray();
		}

		private bool[] DetectCandidatesInRow(ThermalRow row, int[] processedIndices, short criticalDelta)
		{
			bool[] candidates = new bool[row.Spots.Length];

			foreach (int index in processedIndices)
			{
				short left = row.Spots[index - 1];
				short center = row.Spots[index];
				short right = row.Spots[index + 1];

				short deltaLeft = (short)(center - left);
				short deltaRight = (short)(center - right);

				// With a threshold of -20, spots 500, 470, 495 give deltas -30 and -25, both below
				// -20, so the centre is a candidate. If the right neighbour were 480, its delta of
				// -10 would not qualify.
				if (deltaLeft < criticalDelta && deltaRight < criticalDelta)
				{
					candidates[index] = true;
				}
			}

			return candidates;
		}
	}
}
