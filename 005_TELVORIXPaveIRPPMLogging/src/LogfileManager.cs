/*
 * Holds the single current logfile for the process and reports its life cycle through the
 * LogfileLoaded, LogfileUnloading and LogfileUnloaded events. A logfile is loaded either
 * asynchronously, through BeginRead on the reader built by the factory, or directly from an
 * object. Both paths end in LoadingFinished, which calls the stored user callback first and only
 * afterwards stores the logfile and fires LogfileLoaded. The static helpers block by polling
 * BeginRead or BeginWrite and never touch the stored logfile. Upgrading replaces a loaded V4 or V5
 * logfile with a V6 one, announcing it as unloaded and then loaded.
 */
using TELVORIX.PaveIR.PPM.SDK;
using NLog;
using System;
using System.IO;


namespace TELVORIX.PaveIR.PPM.Logging
{
	public class LogfileManager
	{
		#region CTORs
		private LogfileManager()
		{
			logger.Debug("Logfile Manager instantiated.");
		}

		/// <summary>
		/// Creates the instance on the first call and returns that same instance on every later
		/// call.
		/// </summary>
		public static LogfileManager GetInstance()
		{
			if (null == _Instance)
				_Instance = new LogfileManager();
			return _Instance;
		}
		#endregion

		#region Methods
		public ILogfile Logfile { get { return _Logfile; } }

		/// <summary>
		/// Returns at once with a result object that can be polled; LoadingFinished runs when the
		/// read completes.
		/// </summary>
		public LogfileStreamingResult LoadLogfile(string fileName, StreamingFinishedCallback cb, EventHandler customEventsHandler)
		{
			logger.Trace("BEGIN LoadLogfile({0})", fileName);
			this._UserCallback = cb;
			//--- Create the appropriate reader for the input file
			ILogfile cont = LogfileFactory.CreateLogfile(fileName);
			if (null == cont)
			{
				logger.Error("The LogfileFactory was not able to create the log file.");
				logger.Trace("END LoadLogfile");
                throw new LogfileLoadingException("Log file creation error.");
            }
			((ILogfileStreaming)cont).CustomReadEventOccured += customEventsHandler;
			LogfileStreamingResult res = ((ILogfileStreaming)cont).BeginRead(this.LoadingFinished);
			logger.Trace("END LoadLogfile");
			return res;
		}

		public static ILogfile LoadLogFileSync(string fileName)
		{
			// No callback is passed, so completion is detected only by checking IsFinished every
			// millisecond, which blocks the calling thread.
			LogfileStreamingResult logFileResult = ((ILogfileStreaming)LogfileFactory.CreateLogfile(fileName)).BeginRead(null);
			while (!logFileResult.IsFinished)
			{
				System.Threading.Thread.Sleep(1);
			}
			// Read failures arrive inside the result rather than being thrown, so they are
			// rethrown here with the original as the inner exception.
			if (logFileResult.IsError)
			{
				throw new Exception("Could not load logfile", logFileResult.Error);
			}
			return logFileResult.Logfile;
		}

		public static void SaveLogFileSync(ILogfile logFile)
		{
			LogfileStreamingResult logFileResult = ((ILogfileStreaming)logFile).BeginWrite(null);
			while (!logFileResult.IsFinished)
			{
				System.Threading.Thread.Sleep(1);
			}
			if (logFileResult.IsError)
			{
				throw new Exception("Could not save logfile", logFileResult.Error);
			}
		}

		public void LoadLogfile(ILogfile logContainer, StreamingFinishedCallback cb)
		{
			logger.Trace("BEGIN LoadLogfile from object");
			this._UserCallback = cb;			
			// LoadingFinished assigns _Logfile again from the result, which wraps this same
			// object.
			this._Logfile = logContainer ?? throw new ArgumentNullException("Parametername: logContainer"); ;
			// Wrapping the object in an error-free result sends it down the same path as a
			// completed read: the callback first, then LogfileLoaded.
			this.LoadingFinished(new LogfileStreamingResult(logContainer));
			logger.Trace("END LoadLogfile from object");
		}

