using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using DraraRen.SDK.Formatting;

namespace DraraRen.SDK.Logging
{
	/// <summary>
	/// This exception is thrown if project settings are written 
	/// to a log file created using PaveDataLogger.
	/// </summary>
	public class WriteToLegacyFileException : ApplicationException
	{
		internal WriteToLegacyFileException(string message)
			: base(message)
		{ }
	}

	/// <summary>
	/// Project file layout: a 12-byte ASCII header and project settings inside a fixed 100000-byte
	/// area, followed by data records.
	/// </summary>
	public class ProjectFileStream : IProjectStream
	{
		
		private static NLog.Logger m_Logger = NLog.LogManager.GetLogger("ProjFS");
		
		// Size of memory that is reserved for the ProjectSettings.
		// IMPORTANT: This size must never be changed, because 
		// editing this file expects, that the project settings
		// are written to the front of the file!
		private const Int32 c_ProjectSettingsMaxSize = 100000;
		private const string c_StartSequence = "PaveProj";
		private const string c_CurrentProtocolVersion = "0002";
		private const int c_HeaderLength = 12;
		
		private string m_Name;
		private string m_FileName;
		private bool m_IsOpen;
		private bool m_WasCreatedByPaveDataLogger;
		private volatile bool m_ContainsData;
		private Queue<object> m_ObjectsReadyToWrite;
		private Timer m_WriteTimer;
		/// <summary>
		/// The constructor overwrites this with 1000 ms.
		/// </summary>
		private int m_WriteInterval = 3 * 1000; //3sec
		private int m_ProtocolVersion = 1;

		private class AsyncReadState
		{
			public AsyncOperationStatus Status;
			public OnObjectReadDelegate ObjectReadCallback;
		}


		public ProjectFileStream(string name, string fileName)
		{
			m_Name = name;
			m_FileName = fileName;
			m_IsOpen = false;
			m_WriteInterval = 1000;
			m_ObjectsReadyToWrite = new Queue<object>(8);
			
			m_Logger.Trace("Construction finished! Name={0}; File={1};", name, fileName);
		}
		

		
		#region IProjectStream Members

