/*
 * Event payloads raised by the commands-file watcher: an abstract base for command events, and an
 * immutable type carrying the domain, session and project setting identifiers of a download
 * command, any of which may be empty.
 */
using System;

namespace TELVORIX.PaveIR.PPM.Controller
{
	public delegate void CommandReceivedHandler(object source, CommandReceivedEventArgs args);

	public abstract class CommandReceivedEventArgs : EventArgs
	{
	}

	public class OpenFromERoutesCommandEventArgs : CommandReceivedEventArgs
	{
		private readonly string domainId;
		private readonly string sessionId;
		private readonly string projectSettingId;

		public string DomainId
		{
			get { return domainId; }
		}

		public string SessionId
		{
			get { return sessionId; }
		}

		public string ProjectSettingId
		{
			get { return projectSettingId; }
		}

		/// <summary>
		/// The session ID comes before the project setting ID in this parameter order.
		/// </summary>
		public OpenFromERoutesCommandEventArgs(string domainId, string sessionId, string projectSettingId)
		{
			this.domainId = domainId;
			this.sessionId = sessionId;
			this.projectSettingId = projectSettingId;
		}
	}
}
