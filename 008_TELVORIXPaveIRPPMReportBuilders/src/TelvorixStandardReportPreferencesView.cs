/*
 * Plugin preference page for the standard report, holding a Tex-data checkbox and three radio
 * choices for partial reports. A Settings object backs the page, and its attributed properties are
 * loaded and persisted through UserPreferences. UpdateDisplay loads the stored values into
 * _settings and then sets the controls from them. Save copies the controls back into _settings and
 * persists them. The three radio buttons are stored as two booleans.
 */
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    public partial class TelvorixStandardReportPreferencesView : PluginPreferencesView
    {
        public class Settings
        {
            [PersistAsPluginUserSetting]
            public bool PrintTexReport { get; set; }

            [PersistAsPluginUserSetting]
            public bool PrintPartialReport { get; set; }

            [PersistAsPluginUserSetting]
            public bool AskForPartialReport { get; set; } = true;
        }

        private readonly Settings _settings = new Settings();

        public TelvorixStandardReportPreferencesView()
        {
            InitializeComponent();
        }

        public Settings ReportSettings
        {
            get { return this._settings; }
        }

        public override string CategoryName
        {
            get { return TelvorixStandardReportStrings.UserPreferencesCategoryName; }
        }

        public override void UpdateDisplay(UserPreferences userPrefs)
        {
            LocalizeTexts();

            userPrefs.LoadPluginProperties(_settings);
            checkBoxEnableTexDataPrinting.Checked = _settings.PrintTexReport;

            // AskForPartialReport takes precedence over PrintPartialReport, and when both are
            // false the full report is selected.
            if (_settings.AskForPartialReport)
            {
                radioButtonAsk.Checked = true;
            }
            else if (_settings.PrintPartialReport)
            {
                radioButtonPartialReport.Checked = true;
            }
            else
            {
                radioButtonFullReport.Checked = true;
            }
        }

        /// <summary>
        /// Only the controls are reset; _settings and the stored preferences change only when Save
        /// runs.
        /// </summary>
        public override void RestoreDefaults(UserPreferences userPrefs)
        {
            checkBoxEnableTexDataPrinting.Checked = false;
            radioButtonAsk.Checked = true;
        }

        public override void Save(UserPreferences userPrefs)
        {
            _settings.PrintTexReport = checkBoxEnableTexDataPrinting.Checked;
            // A full report is stored as both flags false.
            _settings.AskForPartialReport = radioButtonAsk.Checked;
            _settings.PrintPartialReport = radioButtonPartialReport.Checked;
            userPrefs.PersistPluginProperties(_settings);
        }

        private void LocalizeTexts()
        {
            // The resource culture is set to the current thread culture on each display, so the
            // labels follow the user's culture.
            TelvorixStandardReportStrings.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            checkBoxEnableTexDataPrinting.Text = TelvorixStandardReportStrings.StandardReportSettingsView_PrintTexData;
            groupBoxPartialReport.Text = TelvorixStandardReportStrings.StandardReportSettingsView_GroupBoxTitle;
            radioButtonAsk.Text = TelvorixStandardReportStrings.StandardReportSettingsView_AskAlways;
            radioButtonFullReport.Text = TelvorixStandardReportStrings.StandardReportSettingsView_CreateFullReport;
            radioButtonPartialReport.Text = TelvorixStandardReportStrings.StandardReportSettingsView_CreatePartialReport;
        }
    }
}