		/// <summary>
		/// Gets a value indicating whether the file has data objects stored in it.
		/// </summary>
		/// <value><c>true</c> if the file contains data; otherwise, <c>false</c>.</value>
		public bool ContainsData
		{
			get
			{
				// While the flag is still false the file size is checked directly, so data written
				// by another instance is also noticed.
				if (!m_ContainsData)
				{
					try
					{
						FileInfo f = new FileInfo(m_FileName);
						// Anything beyond the fixed settings area counts as data.
						return f.Length > 100000;
					}
					catch (Exception)
					{ }
				}
				
				return m_ContainsData;
			}
		}

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		public string FileName
		{
			get { return m_FileName; }
			set { m_FileName = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the file was created using PaveDataLogger. 
		/// If so, project settings are not writeable.
		/// </summary>
		/// <value><c>true</c> if the file was created by PaveDataLogger; otherwise, <c>false</c>.</value>
		public bool WasCreatedByPaveDataLogger
		{
			get
			{
				return m_WasCreatedByPaveDataLogger;
			}
		}
		
		public int WriteInterval
		{
			get {
				return m_WriteInterval;
			}
		}

		#region Private members for reading

		/// <summary>
		/// Runs on a thread-pool thread, delivers each record through the callback and finally
		/// calls it with null to mark the end.
		/// </summary>
		private void DoRead(object state)
		{
			AsyncReadState arState = (AsyncReadState)state;
			
			try
			{
				// Important: Enter critical section of log file!
				// See Handle_WriteTimer_Tick() for details.
				// Note: Reading from log file must be synchronized with writing to the file
				// ...and should be handled here and not externally outside of the logging component!
				Monitor.Enter(this);
				
				m_Logger.Trace("Reading started. FileName='{0}'", m_FileName);
				
				// This early return still goes through finally, but the null end callback below is
				// skipped; the callback here takes its place.
				if (!m_ContainsData)
				{
					arState.Status.SetIsCompleted();
					arState.ObjectReadCallback(null, arState.Status);
					return;
				}
				
				const int bufferCapacity = 5 * 1000 * 1000; // 5MB
				const int minLengthHeader = 1000;
				
				int filePos = 0;
				int bytesRead = 0;
				long sumBytesRead = 0;
				long oldBufferPos = 0;
				
				byte[] fileBuffer = new byte[bufferCapacity];
				MemoryStream fileBufferStream = new MemoryStream(fileBuffer);
				
				BinaryFormatter bf = CreateFormatterForData(fileBufferStream);
				
				using (FileStream fileStream = new FileStream(this.m_FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					// Data records start right after the fixed settings area.
					fileStream.Position = 100000; // skip project settings
					
					// Progress is measured over the data part only, e.g. a 1100000-byte file gives
					// 1000000 bytes for 100%.
					arState.Status.SetPositionAt100Percent(fileStream.Length - ProjectFileStream.c_ProjectSettingsMaxSize);
					
					bytesRead = fileStream.Read(fileBuffer, 0, bufferCapacity);
					
					// Clearing m_IsOpen through Close stops the loop; the status is then left
					// without completion.
					while ((fileBufferStream.Position < (long)bytesRead) && m_IsOpen)
					{
						oldBufferPos = fileBufferStream.Position;
						
						// here the magic happens...
						object dataObject = bf.Deserialize();
						
						sumBytesRead += (fileBufferStream.Position - oldBufferPos);
						
						arState.Status.SetProgress(sumBytesRead);
						
						// ...and here, the creation is directed to the delegate!
						arState.ObjectReadCallback(dataObject, arState.Status);
						
						// fill buffer with read data from the file
						filePos = (int)fileBufferStream.Length - (int)fileBufferStream.Position;
						
						// The buffer was full and fewer than 1000 bytes remain, so the next record
						// may be cut off; the rest is re-read from the file into the start of the
						// buffer.
						if (((long)bytesRead == bufferCapacity) && (filePos < minLengthHeader))
						{
							// Moves the file back by the unread tail so those bytes are read again
							// at buffer offset 0.
							fileStream.Position = fileStream.Position - filePos;
							bytesRead = fileStream.Read(fileBuffer, 0, bufferCapacity);
							fileBufferStream.Position = 0;
						}
					}
					
					if (m_IsOpen)
					{
						m_Logger.Trace("Reading completed. FileName='{0}'", m_FileName);
						arState.Status.SetIsCompleted();
					}
				}
			}
			catch (Exception ex)
			{
				m_Logger.ErrorException("Reading error. FileName='" + m_FileName + "'", ex);
				arState.Status.SetOperationException(ex);
			}
			finally
			{
				Monitor.Exit(this);
			}
			
			// at least, call the callback (EndOfProfile is null this time)
			arState.ObjectReadCallback(null, arState.Status);
		}

		#endregion

		#region Private members for Writing

		/// <summary>
		/// Timer callback that writes the queued objects to the end of the file under the same
		/// monitor that DoRead holds.
		/// </summary>
		private void Handle_WriteTimer_Tick(object state)
		{
			try
			{
				// Important: Tick was on separate thread => temp. disable it
				bool boolResult = (m_WriteTimer == null) ? true : m_WriteTimer.Change(-1, -1);

				lock (m_ObjectsReadyToWrite)
				{
					// With an empty queue the timer is disposed and set to null, so the next
					// Append creates a new one.
					if (m_ObjectsReadyToWrite.Count == 0)
					{
						if (m_WriteTimer != null)
							m_WriteTimer.Dispose();
						m_WriteTimer = null;
						return;
					}
				}
				
				// CRITICAL BEGIN
				//
				// Wait for possible concurrent read operation, e.g. SyncBuffer-Read,
				// and exclusively acquire file system
				Monitor.Enter(this);
				
				try
				{
					using (FileStream fs = new FileStream(m_FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
					{
						fs.Position = fs.Length;

						BinaryFormatter bf = null;

						// If file already contains data, read the trailing marker (last checksum)
						// and pass it to the formatter.
						if (this.m_ContainsData)
						{
							// The last four bytes of existing data hold the trailing marker, which
							// the formatter needs in order to continue the sequence.
							fs.Position -= 4;
							
							byte[] buffer = new byte[4];
							fs.Read(buffer, 0, 4);
							bf = CreateFormatterForData(fs, buffer);
						}
						else
						{
							bf = CreateFormatterForData(fs);
						}

						// The queue is dequeued here under its lock, while Append enqueues from
						// other threads.
						while (true)
						{
							object dataObject;
							lock (m_ObjectsReadyToWrite)
							{
								if (m_ObjectsReadyToWrite.Count == 0)
									break;
								dataObject = m_ObjectsReadyToWrite.Dequeue();
							}
							
							bf.Serialize(dataObject);
							
							// This is ugly..., but removes a race condition if several threads
							// are reading from this file!
							if (fs.Position > ProjectFileStream.c_ProjectSettingsMaxSize)
								m_ContainsData = true;
						}
					}
				}
				finally
				{
					//
					// CRITICAL END
					//
					Monitor.Exit(this);
				}
				
				// After Close the timer is not restarted; a later tick is needed only while
				// objects are still queued.
				if (m_IsOpen && m_WriteTimer != null)
					boolResult = m_WriteTimer.Change(m_WriteInterval, m_WriteInterval);
			}
			catch (Exception ex)
			{
				m_Logger.ErrorException("Handle_WriteTimer_Tick failed. FileName='" + m_FileName + "'", ex);
				if (m_IsOpen && m_WriteTimer != null)
					m_WriteTimer.Change(m_WriteInterval, m_WriteInterval);
			}
		}

		#endregion

		#region ISerTypesStreamBase Members
		
		public string ProjectStreamName
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		
		public bool CanWrite
		{
			get { return true; }
		}
		
		public bool CanRead
		{
			get { return true; }
		}


		/// <summary>
		/// Flushes the queue right away so pending objects are written even though the stream no
		/// longer accepts new ones.
		/// </summary>
		public void Close()
		{
			m_IsOpen = false;

			if (m_WriteTimer == null)
				m_WriteTimer = new Timer(Handle_WriteTimer_Tick, null, 0, Timeout.Infinite);
			else
				Handle_WriteTimer_Tick(null); // direct call, do not wait for write timer elapsed
			
			m_Logger.Trace("Closed! FileName='{0}'", m_FileName);
		}
		
		public bool IsOpen
		{
			get { return m_IsOpen; }
		}

		/// <summary>
		/// Opens file and writes some byte sequences what identifies the serialized types.
		/// </summary>
		/// <exception cref="OpenException">Exception that occurs during opening the file</exception>
		public void Open()
		{
			// Opening a second time does nothing.
			if (m_IsOpen)
				return;
			
			m_Logger.Trace("Opening... FileName='{0}'", m_FileName);
			
			if (!File.Exists(m_FileName))
			{
				m_Logger.Trace("File doesn't exit.");
				
				// create a new file that starts with the header sequence
				try
				{
					using (FileStream fs = File.Create(m_FileName))
					{
						string headerStartSequence = c_StartSequence + c_CurrentProtocolVersion;
						byte[] bytes = Encoding.ASCII.GetBytes(headerStartSequence);
						fs.Write(bytes, 0, bytes.Length);
						// A newly created file always uses the current protocol version, 2.
						m_ProtocolVersion = Int32.Parse(c_CurrentProtocolVersion);
					}
					
					m_Logger.Trace("File created.");
				}
				catch (Exception ex)
				{
					throw new OpenException(string.Format("Could not open {0}.", ProjectStreamName), ex, this);
				}
			}
			else // file exists
			{
				try
				{
					lock (this)
					{
						using (FileStream fs = new FileStream(m_FileName, FileMode.Open, FileAccess.Read))
						{
							// A file shorter than the header keeps protocol version 1 and returns
							// before m_IsOpen is set, so the stream stays closed.
							if (fs.Length < c_HeaderLength)
							{
								/* do nothing => protocol version 1 is default */
								return;
							}

							byte[] bytes = new byte[c_HeaderLength];
							fs.Read(bytes, 0, c_HeaderLength);
							string header = Encoding.ASCII.GetString(bytes, 0, c_HeaderLength);
							
							if (header.StartsWith(c_StartSequence))
							{
								string protocolVersionStr = header.Substring(c_StartSequence.Length);
								// The four characters after the start sequence hold the version,
								// e.g. "PaveProj0002" gives 2.
								m_ProtocolVersion = Int32.Parse(protocolVersionStr);
							}
							else if (header.StartsWith("[BINLOGFILE]"))
							{
								/* note: PaveDataLogger project settings are not to be read (version nr=1) */
								m_WasCreatedByPaveDataLogger = true;
								// Legacy files also return early, after setting m_IsOpen.
								m_ContainsData = true;
								m_Logger.Trace("File was created by PaveDataLogger.");
								m_IsOpen = true;
								return;
							}
							
							if (fs.Length > ProjectFileStream.c_ProjectSettingsMaxSize)
							{
								m_ContainsData = true;
							}
						}
					}
				}
				catch (Exception ex)
				{
					throw new OpenException(string.Format("Could not open {0}.", ProjectStreamName), ex, this);
				}
			}

			m_IsOpen = true;
			m_Logger.Trace("Open finished!");
		}

		/// <summary>
		/// Returns null when the stream is closed, the file is a legacy one or holds no readable
		/// settings.
		/// </summary>
		public SerTypes.ProjectSettings ReadProjectSettings()
		{
			if (!m_IsOpen || m_WasCreatedByPaveDataLogger || !this.CanRead || !File.Exists(m_FileName))
				return null;
			
			lock (this)
			{
				using (FileStream fs = new FileStream(m_FileName, FileMode.Open, FileAccess.Read))
				{
					BinaryFormatter bf = CreateFormatterForProjectSettings(fs);
					if (bf == null)
						return null;
					
					object deserializedSettings = bf.Deserialize();
					
					
					if (deserializedSettings is SerTypes.ProjectSettingsV8)
					{
						SerTypes.ProjectSettingsV8 settings = (SerTypes.ProjectSettingsV8)deserializedSettings;
						m_Logger.Trace("Project Settings V8 successfully deserialized. FileName='{0}'", m_FileName);
						return settings;
					}
					else if (deserializedSettings is SerTypes.ProjectSettingsV7)
					{
						SerTypes.ProjectSettingsV7 settings = (SerTypes.ProjectSettingsV7)deserializedSettings;
						m_Logger.Trace("Project Settings V7 successfully deserialized. FileName='{0}'", m_FileName);
						return settings;
					}
					else if (deserializedSettings is SerTypes.ProjectSettings)
					{
						SerTypes.ProjectSettings settings = (SerTypes.ProjectSettings)deserializedSettings;
						// Settings of the old format are read back as UTC; here they are re-marked
						// as local time with the same ticks.
						settings.CreationDate = new DateTime(settings.CreationDate.Ticks, DateTimeKind.Local);
						settings.StartTime = new DateTime(settings.StartTime.Ticks, DateTimeKind.Local);
						m_Logger.Trace("Project Settings successfully deserialized. FileName='{0}'", m_FileName);
						return settings;
					}
					else if (deserializedSettings == null)
					{
						m_Logger.Trace("File doesn't contain Project Settings. File is empty. FileName='{0}'", m_FileName);
					}
					else
					{
						m_Logger.Error("Project Settings could not be deserialized. FileName='{0}'", m_FileName);
					}
					
					return null;
				}
			}
		}

		/// <summary>
		/// Only protocol version 2 has a formatter; for other versions null is returned.
		/// </summary>
		private BinaryFormatter CreateFormatterForProjectSettings(Stream fs)
		{
			if (m_ProtocolVersion == 2)
			{
				m_Logger.Trace("Creating SerTypesSerializer...");
				// The settings record starts right after the 12-byte header.
				fs.Position = 12;
				
				SerTypesSerializer bf = new SerTypesSerializer(fs);
				return bf;
			}
			
			return null;
		}

		/// <summary>
		/// Creates a binary formatter instance for use in Project File Stream.
		/// </summary>
		private BinaryFormatter CreateFormatterForData(Stream fs)
		{
			if (this.m_ProtocolVersion == 2)
			{
				SerTypesSerializer bf = new SerTypesSerializer(fs);
				
				return bf;
			}
			
			return null;
		}
		
		/// <summary>
		/// Creates a binary formatter instance for use in Project File Stream.
		/// <para />
		/// Respects additional informations from the file (e.g. the last checksum)
		/// </summary>
		/// <param name="lastChecksum">Checksum / trailing marker</param>
		private BinaryFormatter CreateFormatterForData(Stream fs, byte[] lastChecksum)
		{
			if (this.m_ProtocolVersion == 2)
			{
				SerTypesSerializer bf = new SerTypesSerializer(fs, lastChecksum);
				
				return bf;
			}
			
			return null;
		}

		/// <summary>
		/// Overwrites the settings area in place; the data records after it are not moved.
		/// </summary>
		public void WriteProjectSettings(SerTypes.ProjectSettings newSettings)
		{
			if (!m_IsOpen)
				return;
			
			if (newSettings == null)
			{
				throw new ArgumentNullException("Settings must be not null!");
			}
			else if (this.m_WasCreatedByPaveDataLogger)
			{
				throw new WriteToLegacyFileException("Writing project settings to a log file created using PaveDataLogger is not supported!");
			}
			
			m_Logger.Trace("Waiting for lock being released...");
			
			// In this case, we access the file exclusively: no operation is allowed to read the file
			// while wie're writing into it!
			lock (this)
			{
				m_Logger.Trace("Writing ProjectSettings... FileName='{0}'", m_FileName);
				
				// File already exists. So we open the file for writing access 
				// and overwrite the project settings area at its front.
				using (FileStream fs = new FileStream(m_FileName, FileMode.Open, FileAccess.Write))
				{
					BinaryFormatter bf = CreateFormatterForProjectSettings(fs);
					if (bf == null)
						throw new WriteToLegacyFileException("Writing project settings is only supported for protocol version 2!");
		
					m_Logger.Trace("Serializing Project Setting...");
					
					bf.Serialize(newSettings);
					
					m_Logger.Trace("Filling zeros ({0})...", c_ProjectSettingsMaxSize - fs.Position);
					
					// fill project settings area with zeroes not to see potentially old project settings
					byte[] zeroBytes = new byte[c_ProjectSettingsMaxSize - fs.Position];
					fs.Write(zeroBytes, 0, zeroBytes.Length);
										
					m_Logger.Trace("ProjectSettings serialized.");
				}
			}
		}
		
		/// <summary>
		/// Adds a new object to the write queue.
		/// <para />
		/// Objects added to the queue will be written to the file after a defined amount of time has elapsed.
		/// Nothing is added if the stream is not open or dataObject is null.
		/// </summary>
		public void Append(object dataObject)
		{
			if (!m_IsOpen || !this.CanWrite || dataObject == null)
			{
				return;
			}
	
			// Enqueued under the queue lock, which the array overload and the tick also take.
			lock (m_ObjectsReadyToWrite)
			{
				m_ObjectsReadyToWrite.Enqueue(dataObject);
			}
			
			// The timer keeps running as long as there are objects to write.
			if (m_WriteTimer != null)
				return;

			// Timer was null. (Re)create it and run. 
			m_WriteTimer = new Timer(Handle_WriteTimer_Tick, null, m_WriteInterval, m_WriteInterval);
		}
		
		public void Append(object[] sourceArray, int startIndex, int count)
		{
			if (sourceArray == null)
				throw new ArgumentNullException("SourceArray");
			if (startIndex >= sourceArray.Length)
				throw new ArgumentOutOfRangeException("StartIndex");
			if ((startIndex + count) > sourceArray.Length)
				throw new ArgumentOutOfRangeException("Count");
			
			int exclusiveEndIndex = startIndex + count;
			
			// Holding the queue lock lets the whole range enter the queue without an empty-queue
			// check in between.
			lock (m_ObjectsReadyToWrite)
			{
				for (int i=startIndex; i < exclusiveEndIndex; i++)
				{
					if (sourceArray[i] != null)
						Append(sourceArray[i]);
				}
			}  // end lock
			
		}
		
		/// <summary>
		/// Blocking form of BeginRead: returns the records read, as an object array.
		/// </summary>
		public object Read()
		{
			List<object> records = new List<object>();
			AsyncReadState state = new AsyncReadState();
			state.Status = new AsyncOperationStatus(this);
			state.ObjectReadCallback = delegate(object record, IAsyncOperationStatus status)
			{
				if (record != null)
					records.Add(record);
			};
			DoRead(state);
			return records.ToArray();
		}

		/// <summary>
		/// Returns at once; the status is updated and the callback is called from a thread-pool
		/// thread.
		/// </summary>
		public IAsyncOperationStatus BeginRead(OnObjectReadDelegate objectReadCallback)
		{
			if (objectReadCallback == null)
			{
				throw new ArgumentNullException();
			}
			else if (!IsOpen)
			{
				throw new InvalidOperationException("Project stream not opened.");
			}
			else if (!File.Exists(m_FileName))
			{
				throw new FileNotFoundException(m_FileName + " doesn't exist");
			}
			
			// Prepare asynchronous read operation...
			AsyncReadState state = new AsyncReadState();
			state.Status = new AsyncOperationStatus(this);
			state.ObjectReadCallback = objectReadCallback;
		
			ThreadPool.QueueUserWorkItem(DoRead, state);
			
			return state.Status;
		}

		#endregion


		#endregion
	}
}
