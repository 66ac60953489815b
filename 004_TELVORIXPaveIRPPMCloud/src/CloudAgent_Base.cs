using System;
using System.Threading;

namespace TELVORIX.PaveIR.PPM.Cloud
{
  /// <summary>
  /// Owns one timer that repeatedly calls OnDownload for the window from Data.LastDownloadTime up
  /// to the current time. Subclasses supply Name and OnDownload.
  /// </summary>
  public class CloudAgent_Base
  {
    #region Member variables

    /// <summary>
    /// Scheduled runs end their window this many hours before now. For example, a tick at 10:00 UTC
    /// downloads up to 09:00 UTC, and the next window starts at 09:00.
    /// </summary>
    public static readonly double s_EndTimeOfProjectsToDownloadOffsetHours = -1;
    private CloudData m_Data;
    private Timer m_DownloadTimer;
    /// <summary>
    /// Also used as the first due time by DownloadNow until ScheduleDownloads sets another period.
    /// </summary>
    private int m_DownloadTimerPeriod = 300000; // 300000 = 300 seconds = 5 minutes.
    private bool m_IsDownloading;
    private string m_CurrentActionText;
    private byte m_Progress_EntireDownload, m_Progress_DownloadStep;
    private bool m_IsDownloadNow;


    #endregion


    #region Public events
    /// <summary>
    /// This event is fired when last download was performed.
    /// NOTE: The event is fired synchronously.
    /// </summary>
    public event EventHandler DownloadFinished;



    #endregion


    #region Public properties
    public byte Progress_DownloadStep
    {
      get {
        return m_Progress_DownloadStep;
      }
      protected set {
        m_Progress_DownloadStep = value;
      }
    }
    public byte Progress_EntireDownload
    {
      get {
        return m_Progress_EntireDownload;
      }
      protected set {
        m_Progress_EntireDownload = value;
      }
    }
    public string CurrentActionText
    {
      get {
        return m_CurrentActionText;
      }
      protected set {
        m_CurrentActionText = value;
      }
    }
    public bool IsDownloading
    {
      get {
        return m_IsDownloading;
      }
    }
    public CloudData Data
    {
      get {
        return m_Data;
      }
      set {
        m_Data = value;
      }
    }

    public virtual String Name
    {
      get {
        return "Base";
      }
    }


    #endregion


    #region Downloading methods.
    /// <summary>
    /// Moves the window start back to startTime and makes the next tick run up to now with no
    /// offset. The timer is restarted to fire at once, keeping the current period.
    /// </summary>
    public void DownloadNow(DateTime startTime)
    {
      Data.LastDownloadTime = startTime;
      Data.LastDownloadSuccessful = false;
      m_IsDownloadNow = true;
      ScheduleDownloads(true, m_DownloadTimerPeriod);
    }

    /// <summary>
    /// Interval is in milliseconds, and a due time of 0 fires right away. While a download runs,
    /// only the interval is saved; the tick's finally block then restarts the timer with it.
    /// </summary>
    public void ScheduleDownloads(bool firstDownloadImmediately, int interval)
    {
      // Save the interval.
      m_DownloadTimerPeriod = interval;

      if (m_IsDownloading)
        return;

      int dueTime = firstDownloadImmediately == true ? 0 : interval;

      try {
        lock (this) {
          if (m_DownloadTimer == null) {
            // The timer is created once; later calls only reschedule it.
            m_DownloadTimer = new Timer(new TimerCallback(Handle_DownloadTimer_Tick), null, dueTime, interval);
          } else {
            // NOTE: The comaprer with the original Timer class is as following:
            // "You can also call the Change method inside the TimerCallback method, to change or disable the interval."
            m_DownloadTimer.Change(dueTime, interval);
          }
        }
      } catch (Exception ex) {
        CloudsManager.logger.Error(ex, "Schedule download failed.");
      }
    }

    public void StopDownloads()
    {
      if (m_DownloadTimer == null)
        return;

      // Dispose the timer.
      lock (this) {
        try {
          m_DownloadTimer.Dispose();
          m_DownloadTimer = null;
        } catch (Exception ex) {
          CloudsManager.logger.Error(ex, "Stop downloads failed.");
        }
      }
    }
    #endregion


