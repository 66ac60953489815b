using System;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    /// <summary>
    /// Class for displaying the header information of a log file (Version 5).
    /// </summary>
    /// <remarks>
    /// Property names must be unique, because names are used to load property values from the resource file.
    /// </remarks>
    public class LogfileV5Properties : LogfileV4Properties
    {
        /// <summary>
        /// The ignored sensors are held as display text, not as a list, and there is no setter, so
        /// the grid shows them read-only.
        /// </summary>
        private string _SensorsIgnored;

        /// <summary>
        /// Returns a user input indicating which sensors are excluded from calculation and map generation.
        /// </summary>
        [PropertyAttributes.Category("Project")]
        [PropertyAttributes.Description("LogV5_IgnoredSensorsAttributeDescription")]
        [PropertyAttributes.DisplayName("LogV5_IgnoredSensors")]
        public string SensorsIgnored
        {
            get { return _SensorsIgnored; }
        }

        public LogfileV5Properties()
        {
            logger.Info("LogfileV5Properties instantiated.");
        }

        public override void Load()
        {
            logger.Trace("BEGIN LogfileV5Properties.Load.");

            SDK.ILogfileV5 logfileV5 = Logging.LogfileManager.GetInstance().Logfile as SDK.ILogfileV5;
            // Log files older than version 5, or files without sensor entries, leave the text
            // unset.
            if (logfileV5 != null && logfileV5.SensorsOffMat != null)
            {
                foreach (SDK.ISensorOffMat sensor in logfileV5.SensorsOffMat)
                {
                    // Indexes are shown counting from one, each followed by "; ", so sensors 0 and
                    // 2 appear as "1; 3; ".
                    _SensorsIgnored += string.Format("{0}; ", sensor.Index + 1);
                }
            }

            // The base class fires Loaded at the end of its Load, so this text must be filled in
            // before that call for handlers to see it.
            base.Load();

            logger.Trace("END LogfileV5Properties.Load.");
        }
    }
}
