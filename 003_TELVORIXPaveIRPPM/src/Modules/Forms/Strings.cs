using System.Globalization;
using System.Reflection;
using System.Resources;

namespace TELVORIX.PaveIR.PPM.Modules.Forms
{
    /// <summary>
    /// strings class with .net resources from the executing assembly
    /// </summary>
    public class Strings
    {

        private readonly ResourceManager m_StringResources;

        // en-US is the default language for accessfile & .net resources
        private readonly CultureInfo m_DefaultCulture = new CultureInfo("en-us");

        /// <summary>
        /// Starts false. Only the one-argument GetString sets it, when the current culture has no
        /// usable resources.
        /// </summary>
        private bool m_UseDefaultCulture;

        private static Strings m_Instance = null;

        /// <summary>
        /// gets the actual culture used (UI CurrentCulture or fallback default culture)
        /// </summary>
        public CultureInfo UsedCulture
        {
            get
            {
                if (this.m_UseDefaultCulture)
                {
                    return this.m_DefaultCulture;
                }
                else
                {
                    return CultureInfo.CurrentCulture;
                }
            }
        }

        /// <summary>
        /// constructor (shared Instance only)
        /// </summary>
        private Strings()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The base name must match the embedded Strings.resx manifest name, or every lookup
            // throws MissingManifestResourceException.
            this.m_StringResources = new ResourceManager("TELVORIX.PaveIR.PPM.Modules.Forms.Strings", assembly);
        }

        /// <summary>
        /// instance for this class
        /// </summary>
        /// <returns>shared Strings instance</returns>
        public static Strings GetInstance()
        {
            // Lazy creation without locking: two threads arriving together can each build an
            // instance, and each would keep its own fallback flag.
            if (m_Instance == null)
            {
                m_Instance = new Strings();
            }

            return m_Instance;
        }

        /// <summary>
        /// gets a string from the .net resources - throws an exception if the resource is missing
        /// </summary>
        /// <param name="resName">the resource name</param>
        /// <returns>the string value</returns>
        /// <example><code>var text = Strings.GetInstance().GetString("open");</code></example>
        public string GetString(string resName)
        {
            // use default culture
            if (this.m_UseDefaultCulture)
            {
                return this.m_StringResources.GetString(resName, this.m_DefaultCulture);
            }

            // Get string using the current culture
            try
            {
                // Uses CurrentCulture (formatting culture), not CurrentUICulture, so the resource
                // language follows the regional settings. A missing key returns null here, not an
                // exception.
                return this.m_StringResources.GetString(resName, CultureInfo.CurrentCulture);
            }
            catch (MissingManifestResourceException)
            {
                // try default culture
                this.m_UseDefaultCulture = true;
                return this.m_StringResources.GetString(resName, this.m_DefaultCulture);
            }
        }

        /// <summary>
        /// gets a string from the .net resources - returns the given default string if the resource is missing
        /// </summary>
        /// <param name="resName">the resource name</param>
        /// <param name="defaultString">a fallback default string if the resource is missing</param>
        /// <returns>the string value</returns>
        public string GetString(string resName, string defaultString)
        {
            // Get string using the current culture
            try
            {
                // A null result (key not found in any culture) maps to defaultString. This
                // overload never sets or reads m_UseDefaultCulture, so it keeps trying the current
                // culture.
                return this.m_StringResources.GetString(resName, CultureInfo.CurrentCulture) ?? defaultString;
            }

            catch (MissingManifestResourceException)
            {
                return defaultString;
            }
        }
    }
}
