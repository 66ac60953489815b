using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking theme made of the DockPanel's own default factories and the designer's skin.
    /// DockPanelSuite 3.x shows no content under its built-in default theme, and no theme package
    /// is used here.
    /// </summary>
    public class DefaultDockTheme : ThemeBase
    {
        public DefaultDockTheme(DockPanelSkin skin)
        {
            Skin = skin;
            using (var panel = new DockPanel())
            {
                var source = panel.Theme.Extender;
                Extender.AutoHideStripFactory = source.AutoHideStripFactory;
                Extender.AutoHideWindowFactory = source.AutoHideWindowFactory;
                Extender.DockIndicatorFactory = source.DockIndicatorFactory;
                Extender.DockOutlineFactory = source.DockOutlineFactory;
                Extender.DockPaneCaptionFactory = source.DockPaneCaptionFactory;
                Extender.DockPaneFactory = source.DockPaneFactory;
                Extender.DockPaneSplitterControlFactory = source.DockPaneSplitterControlFactory;
                Extender.DockPaneStripFactory = source.DockPaneStripFactory;
                Extender.DockWindowFactory = source.DockWindowFactory;
                Extender.FloatWindowFactory = source.FloatWindowFactory;
                Extender.PaneIndicatorFactory = source.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = source.PanelIndicatorFactory;
                Extender.WindowSplitterControlFactory = source.WindowSplitterControlFactory;
            }
        }
    }
}
