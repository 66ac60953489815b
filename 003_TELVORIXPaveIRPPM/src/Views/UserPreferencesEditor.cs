using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Shows one tab per preferences view (sub views get tabs of their own). Setting UserPreferences
    /// fills the views; OK saves every view into the same instance.
    /// </summary>
    public partial class UserPreferencesEditor : Form
    {
        private readonly List<PluginPreferencesView> _views;
        private UserPreferences _userPreferences;

        public UserPreferencesEditor(List<PluginPreferencesView> views)
        {
            InitializeComponent();
            _views = views.SelectMany(v => new[] { v }.Concat(v.SubViews)).ToList();

            Text = Strings.Strings.GetInstance().GetString("PreferencesEditor_Title");
            buttonOK.Text = Strings.Strings.GetInstance().GetString("Ok");
            buttonCancel.Text = Strings.Strings.GetInstance().GetString("Cancel");
            buttonRestoreDefaults.Text = Strings.Strings.GetInstance().GetString("PreferencesEditor_RestoreDefaults");

            foreach (var view in _views)
            {
                var page = new TabPage(view.CategoryName) { Padding = new Padding(6), Tag = view };
                view.Dock = DockStyle.Fill;
                page.Controls.Add(view);
                tabControl.TabPages.Add(page);
            }
        }

        public UserPreferences UserPreferences
        {
            get { return _userPreferences; }
            set
            {
                _userPreferences = value;
                _views.ForEach(v => v.UpdateDisplay(value));
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            _views.ForEach(v => v.Save(_userPreferences));
        }

        /// <summary>
        /// Resets only the controls of the visible tab; nothing is stored before OK.
        /// </summary>
        private void ButtonRestoreDefaults_Click(object sender, EventArgs e)
        {
            (tabControl.SelectedTab?.Tag as PluginPreferencesView)?.RestoreDefaults(_userPreferences);
        }

        /// <summary>
        /// The views belong to their owner and are shown again next time, so they are taken off the
        /// tabs before this form can dispose them.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (TabPage page in tabControl.TabPages)
            {
                page.Controls.Clear();
            }
            base.OnFormClosed(e);
        }
    }
}
