/*
 * Overrides the name, title, preferences and logo of TelvorixStandardReport for the Lordazo brand;
 * the name repeats the title text and adds the base VERSION.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using System;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    /// <summary>
    /// Branded variant of TelvorixStandardReport with its own name, title and logo.
    /// </summary>
    [Serializable]
    public class LordazoReport : TelvorixStandardReport
    {
        public LordazoReport(IProjectRenderer renderer) : base(renderer) { }

        public override string ReportName { get { return string.Format("Lordazo Report (v{0})", VERSION); } }

        public override PluginPreferencesView[] PreferencesViews { get { return new PluginPreferencesView[0]; } }

        protected override string ReportTitle { get { return "Lordazo Report"; } }

        protected override ImageDecoration ReportLogoDecoration
        {
            get
            {
                // The logo spans 0.7 to 1.0 across, reaching the right page edge, and is inset by
                // 0.0052 at the top and bottom of the title band.
                float yOffset = 0.0052f;
                return new ImageDecoration((Image)ReportIcons.Lordazo_Logo,
                              new RectangleF(0.7f, yOffset, 0.3f, SEGMENT_TITLE_HEIGHT - 2 * yOffset));
            }
        }
    }
}