    #region Private helpers.
    /// <summary>
    /// Runs on a thread-pool thread. The whole download holds the agent lock, so ScheduleDownloads
    /// and StopDownloads wait until it ends.
    /// </summary>
    private void Handle_DownloadTimer_Tick(object state)
    {
      if (m_Data == null)
        return;

      try {
        lock (this) {
          // Pause the download timer so this method can't be re-entered while it is running.
          // We don't know for sure how much time will be needed for the database updates.
          m_DownloadTimer.Change(-1, -1);

          m_IsDownloading = true;

          Data.AddLogEntry(CloudData.LogEntryType.Success, DateTime.Now, Strings.Strings.GetInstance().GetString("Cloud_DownloadStarted"));
          CurrentActionText = Strings.Strings.GetInstance().GetString("Cloud_DownloadStarted");

          DateTime latestProjectTimeToDownload = DateTime.UtcNow;
          // NOTE: This setting will speed the proces of downloading next (time) projects.
          // Because (very probably) we won't receive next projects after the time 2012/04/04 16:12:00.
          // At this time we want to download the projects we missed.
          if (!m_IsDownloadNow)
            latestProjectTimeToDownload = latestProjectTimeToDownload.AddHours(s_EndTimeOfProjectsToDownloadOffsetHours);

          // One-shot flag: only the first tick after DownloadNow skips the offset.
          m_IsDownloadNow = false;

          bool lastDownloadSuccessful = OnDownload(Data.LastDownloadTime, latestProjectTimeToDownload);
          Data.LastDownloadSuccessful = lastDownloadSuccessful;

          // On failure LastDownloadTime stays put, so the next run retries from the same start
          // with a later end.
          if (lastDownloadSuccessful) {
            Data.LastDownloadTime = latestProjectTimeToDownload;
            Data.AddLogEntry(CloudData.LogEntryType.Success, DateTime.Now, Strings.Strings.GetInstance().GetString("Cloud_DownloadSuccessfullyFinished"));
          }

          // Raised inside the lock on the timer thread, whether or not the download succeeded.
          if (DownloadFinished != null)
            DownloadFinished(this, EventArgs.Empty);
        }
      } catch (Exception ex) {
        CloudsManager.logger.Error("Handle_DownloadTimer_Tick failed." + ex.Message);
      }
      finally {
        lock (this) {
          // Restart the download timer to tick again at the desired time, also after a failed run.
          if (m_DownloadTimer != null)
            m_DownloadTimer.Change(m_DownloadTimerPeriod, m_DownloadTimerPeriod);
        }
        m_IsDownloading = false;
        // Update the agent current action state.
        Progress_DownloadStep = 0;
        Progress_EntireDownload = 0;
        // With the default 300000 ms period, this shows now plus 5 minutes in the short "g"
        // pattern.
        CurrentActionText = String.Format(Strings.Strings.GetInstance().GetString("Cloud_NextScheduledDownload"), DateTime.Now.AddMilliseconds(m_DownloadTimerPeriod).ToString("g"));
      }
    }
    #endregion


    #region Abstract methods.
    public virtual void Init()
    {
    }

    public virtual void DeInit()
    {
    }

    /// <summary>
    /// Downloads projects for the intervale specified (using members m_Data.LastDownloadTime and Now).
    /// (Overrides must be implemented in the decendants.)
    /// </summary>
    /// <returns>
    /// True=download was successfull.
    /// </returns>
    protected virtual bool OnDownload(DateTime startTime, DateTime endTime)
    {
      // The base has no source, so every run reports failure and LastDownloadTime never advances.
      return false;
    }
    #endregion


    #region Constructors
    public CloudAgent_Base()
    {
      // 300000 ms matches the default timer period.
      m_CurrentActionText = String.Format(Strings.Strings.GetInstance().GetString("Cloud_NextScheduledDownload"),
        DateTime.Now.AddMilliseconds(300000d).ToString("g"));
    }
    #endregion
  }
}
