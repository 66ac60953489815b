using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;

namespace TELVORIX.PaveIR.PPM.Views
{
  public partial class GeneralUserPreferencesControl : PluginPreferencesView
  {
    private readonly IUnitConverter _distanceConverter;

    /// <summary>
    /// The converter supplies the unit shown in the distance labels and converts the stored lengths
    /// (m) to it and back.
    /// </summary>
    public GeneralUserPreferencesControl(IUnitConverter distanceConverter)
    {
      InitializeComponent();

      _distanceConverter = distanceConverter;

      Text = Strings.Strings.GetLocalizedString("PreferencesEditor_Title");

      #region General

      labelSegregationCalculation.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_SegregationCalculation");
      labelIgnoreSpots.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_IgnoreSpots");
      labelPaverStopThreshold.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_TimeThreshold");
      checkBoxStartWindowMaximized.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_StartMaximized");
      checkBoxEnableGsiJapanMapProvider.Text = Strings.Strings.GetLocalizedString("PreferencesEditor_EnableGSI");

      #endregion
    }

    public override string CategoryName => Strings.Strings.GetLocalizedString("PreferencesEditor_General");

    public override void UpdateDisplay(UserPreferences userPrefs)
    {
      // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so stored
      // lengths must lie in 0..1000 and the threshold in 5..1000, or loading this page fails.
      // The format string receives the converter's unit, so each label reads the current distance
      // unit, set each time the page is shown, in place of the designer's "[m]".
      labelDistanceBefore.Text = string.Format(Strings.Strings.GetLocalizedString("PreferencesEditor_DistanceAheadFormatted"), _distanceConverter.Unit);
      labelDistanceAfter.Text = string.Format(Strings.Strings.GetLocalizedString("PreferencesEditor_DistanceBehingFormatted"), _distanceConverter.Unit);
      numericUpDownLengthBefore.Value = (decimal)_distanceConverter.ToCurrent(userPrefs.LengthIgnoredBeforePaverStop);
      numericUpDownLengthAfter.Value = (decimal)_distanceConverter.ToCurrent(userPrefs.LengthIgnoredAfterPaverStop);
      numericUpDownPaverStopThreshold.Value = (decimal)userPrefs.PaverStopThreshold;
      checkBoxStartWindowMaximized.Checked = userPrefs.StartWindowMaximzed;
      checkBoxEnableGsiJapanMapProvider.Checked = userPrefs.IsGsiJapanProviderEnabled;
    }

    public override void RestoreDefaults(UserPreferences userPrefs)
    {
      // The default stop duration is a TimeSpan and is shown as whole seconds, matching the "s"
      // unit label beside the field.
      numericUpDownPaverStopThreshold.Value = (decimal)DefaultParameters.GetInstance().DurationPaverStop.TotalSeconds;
      numericUpDownLengthAfter.Value = (decimal)_distanceConverter.ToCurrent(DefaultParameters.GetInstance().LengthIgnoredBehindPaverStop);
      numericUpDownLengthBefore.Value = (decimal)_distanceConverter.ToCurrent(DefaultParameters.GetInstance().LengthIgnoredAheadOfPaverStop);
      checkBoxStartWindowMaximized.Checked = false;
      checkBoxEnableGsiJapanMapProvider.Checked = false;
    }

    public override void Save(UserPreferences userPrefs)
    {
      // The cast truncates any fraction; the field has no decimal places, so entered values are
      // already whole seconds.
      userPrefs.PaverStopThreshold = (int)numericUpDownPaverStopThreshold.Value;
      // Lengths are stored in m, so 2.5 ft is stored as 0.762.
      userPrefs.LengthIgnoredAfterPaverStop = _distanceConverter.ToBase((double)numericUpDownLengthAfter.Value);
      userPrefs.LengthIgnoredBeforePaverStop = _distanceConverter.ToBase((double)numericUpDownLengthBefore.Value);
      userPrefs.StartWindowMaximzed = checkBoxStartWindowMaximized.Checked;
      userPrefs.IsGsiJapanProviderEnabled = checkBoxEnableGsiJapanMapProvider.Checked;
    }
  }
}
