/*
 * Creates the user settings stored in an app.settings file one folder above the per-user
 * application data path. It seeds the temperature range and colour scheme from the default
 * parameters, then loads the file. IsMetric reads the unit choice from these settings.
 */
using System.Windows.Forms;
using System.IO;

using TELVORIX.PaveIR.PPM.UnitConversion;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller
{
    class ApplicationSettingsProvider : IApplicationSettingsProvider, IUnitLocaleProvider
    {
        public ApplicationSettings Settings { get; private set; }

        public bool IsMetric { get { return this.Settings.UnitsMetric; } }

        public ApplicationSettingsProvider()
        {
            this.Settings = new ApplicationSettings(Path.Combine(Application.UserAppDataPath, "..", "app.settings"));
            this.Settings.SuspendEvents();
            this.Settings.ProfileMinTemperature = DefaultParameters.GetInstance().TemperatureRangeMinimum;
            this.Settings.ProfileMaxTemperature = DefaultParameters.GetInstance().TemperatureRangeMaximum;
            this.Settings.ColorScheme = DefaultParameters.GetInstance().ColorScheme;
            // Defaults are assigned before Load, so values read from the file can replace them.
            this.Settings.Load();
            this.Settings.ResumeEvents();
        }
    }
}
