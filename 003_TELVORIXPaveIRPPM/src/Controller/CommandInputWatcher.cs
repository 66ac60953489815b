/*
 * Polls a commands file every five seconds on a Windows Forms timer, parses it and raises
 * OnCommandReceived for each recognised command. A tick reads the whole file and passes the text
 * to a recursive-descent parser, which fills a dictionary keyed by command type. Each entry is
 * turned into event arguments, and then the file is deleted. Any exception from reading or parsing
 * is logged and leaves the file in place, so it is read again on the next tick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NLog;

namespace TELVORIX.PaveIR.PPM.Controller
{
	public class CommandInputWatcher
	{
		/// <summary>
		/// '..' leaves the version-specific folder that UserAppDataPath returns, so the file sits
		/// in the product-level folder.
		/// </summary>
		public static readonly string s_CommandsFileName = Path.Combine(Application.UserAppDataPath, "..", "commands.txt");
		/// <summary>
		/// Required at the very start of the file; it is compared after upper-casing, so any letter
		/// case is accepted.
		/// </summary>
		public static readonly string s_CommandsFileHeader = "[PPMCOMMANDS]";
		public event CommandReceivedHandler OnCommandReceived;

		private Timer m_WatchCommandsFileTimer;
		private readonly Logger logger = LogManager.GetCurrentClassLogger();

		public CommandInputWatcher()
		{
		}

		public void Start()
		{
			logger.Info("Starting...");

			m_WatchCommandsFileTimer = new Timer { Interval = 5000 };
			m_WatchCommandsFileTimer.Tick += Handle_WatchCommandsFileTimer_Tick;
			m_WatchCommandsFileTimer.Enabled = true;
		}

		private void Handle_WatchCommandsFileTimer_Tick(object sender, EventArgs e)
		{
			// Paused while the file is handled so no tick fires midway, then resumed below even
			// after an error.
			m_WatchCommandsFileTimer.Enabled = false;
			try
			{
				if (File.Exists(s_CommandsFileName))
				{
					using (StreamReader reader = new StreamReader(s_CommandsFileName))
					{
						string content = reader.ReadToEnd();
						InterpreteCommandsFile(content);
					}
					File.Delete(s_CommandsFileName);
				}
			}
			catch (Exception ex)
			{
				logger.Error("Handle_WatchCommandsFileTimer_Tick Error:\r\n" + ex.Message);
			}
			m_WatchCommandsFileTimer.Enabled = true;
		}

		public void Stop()
		{
			logger.Debug("Stopping...");
			m_WatchCommandsFileTimer.Dispose();
		}

		/// <summary>
		/// Download arguments are split on '='. Keys are trimmed and matched case-insensitively,
		/// values are kept as written, unknown keys are ignored and missing ones stay empty.
		/// 'DomainID=7' sets domainID to '7', while 'sessionid=a=b' gives three parts and is
		/// skipped.
		/// </summary>
		private void InterpreteCommandsFile(string content)
		{
			logger.Debug("Content to parse:\r\n"+content);

			CommandParser parser = new CommandParser();
			var receivedCommands = parser.ParseCommands(content);
			logger.Debug(receivedCommands.Count+" Commands parsed.");

			foreach (var cmd in receivedCommands)
			{
				switch (cmd.Key)
				{
					case CommandType.DownloadProjectFrom_eRoutes:
					{
						string[] downloadArgs = cmd.Value as string[];
						if (downloadArgs == null)
						{
							logger.Error("Received Command [Download from eRoutes] but arguments is not a string-array");
							return;
						}

						string domainID = string.Empty, projectSettingID = string.Empty, sessionID = string.Empty;
						foreach (string param in downloadArgs)
						{
							string[] kv = param.Split('=');
							if (kv.Length == 2)
							{
								switch (kv[0].Trim().ToLower())
								{
									case "domainid":
										domainID = kv[1];
										break;
									case "projectsettingid":
										projectSettingID = kv[1];
										break;
									case "sessionid":
										sessionID = kv[1];
										break;
								}
							}
						}
						fireCommandReceived(new OpenFromERoutesCommandEventArgs(domainID, sessionID, projectSettingID));
						break;
					}
				}
			}
		}

		private void fireCommandReceived(CommandReceivedEventArgs args)
		{
			OnCommandReceived?.Invoke(this, args);
		}

		#region Internal Classes

		public enum CommandType
		{
			DownloadProjectFrom_eRoutes = 0
		}

		/// <summary>
		/// Consumes m_Commands from the front, and each ParseCommands call resets both fields.
		/// Malformed input throws CommandException.
		/// </summary>
		private class CommandParser
		{
			private string m_Commands;
			private Dictionary<CommandType, object> m_ParsedCommands;
			
			public Dictionary<CommandType, object> ParseCommands(string commands)
			{
				m_Commands = commands;
				m_ParsedCommands = new Dictionary<CommandType, object>();
				Parse_StartToken();
				Parse_Commands();
				return m_ParsedCommands;
			}

			private void Parse_Commands()
			{
				if (m_Commands.Length == 0)
					return;
				ParseSeperator();
				Parse_Command();
				Parse_Commands();
			}

			private void Parse_Command()
			{
				if (m_Commands.Length == 0)
					return;

				// For example,
				// 'DownloadProjectFrom_eRoutes(domainid=1,projectsettingid=2,sessionid=3)' loses
				// its name here, and its three arguments are stored.
				if (m_Commands.StartsWith(CommandType.DownloadProjectFrom_eRoutes.ToString()))
				{
					m_Commands = m_Commands.Remove(0, CommandType.DownloadProjectFrom_eRoutes.ToString().Length);
					var parameterStrings = ParseParamList();

					if (!parameterStrings.Length.Equals(3))
						throw new CommandException(CommandType.DownloadProjectFrom_eRoutes + " requires 3 arguments");
					
					// A second download command in one file makes Add throw, and the tick handler
					// logs that exception.
					m_ParsedCommands.Add(CommandType.DownloadProjectFrom_eRoutes, parameterStrings);
					return;
				}

				throw new CommandException("Invalid Command");
			}

			/// <summary>
			/// Copies everything up to the next ')' verbatim, spaces and line breaks included, then
			/// splits on commas; '()' yields one empty string and so fails the three-argument
			/// check.
			/// </summary>
			private string[] ParseParamList()
			{
				if (m_Commands.StartsWith("("))
				{
					m_Commands = m_Commands.Remove(0, 1);
					var parameters = new System.Text.StringBuilder();
					while (true)
					{
						if (m_Commands.Length == 0)
							throw new CommandException("Unexpected EOF");
						if (m_Commands.StartsWith(")"))
						{
							m_Commands = m_Commands.Remove(0,1);
							return parameters.ToString().Split(new []{','});
						}
						parameters.Append(m_Commands[0]);
						m_Commands = m_Commands.Remove(0,1);
					}
				}

				throw new CommandException("Invalid parameter list");
			}

			/// <summary>
			/// Skips runs of Environment.NewLine and spaces. A bare line feed or a tab is not
			/// skipped and ends in 'Invalid Command'.
			/// </summary>
			private void ParseSeperator()
			{
				if (m_Commands.Length == 0)
					return;
				if (m_Commands.StartsWith(Environment.NewLine))
				{
					m_Commands = m_Commands.Substring(Environment.NewLine.Length, m_Commands.Length - Environment.NewLine.Length);
					ParseSeperator();
				}
				if (m_Commands.StartsWith(" "))
				{
					m_Commands = m_Commands.TrimStart(' ');
					ParseSeperator();
				}				
			}

			private void Parse_StartToken()
			{
				// Content shorter than the header makes Substring throw, and the tick handler logs
				// it like other parse errors.
				if (m_Commands.Substring(0,s_CommandsFileHeader.Length).ToUpper().Equals(s_CommandsFileHeader))
				{
					m_Commands = m_Commands.Substring(s_CommandsFileHeader.Length, m_Commands.Length - s_CommandsFileHeader.Length);
					return;
				}

				throw new CommandException("Invalid start token");
			}
		}

		#endregion
	}

	public class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}
	}
}
