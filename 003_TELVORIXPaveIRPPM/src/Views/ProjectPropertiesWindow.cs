using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Views.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking window with the meta information of the current project in a property grid and the
    /// work metrics the controller computes below it. Both may be set from any thread.
    /// </summary>
    public partial class ProjectPropertiesWindow : DockContent, IProjectPropertiesWindow
    {
        public ProjectPropertiesWindow()
        {
            InitializeComponent();
            Text = Strings.Strings.GetInstance().GetString("WindowName_ProjectProperties");
            TabText = Text;
        }

        /// <summary>
        /// Null empties the grid.
        /// </summary>
        public ProjectMetaInformationProperties Properties
        {
            get { return projectPropertiesMetaInf.ProjectMetaProperties; }
            set { OnUiThread(() => projectPropertiesMetaInf.ProjectMetaProperties = value); }
        }

        /// <summary>
        /// The average speed comes in metres per minute and is shown in the current distance unit.
        /// </summary>
        public void SetMetrics(TimeSpan projectDuration, TimeSpan paverTotalStopTime, double paverAverageSpeed, DateTime lastSampleTime)
        {
            var strings = Strings.Strings.GetInstance();
            var units = Model.Units.getInstance();
            var text = string.Join(Environment.NewLine,
                strings.GetString("ProjectProperties_Duration") + ": " + projectDuration.ToString(@"hh\:mm\:ss"),
                strings.GetString("ProjectProperties_PaverStopTime") + ": " + paverTotalStopTime.ToString(@"hh\:mm\:ss"),
                strings.GetString("ProjectProperties_AverageSpeed") + ": " + (double.IsNaN(paverAverageSpeed) || double.IsInfinity(paverAverageSpeed)
                    ? "-" : units.ConvertHighDistanceToCurrent(paverAverageSpeed).ToString("0.0") + " " + units.HighDistance + "/min"),
                strings.GetString("ProjectProperties_LastSample") + ": " + (lastSampleTime == default(DateTime) ? "-" : lastSampleTime.ToString()));
            OnUiThread(() => labelMetrics.Text = text);
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
