using System;

namespace TELVORIX.PaveIR.PPM.Reports
{
	/// <summary>
	/// Shared state of one report creation; the report manager advances it while the progress
	/// display polls it (the counterpart of LogfileStreamingResult).
	/// </summary>
	public class ReportCreatingResult
	{
		private int _progressPercentage;

		public ReportCreatingResult(string fileName)
		{
			FileName = fileName;
		}

		/// <summary>
		/// The report output file.
		/// </summary>
		public string FileName { get; }
		public bool IsError => Error != null;
		public Exception Error { get; private set; }
		public bool IsFinished { get; private set; }
		public int ProgressPercentage => Math.Max(0, Math.Min(100, _progressPercentage));

		internal void SetProgressPercentage(int percentage) => _progressPercentage = percentage;
		internal void SetIsFinished(bool isFinished) => IsFinished = isFinished;
		internal void SetError(Exception ex) => Error = ex;
	}
}
