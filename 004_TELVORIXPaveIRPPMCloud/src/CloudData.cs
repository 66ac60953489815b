/*
 * Holds one cloud connection's settings, download state and text log as an object XmlSerializer
 * can read and write, rooted at PPMCloudData. The public m_ fields carry the XML data. The
 * matching properties are marked XmlIgnore, so each value is written only once, while they add
 * change events and password encryption. The log is a list of "type;ticks;message" strings.
 * AddLogEntry appends to it, and the two RemoveLogEntries overloads trim it from the front, all
 * under a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.Cloud
{
  [XmlRoot("PPMCloudData")]
  public class CloudData
  {
    #region Member variables
    private const string PassPhrase = "<PASS_PHRASE>";
    private const string SaltValue = "<SALT_VALUE>";
    private const string InitVector = "INIT_VECTOR_0016";

    [XmlElement]
    public string m_CloudName = String.Empty;
    [XmlElement]
    public string m_Description = String.Empty;
    [XmlElement]
    public string m_LoginUrl = String.Empty;
    [XmlElement]
    public string m_LoginUserName = String.Empty;
    [XmlElement]
    public string m_EncryptedLoginUserPassword = String.Empty;
    [XmlElement]
    public string m_DomainID = String.Empty;
    [XmlElement]
    public string m_DownloadFolder = String.Empty;
    [XmlElement]
    public DateTime m_LastDownloadTime;
    [XmlElement]
    public bool m_LastDownloadSuccessful;
    [XmlElement]
    public List<string> m_Log = new List<string>(); // The log of this service.
    #endregion


    #region Public events
    public delegate void LogEntryAddedDelegate(string logEntry);
    public event LogEntryAddedDelegate LogEntryAdded;


    /// <summary>
    /// This event is fired when property value changes.
    /// </summary>
    public event EventHandler LastDownloadSuccessfulChanged;
    public event EventHandler LastDownloadTimeChanged;
    #endregion


    #region Public methods
    public string AddLogEntry(LogEntryType type, DateTime timeStamp, string message)
    {
      // The type is written as its enum number, so a Warning at ticks 500 with message "x" becomes
      // "3;500;x". A semicolon inside the message does not matter to RemoveLogEntries, which reads
      // only the second part.
      string newLogEntry = string.Format("{0};{1};{2}", (int)type, timeStamp.Ticks, message);

      lock (m_Log) {
        m_Log.Add(newLogEntry);
      }

      // Raised after the lock is released, so handlers run on the caller's thread without holding
      // the log.
      if (LogEntryAdded != null)
        LogEntryAdded(newLogEntry);

      return newLogEntry;
    }

    public void RemoveLogEntries(DateTime olderThan)
    {
      lock (m_Log) {
        int i = 0;
        // Treats the log as oldest-first, which is how AddLogEntry appends it. With entry ticks
        // 100, 200, 300 and a cutoff of 250, the first two are removed and the loop stops at 300.
        // Any older entry after that first newer one is kept.
        while (i < m_Log.Count) {
          try {
            string[] parts = m_Log[i].Split(new char[] { ';' });
            long timeStampTicks = long.Parse(parts[1]);
            if (timeStampTicks < olderThan.Ticks) {
              m_Log.RemoveAt(i);
            } else {
              break;
            }
          } catch (Exception) {
            // An entry with no second part or non-numeric ticks is dropped, and the scan continues
            // at the same index.
            m_Log.RemoveAt(i);
          }
        }
      }
    }

    public void RemoveLogEntries(int leaveLatestCount)
    {
      lock (m_Log) {
        // Keeps the newest leaveLatestCount entries: 10 entries with a count of 3 lose the first
        // 7. Zero or a negative count empties the log.
        while (m_Log.Count > leaveLatestCount) {
          m_Log.RemoveAt(0);
        }
      }
    }
    #endregion


    #region Public properties
    [XmlIgnore]
    public bool LastDownloadSuccessful
    {
      get {
        return m_LastDownloadSuccessful;
      }
      set {
        // The event is raised only when the value actually changes.
        if (value == m_LastDownloadSuccessful)
          return;

        m_LastDownloadSuccessful = value;

        if (LastDownloadSuccessfulChanged != null)
          LastDownloadSuccessfulChanged(this, EventArgs.Empty);
      }
    }
    [XmlIgnore]
    public DateTime LastDownloadTime
    {
      get {
        return m_LastDownloadTime;
      }
      set {
        // Unlike LastDownloadSuccessful, this raises its event on every set, even when the value
        // is unchanged.
        m_LastDownloadTime = value;

        if (LastDownloadTimeChanged != null)
          LastDownloadTimeChanged(this, EventArgs.Empty);
      }
    }
    [XmlIgnore]
    public string DownloadFolder
    {
      get {
        return m_DownloadFolder;
      }
      set {
        m_DownloadFolder = value;
      }
    }
    [XmlIgnore]
    public string LoginUserPassword
    {
      get {
        try {
          // Passes the stored text to SDK.RijndaelSimple.Decrypt along with the class constants.
          // Any exception there makes the getter return an empty string instead of throwing.
          return SDK.RijndaelSimple.Decrypt(m_EncryptedLoginUserPassword, PassPhrase, SaltValue, "MD5", 1, InitVector, 256);
        } catch (Exception) {
          return string.Empty;
        }
      }
      set {
        try {
          // If encryption throws, the stored value becomes empty, so the getter then returns
          // whatever Decrypt yields for an empty string.
          m_EncryptedLoginUserPassword = SDK.RijndaelSimple.Encrypt(value, PassPhrase, SaltValue, "MD5", 1, InitVector, 256);
        } catch (Exception) {
          m_EncryptedLoginUserPassword = string.Empty;
        }
      }
    }
    [XmlIgnore]
    public string LoginUserName
    {
      get {
        return m_LoginUserName;
      }
      set {
        m_LoginUserName = value;
      }
    }
    [XmlIgnore]
    public string DomainID
    {
      get {
        return m_DomainID;
      }
      set {
        m_DomainID = value;
      }
    }
    [XmlIgnore]
    public string LoginUrl
    {
      get {
        return m_LoginUrl;
      }
      set {
        m_LoginUrl = value;
      }
    }
    [XmlIgnore]
    public string Description
    {
      get {
        return m_Description;
      }
      set {
        m_Description = value;
      }
    }
    [XmlIgnore]
    public string CloudName
    {
      get {
        return m_CloudName;
      }
      set {
        m_CloudName = value;
      }
    }
    #endregion


    #region Public enums
    public enum LogEntryType { Success, Error, Unknown, Warning };
    #endregion
  }
}
