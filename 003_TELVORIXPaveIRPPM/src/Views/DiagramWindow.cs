/*
 * A dock panel window that hosts a single module view and takes its icon, title and tooltip from
 * that view. SetDiagramControl must be called before CreatePersistString, which reads the hosted
 * control. When the layout is saved, GetPersistString stores the hosted control's ToString result,
 * or the base value if no control has been set yet.
 */
using TELVORIX.PaveIR.PPM.SDK;
using NLog;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    public class DiagramWindow : DockContent
    {
        protected readonly Logger logger = LogManager.GetCurrentClassLogger();

        public DiagramWindow()
        {
            // With HideOnClose set, closing the window only hides it, so the same instance and its
            // hosted control can be shown again.
            HideOnClose = true;
        }

        /// <summary>
        /// Stays null until SetDiagramControl succeeds and is never cleared afterwards.
        /// </summary>
        private UserControl _DiagramControl;
        public UserControl DiagramControl
        {
            get { return _DiagramControl; }
        }

        /// <summary>
        /// The control must implement IModuleView. Otherwise the exception is thrown before
        /// anything is stored or added, so the window keeps its previous state.
        /// </summary>
        public void SetDiagramControl(UserControl control)
        {

            logger.Trace("BEGIN DiagramWindow.SetDiagramControl");
            if (control is TELVORIX.PaveIR.PPM.SDK.Modules.IModuleView)
            {
                this.Icon = ((TELVORIX.PaveIR.PPM.SDK.Modules.IModuleView)control).DisplayIcon;
                this.Text = ((TELVORIX.PaveIR.PPM.SDK.Modules.IModuleView)control).DisplayName;
                ToolTipText = ((TELVORIX.PaveIR.PPM.SDK.Modules.IModuleView)control).ToolTip;
            }
            else
            {
                throw new System.NotSupportedException("The control has to have implemented the IDiagram interface.");
            }
            _DiagramControl = control;
            // Filling the window lets the hosted view resize along with the dock content.
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            logger.Trace("END DiagramWindow.SetDiagramControl");
        }

        /// <summary>
        /// The dock panel writes this value into its saved layout. With no hosted control, the base
        /// value is written instead.
        /// </summary>
        protected override string GetPersistString()
        {
            if (_DiagramControl == null)
            {
                return base.GetPersistString();
            }

            return CreatePersistString();
        }

        private delegate void UpdateDelegate(IDataAccess dataAccess);

        /// <summary>
        /// Creates a string which gets persisted whenever a window which inherits DockContent gets saved in a config file.
        /// </summary>
        public string CreatePersistString()
        {
            // Throws a NullReferenceException if no control has been set. GetPersistString checks
            // for that case before calling here.
            return _DiagramControl.ToString();
        }
    }
}
