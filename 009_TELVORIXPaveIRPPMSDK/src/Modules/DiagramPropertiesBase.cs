/*
 * Lets subclasses raise PropertiesChanged with empty event args; nothing is raised when no handler
 * is attached.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
    public abstract class DiagramPropertiesBase
    {
        public event EventHandler PropertiesChanged;

        protected void FirePropertiesChanged()
        {
            if (PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }
    }
}
