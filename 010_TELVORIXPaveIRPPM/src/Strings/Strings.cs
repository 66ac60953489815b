/*
 * Serves localized UI strings from the assembly's embedded resources through one lazily created
 * instance. On construction it scans the subdirectories next to the assembly, where satellite
 * resource assemblies live, and records each directory's OwnLanguageCaption string to build the
 * list of selectable languages. If the scan itself fails, a fixed English and German pair is used
 * instead. Lookups use UsedCulture, which can be changed to switch the language for later calls.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Reflection;

using NLog;

namespace TELVORIX.PaveIR.PPM.Strings
{
  public class Strings
  {
    private readonly ResourceManager m_StringResources;

    private static Strings m_Instance;

    /// <summary>
    /// This is captured when the instance is created, so a later change of the thread culture does
    /// not affect lookups; only setting UsedCulture does.
    /// </summary>
    private CultureInfo m_DefaultCulture = CultureInfo.CurrentCulture;
    public CultureInfo UsedCulture
    {
      get
      {
        return m_DefaultCulture;
      }
      set
      {
        m_DefaultCulture = value;
      }
    }


    /// <summary>
    /// Maps a culture name, taken from a subdirectory name, to that culture's own-language caption.
    /// </summary>
    private readonly Dictionary<string, string> locatedResources = new Dictionary<string, string>();

    public string[] LocatedCultures
    {
      get
      {
        List<string> ret_val = new List<string>();
        ret_val.AddRange(locatedResources.Keys);

        // The caller gets a fresh copy, and the order follows the dictionary.
        return ret_val.ToArray();
      }
    }

    /// <summary>
    /// returns the language name ("English" or "Deutsch") in the language of the given culture 
    /// </summary>
    /// <param name="culture">the culture that provides the neccessary name</param>
    /// <returns></returns>
    public string getCultureLanguageName(string culture)
    {
      if (locatedResources.ContainsKey(culture))
        return locatedResources[culture];

      return "???";
    }

    /// <summary>
    /// return a list of string resources that are available with this culture
    /// </summary>
    /// <param name="culture">culture that provides the resources</param>
    /// <returns></returns>
    public List<string> GetAllKeys(string culture)
    {
      // Only the resource set of exactly this culture is loaded, without parent fallback; if it is
      // not loaded yet, it is loaded now.
      ResourceSet strings = m_StringResources.GetResourceSet(new CultureInfo(culture), true, false);

      List<string> all_keys = new List<string>();

      foreach (DictionaryEntry item in strings)
      {
        if (item.Key is string)
        {
          all_keys.Add(item.Key as string);
        }
      }

      return all_keys;
    }

    private Strings()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();

      m_StringResources = new ResourceManager("TELVORIX.PaveIR.PPM.Strings.Strings", assembly);

      try
      {
        // This throws if the assembly location gives no directory, which reaches the outer catch
        // and the fixed fallback.
        string[] sub_dirs = Directory.GetDirectories(Path.GetDirectoryName(assembly.Location));
        foreach (string item in sub_dirs)
        {
          try
          {
            // The directory name is used as a culture name, for example de or en-us; any exception
            // for one directory skips only that directory.
            string enc = new DirectoryInfo(item).Name;

            string resVal = m_StringResources.GetString("OwnLanguageCaption", new CultureInfo(enc));

            locatedResources[enc] = resVal;
          }
          catch (Exception)
          { }
        }
      }
      catch (Exception)
      {
        // Entries added before the failure are discarded, so only the built-in pair remains.
        locatedResources.Clear();
        locatedResources["en-us"] = "English";
        locatedResources["de"] = "Deutsch";
      }
    }

    public static Strings GetInstance()
    {
      if (m_Instance == null)
      {
        m_Instance = new Strings();
      }
      return m_Instance;
    }

    /// <summary>
    /// This is a static shortcut; the first call creates the instance and so runs the directory
    /// scan.
    /// </summary>
    public static string GetLocalizedString(string resName)
    {
      return GetInstance().GetString(resName);
    }

    public string GetString(string resName)
    {
      try
      {
        // The lookup falls back through parent cultures to the neutral resources. An unknown key
        // returns null rather than throwing; only missing resources raise the exception below.
        return m_StringResources.GetString(resName, m_DefaultCulture);
      }
      catch (MissingManifestResourceException)
      {
        logger.Warn("String resources for culture " + CultureInfo.CurrentCulture.Name + " not available.");

        logger.Debug("Now using string resources of culture: " + m_DefaultCulture.Name + ".");
        try
        {
          // This is a second attempt with en-us; if that culture also has no resources, the fixed
          // marker string is returned.
          return m_StringResources.GetString(resName, new CultureInfo("en-us"));
        }
        catch (MissingManifestResourceException)
        {
          return "????";
        }
      }
    }

    public string GetString(string resName, string defaultString)
    {
      try
      {
        // Unlike the overload above, a missing key also yields defaultString, through the null
        // check.
        return m_StringResources.GetString(resName, m_DefaultCulture) ?? defaultString;
      }
      catch (MissingManifestResourceException)
      {
        logger.Warn("String resources for culture " + m_DefaultCulture.Name + " not available.");

        logger.Debug("Return default string " + defaultString);
        return defaultString;
      }
    }

    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
  }

}
