using System.Threading;
using NLog;

namespace TELVORIX.PaveIR.PPM.Cloud
{
  /// <summary>
  /// * The agents provide a simple interface containing some methods necessary to
  /// provide a periodical downloading of data from a particular Cloud.
  /// 
  /// * Each agent is autonomous, so you can easily schedule the downloads for each agent.
  /// NOTE: You should run the downloads in different time offsets to avoid network / db
  /// overload and parallel database acess (there are no many data to download usually anyway).
  /// </summary>
  public class CloudsManager
  {
    #region Member variables
    /// <summary>
    /// Shared logger that the agents also use for their errors.
    /// </summary>
    public static readonly Logger logger = LogManager.GetLogger("Cloud");

    private static CloudsManager m_Instance;
    private readonly CloudAgentCollection m_CloudAgents;
    #endregion


    #region Public properties
    public CloudAgentCollection CloudAgents
    {
      get {
        return m_CloudAgents;
      }
    }
    #endregion


    #region Other
    private CloudsManager()
    {
      m_CloudAgents = new CloudAgentCollection();
    }
    #endregion


    #region Singleton
    public static CloudsManager GetInstance()
    {
      if (m_Instance == null) {
        m_Instance = new CloudsManager();
      }

      return m_Instance;
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Init and scheduling run on a thread-pool thread, so CloudAgents may still be empty when this
    /// returns.
    /// </summary>
    public void StartWork_Async()
    {
      ThreadPool.QueueUserWorkItem(state => {
        Init();

        StartDownloadFromAllClouds();
      });
    }

    public void StopWork()
    {
      // Timers are stopped before DeInit. StopDownloads waits on the agent lock, so a running
      // download finishes first.
      StopDownloadFromAllClouds();

      DeInit();
    }
    #endregion


    #region Private helpers
    private void Init()
    {
      logger.Info("Initializing cloud agents.");

      // Add throws unless this agent's Data is set by the time Init returns.
      CloudAgent_MINDS agent = new CloudAgent_MINDS();
      agent.Init();
      m_CloudAgents.Add(agent);
    }

    private void DeInit()
    {
      lock (m_CloudAgents) {
        foreach (CloudAgent_Base agent in m_CloudAgents) {
          agent.DeInit();
        }
      }

      // Cleared after DeInit, so a later start builds the agents again from empty.
      m_CloudAgents.Clear();
    }

    private void StartDownloadFromAllClouds()
    {
      lock (m_CloudAgents) {
        foreach (CloudAgent_Base agent in m_CloudAgents) {
          // 5 * 60 * 1000 = 300000 ms, i.e. every 5 minutes, with the first run immediately.
          agent.ScheduleDownloads(true, 5 * 60 * 1000);
        }
      }
    }

    private void StopDownloadFromAllClouds()
    {
      lock (m_CloudAgents) {
        foreach (CloudAgent_Base agent in m_CloudAgents) {
          agent.StopDownloads();
        }
      }
    }
    #endregion
  }
}