		public void UnloadLogfile()
		{
			logger.Trace("BEGIN UnloadLogfile.");
			if (null == _Logfile)
			{
				logger.Trace("END UnloadLogfile.");
				return;
			}
			// Unloading fires while _Logfile is still set, so its handlers can still read the
			// logfile; Unloaded fires only after the field is cleared.
			if (LogfileUnloading != null)
			{
				LogfileUnloading(this, EventArgs.Empty);
			}
			// Every row is disposed. The casts require the logfile to implement ILogfileData and
			// every row to be a SampleRow.
			for (int i = 0; i < ((ILogfileData)_Logfile).Data.Count; i++)
			{
				((SampleRow)((ILogfileData)_Logfile).Data[i]).Dispose();
			}

			this._Logfile = null;
			logger.Trace("  Firing LogfileUnloaded event.");
			if(LogfileUnloaded != null)
			{
				LogfileUnloaded(this,null);
			}
			logger.Trace("END UnloadLogfile.");
		}

		private void LoadingFinished(LogfileStreamingResult result)
		{
			logger.Trace("BEGIN LoadingFinished.");

			//--- Call the user callback delegate
			logger.Trace("  Calling user callback");
			// On the reading path the callback runs before _Logfile is updated, so inside the
			// callback the Logfile property still returns the previous value.
			if (null != this._UserCallback)
				this._UserCallback(result);

			// On a null or failed result the manager is left with no logfile and LogfileLoaded is
			// not fired.
			if (result == null || result.IsError)
			{
				this._Logfile = null;
				logger.Trace("END LoadingFinished.");
				return;
			}

			this._Logfile = result.Logfile;

			//--- Fire the LogfileLoaded event
			logger.Trace("  Firing LogfileLoaded event.");
			if (null != this.LogfileLoaded)
			{
				this.LogfileLoaded(this, EventArgs.Empty);
			}
			logger.Trace("END LoadingFinished.");
		}

		public void UpgradeLogfile(string filePath, StreamingFinishedCallback cb)
		{
			if(null == _Logfile)
			{
				return;
			}
			// Only V4 and V5 logfiles are upgraded; for any other version the method returns
			// silently without calling the callback.
			if (!(_Logfile is ILogfileV4)
				&& !(_Logfile is ILogfileV5))
			{
				return;
			}
			// The comparison is exact and case-sensitive, so a path ending in ".PAVEPROJ" throws.
			if (Path.GetExtension(filePath) != ".paveproj")
			{
				throw new ArgumentException("Upgrade file name must have extension .paveproj");
			}

			var v6 = ((_Logfile as ILogfileV5) != null) ? new LogfileV6(_Logfile as ILogfileV5) : new LogfileV6((ILogfileV4)_Logfile);/// display name property is just overriden below with the file name
			v6.FileName = filePath;
			// The field is cleared before LogfileUnloaded so that handlers see no logfile. Unlike
			// UnloadLogfile, this path neither disposes the rows nor fires LogfileUnloading.
			_Logfile = null;
			if(LogfileUnloaded != null)
			{
				LogfileUnloaded(this, EventArgs.Empty);
			}
			_Logfile = v6;
			if (null != cb)
			{				
				// As in LoadingFinished, the callback runs before LogfileLoaded fires.
				cb(new LogfileStreamingResult(_Logfile));
			}
			if (null != LogfileLoaded)
			{				
				LogfileLoaded(this, EventArgs.Empty);
			}
		}

		public void UpgradeLogfile(StreamingFinishedCallback cb)
		{
			if (null == _Logfile)
			{
				return;
			}

			// take the file name of the current logfile and replace the extension.
			string final = Path.ChangeExtension(_Logfile.FileName, ".paveproj");
			UpgradeLogfile(final, cb);
		}


		#endregion

		#region DATAMEMBERS

		public event EventHandler LogfileUnloading;
		public event EventHandler LogfileUnloaded;
		public event EventHandler LogfileLoaded;
		/// <summary>
		/// The one current logfile; null means none is loaded.
		/// </summary>
		private ILogfile _Logfile = null;
		/// <summary>
		/// Each LoadLogfile call overwrites this, and LoadingFinished calls whatever was stored
		/// last.
		/// </summary>
		private StreamingFinishedCallback _UserCallback = null;
		private static LogfileManager _Instance = null;

		/// <summary>
		/// Class Logger
		/// </summary>
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		#endregion
	}
}
