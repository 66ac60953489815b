/*
 * Abstract base for logfile settings: subclasses supply Load, Save and the Loaded, Saved and
 * Changed events, and share the logger.
 */
using TELVORIX.PaveIR.PPM.SDK;

using NLog;
using System;

namespace TELVORIX.PaveIR.PPM.Model.Properties
{
    public abstract class LogfileProperties
    {
        protected Logger logger = LogManager.GetCurrentClassLogger();
        public abstract event EventHandler Loaded;
        public abstract event EventHandler Saved;
        public abstract event EventHandler Changed;


        public abstract void Load();
        public abstract void Save();
    }
}
