using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK
{
    /// <summary>
    /// A view which provides the user with the possibility to configure the settings for certain SDK plugins. Since this UserControl'll probably
    /// be rendered within a tab control on a dedicated window, the content shouldn't be too large.
    /// </summary>
    public partial class PluginPreferencesView : UserControl
    {
        /// <summary>
        /// Sub views are kept once each, in the order they were added.
        /// </summary>
        private readonly List<PluginPreferencesView> _subViews = new List<PluginPreferencesView>();

        public PluginPreferencesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the registered sub views through it.
        /// </summary>
        public PluginPreferencesView[] SubViews => _subViews.ToArray();

        /// <summary>
        /// Empty in the base class; derived views override it to name their tab.
        /// </summary>
        public virtual string CategoryName => "";

        public virtual void UpdateDisplay(UserPreferences userPrefs)
        {
            //empty in base class
        }

        /// <summary>
        /// Restores the default values for all settings for which this view represents the settings UI.
        /// </summary>
        /// <param name="userPrefs">User preferences.</param>
        public virtual void RestoreDefaults(UserPreferences userPrefs)
        {
            //empty here
        }

        /// <summary>
        /// Saves the settings in this view to the given user settings instance. 
        /// </summary>
        /// <param name="userPrefs">User settings.</param>
        public virtual void Save(UserPreferences userPrefs)
        {
            //empty here
        }

        protected void AddSubView(PluginPreferencesView subView)
        {
            // Adding an instance that is already registered does nothing.
            if (!_subViews.Contains(subView))
            {
                _subViews.Add(subView);
            }
        }
    }
}
