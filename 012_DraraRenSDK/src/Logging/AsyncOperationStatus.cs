/*
 * Holds progress, error and completion state for a background operation. The worker thread sets
 * values through the Set methods, while callers read them through the IAsyncOperationStatus
 * properties.
 */
using System;

namespace DraraRen.SDK.Logging
{
	public class AsyncOperationStatus : IAsyncOperationStatus
	{
		/// <summary>
		/// Volatile so that threads polling PercentSucceeded see the latest value the worker wrote.
		/// </summary>
		private volatile byte m_PercentSucceeded = 0;
		private double m_PositionAt100Percent = 0;
		private Exception m_ExecutionError = null;
		private object m_ExecutionInstance;
		private bool m_IsCompleted = false;

		public AsyncOperationStatus(object executionInstance)
		{
			m_ExecutionInstance = executionInstance;
		}
		
		/// <summary>
		/// Converts a position into a percentage of the value given to SetPositionAt100Percent,
		/// clamped to 0..100; e.g. 250 of 1000 gives 25, and 1500 of 1000 gives 100.
		/// </summary>
		public void SetProgress(long position)
		{
			m_PercentSucceeded = (byte)Math.Max(0, Math.Min(100, position / m_PositionAt100Percent * 100));
		}

		public void SetProgress(byte percentage)
		{
			m_PercentSucceeded = percentage;	
		}
		
		public void SetPositionAt100Percent(long positionAt100Percent)
		{
			m_PositionAt100Percent = positionAt100Percent;	
		}
		
		public void SetOperationException(Exception ex)
		{
			m_ExecutionError = ex;
		}

		public void SetIsCompleted()
		{ 
			m_IsCompleted = true;
		}

		#region IAsyncOperationStatus Members
		
		public object ExecutionInstance
		{
			get { return m_ExecutionInstance; }
		}

		public Exception ExecutionError
		{
			get { return m_ExecutionError; }
		}

		public byte PercentSucceeded
		{
			get { return m_PercentSucceeded; }
		}

		public bool IsCompleted
		{
			get { return m_IsCompleted; }
		}

		#endregion
	}
}
