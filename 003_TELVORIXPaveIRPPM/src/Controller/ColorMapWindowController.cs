/*
 * Keeps a colour map window and the application settings in step in both directions. When settings
 * change, the handler pushes the data mode into the window, then either the temperature range with
 * the stored colour scheme or the thickness range with a scheme built from it. When the user edits
 * the window's temperature or thickness properties, those values are written back into the
 * settings. The constructor subscribes to all three events and then calls the settings handler
 * once, so the window shows the current settings before any change happens.
 */
using System;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class ColorMapWindowController
    {
        private readonly IColorMapWindow colorMapWindow;
        private readonly IProjectManager projectManager;

        public ColorMapWindowController(IColorMapWindow colorMapWindow, IProjectManager projectManager)
        {
            this.colorMapWindow = colorMapWindow;
            this.projectManager = projectManager;

            this.colorMapWindow.Properties.OnPropertiesChanged += ColormapPropertiesChanged;
            this.colorMapWindow.ThicknessProperties.OnPropertiesChanged += ThicknessPropertiesChanged;
            this.projectManager.ApplicationSettings.OnSettingsChanged += ApplicationSettings_OnSettingsChanged;
            // The handler ignores its arguments, so passing nulls here just applies the current
            // settings.
            ApplicationSettings_OnSettingsChanged(null, null);
        }

        private void ApplicationSettings_OnSettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            ApplicationSettings settings = this.projectManager.ApplicationSettings;
            colorMapWindow.DataMode = settings.DataMode;
            // Any other data mode only sets DataMode and leaves the window's range and scheme as
            // they were.
            switch (settings.DataMode)
            {
                case DataMode.Temperature:
                    colorMapWindow.UpdateSettings(
                        settings.ProfileMinTemperature,
                        settings.ProfileMaxTemperature,
                        settings.ColorScheme,
                        Units.getInstance()
                    );
                    break;
                case DataMode.Thickness:
                    // The thickness scheme is rebuilt from the stored range on every settings
                    // change instead of coming from settings.ColorScheme.
                    ColorScheme thicknessScheme = ColorScheme.CreateThicknessScheme(settings.ProfileMinThickness, settings.ProfileMaxThickness, true);
                    colorMapWindow.UpdateSettings(
                        settings.ProfileMinThickness,
                        settings.ProfileMaxThickness,
                        thicknessScheme,
                        Units.getInstance()
                    );
                    break;
            }

        }

        private void ColormapPropertiesChanged(object sender, EventArgs e)
        {
            ApplicationSettings settings = this.projectManager.ApplicationSettings;
            // The writes are grouped between SuspendEvents and ResumeEvents, the same bracket the
            // settings provider uses while loading.
            settings.SuspendEvents();
            settings.ProfileMaxTemperature = this.colorMapWindow.Properties.MaxTemperatureValue;
            settings.ProfileMinTemperature = this.colorMapWindow.Properties.MinTemperatureValue;
            settings.ColorScheme = this.colorMapWindow.Properties.ColorScheme;
            settings.ResumeEvents();
        }

        private void ThicknessPropertiesChanged(object sender, EventArgs e)
        {
            ApplicationSettings settings = this.projectManager.ApplicationSettings;
            settings.SuspendEvents();
            // Only the range is stored, because the thickness scheme is derived from it when
            // settings are applied.
            settings.ProfileMaxThickness = this.colorMapWindow.ThicknessProperties.MaxThicknessValue;
            settings.ProfileMinThickness = this.colorMapWindow.ThicknessProperties.MinThicknessValue;
            settings.ResumeEvents();
        }
    }
}
