/*
 * Keeps the language, the GPS-versus-laser distance flag and a skipped version for the whole
 * process in one lazily created instance, stored in a text file as Key;Value lines. Every property
 * getter first re-reads the file into the fields. Every setter stores its value and then rewrites
 * the file from all current fields. File errors are swallowed, so a failed read or write leaves
 * the in-memory values as they were.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM
{
  public class CommonSettings
  {
    private static CommonSettings m_Instance;

    private string m_Language;
    private bool m_UseGPSCalculatedDistances;
    /// <summary>
    /// UserAppDataPath normally ends in a version folder, so going up one level puts the file
    /// beside it and lets every version share the same settings.
    /// </summary>
    private readonly string m_CommonSettingsFileName = Path.Combine(Application.UserAppDataPath, "..", "CommonSettings.txt");

    private System.Version m_skippedVersion;

    private CommonSettings()
    {
      System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

      // These defaults stay in effect while the file does not exist or lacks the matching line.
      m_Language = "en-us";
      m_UseGPSCalculatedDistances = false;
    }

    public static CommonSettings GetInstance()
    {
      if (m_Instance == null)
      {
        m_Instance = new CommonSettings();
      }
      return m_Instance;
    }

    public string Language
    {
      get
      {
        ReadCommonSettings();
        return m_Language;
      }
      set
      {
        m_Language = value;
        WriteCommonSettings();
      }
    }

    public System.Version SkippedVersion
    {
      get
      {
        ReadCommonSettings();
        return m_skippedVersion;
      }
      set
      {
        m_skippedVersion = value;
        WriteCommonSettings();
      }
    }

    public int FilterLevel
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// set or return the common flag to distinguish between GPS-based or Laser-based distance measurements 
    /// </summary>
    public bool UseGPSCalculatedDistances
    {
      get
      {
        ReadCommonSettings();
        return m_UseGPSCalculatedDistances;
      }
      set
      {
        m_UseGPSCalculatedDistances = value;
        WriteCommonSettings();
      }
    }

    public void WriteCommonSettings()
    {
      try
      {
        using (StreamWriter file = new StreamWriter(m_CommonSettingsFileName))
        {
          // The bool is written as True or False, which Convert.ToBoolean reads back regardless of
          // case.
          file.WriteLine("{0};{1}", "Language", m_Language);
          file.WriteLine("{0};{1}", "UseGPSCalculatedDistances", m_UseGPSCalculatedDistances);

          // A null version writes no line, and reading a file without that line leaves the field
          // unchanged instead of resetting it.
          if (m_skippedVersion != null)
          {
            file.WriteLine("{0};{1}", "SkippedVersion", m_skippedVersion);
          }
        }
      }
      catch (System.Exception)
      {
      }
    }

    public void ReadCommonSettings()
    {
      try
      {
        using (StreamReader file = new StreamReader(m_CommonSettingsFileName))
        {
          while (!file.EndOfStream)
          {
            // Unknown keys are ignored, and so is a value containing a semicolon, because its line
            // splits into more than two parts.
            string[] record = file.ReadLine().Split(';');

            if (record.Length == 2)
            {
              if (record[0] == "Language")
              {
                m_Language = record[1];
              }

              if (record[0] == "UseGPSCalculatedDistances")
              {
                // A malformed bool or version throws and ends the read, but fields already
                // assigned from earlier lines keep their new values.
                m_UseGPSCalculatedDistances = Convert.ToBoolean(record[1]);
              }

              if (record[0] == "SkippedVersion")
              {
                m_skippedVersion = new Version(record[1]);
              }
            }
          }
        }
      }
      catch (System.Exception)
      {
      }
    }
  }
}
