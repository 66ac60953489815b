/*
 * A diagram window that also exposes a separate IWindowProperties object as its own. Every
 * property member forwards to that object, and its PropertiesChanged event is raised again with
 * this window as the sender. SetWindowProperties must run first: until then the other members
 * dereference a null field and throw.
 */
using TELVORIX.PaveIR.PPM.SDK;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
    public class DiagramWindowWithProperties : DiagramWindow, IWindowProperties
    {
        public DiagramWindowWithProperties()
            : base()
        {
            // Set again although the base constructor already sets it. The effect is the same
            // either way.
            HideOnClose = true;
            logger.Debug($"{nameof(DiagramWindowWithProperties)} instantiated.");
        }

        public event EventHandler PropertiesChanged;

        private IWindowProperties _Properties;

        /// <summary>
        /// Takes the window title from the properties object and subscribes to its change event. A
        /// second call adds another subscription and leaves the first one in place.
        /// </summary>
        public void SetWindowProperties(IWindowProperties properties)
        {
            logger.Trace("BEGIN DiagramWindowWithProperties.SetWindowProperties");
            this.Text = properties.WindowDisplayName;
            _Properties = properties;
            properties.PropertiesChanged += Handle_PropertiesChanged;
            logger.Trace("END DiagramWindowWithProperties.SetWindowProperties");
        }


        /// <summary>
        /// Raises the event again with this window as the sender and empty arguments, so listeners
        /// see the window rather than the inner properties object. With no subscribers, nothing is
        /// raised.
        /// </summary>
        private void Handle_PropertiesChanged(Object sender, EventArgs e)
        {
            if (PropertiesChanged != null)
            {
                logger.Trace("DiagramWindowWithProperties.Handle_PropertiesChanged calls PropertiesChanged.");
                PropertiesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This and the members below only delegate. They throw if SetWindowProperties has not been
        /// called.
        /// </summary>
        public Object GetProperties()
        {
            return _Properties.GetProperties();
        }

        public String WindowDisplayName
        {
            get { return _Properties.WindowDisplayName; }
        }

        public void PersistProperties(String fileName)
        {
            _Properties.PersistProperties(fileName);
        }

        public void ReadPropertiesFromFile(String fileName)
        {
            _Properties.ReadPropertiesFromFile(fileName);
        }
    }
}
