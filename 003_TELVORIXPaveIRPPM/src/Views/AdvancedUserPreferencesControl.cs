/*
 * Preferences page with one checkbox that mirrors the IsExportSegmentEnabled flag of
 * AdvancedUserPreferences. UpdateDisplay reads the flag from the plugin properties of the user
 * preferences, and Save writes a new AdvancedUserPreferences holding the checkbox state.
 * RestoreDefaults only unchecks the box; the user preferences change only when Save runs.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views
{
  /// <summary>
  /// Preferences page for the <see cref="AdvancedUserPreferences"/>, stored as plugin settings of
  /// the user preferences.
  /// </summary>
  public partial class AdvancedUserPreferencesControl : PluginPreferencesView
  {
    public AdvancedUserPreferencesControl()
    {
      InitializeComponent();
      // The localized text replaces the designer's fixed label, so this must run after
      // InitializeComponent.
      checkBoxEnableExportSegment.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_EnableExportSegment");
    }

    public override string CategoryName => Strings.Strings.GetLocalizedString("PreferencesEditor_Advanced");

    public override void UpdateDisplay(UserPreferences userPrefs)
    {
      checkBoxEnableExportSegment.Checked = userPrefs.LoadPluginProperties<AdvancedUserPreferences>().IsExportSegmentEnabled;
    }

    public override void RestoreDefaults(UserPreferences userPrefs)
    {
      checkBoxEnableExportSegment.Checked = false;
    }

    public override void Save(UserPreferences userPrefs)
    {
      userPrefs.PersistPluginProperties(new AdvancedUserPreferences { IsExportSegmentEnabled = checkBoxEnableExportSegment.Checked });
    }
  }
}
