using System;

namespace DraraRen.SDK.Logging
{
	/// <summary>
	/// Thrown if a project stream could not be opened.
	/// </summary>
	public class OpenException : ApplicationException
	{
		private IProjectStream m_ProjectStream;

		/// <summary>
		/// Keeps the stream that failed so a handler can inspect or retry it.
		/// </summary>
		public OpenException(string message, Exception inner, IProjectStream projectStream)
			: base(message, inner)
		{
			m_ProjectStream = projectStream;
		}

		public IProjectStream ProjectStream
		{
			get { return m_ProjectStream; }
		}
	}
}
