/*
 * Feeds TelvorixStandardReport a JALREBEX title, a versioned report name built from the same
 * title, no preference views and a yellow logo placed in the segment title band.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using System;
using System.Drawing;
using System.Security.Permissions;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Branded variant of TelvorixStandardReport. It replaces only the report name, title,
    /// preferences and logo.
    /// </summary>
    [global::System.Serializable]
    public class JalrebexInternalReport : TelvorixStandardReport
    {
        #region Constants

        private const string REPORT_TITLE = "JALREBEX Report";

        #endregion Constants

        public JalrebexInternalReport(IProjectRenderer renderer) : base(renderer) { }

        /// <summary>
        /// Combines the shared title constant with the base VERSION, so changing REPORT_TITLE
        /// renames both the report and its title.
        /// </summary>
        public override string ReportName { get { return string.Format("{0} (v{1})", REPORT_TITLE, VERSION); } }

        public override PluginPreferencesView[] PreferencesViews { get { return new PluginPreferencesView[0]; } }

        protected override string ReportTitle { get { return REPORT_TITLE; } }

        protected override ImageDecoration ReportLogoDecoration
        {
            get
            {
                // The logo spans 0.8 to 0.99 across and is inset by yOffset at the top and bottom
                // of the title band, hence a height of SEGMENT_TITLE_HEIGHT minus twice the
                // offset.
                float yOffset = 0.0026f;
                return new ImageDecoration((Image)ReportIcons.Jalrebex_Logo_Yellow,
                              new RectangleF(0.8f, yOffset, 0.19f, SEGMENT_TITLE_HEIGHT - 2 * yOffset));
            }
        }
    }
}
