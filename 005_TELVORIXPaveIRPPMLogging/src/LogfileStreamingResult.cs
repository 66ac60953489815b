/*
 * Carries the state of one asynchronous read or write: the logfile, its progress, a finished flag
 * and any error. Code in this assembly updates it through the internal setters, and callers poll
 * IsFinished and then check IsError.
 */
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Diagnostics;

namespace TELVORIX.PaveIR.PPM.Logging
{
	[DebuggerDisplay("{_ProgressPercentage}% finished")]
	public class LogfileStreamingResult
	{
		#region CTORs
		public LogfileStreamingResult(ILogfile logfile)
		{
			_Logfile = logfile;
		}
		#endregion
		#region iface ILogfileStreamingResult
		public ILogfile Logfile { get { return _Logfile; } }
		/// <summary>
		/// An operation counts as failed exactly when an exception has been recorded.
		/// </summary>
		public bool IsError { get { return (_Error != null); } }
		public Exception Error { get { return _Error; } }
		public bool IsFinished { get { return _IsFinished; } }
		/// <summary>
		/// The stored value is not range-checked when it is set, so it is clamped when read: 120
		/// reads as 100 and -5 reads as 0.
		/// </summary>
		public int ProgressPercentage { get { return Math.Max(0, Math.Min(100, _ProgressPercentage)); } }
		#endregion
		#region Methods
		internal void SetProgressPercentage(int percentage)
		{
			_ProgressPercentage = percentage;
		}
		internal void SetIsFinished(bool isFinished)
		{
			_IsFinished = isFinished;
		}
		internal void SetError(Exception ex)
		{
			_Error = ex;
		}
		#endregion
		#region DATAMEMBERS
		private int _ProgressPercentage = 0;  // 0-100
		private bool _IsFinished = false;
		private Exception _Error = null;
		private readonly ILogfile _Logfile;
		#endregion
	}
}
