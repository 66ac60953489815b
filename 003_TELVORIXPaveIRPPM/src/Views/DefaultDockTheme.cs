using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Docking theme made of the DockPanel's own default factories and the designer's skin.
    /// DockPanelSuite 3.x shows no content under its built-in default theme, and no theme package
    /// is used here. The default caption and tab strip have no height and draw nothing, so panes
    /// get the plain caption and tab strip below.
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
                Extender.DockPaneCaptionFactory = new CaptionFactory();
                Extender.DockPaneFactory = source.DockPaneFactory;
                Extender.DockPaneSplitterControlFactory = source.DockPaneSplitterControlFactory;
                Extender.DockPaneStripFactory = new StripFactory();
                Extender.DockWindowFactory = source.DockWindowFactory;
                Extender.FloatWindowFactory = source.FloatWindowFactory;
                Extender.PaneIndicatorFactory = source.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = source.PanelIndicatorFactory;
                Extender.WindowSplitterControlFactory = source.WindowSplitterControlFactory;
            }
        }

        private class CaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new Caption(pane);
        }

        private class StripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new Strip(pane);
        }

        /// <summary>
        /// The pane's caption text, highlighted while the pane is active; dragging and double-click
        /// come from the base class.
        /// </summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() => Font.Height + 4;

            protected override void OnRefreshChanges() => Invalidate();

            protected override void OnPaint(PaintEventArgs e)
            {
                var active = DockPane.IsActivated;
                e.Graphics.FillRectangle(active ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle,
                    active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>
        /// One tab per window, as wide as its tab text; a tool window alone in its pane shows none,
        /// as its caption names it. Clicking and dragging a tab come from the base class.
        /// </summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() =>
                Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count < 2 ? 0 : Font.Height + 6;

            protected override void EnsureTabVisible(IDockContent content) { }

            protected override void OnRefreshChanges() => Invalidate();

            protected override int HitTest(Point point)
            {
                for (var i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                }
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(DockPane.RectangleToClient(RectangleToScreen(GetTabBounds(Tabs[index]))));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                var x = 0;
                foreach (var t in Tabs)
                {
                    var width = TextRenderer.MeasureText(t.Content.DockHandler.TabText, Font).Width + 12;
                    if (t == tab)
                        return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                foreach (var tab in Tabs)
                {
                    var bounds = GetTabBounds(tab);
                    e.Graphics.FillRectangle(tab.Content == DockPane.ActiveContent ? SystemBrushes.Window : SystemBrushes.ControlLight, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText);
                }
            }
        }
    }
}
